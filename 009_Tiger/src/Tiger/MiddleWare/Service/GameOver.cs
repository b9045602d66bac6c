// Stands in for the obfuscated OMC identity check (GameOver.IntSafeExchange): its algorithm is not
// in the tree. The check stays in force: no identity is accepted, so the guarded OMC reports refuse.
namespace Tiger.MiddleWare.Service
{
    public static class GameOver
    {
        public static bool IntSafeExchange(string projType, string identity)
        {
            return false;
        }
    }
}
