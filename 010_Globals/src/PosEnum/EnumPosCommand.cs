namespace Globals.PosEnum
{
    /// <summary>
    /// The sales commands a POS attribute can name. Nothing in the program names a member yet.
    /// </summary>
    public enum EnumPosCommand
    {
        None
    }
}
