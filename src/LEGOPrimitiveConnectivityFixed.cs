using System.Xml.Serialization;

// 固定连接：type 2k 与 2k+1 配对
public class LEGOPrimitiveConnectivityFixed : LEGOPrimitiveTransform
{
    [XmlAttribute] public int type;
}
