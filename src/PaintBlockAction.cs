/*
 * Undoable recolouring of blocks. The constructor records each block's current material id by
 * instance id. Undo restores those ids and Redo applies the single new colour id, both finding
 * blocks in the Creator's Blocks table.
 */
using System.Collections.Generic;

public class PaintBlockAction : BlockAction
{
    private readonly Dictionary<int, string> mOldColor = new Dictionary<int, string>();
    private readonly string mColor;

    public PaintBlockAction(IEnumerable<BlockInstance> blocks, string colorId)
    {
        foreach (BlockInstance block in blocks)
            mOldColor[block.InstanceID] = block.MaterialId;
        mColor = colorId;
    }

    public PaintBlockAction(BlockInstance block, string colorId) : this(new[] { block }, colorId)
    {
    }

    public override void Undo(Creator creator)
    {
        foreach (KeyValuePair<int, string> p in mOldColor)
            creator.Blocks[p.Key].SetMaterial(p.Value);
    }

    public override void Redo(Creator creator)
    {
        foreach (int id in mOldColor.Keys)
            creator.Blocks[id].SetMaterial(mColor);
    }
}
