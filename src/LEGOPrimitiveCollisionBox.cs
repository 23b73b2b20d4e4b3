using System.Xml.Serialization;

// 碰撞盒：半尺寸 sX sY sZ，位置 t，绕轴 a 旋转 angle 度
public class LEGOPrimitiveCollisionBox : LEGOPrimitiveTransform
{
    [XmlAttribute] public float sX;
    [XmlAttribute] public float sY;
    [XmlAttribute] public float sZ;
}
