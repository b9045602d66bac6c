/*
 * Declares per-property column metadata as an attribute, allowed once per property and not passed
 * on to overriding properties. The four constructors fill growing subsets of the fields, from the
 * insert and update flags up to schema details and a title. Any field a constructor leaves unset
 * keeps its default of false or null. Because every property has a setter, such fields can still
 * be given as named arguments where the attribute is applied.
 */
using System;

namespace Globals.Attributes
{
    /// <summary>
    /// 栏位属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// Set to true only by the parameterless constructor; every other constructor takes the
        /// value from its caller.
        /// </summary>
        private bool m_AllowInserted;
        private bool m_AllowUpdated;
        /// <summary>
        /// After the parameterless constructor this is null, so readers see no column name until
        /// ColumnName is set.
        /// </summary>
        private string m_ColumnName;
        /// <summary>
        /// Assigned only by the nine-argument constructor or the Title setter.
        /// </summary>
        private string m_Title;
        private bool m_IsPrimary;
        /// <summary>
        /// These four stay null or false unless the eight- or nine-argument constructor or a named
        /// argument sets them; with the four-argument form, for example, AllowNull reads false.
        /// </summary>
        private string m_DataType;
        private bool m_IsAutoIncrement;
        private string m_DefaultValue;
        private bool m_AllowNull;
        /// <summary>
        /// Uniquene, OnlyLocal and TableName have no constructor parameter, so they change only
        /// through their property setters, such as named arguments in the attribute usage.
        /// </summary>
        private bool m_Uniquene;
        private bool m_OnlyLocal;
        private string m_tableName;

        /// <summary>
        /// 默认构造
        /// </summary>
        public ColumnAttribute()
        {
            // Insert and update are allowed by default here, unlike the false field defaults, so a
            // bare [Column] marks a property as writable both ways.
            m_AllowUpdated = true;
            m_AllowInserted = true;
            // These two assignments give the values the fields already start with, leaving the
            // name null and the column not a key.
            m_ColumnName = null;
            m_IsPrimary = false;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="columnName">栏位名称</param>
        /// <param name="isPrimary">是否主键</param>
        /// <param name="allowUpdated">是否允许更新</param>
        /// <param name="allowInserted">是否允许新增</param>
        public ColumnAttribute(string columnName, bool isPrimary, bool allowUpdated, bool allowInserted)
        {
            // Every flag comes from the caller: Column("Id", true, false, true) yields a primary
            // key that can be inserted but not updated, with DataType null and AllowNull false.
            m_ColumnName = columnName;
            m_IsPrimary = isPrimary;
            m_AllowUpdated = allowUpdated;
            m_AllowInserted = allowInserted;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="columnName">栏位名称</param>
        /// <param name="isPrimary">是否主键</param>
        /// <param name="allowUpdated">是否允许更新</param>
        /// <param name="allowInserted">是否允许新增</param>
        /// <param name="dataType">栏位数据类型</param>
        /// <param name="isAutoIncrement">是否自增</param>
        /// <param name="defaultValue">默认值</param>
        /// <param name="allowNull">是否允许空值</param>
        public ColumnAttribute(string columnName, bool isPrimary, bool allowUpdated, bool allowInserted,
            string dataType, bool isAutoIncrement, string defaultValue, bool allowNull)
        {
            // Repeats the four-argument assignments rather than chaining to that constructor, then
            // adds the schema fields.
            m_ColumnName = columnName;
            m_IsPrimary = isPrimary;
            m_AllowUpdated = allowUpdated;
            m_AllowInserted = allowInserted;
            // dataType and defaultValue are stored as the strings given; nothing here parses them
            // or checks them against isAutoIncrement or allowNull.
            this.m_DataType = dataType;
            this.m_IsAutoIncrement = isAutoIncrement;
            this.m_DefaultValue = defaultValue;
            this.m_AllowNull = allowNull;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="columnName">栏位名称</param>
        /// <param name="isPrimary">是否主键</param>
        /// <param name="allowUpdated">是否允许更新</param>
        /// <param name="allowInserted">是否允许新增</param>
        /// <param name="dataType">栏位数据类型</param>
        /// <param name="isAutoIncrement">是否自增</param>
        /// <param name="defaultValue">默认值</param>
        /// <param name="allowNull">是否允许空值</param>
        /// <param name="title">标题</param>
        public ColumnAttribute(string columnName, bool isPrimary, bool allowUpdated, bool allowInserted,
            string dataType, bool isAutoIncrement, string defaultValue, bool allowNull, string title)
        {
            // Same assignments as the eight-argument constructor plus Title, so a change to one
            // constructor has to be copied into the others to keep them consistent.
            m_ColumnName = columnName;
            m_IsPrimary = isPrimary;
            m_AllowUpdated = allowUpdated;
            m_AllowInserted = allowInserted;
            m_DataType = dataType;
            m_IsAutoIncrement = isAutoIncrement;
            m_DefaultValue = defaultValue;
            m_AllowNull = allowNull;
            m_Title = title;
        }

        /// <summary>
        /// 允许新增
        /// </summary>
        public bool AllowInserted { get { return m_AllowInserted; } set { m_AllowInserted = value; } }

        /// <summary>
        /// 允许更新
        /// </summary>
        public bool AllowUpdated { get { return m_AllowUpdated; } set { m_AllowUpdated = value; } }

        /// <summary>
        /// 栏位名称
        /// </summary>
        public string ColumnName { get { return m_ColumnName; } set { m_ColumnName = value; } }

        /// <summary>
        /// 是否主键
        /// </summary>
        public bool IsPrimary { get { return m_IsPrimary; } set { m_IsPrimary = value; } }

        /// <summary>
        /// 栏位数据类型
        /// </summary>
        public string DataType { get { return m_DataType; } set { m_DataType = value; } }

        /// <summary>
        /// 是否自增
        /// </summary>
        public bool IsAutoIncrement { get { return m_IsAutoIncrement; } set { m_IsAutoIncrement = value; } }

        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue { get { return m_DefaultValue; } set { m_DefaultValue = value; } }

        /// <summary>
        /// 是否允许空值
        /// </summary>
        public bool AllowNull { get { return m_AllowNull; } set { m_AllowNull = value; } }

        /// <summary>
        /// 仅本机下有效
        /// </summary>
        public bool OnlyLocal { get { return m_OnlyLocal; } set { m_OnlyLocal = value; } }

        /// <summary>
        /// 是否为唯一
        /// </summary>
        public bool Uniquene { get { return m_Uniquene; } set { m_Uniquene = value; } }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get { return m_Title; } set { m_Title = value; } }

        /// <summary>
        /// 栏位所属表名
        /// </summary>
        public string TableName { get { return m_tableName; } set { m_tableName = value; } }
    }
}
