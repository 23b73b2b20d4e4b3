// Stand-in for the Vectrosity asset's Joins.
namespace Vectrosity
{
    public enum Joins
    {
        Weld
    }
}
