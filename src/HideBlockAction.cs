/*
 * Undoable hide that records only the blocks' instance ids; Undo makes those blocks visible
 * through SetVisible and Redo hides them again.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 隐藏零件（调用者在隐藏之后创建它）
/// </summary>
public class HideBlockAction : BlockAction
{
    private readonly List<int> mBlocks;

    public HideBlockAction(IEnumerable<BlockInstance> blocks)
    {
        mBlocks = blocks.Select(b => b.InstanceID).ToList();
    }

    public override void Undo(Creator creator)
    {
        SetVisible(creator, mBlocks, true);
    }

    public override void Redo(Creator creator)
    {
        SetVisible(creator, mBlocks, false);
    }
}
