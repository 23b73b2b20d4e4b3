// Stand-in for the I2 Localization asset's LocalizationManager: a term table, empty (no terms are added).
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static TermData GetTermData(string term) => null;
    }
}
