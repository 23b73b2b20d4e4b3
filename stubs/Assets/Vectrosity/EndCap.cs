// Stand-in for the Vectrosity asset's EndCap.
namespace Vectrosity
{
    public enum EndCap
    {
        Front
    }
}
