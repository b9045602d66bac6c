namespace zNiI4E5BCtDIeX2ZOu
{
    /// <summary>
    /// The obfuscator's string table. Its strings are not in this tree and stay hidden: every
    /// lookup answers null, and callers treat that as "no value".
    /// </summary>
    public static class JvcPLNnlO0s99rHu6y
    {
        public static string HoWxXgoKb(int id)
        {
            return null;
        }
    }
}
