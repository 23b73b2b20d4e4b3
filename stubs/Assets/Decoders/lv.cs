// Stand-in for the obfuscator's string decoder named Nget_Rfloot.lv: returns its argument unchanged (nothing is decoded).
namespace Nget_Rfloot
{
    public static class lv
    {
        public static string ReadBysbon(string s, int key)
        {
            return s;
        }
    }
}
