/*
 * Resolves an id to its decrypted table string, with negative ids reading a separate array.
 */
namespace Tiger.App.Service.Resources
{
    public static partial class StringTable
    {
        public static string Get(int id)
        {
            string text = null;
            text = ((id < 0) ? NegativeEntries[-id - 1] : Entries[id]).Decrypt(Key, Salt);
            return text;
        }
    }
}
