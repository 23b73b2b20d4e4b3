using System.Xml.Serialization;

public class LEGOPrimitiveConnectivitySlider
{
    [XmlAttribute] public int type;
    [XmlAttribute] public float tx;
    [XmlAttribute] public float ty;
    [XmlAttribute] public float tz;
    [XmlAttribute] public float ax;
    [XmlAttribute] public float ay;
    [XmlAttribute] public float az;
    [XmlAttribute] public float angle;
}
