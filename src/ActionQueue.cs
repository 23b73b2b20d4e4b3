/*
 * Keeps two stacks of BlockAction objects so edits can be undone and redone last-in, first-out.
 * Push records a new action, Undo moves the top action to the redo stack after calling its Undo,
 * and Redo moves it back. Each of these marks the document as changed.
 */
using System.Collections.Generic;

/// <summary>
/// 撤销 / 重做队列
/// </summary>
public class ActionQueue
{
    private readonly Stack<BlockAction> mUndo = new Stack<BlockAction>();
    private readonly Stack<BlockAction> mRedo = new Stack<BlockAction>();

    public void Push(BlockAction action)
    {
        mUndo.Push(action);
        // A new edit drops the redo branch: after undoing A and then pushing B, A can no longer be
        // redone.
        mRedo.Clear();
        Creator.Instance.Document.HaveUnsaveChange = true;
    }

    public void Undo(Creator creator)
    {
        if (mUndo.Count == 0)
            return;
        BlockAction action = mUndo.Pop();
        creator.ClearSelect();
        action.Undo(creator);
        mRedo.Push(action);
        creator.Document.HaveUnsaveChange = true;
    }

    public void Redo(Creator creator)
    {
        if (mRedo.Count == 0)
            return;
        BlockAction action = mRedo.Pop();
        creator.ClearSelect();
        action.Redo(creator);
        mUndo.Push(action);
        creator.Document.HaveUnsaveChange = true;
    }
}
