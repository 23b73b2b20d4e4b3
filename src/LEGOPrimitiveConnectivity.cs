/*
 * Items holds every connection element in document order. Each element becomes the class matching
 * its name: Custom2DField, Axel, Fixed, Hinge or Slider.
 */
using System.Xml.Serialization;

public class LEGOPrimitiveConnectivity
{
    [XmlElement("Custom2DField", typeof(LEGOPrimitiveConnectivityCustom2DField))]
    [XmlElement("Axel", typeof(LEGOPrimitiveConnectivityAxel))]
    [XmlElement("Fixed", typeof(LEGOPrimitiveConnectivityFixed))]
    [XmlElement("Hinge", typeof(LEGOPrimitiveConnectivityHinge))]
    [XmlElement("Slider", typeof(LEGOPrimitiveConnectivitySlider))]
    public object[] Items;
}
