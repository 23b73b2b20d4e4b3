// Stand-in for the Vectrosity asset's LineType.
namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }
}
