/*
 * Slider connection with a placement and an integer type attribute.
 */
using System.Xml.Serialization;

public class LEGOPrimitiveConnectivitySlider : LEGOPrimitiveTransform
{
    [XmlAttribute] public int type;
}
