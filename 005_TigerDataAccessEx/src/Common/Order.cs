/*
 * Pairs a column name with an ordering value and renders them as one ORDER BY term: the column, a
 * space, then the value's ToString. Its internal constructor means code outside the assembly
 * creates terms through OrderCollection.AddOrder.
 */
using System;

namespace Tiger.DataAccessEx.Common
{
    [Serializable]
    public class Order
    {
        private string m_ColName;
        private OrderBy m_OrderBy;

        internal Order(string colName, OrderBy orderBy)
        {
            this.m_ColName = colName;
            this.m_OrderBy = orderBy;
        }

        public override string ToString()
        {
            return this.m_ColName + " " + this.m_OrderBy.ToString();
        }

        internal string ColName
        {
            get { return m_ColName; }
            set { m_ColName = value; }
        }

        internal OrderBy OrderBy
        {
            get { return m_OrderBy; }
            set { m_OrderBy = value; }
        }
    }
}
