/*
 * Collects the parts whose connection state must be recomputed around a move, in one shared set.
 * MarkDirty adds parts and their current neighbors, and Update recomputes each part in the set.
 * UpdateSelection adds the selection's new neighbors, recomputes and empties the set. Reset
 * empties it without recomputing.
 */
using System.Collections.Generic;

// 移动零件时，只重算被移动零件和它们邻居的连接点占用情况
public static class ConnectivityManager
{
    private static readonly HashSet<BlockInstance> dirty = new HashSet<BlockInstance>();

    public static void Reset() => dirty.Clear();

    // 在零件还静止时调用：记下它们和当前相连的零件
    public static void MarkDirty(IEnumerable<BlockInstance> blocks)
    {
        List<BlockInstance> list = new List<BlockInstance>();
        foreach (BlockInstance block in blocks)
        {
            dirty.Add(block);
            block.GetConnectBlock(list);
        }
        dirty.UnionWith(list);
    }

    public static void Update()
    {
        foreach (BlockInstance block in dirty)
        {
            // A destroyed Unity object compares equal to null, so parts deleted since they were
            // marked are skipped.
            if (block != null)
                block.ReCalculateConnectiveActivity();
        }
    }

    // 放下之后：重算选中的零件、原来的邻居和新的邻居
    public static void UpdateSelection()
    {
        MarkDirty(Creator.Instance.SelectedBlocks.Values);
        Update();
        dirty.Clear();
    }
}
