using System.Xml.Serialization;

// 铰链：绕本地 up 转动；type 2k 与 2k+1 配对；oriented 时不能反向连接
public class LEGOPrimitiveConnectivityHinge
{
    [XmlAttribute] public int type;
    [XmlAttribute] public bool oriented;
    [XmlAttribute] public float tx;
    [XmlAttribute] public float ty;
    [XmlAttribute] public float tz;
    [XmlAttribute] public float ax;
    [XmlAttribute] public float ay;
    [XmlAttribute] public float az;
    [XmlAttribute] public float angle;
}
