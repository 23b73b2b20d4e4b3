/*
 * Undo deletes the created parts using nodes saved when the action was built. Redo recreates them
 * from those nodes under their original IDs, restoring groups and hidden state recorded by the
 * Delete.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 新建零件（调用者在零件放好之后创建它）
/// </summary>
public class CreateBlockAction : BlockAction
{
    private readonly List<BlockNode> mNodes;

    public CreateBlockAction(IEnumerable<BlockInstance> blocks)
    {
        mNodes = blocks.Select(b => b.Save()).ToList();
    }

    public override void Undo(Creator creator)
    {
        Delete(creator, mNodes);
    }

    public override void Redo(Creator creator)
    {
        Create(creator, mNodes);
    }
}
