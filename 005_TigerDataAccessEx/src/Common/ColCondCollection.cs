/*
 * Holds a list of ColCond join conditions that share one main and one sub table name, and renders
 * them as a single condition text. Setting MainTabName or SubTabName pushes the value onto every
 * condition already in the list. AddCond copies the stored names onto each new condition only when
 * they are non-empty, so the names may be set before or after conditions are added. ToString joins
 * the conditions, writing each later condition's CondRel before it. PropertyRelation's constructor
 * sets both names when it receives the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tiger.DataAccessEx.Common
{
    /// <summary>
    /// 列集合对于属性的一个进一步的描述
    /// </summary>
    [Serializable]
    public class ColCondCollection : List<ColCond>
    {
        private string m_MainTabName;
        /// <summary>
        /// 主属性
        /// </summary>
        public string MainTabName
        {
            get
            {
                return m_MainTabName;
            }
            set
            {
                m_MainTabName = value;
                // Every existing condition is overwritten here, even with null or empty, unlike
                // AddCond, which skips empty names.
                foreach (ColCond o in this)
                {
                    o.MainTabName = m_MainTabName;
                }
            }
        }

        private string m_SubTabName;
        /// <summary>
        /// 子属性
        /// </summary>
        public string SubTabName
        {
            get
            {
                return m_SubTabName;
            }
            set
            {
                m_SubTabName = value;
                foreach (ColCond o in this)
                {
                    o.SubTabName = m_SubTabName;
                }
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ColCondCollection()
            : base()
        {
        }

        /// <summary>
        /// 将条件的定义添加到属性连接关系的条件集合
        /// </summary>
        /// <param name="sqlCondition">条件SQL</param>
        /// <param name="sqlCondRel">多个条件的关系</param>
        public void AddCond(string sqlCondition, CondRel sqlCondRel)
        {
            ColCond o = new ColCond(sqlCondition, sqlCondRel);
            // With an empty name, the new condition keeps whatever table name its own constructor
            // left.
            if (!string.IsNullOrEmpty(m_MainTabName))
            {
                o.MainTabName = m_MainTabName;
            }
            if (!string.IsNullOrEmpty(m_SubTabName))
            {
                o.SubTabName = m_SubTabName;
            }
            this.Add(o);
        }

        /// <summary>
        /// 将条件的定义添加到属性连接关系的条件集合
        /// </summary>
        /// <param name="mainProperty">主属性</param>
        /// <param name="sqlCondOpr">条件上的符号，如in等</param>
        /// <param name="subProperty">子属性</param>
        /// <param name="sqlCondRel">多个条件的关系</param>
        public void AddCond(string mainProperty, CondOpr sqlCondOpr, string subProperty, CondRel sqlCondRel)
        {
            ColCond o = new ColCond(mainProperty, sqlCondOpr, subProperty, sqlCondRel);
            if (!string.IsNullOrEmpty(m_MainTabName))
            {
                o.MainTabName = m_MainTabName;
            }
            if (!string.IsNullOrEmpty(m_SubTabName))
            {
                o.SubTabName = m_SubTabName;
            }
            Add(o);
        }

        /// <summary>
        /// 通过主属性移除条件集合中的事先定义的条件
        /// </summary>
        /// <param name="mainProperty">主属性</param>
        public void RemoveCond(string mainProperty)
        {
            // The i-- after RemoveAt makes the element that shifted down into slot i be checked
            // too; e.g. with matches at indexes 1 and 2, both are removed.
            for (int i = 0; i < this.Count(); i++)
            {
                if (this[i].MainProperty == mainProperty)
                {
                    this.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 拼接SQL语句
        /// </summary>
        /// <returns>SQL语句</returns>
        public override string ToString()
        {
            StringBuilder strBuild = new StringBuilder();
            for (int i = 0; i < Count; i++)
            {
                // The first condition gets no relation word, so conditions A and B render as
                // "A-text B.CondRel B-text ", each followed by a space.
                if (i > 0)
                {
                    strBuild.Append(this[i].CondRel.ToString());
                    strBuild.Append(" ");
                }
                // Conditions with the NotIN operator write no condition text of their own in this
                // output.
                if (this[i].CondOpr != CondOpr.NotIN)
                {
                    strBuild.Append(this[i].ToString());
                    strBuild.Append(" ");
                }
            }
            return strBuild.ToString();
        }        
    }
}
