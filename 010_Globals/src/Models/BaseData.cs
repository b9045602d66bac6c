/*
 * Serializable model carrying a tenant id and creation and update audit fields, plus a few state
 * flags. The tenant and audit properties carry Column metadata stating insert, update and null
 * rules. Action, Fields, ModifyStatus, IsChecked and IsLoaded carry none.
 */
namespace Globals.Models
{
    using Globals.Attributes;
    using System;
    using System.Web;
    using System.Data.SqlClient;

    [Serializable]
    public class BaseData
    {
        private string m_action;
        private int m_tenantId;
        private string m_fields;
        private string m_modifyStatus;
        private string m_isChecked;
        private bool m_isLoaded;
        private Nullable<DateTime> m_createTime;
        private string m_createBy;
        private string m_modifier;
        private Nullable<DateTime> m_updateTime;

        /// <summary>
        /// IsChecked starts as the string "FALSE" rather than null. Every other field keeps its
        /// default, so TenantId is 0, IsLoaded is false and the dates are null until assigned.
        /// </summary>
        public BaseData()
        {
            m_isChecked = "FALSE";
        }

        public string Action
        {
            get { return m_action; }
            set { m_action = value; }
        }

        /// <summary>
        /// Per its Column arguments, insertable but not updatable and not null. As an int it reads
        /// 0 when never assigned, not null.
        /// </summary>
        [Column(ColumnName = "tenantId", TableName = "*", IsPrimary = false, AllowInserted = true, AllowUpdated = false, DataType = "int", IsAutoIncrement = false, AllowNull = false)]
        public int TenantId
        {
            get { return m_tenantId; }
            set { m_tenantId = value; }
        }

        /// <summary>
        /// Column arguments allow insert but not update and declare AllowNull false. The property
        /// itself still holds null until set.
        /// </summary>
        [Column(ColumnName = "createTime", TableName = "*", IsPrimary = false, AllowInserted = true, AllowUpdated = false, DataType = "datetime", IsAutoIncrement = false, AllowNull = false)]
        public Nullable<DateTime> CreateTime
        {
            get { return m_createTime; }
            set { m_createTime = value; }
        }

        [Column(ColumnName = "createBy", TableName = "*", AllowInserted = true, AllowUpdated = false, DataType = "varchar(15)", IsAutoIncrement = false, AllowNull = true)]
        public string CreateBy
        {
            get { return m_createBy; }
            set { m_createBy = value; }
        }

        /// <summary>
        /// Modifier and UpdateTime mirror the create pair: updatable but not insertable, and
        /// nullable.
        /// </summary>
        [Column(ColumnName = "modifier", TableName = "*", AllowInserted = false, AllowUpdated = true, DataType = "varchar(15)", IsAutoIncrement = false, AllowNull = true)]
        public string Modifier
        {
            get { return m_modifier; }
            set { m_modifier = value; }
        }

        [Column(ColumnName = "updateTime", TableName = "*", IsPrimary = false, AllowInserted = false, AllowUpdated = true, DataType = "datetime", IsAutoIncrement = false, AllowNull = true)]
        public Nullable<DateTime> UpdateTime
        {
            get { return m_updateTime; }
            set { m_updateTime = value; }
        }

        public string Fields
        {
            get { return m_fields; }
            set { m_fields = value; }
        }
        public string ModifyStatus
        {
            get { return m_modifyStatus; }
            set { m_modifyStatus = value; }
        }
        /// <summary>
        /// A string flag rather than a bool, so callers compare text such as the constructor's
        /// "FALSE".
        /// </summary>
        public string IsChecked
        {
            get { return m_isChecked; }
            set { m_isChecked = value; }
        }

        public bool IsLoaded
        {
            get { return m_isLoaded; }
            set { m_isLoaded = value; }
        }
    }


}
