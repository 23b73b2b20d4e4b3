/*
 * Axis-aligned box read from six XML attributes giving its minimum and maximum corner coordinates.
 */
using System.Xml.Serialization;

public class LEGOPrimitiveBoundingAABB
{
    [XmlAttribute] public float minX;
    [XmlAttribute] public float minY;
    [XmlAttribute] public float minZ;
    [XmlAttribute] public float maxX;
    [XmlAttribute] public float maxY;
    [XmlAttribute] public float maxZ;
}
