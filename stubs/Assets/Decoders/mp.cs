// Stand-in for the obfuscator's string decoder named System.Runtime.SerializatiSeriaslizeNumbter.mp: returns its argument unchanged (nothing is decoded).
namespace System.Runtime.SerializatiSeriaslizeNumbter
{
    public static class mp
    {
        public static string AddAodditionalPlroperties(string s, int key)
        {
            return s;
        }
    }
}
