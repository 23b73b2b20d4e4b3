// 零件预制体里描边子物体的名字
public static class BlockContainer
{
    /// <summary>
    /// This must match the outline child's name in the block prefab.
    /// </summary>
    public const string NodeName = "edge";
}
