/*
 * Checks placing and moving bricks: snapping to the ground grid and onto studs, turning with arrow
 * keys, Esc and undo during a move, the stud count that CheckConnection gives for a pose,
 * CheckCollision, and the pose list that MoveState keeps. Joined reads a brick's connection list.
 * Moving and Mates make a probe brick outside the editor's tools to test a single pose, and Mates
 * deletes it again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlaceAndMoveTests
{
    static Creator C => Creator.Instance;

    static string MouseOnTop(BlockInstance b) => TestScene.MouseAt(TestScene.Top(b));

    static bool Joined(BlockInstance a, BlockInstance b)
    {
        List<BlockInstance> list = new List<BlockInstance>();
        a.GetConnectBlock(list);
        return list.Contains(b);
    }

    [Fact]
    public void AddBrickFromPalette()
    {
        TestScene.Build();
        TestScene.Do("click 3001");
        BlockInstance a = C.Blocks.Values.Single();
        foreach (Vector3 at in new[] { new Vector3(2f, 0f, 1f), new Vector3(-3f, 0f, 4f) })
        {
            // on the ground under the mouse, studs on the 0.8 grid (corner at 0.4 + 0.8k)
            TestScene.Do(TestScene.MouseAt(at));
            // For the mouse at (2, 0, 1) the 2x4 lands at (0.4, 0, 0.4): x gives 2 - 1.6 = 0.4,
            // which is on the grid, and z gives 1 - 0.8 = 0.2, which rounds to 0.4. The 0.41 bound
            // lets a tie go either way, such as z 4 - 0.8 = 3.2, halfway between 2.8 and 3.6.
            Vector3 p = a.transform.position;
            Assert.Equal(0f, p.y, 3);
            Assert.InRange(p.x + 1.6f - at.x, -0.41f, 0.41f);
            Assert.InRange(p.z + 0.8f - at.z, -0.41f, 0.41f);
            Assert.Equal(Mathf.Round(p.x / 0.8f - 0.5f), p.x / 0.8f - 0.5f, 2);
            Assert.Equal(Mathf.Round(p.z / 0.8f - 0.5f), p.z / 0.8f - 0.5f, 2);
        }
        // The click drops the first brick, so the 3004 picked next follows the mouse on its own.
        TestScene.Do("down", "up");
        TestScene.Do("click 3004", MouseOnTop(a), "down", "up");
        BlockInstance b = C.Blocks[2];
        Assert.True(C.IsCurrentState<SelectState>());
        // A brick dropped on another's studs sits 0.96 higher and is joined to it.
        Assert.Equal(0.96f, b.transform.position.y, 3);
        Assert.True(Joined(a, b));

        // One undo removes only the 3004.
        TestScene.Do("key LeftControl+Z");
        Assert.Equal(new[] { a }, C.Blocks.Values);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void MoveBrick()
    {
        TestScene.Build();
        BlockInstance a = TestScene.Place("3001", Vector3.zero), b = TestScene.Place("3004", new Vector3(6f, 0f, 6f));
        Vector3 start = b.transform.position;

        // drag b onto a's studs, turn it a quarter with an arrow key, click to drop it
        TestScene.Do(MouseOnTop(b), "down", MouseOnTop(a), "up", "key LeftArrow", "down", "up");
        // The drag, the quarter turn and the drop end back in SelectState with b on a's studs.
        Assert.True(C.IsCurrentState<SelectState>());
        Assert.Equal(0.96f, b.transform.position.y, 3);
        Assert.Equal(90f, b.transform.eulerAngles.y, 1);
        Assert.True(Joined(a, b));

        // Esc puts it back where it was dropped; undo takes back the move
        Vector3 dropped = b.transform.position;
        // Esc during the second drag cancels only that drag.
        TestScene.Do(MouseOnTop(b), "down", TestScene.MouseAt(new Vector3(-6f, 0f, 6f)), "key Escape");
        Assert.True(C.IsCurrentState<SelectState>());
        Assert.Equal(dropped, b.transform.position);
        // A single undo takes b back to its start with its turn at 0, so the first drag, turn and
        // drop were one undo step.
        TestScene.Do("key LeftControl+Z");
        Assert.Equal(start, b.transform.position);
        Assert.Equal(0f, b.transform.eulerAngles.y, 1);
        Assert.Empty(Debug.Errors);
    }

    static BlockInstance Moving(string id, Vector3 at)
    {
        BlockInstance b = C.CreateBlockInternal(id, "21");
        b.transform.position = at;
        b.SetState(true);
        return b;
    }

    static int Mates(string id, Vector3 at)
    {
        BlockInstance b = Moving(id, at);
        // The count is for the pose passed in, here the probe's own place. The probe is deleted so
        // the next check doesn't meet it.
        int n = b.CheckConnection(new Pose(at, Quaternion.identity));
        C.DeleteBlockInternal(b);
        return n;
    }

    [Fact]
    public void StudFitsAndClashes()
    {
        TestScene.Build();
        C.CreateBlockInternal("3001", "21");
        // These counts are against the 3001 made first. A 3004 on two studs counts 2, and a 3001
        // square on top counts 8. A shift of half a stud, 0.4, in x or z gives no positive count.
        Assert.Equal(2, Mates("3004", new Vector3(0.8f, 0.96f, 0f)));
        Assert.Equal(8, Mates("3001", new Vector3(0f, 0.96f, 0f)));
        Assert.True(Mates("3004", new Vector3(0.4f, 0.96f, 0f)) <= 0);
        Assert.True(Mates("3004", new Vector3(0.8f, 0.96f, 0.4f)) <= 0);

        BlockInstance inside = Moving("3004", new Vector3(0.8f, 0f, 0f));
        // CheckCollision reads false at the height of the 3001 and true on its studs, so true
        // means the pose is free.
        Assert.False(inside.CheckCollision());
        inside.transform.position = new Vector3(0.8f, 0.96f, 0f);
        Assert.True(inside.CheckCollision());
    }

    [Fact]
    public void PosesTabAndClash()
    {
        TestScene.Build();
        BlockInstance a = TestScene.Place("3001", Vector3.zero);
        TestScene.Do("click 3004", MouseOnTop(a));
        BlockInstance b = C.Blocks[2];

        // the chosen pose is the fitting one; Tab goes to another pose that is taken on a click
        Vector3 fitting = b.transform.position;
        // The pose chosen under the mouse is one where two studs fit.
        Assert.Equal(2, b.CheckConnection(new Pose(fitting, b.transform.rotation)));
        TestScene.Do("key Tab");
        Assert.NotEqual(fitting, b.transform.position);
        TestScene.Do("down", "up");
        Assert.True(C.IsCurrentState<SelectState>());

        // on its side no stud fits: the pose under the mouse clashes with a, and the click is refused
        TestScene.Do("click 3001", MouseOnTop(a), "key UpArrow");
        BlockInstance c = C.Blocks[3];
        Assert.False(c.CheckCollision());
        TestScene.Do("down", "up");
        Assert.True(C.IsCurrentState<MoveState>());
        TestScene.Do(TestScene.MouseAt(new Vector3(8f, 0f, 8f)), "down", "up");
        Assert.True(C.IsCurrentState<SelectState>());

        // a brick moved about over a: each pose is kept once
        TestScene.Do("click 3004");
        // mPoseList is private and is read by reflection, so this name must match the field in
        // MoveState.
        List<Pose> poses = (List<Pose>)typeof(MoveState).GetField("mPoseList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(C.GetState<MoveState>());
        for (int i = 0; i < 8; i++)
        {
            TestScene.Do(TestScene.MouseAt(TestScene.Top(a) + new Vector3(0.3f * i - 1.2f, 0, 0.1f * i)));
        }
        // Eight mouse places over a's top, stepping 0.3 in x and 0.1 in z, must not leave two
        // poses at the same position.
        Assert.Equal(poses.Count, poses.Select(p => p.Position).Distinct().Count());
    }
}
