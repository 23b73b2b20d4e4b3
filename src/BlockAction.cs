/*
 * Base for undoable edits. Subclasses implement Undo and Redo and use Delete and Create to remove
 * parts, or rebuild them from saved BlockNode data under their original instance IDs. Delete first
 * records which groups held each part and which parts were hidden. A later Create uses those
 * records to restore group membership and hidden state after recreating the parts.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 可撤销的操作：记下需要的数据，按 InstanceID 撤销和重做。
/// </summary>
public abstract class BlockAction
{
    // 删除时记下零件所在的组和隐藏状态，重建时还原
    private List<KeyValuePair<Group, int>> mGroups = new List<KeyValuePair<Group, int>>();
    private List<int> mHidden = new List<int>();

    public abstract void Undo(Creator creator);

    public abstract void Redo(Creator creator);

    protected void Remember(Creator creator, List<BlockNode> nodes)
    {
        // Pairs each group with each given part that it lists, so a part in two groups yields two
        // pairs.
        mGroups = creator.GroupManager.Groups.SelectMany(g => nodes.Where(n => g.BlockList.Contains(n.InstanceId))
            .Select(n => new KeyValuePair<Group, int>(g, n.InstanceId))).ToList();
        // Reads Visible from the live instance, so this must run while the parts still exist,
        // which is why Delete calls it before destroying anything.
        mHidden = nodes.Where(n => !creator.Blocks[n.InstanceId].Visible).Select(n => n.InstanceId).ToList();
    }

    protected void Delete(Creator creator, List<BlockNode> nodes)
    {
        Remember(creator, nodes);
        foreach (BlockNode node in nodes)
            creator.DeleteBlockInternal(creator.Blocks[node.InstanceId]);
    }

    protected void Create(Creator creator, List<BlockNode> nodes)
    {
        foreach (BlockNode node in nodes)
            creator.CreateBlockByNode(node, node.InstanceId);
        // The recorded pairs come from the last Delete on this action. Each re-added ID flags its
        // group for refresh.
        foreach (KeyValuePair<Group, int> p in mGroups)
        {
            p.Key.BlockList.Add(p.Value);
            p.Key.NeedUpdate = true;
        }
        // Hiding goes through SetVisible so the show-hidden button is updated as well.
        if (mHidden.Count > 0)
            SetVisible(creator, mHidden, false);
    }

    protected static void SetVisible(Creator creator, IEnumerable<int> ids, bool visible)
    {
        foreach (int id in ids)
            creator.Blocks[id].Visible = visible;
        if (creator.Blocks.Values.Any(b => !b.Visible))  // 显示按钮只在有隐藏的零件时出现
            BlockUI.Instance.ShowBlockBtnOn();
        else
            BlockUI.Instance.ShowBlockBtnOff();
    }
}
