/// <summary>
/// Wrapper whose only content is one AABB child element.
/// </summary>
public class LEGOPrimitiveBounding
{
    public LEGOPrimitiveBoundingAABB AABB;
}
