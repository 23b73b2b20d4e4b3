using System.Xml.Serialization;

// 固定连接：type 2k 与 2k+1 配对
public class LEGOPrimitiveConnectivityFixed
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
