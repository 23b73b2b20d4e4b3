using System.Xml.Serialization;

// 铰链：绕本地 up 转动；type 2k 与 2k+1 配对；oriented 时不能反向连接
public class LEGOPrimitiveConnectivityHinge : LEGOPrimitiveTransform
{
    [XmlAttribute] public int type;
    [XmlAttribute] public bool oriented;
}
