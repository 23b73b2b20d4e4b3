/*
 * XmlSerializer root that maps the child elements Bounding, GeometryBounding, Collision and
 * Connectivity onto the fields of the same names.
 */
using System.Xml.Serialization;

// 零件数据文件 Blocks/<id>.xml 的根（primitive XML）
[XmlRoot("LEGOPrimitive")]
public class LEGOPrimitive
{
    public LEGOPrimitiveBounding Bounding;
    public LEGOPrimitiveGeometryBounding GeometryBounding;
    public LEGOPrimitiveCollision Collision;
    public LEGOPrimitiveConnectivity Connectivity;
}
