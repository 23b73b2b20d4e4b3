// Stand-in for the I2 Localization asset's TermData.
namespace I2.Loc
{
    public class TermData
    {
    }
}
