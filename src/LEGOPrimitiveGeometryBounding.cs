/// <summary>
/// Same shape as LEGOPrimitiveBounding: a single AABB child element.
/// </summary>
public class LEGOPrimitiveGeometryBounding
{
    public LEGOPrimitiveBoundingAABB AABB;
}
