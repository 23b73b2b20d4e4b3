using System.Xml.Serialization;

// 轴/轴孔，沿本地 up 方向长 length；type < 5 为轴（1 十字轴），否则为孔（6 圆孔，8 十字孔）
public class LEGOPrimitiveConnectivityAxel : LEGOPrimitiveTransform
{
    [XmlAttribute] public int type;
    [XmlAttribute] public float length;
}
