/*
 * Plain record of one placed part: its definition ID, instance ID, world position, rotation and
 * material ID.
 */
using UnityEngine;

/// <summary>
/// 一个零件的存档数据（文件、模板、撤销都用它）
/// </summary>
public class BlockNode
{
    public string BlockId;
    public int InstanceId;
    public Vector3 Position;
    public Quaternion Rotation;
    public string MaterialId;
}
