/*
 * Redo shows, and Undo hides again, the blocks whose instance ids are in Blocks, both through the
 * shared SetVisible of BlockAction.
 */
using System.Collections.Generic;

/// <summary>
/// 显示隐藏的零件；Blocks 是被显示出来的零件（调用者在显示后加入）
/// </summary>
public class ShowBlockAction : BlockAction
{
    public List<int> Blocks = new List<int>();

    public override void Undo(Creator creator)
    {
        SetVisible(creator, Blocks, false);
    }

    public override void Redo(Creator creator)
    {
        SetVisible(creator, Blocks, true);
    }
}
