/*
 * Holds one query condition: a main entity property, an optional operator with a second property,
 * and the relation (such as NOT, AND or OR) that joins it to other conditions. The internal
 * constructors set the property, operator and relation. The public table-name properties are set
 * afterwards and only change the text that ToString builds. ToString renders the condition as
 * table-qualified text and adds % wildcards around the sub side for the like operators.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace Tiger.DataAccessEx.Common
{
    /// <summary>
	/// 保存一个查询条件的信息
	/// </summary>
	[Serializable()]
    public class ColCond
    {
        /// <summary>
        /// Optional qualifier; when it is null or empty, ToString writes the main property without
        /// a table prefix.
        /// </summary>
        private string m_MainTabName;
        /// <summary>
        /// ToString does not check this for empty, unlike the main table, so a null value still
        /// gives a leading dot before the sub property.
        /// </summary>
        private string m_SubTabName;

        private string m_MainProperty;
        private string m_SubProperty;

        private CondRel m_CondRel;
        private CondOpr m_ConOpr;

        /// <summary>
        /// 构造函数1
        /// </summary>
        /// <param name="sqlCondition">属性名，返回组成查询条件值</param>
        /// <param name="sqlCondRel">查询关系，如<![CDATA[NOT、AND、OR 等]]></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ColCond(string sqlCondition, CondRel sqlCondRel)
        {
            // The single-argument form leaves the operator at None, so ToString emits only the
            // main part and the sub fields stay null.
            this.m_MainProperty = sqlCondition;
            this.m_CondRel = sqlCondRel;
            this.m_ConOpr = CondOpr.None;
        }

        /// <summary>
        /// 构造函数2
        /// </summary>
        /// <param name="mainProperty">主实体属性</param>
        /// <param name="sqlCondOpr">查询运算符，如<![CDATA[大于、小于、等于 递增 递减 等]]></param>
        /// <param name="subProperty">子实体属性</param>
        /// <param name="sqlCondRel">查询关系，如<![CDATA[NOT、AND、OR 等]]></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ColCond(string mainProperty, CondOpr sqlCondOpr, string subProperty, CondRel sqlCondRel)
        {
            this.m_MainProperty = mainProperty;
            this.m_ConOpr = sqlCondOpr;
            this.m_SubProperty = subProperty;
            this.m_CondRel = sqlCondRel;
        }


        /// <summary>
        /// 输出字符串的重写方法
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            StringBuilder a = new StringBuilder();

            if (!string.IsNullOrEmpty(m_MainTabName))
            {
                a.Append(m_MainTabName + ".");
            }
            a.Append(this.m_MainProperty);

            // With CondOpr.None the condition is just the column reference; otherwise the
            // operator's enum member name is appended, followed by the sub column.
            if (this.m_ConOpr != CondOpr.None)
            {
                a.Append(this.m_ConOpr.ToString());

                string strLikeLeft = "";
                string strLikeRight = "";

                // Like puts % on both sides, LikeLeft only in front and LikeRight only behind;
                // e.g. main T.A, LikeLeft, sub S.B gives T.ALikeLeft%S.B.
                if ((this.m_ConOpr == CondOpr.Like) || (this.m_ConOpr == CondOpr.LikeLeft))
                {
                    strLikeLeft = "%";
                }
                if ((this.m_ConOpr == CondOpr.Like) || (this.m_ConOpr == CondOpr.LikeRight))
                {
                    strLikeRight = "%";
                }

                // No spaces are inserted between the parts, and the wildcards sit outside the
                // table-qualified sub column.
                a.Append(strLikeLeft + this.m_SubTabName + "." + m_SubProperty + strLikeRight);
            }

            return a.ToString();
        }

        #region 属性

        public string MainTabName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MainTabName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_MainTabName = value; }
        }

        public string SubTabName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_SubTabName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_SubTabName = value; }
        }

        public string MainProperty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MainProperty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_MainProperty = value; }
        }

        public string SubProperty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_SubProperty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_SubProperty = value; }
        }

        internal CondOpr CondOpr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ConOpr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_ConOpr = value; }
        }

        internal CondRel CondRel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_CondRel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_CondRel = value; }
        }

        #endregion
    }
}
