/*
 * Items collects Box and Sphere child elements in document order, typed by element name.
 */
using System.Xml.Serialization;

public class LEGOPrimitiveCollision
{
    [XmlElement("Box", typeof(LEGOPrimitiveCollisionBox))]
    [XmlElement("Sphere", typeof(LEGOPrimitiveCollisionSphere))]
    public object[] Items;
}
