/*
 * Keeps Order terms in insertion order and renders them as one ORDER BY clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tiger.DataAccessEx.Common
{
    [Serializable]
    public class OrderCollection : List<Order>
    {
        public void AddOrder(string colName, OrderBy orderBy)
        {
            Order order = new Order(colName, orderBy);
            this.Add(order);
        }

        public override string ToString()
        {
            // An empty list returns null instead of a bare ORDER BY.
            if (this.Count <= 0) return null;

            StringBuilder sb = new StringBuilder();
            sb.Append(" ORDER BY ");
            for (int i = 0; i < this.Count; i++)
            {
                // For columns A then B, this gives " ORDER BY A x ,B y", where x and y are the
                // ordering texts.
                if (i > 0)
                    sb.Append(" ,");
                sb.Append(this[i].ToString());
            }

            return sb.ToString();
        }
    }
}
