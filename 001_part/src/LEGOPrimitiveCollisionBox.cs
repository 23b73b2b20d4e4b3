using System.Xml.Serialization;

// 碰撞盒：半尺寸 sX sY sZ，位置 t，绕轴 a 旋转 angle 度
public class LEGOPrimitiveCollisionBox
{
    [XmlAttribute] public float sX;
    [XmlAttribute] public float sY;
    [XmlAttribute] public float sZ;
    [XmlAttribute] public float tx;
    [XmlAttribute] public float ty;
    [XmlAttribute] public float tz;
    [XmlAttribute] public float ax;
    [XmlAttribute] public float ay;
    [XmlAttribute] public float az;
    [XmlAttribute] public float angle;
}
