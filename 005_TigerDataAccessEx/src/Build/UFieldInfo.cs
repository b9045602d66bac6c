/*
 * Describes one table column: its name, a type name string, nullability, default text, and
 * primary-key and auto-increment flags. The shorter constructors chain into the six-argument one,
 * which stores every value as given.
 */
using System;

namespace Tiger.DataAccessEx.Build
{
    public class UFieldInfo
    {
        private string fieldName;

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        private string dataType;

        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        private bool nullable;

        public bool Nullable
        {
            get { return nullable; }
            set { nullable = value; }
        }

        private string defaultValue;

        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        private bool isPrimaryKey = false;

        public bool IsPrimaryKey
        {
            get { return isPrimaryKey; }
            set { isPrimaryKey = value; }
        }

        private bool isAutoIncrement = false;

        public bool IsAutoIncrement
        {
            get { return isAutoIncrement; }
            set { isAutoIncrement = value; }
        }

        /// <summary>
        /// Leaves strings null and all three flags false, so Nullable is false here, unlike with
        /// the two-argument constructor.
        /// </summary>
        public UFieldInfo()
        {

        }

        /// <summary>
        /// Defaults to nullable, no default value, and neither primary key nor auto-increment.
        /// </summary>
        public UFieldInfo(string fieldName, string dataType)
            : this(fieldName, dataType, true, null, false, false)
        {

        }

        public UFieldInfo(string fieldName, string dataType, bool nullable)
            : this(fieldName, dataType, nullable, null, false, false)
        {

        }

        public UFieldInfo(string fieldName, string dataType, bool nullable, string defaultValue)
            : this(fieldName, dataType, nullable, defaultValue, false, false)
        {

        }

        /// <summary>
        /// Does not chain; unlike the other constructors it derives IsAutoIncrement from the type
        /// string by exact, case-sensitive comparison.
        /// </summary>
        public UFieldInfo(string fieldName, string dataType, bool nullable, string defaultValue, bool isPrimaryKey)
        {
            this.FieldName = fieldName;
            this.DataType = dataType;
            this.Nullable = nullable;
            this.DefaultValue = defaultValue;
            this.IsPrimaryKey = isPrimaryKey;

            // For example, ("Id", "System.Int32", false, null, true) yields IsAutoIncrement true,
            // while "System.Int64" or "int" yields false, regardless of isPrimaryKey.
            this.IsAutoIncrement = dataType == "System.Int32";
        }

        /// <summary>
        /// The other constructors chain into this one; it sets every property directly with no
        /// validation.
        /// </summary>
        public UFieldInfo(string fieldName, string dataType, bool nullable, string defaultValue, bool isPrimaryKey,bool isAutoIncrement)
        {
            this.FieldName = fieldName;
            this.DataType = dataType;
            this.Nullable = nullable;
            this.DefaultValue = defaultValue;
            this.IsPrimaryKey = isPrimaryKey;
            this.IsAutoIncrement = isAutoIncrement;
        }
    }
}
