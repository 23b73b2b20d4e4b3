/*
 * Undoable deletion: the constructor snapshots each block with Save and passes the snapshots to
 * Remember. Undo recreates the blocks from those snapshots and Redo deletes them again.
 */
using System.Collections.Generic;
using System.Linq;

public class DeleteBlockAction : BlockAction
{
    private readonly List<BlockNode> mNodes;

    public DeleteBlockAction(IEnumerable<BlockInstance> blocks)
    {
        mNodes = blocks.Select(b => b.Save()).ToList();
        Remember(Creator.Instance, mNodes);
    }

    public override void Undo(Creator creator)
    {
        Create(creator, mNodes);
    }

    public override void Redo(Creator creator)
    {
        Delete(creator, mNodes);
    }
}
