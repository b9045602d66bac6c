/*
 * Attribute that tags a member with one EnumPosCommand value; the constructor always sets it, so
 * EnumCommand becomes null only if the setter is later given null.
 */
using Globals.PosEnum;
using System;

namespace Globals.Attributes
{
    public class PosAttribute : Attribute
    {
        #region Field

        private Nullable<EnumPosCommand> m_enumCommand;

        #endregion

        #region Property

        public Nullable<EnumPosCommand> EnumCommand
        {
            get { return m_enumCommand; }
            set { m_enumCommand = value; }

        }

        #endregion

        #region Method

        public PosAttribute(EnumPosCommand _Enumcommand)
        {
            EnumCommand = _Enumcommand;
        }

        #endregion
    }
}
