/*
 * Sphere collider: the inherited placement attributes plus a radius attribute.
 */
using System.Xml.Serialization;

public class LEGOPrimitiveCollisionSphere : LEGOPrimitiveTransform
{
    [XmlAttribute] public float radius;
}
