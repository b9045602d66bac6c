/*
 * Builds the text of a SELECT statement, together with the DbParameter list produced by its
 * condition collection, from a table name, columns, conditions and ordering. The constructors take
 * either structured CondCollection/OrderCollection objects or raw where, group and order
 * fragments. ToString(out) assembles the parts in a fixed order: select, top, columns, from, lock
 * hint, where, paging subquery, group, order. For SqlServer and Agent, paging uses TOP with a "not
 * in" subquery over the key column; other database types get no paging text from this class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;


namespace Tiger.DataAccessEx.Common
{
    public class SqlTextSelect
    {
        string[] m_Columns;
        /// <summary>
        /// When true and the type is SqlServer or Agent, ToString adds a "with (nolock)" table
        /// hint.
        /// </summary>
        bool m_Locked;
        OrderCollection m_OrderConds;
        /// <summary>
        /// One-based page number; pages above 1 trigger the "not in" exclusion subquery in
        /// ToString.
        /// </summary>
        int m_Page;
        /// <summary>
        /// Rows per page; zero or less turns off TOP and paging.
        /// </summary>
        int m_PageSize;
        CondCollection m_SqlConds;
        string m_TableName;

        /// <summary>
        /// 主键
        /// </summary>
        string m_UniKeyColumn;
        DatabaseType m_DatabaseType;
        /// <summary>
        /// Raw SQL fragments set only by the last constructor. Each is appended as written, without
        /// parameters.
        /// </summary>
        string m_wheresql;
        string m_groupSql;
        string m_orderSql;

        /// <summary>
        /// Unpaged form with no ordering. It forwards to the next constructor with null orderConds.
        /// </summary>
        public SqlTextSelect(DatabaseType _dType, string tableName, string[] columns, CondCollection sqlConds, bool locked = false) : this(_dType, tableName, columns, sqlConds, null, locked)
        {
        }

        /// <summary>
        /// Unpaged form. PageSize is fixed at 0 and Page at 1, so ToString never emits TOP or a
        /// paging subquery. The database type is pushed into sqlConds so the conditions render for
        /// the same dialect.
        /// </summary>
        public SqlTextSelect(DatabaseType _dType, string tableName, string[] columns, CondCollection sqlConds, OrderCollection orderConds, bool locked = false)
        {
            this.DatabaseType = _dType;
            m_TableName = tableName;
            m_Columns = columns;
            m_SqlConds = sqlConds;
            m_Locked = locked;
            m_OrderConds = orderConds;
            m_PageSize = 0;
            m_Page = 1;
            if (sqlConds != null)
            {
                m_SqlConds.DatabaseType = _dType;
            }
            m_UniKeyColumn = null;
        }

        
        /// <summary>
        /// Paged form without a key column. Page is stored without clamping, and no key is checked.
        /// </summary>
        public SqlTextSelect(DatabaseType _dType, string tableName, string[] columns, CondCollection sqlConds, OrderCollection orderConds, int pageSize, int page, bool locked = false)
        {
            this.DatabaseType = _dType;
            m_TableName = tableName;
            m_Columns = columns;
            m_SqlConds = sqlConds;
            m_Locked = locked;
            m_OrderConds = orderConds;
            m_PageSize = pageSize;
            m_Page = page;
            if (sqlConds != null)
            {
                m_SqlConds.DatabaseType = _dType;
            }
            m_UniKeyColumn = null;
        }


        /// <summary>
        /// Paged form with a key column. The key is needed because later pages exclude earlier rows
        /// by key, so SqlServer or Agent with a positive pageSize throws if it is missing. Example:
        /// pageSize 10 on SqlServer with a null key throws, while on other types it is accepted.
        /// </summary>
        public SqlTextSelect(DatabaseType _dType, string tableName, string uniKeyColumn, string[] columns, int pageSize, int page, CondCollection sqlConds, OrderCollection orderConds, bool locked = false)
        {
            this.DatabaseType = _dType;
            this.m_TableName = tableName;
            this.m_UniKeyColumn = uniKeyColumn;
            this.m_Columns = columns;
            this.m_SqlConds = sqlConds;
            if (pageSize > 0 && (_dType == DatabaseType.SqlServer || _dType == DatabaseType.Agent) && string.IsNullOrEmpty(uniKeyColumn))
            {
                throw new NullReferenceException("分页查询时必须提供主键");
            }
            this.m_PageSize = pageSize;
            m_OrderConds = orderConds;
            this.m_Page = page;
            // Pages below 1 are raised to 1 so the skip count pageSize*(Page-1) in ToString is
            // never negative.
            if (this.m_Page < 1)
            {
                this.m_Page = 1;
            }
            if (sqlConds != null)
            {
                sqlConds.DatabaseType = _dType;
            }
            m_Locked = locked;
        }


        /// <summary>
        /// Raw-fragment form. wheresql is placed after " where " and groupSql/orderSql are appended
        /// with a leading space, so the where fragment must omit the WHERE keyword. The group and
        /// order fragments are inserted exactly as given. The lock hint is always off here.
        /// </summary>
        public SqlTextSelect(DatabaseType _dType, string tableName, string wheresql, string groupSql,string orderSql, string uniKeyColumn, string[] columns, int pageSize, int page)
        {
            m_TableName = tableName;
            m_wheresql = wheresql;
            m_groupSql = groupSql;
            m_orderSql = orderSql;
            m_Columns = columns;
            if (pageSize > 0 && (_dType == DatabaseType.SqlServer || _dType == DatabaseType.Agent) && string.IsNullOrEmpty(uniKeyColumn))
            {
                throw new NullReferenceException("分页查询时必须提供主键");
            }
            m_PageSize = pageSize;
            m_UniKeyColumn = uniKeyColumn;
            m_Page = page;
            if (m_Page < 1)
            {
                m_Page = 1;
            }
            this.DatabaseType = _dType;
            if (m_SqlConds != null)
            {
                m_SqlConds.DatabaseType = _dType;
            }
            m_Locked = false;
        }



        /// <summary>
        /// Renders the SQL and discards the parameter list. It suits logging, but the text alone
        /// cannot run if conditions produced parameters.
        /// </summary>
        public override string ToString()
        {
            List<DbParameter> dbParams;
            return this.ToString(out dbParams);
        }

        /// <summary>
        /// Assembles the statement and returns, through dbParams, every parameter created while
        /// rendering the conditions, in the order their placeholders appear.
        /// </summary>
        public string ToString(out List<DbParameter> dbParams)
        {
            dbParams = new List<DbParameter>();
            StringBuilder sqlString = new StringBuilder("select ");
            // Only SqlServer and Agent get TOP, nolock and paging syntax; for other types PageSize
            // and Page have no effect on the text.
            bool pagedType = this.m_DatabaseType == DatabaseType.SqlServer || this.m_DatabaseType == DatabaseType.Agent;
            if (pagedType && m_PageSize > 0)
            {
                sqlString.Append("top ");
                sqlString.Append(m_PageSize);
            }
            if (m_Columns == null || m_Columns.Length == 0)
            {
                sqlString.Append("*");
            }
            else
            {
                // A first column starting with "into " gets a "*" written before it, so columns
                // {"into T"} on table X render as "select  * into T from X".
                sqlString.Append(m_Columns[0].StartsWith("into ") ? " * " : " ");
                for (int i = 0; i < m_Columns.Length; i++)
                {
                    string s = m_Columns[i];
                    if (this.m_DatabaseType == DatabaseType.SqlServer && m_PageSize <= 0 && s.ToLower().Contains("order by") && s.Length < 20)
                    {
                        int indexOf = s.IndexOf("order by");
                        s = s.Insert(indexOf + 1, "top 10000") + "";
                    }
                    if (i > 0)
                    {
                        sqlString.Append(",");
                    }
                    sqlString.Append(s);
                }
            }
            sqlString.Append(" from ");
            sqlString.Append(this.m_TableName);
            if (m_Locked && pagedType)
            {
                sqlString.Append(" with (nolock) ");
            }
            bool containsWhere = false;
            // Conditions count as present when the collection has items of its own or a non-empty
            // child collection, so a collection holding only nested groups still emits a where
            // clause.
            bool hasConds = m_SqlConds != null && (m_SqlConds.Count > 0 || (m_SqlConds.ChildCondCollection != null && m_SqlConds.ChildCondCollection.Count > 0));
            if (hasConds)
            {
                sqlString.Append(" where ");
                List<DbParameter> childparams;
                // Parameters from the condition rendering are collected so the caller can bind
                // them alongside the text.
                sqlString.Append(m_SqlConds.ToString(null, out childparams));
                if (childparams != null)
                {
                    dbParams.AddRange(childparams);
                }
                containsWhere = true;
            }
            if (!string.IsNullOrEmpty(m_wheresql))
            {
                sqlString.Append(" where ");
                sqlString.Append(m_wheresql);
                containsWhere = true;
            }
            if (containsWhere)
            {
                sqlString.Append("");
            }
            // Skips earlier pages by excluding their keys. Example: PageSize 20, Page 3, key Id
            // gives "top 20 … where … and Id not in (select top 40 Id from T where … order …)".
            // The subquery repeats the same filter, grouping and order, so the 40 excluded rows
            // match the first two pages of the outer query.
            if (pagedType && this.m_PageSize > 0 && this.m_Page > 1)
            {
                if (containsWhere)
                {
                    sqlString.Append(" and ");
                }
                else
                {
                    sqlString.Append(" where ");
                }
                sqlString.Append(this.m_UniKeyColumn);
                sqlString.Append(" not in (select top ");
                sqlString.Append(this.m_PageSize * (this.m_Page - 1));
                sqlString.Append(" ");
                sqlString.Append(this.m_UniKeyColumn);
                sqlString.Append(" from ");
                sqlString.Append(this.m_TableName);
                if (hasConds)
                {
                    sqlString.Append(" where ");
                    List<DbParameter> childParams;
                    // The conditions are rendered a second time for the subquery, and that
                    // rendering's parameters are appended to dbParams as well.
                    sqlString.Append(m_SqlConds.ToString("", out childParams));
                    if (childParams != null)
                    {
                        dbParams.AddRange(childParams);
                    }
                }
                if (!string.IsNullOrEmpty(m_wheresql))
                {
                    sqlString.Append(" where ");
                    sqlString.Append(m_wheresql);
                }
                if (!string.IsNullOrEmpty(m_groupSql))
                {
                    sqlString.Append(" ");
                    sqlString.Append(m_groupSql);
                }
                if (!string.IsNullOrEmpty(m_orderSql))
                {
                    sqlString.Append(" ");
                    sqlString.Append(m_orderSql);
                }
                // Inside the subquery both the raw order fragment and OrderConds are appended when
                // both are set. The outer query below uses only one of them.
                if (this.m_OrderConds != null && this.m_OrderConds.Count > 0)
                {
                    sqlString.Append(" ");
                    sqlString.Append(this.m_OrderConds.ToString());
                }
                sqlString.Append(")");
            }
            if (!string.IsNullOrEmpty(m_groupSql))
            {
                sqlString.Append(" ");
                sqlString.Append(m_groupSql);
            }
            // For the outer query the raw order fragment wins, and OrderConds is used only when no
            // raw order was given.
            if (!string.IsNullOrEmpty(m_orderSql))
            {
                sqlString.Append(" ");
                sqlString.Append(m_orderSql);
            }
            else if (this.m_OrderConds != null && this.m_OrderConds.Count > 0)
            {
                sqlString.Append(" ");
                sqlString.Append(this.m_OrderConds.ToString());
            }
            return sqlString.ToString();
        }

        public string[] Columns
        {
            get
            {
                return m_Columns;
            }
            set
            {
                m_Columns = value;
            }
        }

        public OrderCollection OrderConds
        {
            get
            {
                return m_OrderConds;
            }
            set
            {
                m_OrderConds = value;
            }
        }
        /// <summary>
        /// Unlike the constructors, this setter does not clamp values below 1.
        /// </summary>
        public int Page
        {
            get
            {
                return m_Page;
            }
            set
            {
                m_Page = value;
            }
        }
        public int PageSize
        {
            get
            {
                return m_PageSize;
            }
            set
            {
                m_PageSize = value;
            }
        }
        public CondCollection SqlConds
        {
            get
            {
                return m_SqlConds;
            }
            set
            {
                m_SqlConds = value;
            }
        }

        public string TableName
        {
            get
            {
                return m_TableName;
            }
            set
            {
                m_TableName = value;
            }
        }
        /// <summary>
        /// Setting this does not repeat the constructor check that requires a key for paged
        /// SqlServer and Agent queries.
        /// </summary>
        public string UniKeyColumn
        {
            get
            {
                return m_UniKeyColumn;
            }
            set
            {
                m_UniKeyColumn = value;
            }
        }
        /// <summary>
        /// Changing the type here does not pass it to SqlConds, as the constructors do, so
        /// conditions may keep rendering for the previous type.
        /// </summary>
        public DatabaseType DatabaseType
        {
            get
            {
                return m_DatabaseType;
            }
            set
            {
                m_DatabaseType = value;
            }
        }
    }
}
