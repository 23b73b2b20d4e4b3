using System.Xml.Serialization;

// 二维连接面：type 0 = 凸点面（公），1 = 底面（母，带孔）；width×height 个半凸点格，
// 文本是 (width+1)×(height+1) 个点的 V1，逗号分隔，按行 h=0..height，每行 w=0..width
public class LEGOPrimitiveConnectivityCustom2DField : LEGOPrimitiveTransform
{
    [XmlAttribute] public int type;
    [XmlAttribute] public int width;
    [XmlAttribute] public int height;
    [XmlText] public string Value;

    [XmlIgnore]
    public bool HaveHole => type == 1;
}
