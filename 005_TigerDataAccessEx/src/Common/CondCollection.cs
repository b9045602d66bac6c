/*
 * Keeps an ordered list of Cond objects and renders them into one SQL condition string, joining
 * each with its relation keyword and collecting the DbParameter objects the conditions produce.
 * Each AddCond overload stamps the collection's current DatabaseType onto the new Cond. So
 * DatabaseType should be set before conditions are added. An optional child collection is rendered
 * recursively inside parentheses after the collection's own conditions. Its parameters are
 * appended after the parent's.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using System;
namespace Tiger.DataAccessEx.Common
{
    /// <summary>
    /// 条件（Cond）集合类
    /// </summary>
    [Serializable]
    public class CondCollection:List<Tiger.DataAccessEx.Common.Cond> {
		private CondCollection m_ChildCondCollection;

        private CondRel m_ChildCondRel;

        private DatabaseType m_DatabaseType;

        /// <summary>
        /// 添加条件（复杂SQL条件）
        /// </summary>
        /// <param name="sqlCondition">复杂SQL条件</param>
        /// <param name="sqlCondRel">与前面已经存在的条件的关系</param>
        public void AddCond(string sqlCondition, CondRel sqlCondRel) {
            Cond l_Cond = new Cond(sqlCondition, sqlCondRel);
            // The type is copied at add time, so changing DatabaseType later does not update
            // conditions already in the list.
            l_Cond.DatabaseType = m_DatabaseType;
            this.Add (l_Cond);
        }

        /// <summary>
        /// 添加条件（自动参数化）
        /// </summary>
        /// <param name="colName">列名</param>
        /// <param name="sqlCondOpr">条件操作</param>
        /// <param name="queryValue">表达式</param>
        /// <param name="sqlCondRel">与前面已经存在的条件的关系</param>
        public void AddCond(string colName, CondOpr sqlCondOpr, object queryValue, CondRel sqlCondRel) {
            Cond l_Cond = new Cond (colName, sqlCondOpr, queryValue, sqlCondRel);
			l_Cond.DatabaseType = m_DatabaseType;
			this.Add (l_Cond);
        }

        /// <summary>
        /// 添加条件（自动参数化）
        /// </summary>
        public void AddCond(string colName, CondOpr sqlCondOpr, object queryValue, CondRel sqlCondRel, string dbParamName) {
            Cond l_Cond = new Cond (colName, sqlCondOpr, queryValue, sqlCondRel, dbParamName);
			l_Cond.DatabaseType = m_DatabaseType;
			this.Add (l_Cond);
        }

        /// <summary>
        /// 删除条件
        /// </summary>
        public void RemoveCond(string colName) {
            for (int i = 0; i < this.Count; i++) {
                if (this[i].ColName == colName) {
                    this.RemoveAt (i);
                    // Stepping back re-checks the element that shifted into index i, so every
                    // condition with a matching column name is removed, not just the first.
                    i--;
                }
            }
        }

        /// <summary>
        /// 设置子条件集合
        /// </summary>
        public void SetChildCondCollection(CondCollection childCollection, CondRel childCondRel) {
            // Replaces any earlier child group; passing null drops the nested group from later
            // output.
            m_ChildCondCollection = childCollection;
            m_ChildCondRel = childCondRel;
        }

        /// <summary>
        /// 子条件集合
        /// </summary>
        public CondCollection ChildCondCollection {
            get {
                return m_ChildCondCollection;
            }
        }

        /// <summary>
        /// 子条件关系
        /// </summary>
        public CondRel ChildCondRel {
            get {
                return (m_ChildCondRel);
            }
        }

        /// <summary>
        /// 数据库类型（对于泛型类获得泛型方法，此时使用此属性更安全）
        /// </summary>
        public DatabaseType DatabaseType {
            get {
                return m_DatabaseType;
            }
            set {
                m_DatabaseType = value;
            }
        }

        /// <summary>
        /// 将集合中每个条件转换为复杂SQL条件（不参数化）
        /// </summary>
        public override string ToString() {
            // Delegates with a null postfix and throws away the parameter list, so any parameters
            // the conditions create are not returned to the caller.
            List<DbParameter> l_DbParams = null;
            return (ToString(null, out l_DbParams));
        }

        /// <summary>
        /// 将集合中每个条件转换为复杂SQL条件（参数化）
        /// </summary>
        /// <param name="postfix">参数后缀</param>
        /// <param name="dbParams">参数数组</param>
        public string ToString(string postfix, out List<DbParameter> dbParams) {
            StringBuilder l_SBuilder = new StringBuilder();
            DbParameter l_DbParam = null;
            List<DbParameter> l_DbParameterList = null;

            dbParams = new List<DbParameter> ();

            for (int i = 0; i < this.Count; i++) {
                // The first condition's relation is never written; each later relation joins that
                // condition to the one before. For conditions A (And) and B (Or), the output is "A
                // Or B ".
                if (i > 0) {
                    l_SBuilder.Append (this[i].CondRel);
                    l_SBuilder.Append (" ");
                }

				// NotIN conditions are rendered through ToString2 and never add an entry to
				// dbParams.
				if (this[i].CondOpr == CondOpr.NotIN)
				{
					l_SBuilder.Append(this[i].ToString2());
					l_SBuilder.Append(" ");
				}
				else
				{
					l_SBuilder.Append(this[i].ToString(postfix, out l_DbParam));
					l_SBuilder.Append(" ");
					// Only non-null parameters are collected, so dbParams may hold fewer entries
					// than there are conditions.
					if (l_DbParam != null)
					{
						dbParams.Add(l_DbParam);
					}
				}
            }

            // An empty or missing child group adds nothing, not even parentheses.
            if (m_ChildCondCollection != null && m_ChildCondCollection.Count > 0) {
                // With no conditions of its own, the output starts directly with " (", so no
                // dangling relation keyword leads the string.
                if (this.Count > 0) {
                    l_SBuilder.Append (m_ChildCondRel.ToString ());
                }
                l_SBuilder.Append (" (");
				// The same postfix is passed down, so parameters in nested groups use that suffix
				// too.
				l_SBuilder.Append(m_ChildCondCollection.ToString(postfix, out l_DbParameterList));

                l_SBuilder.Append (" )");

				if (l_DbParameterList != null)
				{
					dbParams.AddRange(l_DbParameterList);
				}
            }

            return (l_SBuilder.ToString ());
        }
    }
}
