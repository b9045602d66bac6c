/*
 * Provides a closed set of SQL comparison operator fragments as shared static instances. Callers
 * pick an operator by reference and get its SQL text through ToString, and the private constructor
 * stops new operators being made.
 */
using System;

namespace Tiger.DataAccessEx.Common
{
    [Serializable]
    public class CondOpr
    {
        private string m_sqlCondOpr;

        private CondOpr(string sqlCondOpr)
        {
            this.m_sqlCondOpr = sqlCondOpr;
        }

        /// <summary>
        /// None holds null, so ToString returns null, and in C# concatenating null adds nothing to
        /// a string.
        /// </summary>
        public static readonly CondOpr None = new CondOpr(null);

        public static readonly CondOpr Equals = new CondOpr("=");
        public static readonly CondOpr NotEquals = new CondOpr("<>");
        public static readonly CondOpr NotIN = new CondOpr("NOT IN");

        /// <summary>
        /// All three like members hold the same fragment. It starts with a space and ends at '@',
        /// so whatever text is appended next continues it.
        /// </summary>
        public static readonly CondOpr LikeLeft = new CondOpr(" like '%' + @");
        public static readonly CondOpr Like = new CondOpr(" like '%' + @");
        public static readonly CondOpr LikeRight = new CondOpr(" like '%' + @");

        public static readonly CondOpr MoreAndEquals = new CondOpr(">=");
        public static readonly CondOpr LessAndEquals = new CondOpr("<=");
        public static readonly CondOpr GreaterThan = new CondOpr(">");
        public static readonly CondOpr LessThan = new CondOpr("<");

        public override string ToString()
        {
            return m_sqlCondOpr;
        }

    }
}
