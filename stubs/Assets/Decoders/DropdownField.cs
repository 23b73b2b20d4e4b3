// Stand-in for the obfuscator's string decoder named EasyFeedback.FormFields.DropdownField: returns its argument unchanged (nothing is decoded).
namespace EasyFeedback.FormFields
{
    public static class DropdownField
    {
        public static string PojushParameters(string s, int key)
        {
            return s;
        }
    }
}
