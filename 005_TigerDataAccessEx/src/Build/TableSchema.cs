/*
 * Describes a database table as a name, an optional display name and an ordered list of column
 * descriptions, each a UFieldInfo; callers fill FieldInfos after construction.
 */
using System.Collections.Generic;

namespace Tiger.DataAccessEx.Build
{
    public class TableSchema
    {
        private string tableName;

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        private string displayName;

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Each constructor creates an empty list here, so FieldInfos is non-null unless a caller
        /// assigns null through the setter.
        /// </summary>
        private IList<UFieldInfo> fieldInfos;

        public IList<UFieldInfo> FieldInfos
        {
            get { return fieldInfos; }
            set { fieldInfos = value; }
        }

        public TableSchema()
        {
            this.fieldInfos = new List<UFieldInfo>();
        }

        /// <summary>
        /// DisplayName stays null with this constructor.
        /// </summary>
        public TableSchema(string tableName)
        {
            this.TableName = tableName;
            this.fieldInfos = new List<UFieldInfo>();
        }

        public TableSchema(string tableName, string displayName)
        {
            this.TableName = tableName;
            this.DisplayName = displayName;
            this.fieldInfos = new List<UFieldInfo>();
        }
    }
}
