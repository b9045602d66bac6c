/*
 * Builds one condition of a SQL WHERE clause from a column, an operator, a value and a link to the
 * preceding condition. ToString with a postfix renders the fragment with a named placeholder and
 * returns a matching DbParameter, created by DbTools for the DatabaseType. ToString2 renders a NOT
 * IN list with its values inlined. The raw-text constructor sets the operator to None, so
 * rendering returns that text unchanged.
 */
using Tiger.DataAccessEx.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Tiger.DataAccessEx.Common
{
    [Serializable]
    public class Cond
    {
        /// <summary>
        /// Holds a column name, or, with CondOpr.None, a whole raw condition such as col1 = col2.
        /// </summary>
        private string m_colName;
        private CondRel m_CondRel;
        private CondOpr m_ConOpr;
        /// <summary>
        /// When null or empty, a name is built from the column name at render time.
        /// </summary>
        private string m_DbParamName;
        private object m_queryValue;
        /// <summary>
        /// No constructor sets this, so it keeps the enum default until the DatabaseType property
        /// is assigned.
        /// </summary>
        private DatabaseType m_DatabaseType;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sqlCondition">格式如col1 = col2</param>
        internal Cond(string sqlCondition, CondRel sqlCondRel)
        {
            m_colName = sqlCondition;
            m_CondRel = sqlCondRel;
            m_ConOpr = CondOpr.None;
            m_queryValue = null;
            m_DbParamName = null;
        }

        internal Cond(string colName, CondOpr sqlCondOpr, object queryValue, CondRel sqlCondRel)
        {
            m_colName = colName;
            m_ConOpr = sqlCondOpr;
            m_queryValue = queryValue;
            m_DbParamName = null;
            m_CondRel = sqlCondRel;
        }

        internal Cond(string colName, CondOpr sqlCondOpr, object queryValue, CondRel sqlCondRel, string dbParamName)
        {
            m_colName = colName;
            m_ConOpr = sqlCondOpr;
            m_queryValue = queryValue;
            m_CondRel = sqlCondRel;
            m_DbParamName = dbParamName;
        }
        /// <summary>
        /// Renders without a postfix and drops the created parameter, so only the text comes back.
        /// </summary>
        public override string ToString()
        {
            DbParameter dbParam;
            return this.ToString(null, out dbParam);
        }
        internal string ToString(string postfix, out DbParameter dbParam)
        {
            StringBuilder sbCond = new StringBuilder();
            sbCond.Append(this.m_colName);
            dbParam = null;
            if (this.m_ConOpr == CondOpr.None)
            {
                //None一般用于列与列之间的比较, 如：col1 = col2
                return sbCond.ToString();
            }
            sbCond.Append(" ");
            sbCond.Append(this.m_ConOpr.ToString());
            sbCond.Append(" ");
            // The placeholder is ':' plus DbParamName, or else colName + 'P' +
            // DbTools.GetRandomNum(3), followed by 'P' + postfix when a postfix is given. For
            // example, column Age with no DbParamName and postfix 2 gives :AgeP<random>P2.
            string strDbParamName = ":" + (string.IsNullOrEmpty(this.m_DbParamName) ? (this.m_colName + "P" + DbTools.GetRandomNum(3)) : this.m_DbParamName) + (string.IsNullOrEmpty(postfix) ? "" : ("P" + postfix));
            sbCond.Append(strDbParamName);
            string valuePrefix = null;
            string valueSuffix = null;
            // Like wraps the value in % on both sides, LikeLeft adds % only before it, and
            // LikeRight adds % only after it. For example, Like with 'ab' binds '%ab%'.
            if (this.m_ConOpr == CondOpr.Like)
            {
                valuePrefix = "%";
                valueSuffix = "%";
            }
            else if (this.m_ConOpr == CondOpr.LikeLeft)
            {
                valuePrefix = "%";
            }
            else if (this.m_ConOpr == CondOpr.LikeRight)
            {
                valueSuffix = "%";
            }
            // Without a wildcard the value is bound as it is, with null becoming DBNull.Value.
            // With a wildcard, string.Concat turns a null value into just the wildcards, such as
            // '%%'.
            dbParam = DbTools.CreateDbParameter(m_DatabaseType, strDbParamName, "@", (valuePrefix == null && valueSuffix == null) ? (m_queryValue ?? DBNull.Value) : string.Concat(valuePrefix, m_queryValue, valueSuffix));
            return sbCond.ToString();
        }
        internal string ToString2()
        {
            StringBuilder sbCond = new StringBuilder();
            sbCond.Append(this.m_colName);
            sbCond.Append(" ");
            // Only NotIN emits an operator and values; any other operator yields the column name
            // and a trailing space.
            if (this.m_ConOpr != CondOpr.NotIN)
            {
                return sbCond.ToString();
            }

            // Values are inlined rather than parameterized, each single quote doubled, inside the
            // parentheses of the list; QueryValue may be any array or list, whatever its item type.
            sbCond.Append(this.CondOpr + " ('" + string.Join("','", ((System.Collections.IEnumerable)QueryValue).Cast<object>().Select(v => v == null ? null : v.ToString().Replace("'", "''")).ToArray()) + "') ");
            return sbCond.ToString();
        }
        internal string ColName { get => m_colName; set => m_colName = value; }
        internal CondOpr CondOpr { get => m_ConOpr; set => m_ConOpr = value; }
        internal CondRel CondRel { get => m_CondRel; set => m_CondRel = value; }
        internal string DbParamName { get => m_DbParamName; set => m_DbParamName = value; }
        internal object QueryValue { get => m_queryValue; set => m_queryValue = value; }
        public DatabaseType DatabaseType { get => m_DatabaseType; set => m_DatabaseType = value; }
    }
}
