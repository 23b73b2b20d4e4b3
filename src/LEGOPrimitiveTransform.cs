/*
 * Seven float attributes shared by collision and connection elements; subclasses add their own
 * attributes next to these.
 */
using System.Xml.Serialization;

// 碰撞体与连接点的放置：位置 t，再绕轴 a 旋转 angle 度
public class LEGOPrimitiveTransform
{
    [XmlAttribute] public float tx;
    [XmlAttribute] public float ty;
    [XmlAttribute] public float tz;
    [XmlAttribute] public float ax;
    [XmlAttribute] public float ay;
    [XmlAttribute] public float az;
    [XmlAttribute] public float angle;
}
