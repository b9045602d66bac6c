/*
 * PropertyRelation records one link between a main and a sub table name, with its TableRel kind
 * and its ColCondCollection. EntityRelation keeps these in order and turns them into joined table
 * text. The PropertyRelation constructor stamps both names into the given collection, which passes
 * them on to every condition it holds. EntityRelation.ToString walks the relations and writes the
 * main name unless the text already contains it. It then writes a comma or an outer join keyword,
 * the sub name and the collection's condition text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tiger.DataAccessEx.Common
{
    /// <summary>
    /// 属性之间的连接关系
    /// </summary>
    [Serializable]
    public class PropertyRelation
    {
        private string m_MainTabName;
        private string m_SubTabName;
        /// <summary>
        /// Only the reference is kept, so later changes to the passed collection show up in
        /// ToString output.
        /// </summary>
        private ColCondCollection m_colCollection;        
        private TableRel m_TabRel;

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
            }
        }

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
            }
        }

        /// <summary>
        /// 连接方式
        /// </summary>
        public TableRel TabRel
        {
            get
            {
                return m_TabRel;
            }
            set
            {
                m_TabRel = value;
            }
        }

        /// <summary>
        /// 条件定义
        /// </summary>
        public ColCondCollection ConCollection
        {
            get
            {
                return m_colCollection;
            }
            // Unlike the constructor, this setter does not copy MainTabName or SubTabName onto the
            // new collection's conditions.
            set
            {
                m_colCollection = value;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="mainTabName">主属性</param>
        /// <param name="subTabName">子属性</param>
        /// <param name="colCollection">条件定义集合</param>
        /// <param name="tableRel">连接类型</param>
        public PropertyRelation(string mainTabName, string subTabName, ColCondCollection colCollection, TableRel tableRel)
        {
            this.m_MainTabName = mainTabName;
            this.m_SubTabName = subTabName;
            this.m_colCollection = colCollection;
            // These setters overwrite the names on every condition already in the collection; a
            // null colCollection throws NullReferenceException here.
            this.m_colCollection.MainTabName = mainTabName;
            this.m_colCollection.SubTabName = subTabName;
            this.m_TabRel = tableRel;
        }
    }

    /// <summary>
    /// 是一个包含了大量属性之间连接关系的集合类
    /// </summary>
    public class EntityRelation : List<PropertyRelation>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public EntityRelation()
            : base()
        {
        }

        /// <summary>
        /// 添加连接关系
        /// </summary>
        /// <param name="mainTabName">主属性</param>
        /// <param name="subTabName">子属性</param>
        /// <param name="colCollection">条件定义集合</param>
        /// <param name="tabRel">连接类型</param>
        public void AddRelation(string mainTabName, string subTabName, ColCondCollection colCollection, TableRel tabRel)
        {
            // The caller's collection is modified: its table names are replaced by mainTabName and
            // subTabName.
            PropertyRelation o = new PropertyRelation(mainTabName, subTabName, colCollection, tabRel);
            this.Add(o);
        }

        /// <summary>
        /// 拼接SQL语句
        /// </summary>
        /// <returns>六件套，有逗号，最后没有别名</returns>
        public override string ToString()
        {
            string str = "";
            foreach (PropertyRelation s in this)
            {
                // This is a substring test, so a main name that appears anywhere in the text so
                // far, even inside another name, is not written again. E.g. relations (A, B,
                // Inner) then (A, C, Left) give "A, B c1 " and then " LEFT OUTER JOIN  C c2 ",
                // with A written once.
                if (!str.Contains(s.MainTabName))
                {
                    str += s.MainTabName;
                }
                // Any TableRel value other than Inner, Left or Right adds nothing between the main
                // and sub names.
                if (s.TabRel == TableRel.Inner)
                {
                    str += ",";
                }
                else if (s.TabRel == TableRel.Left)
                {
                    str += " LEFT OUTER JOIN ";
                }
                else if (s.TabRel == TableRel.Right)
                {
                    str += " RIGHT OUTER JOIN ";
                }
                str += " " + s.SubTabName;
                // ConCollection must be non-null here; its text already ends with a space when it
                // holds conditions.
                str += " " + s.ConCollection.ToString();
            }
            return str;
        }
    }
}
