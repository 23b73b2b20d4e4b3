// Stand-in for the obfuscator's string decoder named DustinHorne.Json.Examples.JNObjectType: returns its argument unchanged (nothing is decoded).
namespace DustinHorne.Json.Examples
{
    public static class JNObjectType
    {
        public static string set_Requihremd(string s, int key)
        {
            return s;
        }
    }
}
