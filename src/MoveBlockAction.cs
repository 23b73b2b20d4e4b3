/*
 * Undoable move that keeps two lists of Save snapshots, before and after. Undo and Redo each pass
 * one list to Apply. Apply poses each block by its instance id, then refreshes the connections of
 * all moved blocks together.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 移动 / 旋转零件：构造时记下原位置，FinishMove 记下新位置
/// </summary>
public class MoveBlockAction : BlockAction
{
    // 铰链旋转产生的移动（RotateState 设置）；撤销方式与普通移动相同
    public bool RotateMode;
    private readonly List<BlockNode> mBefore;
    /// <summary>
    /// Starts empty, so Redo before FinishMove moves nothing.
    /// </summary>
    private List<BlockNode> mAfter = new List<BlockNode>();

    public MoveBlockAction(IEnumerable<BlockInstance> blocks)
    {
        mBefore = blocks.Select(b => b.Save()).ToList();
    }

    public void FinishMove(Dictionary<int, BlockInstance> blocks)
    {
        FinishMove(blocks.Values.ToList());
    }

    public void FinishMove(List<BlockInstance> blocks)
    {
        mAfter = blocks.Select(b => b.Save()).ToList();
    }

    public override void Undo(Creator creator)
    {
        Apply(creator, mBefore);
    }

    public override void Redo(Creator creator)
    {
        Apply(creator, mAfter);
    }

    private static void Apply(Creator creator, List<BlockNode> nodes)
    {
        List<BlockInstance> moved = new List<BlockInstance>();
        foreach (BlockNode node in nodes)
        {
            BlockInstance block = creator.Blocks[node.InstanceId];
            block.GetConnectBlock(moved);
            block.transform.SetPositionAndRotation(node.Position, node.Rotation);
            moved.Add(block);
        }
        // Connections are refreshed once, after every block has its new pose, not once per block.
        creator.RefreshConnection(moved);
    }
}
