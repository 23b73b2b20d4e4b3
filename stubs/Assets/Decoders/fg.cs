// Stand-in for the obfuscator's string decoder named Newtonsoft.Json.Utilities.fg: returns its argument unchanged (nothing is decoded).
namespace Newtonsoft.Json.Utilities
{
    public static class fg
    {
        public static string LoadIgnhdex(string s, int key)
        {
            return s;
        }
    }
}
