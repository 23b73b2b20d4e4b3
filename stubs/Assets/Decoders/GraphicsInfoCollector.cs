// Stand-in for the obfuscator's string decoder named EasyFeedback.GraphicsInfoCollector: returns its argument unchanged (nothing is decoded).
namespace EasyFeedback
{
    public static class GraphicsInfoCollector
    {
        public static string ReaadFormTypeArrayHack(string s, int key)
        {
            return s;
        }
    }
}
