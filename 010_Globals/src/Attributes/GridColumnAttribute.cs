using System;

namespace Globals.Attributes
{
    /// <summary>
    /// 栏位信息 属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class GridColumnAttribute : Attribute
    {
        /// <summary>
        /// DisplayIndex defaults to 0 in every constructor and DataPropertyName to null, so several
        /// columns may share index 0 unless set by name.
        /// </summary>
        private string m_Title;
        private bool m_Visble;
        private int m_Width;
        private int m_ColType;
        private int m_DisplayIndex;
        private string m_DataPropertyName;

        /// <summary>
        /// 初始化
        /// </summary>
        public GridColumnAttribute()
        {
            // Title starts as an empty string here but is whatever the caller passes in the other
            // constructors, which may be null.
            m_Title = "";
            m_Visble = true;
            // A bare [GridColumn] gives a visible column 100 wide with column type 1.
            m_Width = 100;
            m_ColType = 1;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="width">宽度</param>
        /// <param name="visble">是否可见</param>
        public GridColumnAttribute(string title, int width, bool visble)
        {
            // Column type falls back to 1, matching the parameterless constructor, so only the
            // four-argument form changes it.
            m_ColType = 1;
            m_Width = width;
            m_Title = title;
            m_Visble = visble;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="width">宽度</param>
        /// <param name="visble">是否可见</param>
        /// <param name="colType">列类型</param>
        public GridColumnAttribute(string title, int width, bool visble, int colType)
        {
            // Width and column type are stored as given; no range check is made, so zero or
            // negative values pass through.
            m_Width = width;
            m_ColType = colType;
            m_Title = title;
            m_Visble = visble;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get { return m_Title; } set { m_Title = value; } }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visble { get { return m_Visble; } set { m_Visble = value; } }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get { return m_Width; } set { m_Width = value; } }

        /// <summary>
        /// 列类型
        /// </summary>
        public int ColType { get { return m_ColType; } set { m_ColType = value; } }

        /// <summary>
        /// 索引
        /// </summary>
        public int DisplayIndex { get { return m_DisplayIndex; } set { m_DisplayIndex = value; } }

        /// <summary>
        /// 属性名
        /// </summary>
        public string DataPropertyName { get { return m_DataPropertyName; } set { m_DataPropertyName = value; } }
    }
}
