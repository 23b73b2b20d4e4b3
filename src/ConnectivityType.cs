/// <summary>
/// Kinds of connection point; Custom2DField is another name for Field with the same value.
/// </summary>
public enum ConnectivityType
{
    Field,
    Custom2DField = Field,
    Axel,
    Fixed,
    Hinge,
    Ball
}
