/*
 * Checks selecting and editing on a fixed scene of four bricks: click and Ctrl selection, the
 * selection modes, box selection, clone, delete, hide, paint, colour picking, undo and redo, copy
 * and paste, and the tool buttons. Model builds the scene and returns its bricks as a, b, c, d;
 * copies made later get ids 5 and 6. State writes every brick's fields and the show button into
 * one string, so undo and redo are checked by comparing whole scenes. Selected and Ids sort their
 * ids, so order never affects a comparison.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectAndEditTests
{
    static Creator C => Creator.Instance;

    static int[] Selected => C.SelectedBlocks.Keys.OrderBy(i => i).ToArray();

    static int[] Ids(params BlockInstance[] b) => b.Select(x => x.InstanceID).OrderBy(i => i).ToArray();

    // a: 3001, b: 3004 on a's studs, c: 3001 far left painted 23, d: 3004 far right
    static BlockInstance[] Model()
    {
        TestScene.Build();
        BlockInstance a = TestScene.Place("3001", Vector3.zero);
        BlockInstance b = TestScene.Place("3004", TestScene.Top(a));
        BlockInstance c = TestScene.Place("3001", new Vector3(-10, 0, 0));
        BlockInstance d = TestScene.Place("3004", new Vector3(10, 0, 0));
        // c is selected and painted with colour 23 picked from PaintColorBtn. A click on empty
        // ground at (0, 0, -12) then clears the selection.
        TestScene.Click(c);
        TestScene.Do("click PaintColorBtn", "click PaintColors/Solid/23", TestScene.MouseAt(new Vector3(0, 0, -12)), "down", "up");
        Assert.Empty(C.SelectedBlocks);
        return new[] { a, b, c, d };
    }

    // every brick: id, part, colour, place, turn, shown; the show button
    static string State()
    {
        // Positions are kept to two decimals and angles to whole degrees, so float drift too small
        // to show in that text is not a change.
        return Program.Find("ShowBlockBtn").activeSelf + "\n" + string.Join("\n", C.Blocks.Values.OrderBy(b => b.InstanceID).Select(b => string.Join(" ", b.InstanceID, b.Ref.ID, b.MaterialId,
            b.transform.position.ToString("F2"), b.transform.eulerAngles.ToString("F0"), b.Visible, b.gameObject.activeInHierarchy)));
    }

    [Fact]
    public void Select()
    {
        BlockInstance[] m = Model();
        // A plain click selects only c.
        TestScene.Click(m[2]);
        Assert.Equal(Ids(m[2]), Selected);
        // Ctrl-click adds d, and a second Ctrl-click on c takes it out again.
        TestScene.Click(m[3], true);
        Assert.Equal(Ids(m[2], m[3]), Selected);
        TestScene.Click(m[2], true);
        Assert.Equal(Ids(m[3]), Selected);
        TestScene.Do("key LeftControl+I");
        Assert.Equal(Ids(m[0], m[1], m[2]), Selected);
        // A click on empty ground clears the selection, then Ctrl+A takes all four.
        TestScene.Do(TestScene.MouseAt(new Vector3(0, 0, -12)), "down", "up", "key LeftControl+A");
        Assert.Equal(Ids(m), Selected);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void SelectionModes()
    {
        BlockInstance[] m = Model();
        // by colour (a, b, d red), by shape (a and c, red and blue 2x4), by both, connected bricks, one brick
        var modes = new (string tool, BlockInstance brick, int[] selected)[]
        {
            ("ColorSelectionTool", m[1], Ids(m[0], m[1], m[3])),
            ("ShapeSelectionTool", m[2], Ids(m[0], m[2])),
            ("ColorAndShapeSelectionTool", m[2], Ids(m[2])),
            ("ConnectedSelectionTool", m[1], Ids(m[0], m[1])),
            ("SingleSelectionTool", m[1], Ids(m[1])),
        };
        // Each mode is picked from SelectionTool's child buttons. The click replaces the previous
        // mode's selection, so each case stands alone.
        foreach (var mode in modes)
        {
            TestScene.Do("call SelectionTool ShowChildBtn", "click " + mode.tool);
            TestScene.Click(mode.brick);
            Assert.Equal(mode.selected, Selected);
        }
    }

    [Fact]
    public void BoxSelection()
    {
        BlockInstance[] m = Model();
        // a box around d, then one from the middle of a to beyond d: a is only half inside
        string from = TestScene.MouseAt(m[3].AABB.min - Vector3.one), to = TestScene.MouseAt(m[3].AABB.max + Vector3.one);
        TestScene.Do(from, "down", to, "up");
        Assert.Equal(Ids(m[3]), Selected);
        // The second box starts at a's centre, so a is cut by the box and isn't taken; d stays the
        // only selected brick.
        TestScene.Do(TestScene.MouseAt(m[0].AABB.center + new Vector3(0, 0, -3)), "down", TestScene.MouseAt(m[3].AABB.max + new Vector3(1, 1, 3)), "up");
        Assert.Equal(Ids(m[3]), Selected);
        // with Ctrl the box adds to the selection
        TestScene.Click(m[2]);
        // LeftControl is held through the drag, so the box around d adds d to c.
        TestScene.Do("down LeftControl", from, "down", to, "up", "up LeftControl");
        Assert.Equal(Ids(m[2], m[3]), Selected);
    }

    [Fact]
    public void Clone()
    {
        BlockInstance[] m = Model();
        TestScene.Click(m[2]);
        // With c selected, the clone tool enters MoveState.
        TestScene.Do("click CloneTool");
        Assert.True(C.IsCurrentState<MoveState>());
        TestScene.Do(TestScene.MouseAt(new Vector3(0, 0, 10)), "down", "up");
        // The copy gets id 5 and keeps c's part and colour 23, while c stays far left.
        BlockInstance copy = C.Blocks.Values.Single(b => b.InstanceID == 5);
        Assert.Equal(new[] { "3001", "23" }, new[] { copy.Ref.ID, copy.MaterialId });
        Assert.True(copy.transform.position.z > 5 && m[2].transform.position.x < -5);
        // After the drop the editor is in CloneState, where a click on d gives a copy of d with id
        // 6.
        Assert.True(C.IsCurrentState<CloneState>());
        // in the clone tool a click on a brick gives another copy to place
        TestScene.Click(m[3]);
        TestScene.Do(TestScene.MouseAt(new Vector3(10, 0, 10)), "down", "up");
        Assert.Equal("3004", C.Blocks[6].Ref.ID);
        Assert.Equal(6, C.Blocks.Count);
    }

    [Fact]
    public void Delete()
    {
        BlockInstance[] m = Model();
        string before = State();
        TestScene.Click(m[2]);
        TestScene.Do("click DeleteTool");
        TestScene.Click(m[3]);
        // Selecting c, choosing the delete tool and clicking d leave only a and b.
        Assert.Equal(Ids(m[0], m[1]), C.Blocks.Keys.OrderBy(i => i).ToArray());
        // Two undos bring back exactly the earlier scene, ids included. One undo per removal is
        // needed; one more would also undo Model's paint of c and change State.
        TestScene.Do("key LeftControl+Z", "key LeftControl+Z");
        Assert.Equal(before, State());
    }

    [Fact]
    public void HideAndShow()
    {
        BlockInstance[] m = Model();
        GameObject show = Program.Find("ShowBlockBtn");
        // The show button stays hidden while no brick is hidden.
        Assert.False(show.activeSelf);
        TestScene.Click(m[2]);
        TestScene.Do("click HideTool");
        TestScene.Click(m[3]);
        // After c is selected, HideTool is chosen and d is clicked, c and d are hidden while a and
        // b stay shown.
        Assert.Equal(new[] { true, true, false, false }, m.Select(b => b.Visible));
        Assert.True(show.activeSelf);
        // ShowBlockBtn shows every brick and then hides itself.
        TestScene.Do("click ShowBlockBtn");
        Assert.All(m, b => Assert.True(b.Visible));
        Assert.False(show.activeSelf);
    }

    [Fact]
    public void Paint()
    {
        BlockInstance[] m = Model();
        Assert.Equal(ColorTable.ToColor("(13.105.171)"), m[2].BlockRender.material.color);
        // PaintTool with colour 24 enters PaintState, and a click paints only d.
        TestScene.Do("click PaintTool", "click PaintColorBtn", "click PaintColors/Solid/24");
        Assert.True(C.IsCurrentState<PaintState>());
        TestScene.Click(m[3]);
        Assert.Equal(new[] { "21", "21", "23", "24" }, m.Select(b => b.MaterialId));
        // Undo restores d's colour 21 but leaves the paint tool's icon colour as it was.
        TestScene.Do("key LeftControl+Z");
        Assert.Equal("21", m[3].MaterialId);
        Assert.Equal(ColorTable.ToColor("(245.205.47)"), Program.Find("PaintTool").GetComponent<PaintTool>().Icon.color);
    }

    [Fact]
    public void ColorPicker()
    {
        BlockInstance[] m = Model();
        // The picker, clicked on c, sets the current paint colour to c's 23 and recolours the
        // paint tool's icon. PaintTool then paints d with that colour.
        TestScene.Do("click PaintColorBtn", "click PaintColors/Solid/24", "click ColorPickerTool");
        TestScene.Click(m[2]);
        Assert.Equal("23", Global.CurrentPaintColor);
        Assert.Equal(ColorTable.ToColor("(13.105.171)"), Program.Find("PaintTool").GetComponent<PaintTool>().Icon.color);
        TestScene.Do("click PaintTool");
        TestScene.Click(m[3]);
        Assert.Equal("23", m[3].MaterialId);
    }

    // each action undone gives the state before it, redone the state after it
    [Fact]
    public void UndoRedo()
    {
        BlockInstance[] m = Model();
        // The six actions run one after another on the same scene, each starting from the state
        // the previous one left: add, move with a turn, delete, paint a, hide c, then show all.
        string[][] actions =
        {
            new[] { "click 3004", TestScene.MouseAt(new Vector3(0, 0, 10)), "down", "up" },
            new[] { TestScene.On(m[1]), "down", TestScene.MouseAt(new Vector3(5, 0, 6)), TestScene.MouseAt(new Vector3(5, 0, 8)), "up", "key LeftArrow", "down", "up" },
            new[] { TestScene.On(m[3]), "down", "up", "key Delete" },
            new[] { TestScene.On(m[0]), "down", "up", "click PaintColorBtn", "click PaintColors/Solid/28" },
            new[] { TestScene.On(m[2]), "down", "up", "click HideTool", "key Escape" },
            new[] { "click ShowBlockBtn" },
        };
        foreach (string[] action in actions)
        {
            string before = State();
            TestScene.Do(action);
            string after = State();
            // Each action must change the state, or the undo checks below would pass trivially.
            Assert.NotEqual(before, after);
            // Ctrl+Z must restore the before state exactly, and BlockUI.Redo the after state.
            TestScene.Do("key LeftControl+Z");
            Assert.Equal(before, State());
            TestScene.Do("call BlockUI Redo");
            Assert.Equal(after, State());
            // Undo then Ctrl+Y shows that the key shortcut redoes to the same after state, and
            // leaves that state for the next action.
            TestScene.Do("call BlockUI Undo", "key LeftControl+Y");
            Assert.Equal(after, State());
        }
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void CopyAndPaste()
    {
        BlockInstance[] m = Model();
        TestScene.Click(m[0]);
        TestScene.Click(m[1], true);
        // Ctrl+C copies a and b; after Ctrl+V the pasted pair follows the mouse and drops at (0,
        // 0, 10).
        TestScene.Do("key LeftControl+C", "key LeftControl+V", TestScene.MouseAt(new Vector3(0, 0, 10)), "down", "up");
        Assert.Equal(6, C.Blocks.Count);
        BlockInstance a = C.Blocks[5], b = C.Blocks[6];
        Assert.Equal(new[] { "3001", "3004" }, new[] { a.Ref.ID, b.Ref.ID });
        // The copies, ids 5 and 6, keep the offset between the copied bricks.
        Assert.Equal(m[1].transform.position - m[0].transform.position, b.transform.position - a.transform.position);
        Assert.True(a.transform.position.z > 5);
    }

    [Fact]
    public void ToolButtons()
    {
        TestScene.Build();
        TestScene.Do("click PaintTool");
        // Tool buttons are exclusive: the chosen tool's button is on, the previous one is off, and
        // the state changes with them.
        Assert.True(C.IsCurrentState<PaintState>() && TestScene.IsOn("PaintTool") && !TestScene.IsOn("SelectionTool"));
        TestScene.Do("click DeleteTool");
        Assert.True(C.IsCurrentState<DeleteState>() && TestScene.IsOn("DeleteTool") && !TestScene.IsOn("PaintTool"));
        // Esc returns to SelectState and turns SelectionTool back on.
        TestScene.Do(TestScene.MouseAt(Vector3.zero), "key Escape");
        Assert.True(C.IsCurrentState<SelectState>() && TestScene.IsOn("SelectionTool") && !TestScene.IsOn("DeleteTool"));
        // Picking ColorSelectionTool, then HideTool, then SelectionTool returns to Color mode, so
        // the selection mode survives a visit to another tool.
        TestScene.Do("call SelectionTool ShowChildBtn", "click ColorSelectionTool", "click HideTool", "click SelectionTool");
        Assert.Equal(SelectMode.Color, C.CurrentState<SelectState>().Mode);
        Assert.True(TestScene.IsOn("ColorSelectionTool") && !TestScene.IsOn("SingleSelectionTool") && !TestScene.IsOn("HideTool"));
        // the tabs bring their panel to the front
        Transform blocks = Program.Find("BlockScroll").transform, templates = Program.Find("TemplateScroll").transform;
        // The later sibling is drawn in front, so at start the block scroll is in front of the
        // templates.
        Assert.True(templates.GetSiblingIndex() < blocks.GetSiblingIndex());
        TestScene.Do("click TemplatesTab");
        // Each tab moves its own scroll in front and turns the other tab off.
        Assert.True(!TestScene.IsOn("BlocksTab") && templates.GetSiblingIndex() > blocks.GetSiblingIndex());
        TestScene.Do("click BlocksTab");
        Assert.True(!TestScene.IsOn("TemplatesTab") && templates.GetSiblingIndex() < blocks.GetSiblingIndex());
    }
}
