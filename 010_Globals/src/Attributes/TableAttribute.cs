/*
 * Declares table-level metadata on a class, at most once per class and not passed on to derived
 * classes. It holds a table name, a separate update table name, a description, an update time kept
 * as a string, and a local-sync flag.
 */
using System;

namespace Globals.Attributes
{
    /// <summary>
    /// 表信息 属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class TableAttribute : Attribute
    {
        private string m_TableName;
        private string m_UpdateTableName;
        private string m_TableDesc;
        /// <summary>
        /// Kept as a plain string with no parsing; only the UpdateTime setter assigns it.
        /// </summary>
        private string m_UpdateTime;
        /// <summary>
        /// False unless set through SynchLocal, since no constructor takes it.
        /// </summary>
        private bool m_SynchLocal;

        /// <summary>
        /// 初始化
        /// </summary>
        public TableAttribute()
        {
            // Both names start null, matching the field defaults, so the parameterless form names
            // no table.
            m_TableName = null;
            m_UpdateTableName = null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="updateTableName">更新表名</param>
        public TableAttribute(string tableName, string updateTableName)
        {
            // The caller passes the table name first and the update table name second; the fields
            // are assigned in the reverse order, which has no effect on the result.
            this.m_UpdateTableName = updateTableName;
            this.m_TableName = tableName;
        }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get { return m_TableName; } set { m_TableName = value; } }

        /// <summary>
        /// 表说明
        /// </summary>
        public string TableDesc { get { return m_TableDesc; } set { m_TableDesc = value; } }

        /// <summary>
        /// 更新表名
        /// </summary>
        public string UpdateTableName { get { return m_UpdateTableName; } set { m_UpdateTableName = value; } }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime { get { return m_UpdateTime; } set { m_UpdateTime = value; } }

        /// <summary>
        /// 同步本地
        /// </summary>
        public bool SynchLocal { get { return m_SynchLocal; } set { m_SynchLocal = value; } }
    }
}
