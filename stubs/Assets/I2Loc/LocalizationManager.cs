// Stand-in for the I2 Localization asset's LocalizationManager: a term table, empty unless terms are added.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly Dictionary<string, string> terms = new Dictionary<string, string>();

        public static void AddTerm(string term, string translation) // host/test only
        {
            terms[term] = translation;
        }

        public static TermData GetTermData(string term)
        {
            string translation;
            return term != null && terms.TryGetValue(term, out translation) ? new TermData { Translation = translation } : null;
        }
    }
}
