/*
 * Checks turning and physics: the hinge tool that drags a brick around its connection, which
 * connections BlockGraph marks as rotatable, the joints the simulation builds, dragging during
 * simulation, and the brick outlines. Put creates bricks at exact places through CreateBlockByNode
 * with no snapping, while TestScene.Place and Top stack them through the editor. Turn feeds the
 * hinge handle a drag along an arc about a centre, so the tests can state angles instead of mouse
 * paths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HingeAndSimulationTests
{
    static BlockInstance Put(string id, float x, float y, float z)
    {
        // The instance id Blocks.Count + 1 continues the numbering, so bricks made here get the
        // next ids in order. Every brick is colour 21 with no turn.
        return Creator.Instance.CreateBlockByNode(new BlockNode { BlockId = id, Position = new Vector3(x, y, z), Rotation = Quaternion.identity, MaterialId = "21" }, Creator.Instance.Blocks.Count + 1);
    }

    // drags the hinge handle on by the angle about the axis through center
    static void Turn(Vector3 center, Vector3 axis, float angle)
    {
        Vector3 handle = GameObject.Find("HingeController").transform.position;
        // The mouse goes to the handle rotated by angle about axis through center. For example, a
        // handle 1 unit along +x from center, turned 90 about up, ends 1 unit along -z. The
        // "frames 1" step lets a frame run at the end point before the release.
        TestScene.Do(TestScene.MouseAt(handle), "down", TestScene.MouseAt(center + Quaternion.AngleAxis(angle, axis) * (handle - center)), "frames 1", "up");
    }

    [Fact]
    public void HingeRotation()
    {
        TestScene.Build();
        // A 4073 is stacked on a 3001, then a 3004 on the 4073.
        BlockInstance round = TestScene.Place("4073", TestScene.Top(TestScene.Place("3001", Vector3.zero)));
        BlockInstance top = TestScene.Place("3004", TestScene.Top(round)), lone = TestScene.Place("3004", new Vector3(6, 0, 6));
        // stud is a point in the 4073's own frame moved to world space, and the turn below is
        // about the vertical through it. corner is the top brick's starting position.
        Vector3 stud = round.transform.TransformPoint(new Vector3(0.4f, 0.32f, 0.4f)), corner = top.transform.position;
        TestScene.Do("click HingeTool", TestScene.MouseAt(TestScene.Top(top)), "down", "up");
        Assert.True(Creator.Instance.IsCurrentState<RotateState>());

        Turn(stud, Vector3.up, 90);
        Assert.Equal(90, top.transform.eulerAngles.y, 1);
        // The top brick ends turned 90 about y, with its position swung the same 90 about stud.
        Assert.Equal(0, Vector3.Distance(stud + Quaternion.Euler(0, 90, 0) * (corner - stud), top.transform.position), 3);
        TestScene.Do("key LeftControl+Z");
        // Undo puts the brick back exactly, not just within a tolerance.
        Assert.Equal(corner, top.transform.position);

        // a click on a brick with nothing to turn about takes the handle away; a drag there turns nothing
        TestScene.Do(TestScene.MouseAt(TestScene.Top(top)), "down", "up");
        Vector3 handle = GameObject.Find("HingeController").transform.position;
        // Clicking lone, which has nothing to turn about, removes the handle. The drag from where
        // the handle was then moves nothing.
        TestScene.Do(TestScene.MouseAt(TestScene.Top(lone)), "down", "up", TestScene.MouseAt(handle), "down", TestScene.MouseAt(handle + Vector3.right), "up");
        Assert.Null(GameObject.Find("HingeController"));
        Assert.Equal(corner, top.transform.position);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void HingeAngle_ClashRefused_FreeAccepted()
    {
        TestScene.Build();
        Put("3937", 0, 0, 0);
        BlockInstance plate = Put("3938", 0, 0.64f, 0);
        TestScene.Do("click HingeTool", TestScene.MouseAt(TestScene.Top(plate)), "down", "up");
        // The hinge axis runs along x through this point, at the 0.64 height where the 3938 sits
        // on the 3937.
        Vector3 hinge = new Vector3(0.8f, 0.64f, 0.4f);

        Turn(hinge, Vector3.right, 60);
        Assert.Equal(60, Quaternion.Angle(plate.transform.rotation, Quaternion.identity), 1);
        // The second turn is refused as a whole, so the angle stays at 60 instead of stopping part
        // way.
        Turn(hinge, Vector3.right, 60); // 120: the plate would cut into the base
        Assert.Equal(60, Quaternion.Angle(plate.transform.rotation, Quaternion.identity), 1);
    }

    static bool Rotatable(BlockInstance from, BlockInstance to)
    {
        BlockGraph graph = new BlockGraph();
        graph.BuildFromBlock(from);
        // Single throws unless from has exactly one edge to to, so each call also checks that the
        // graph does not hold the connection twice.
        return graph.Nodes[from].Edges.Single(e => e.RemoteBlock == to).Rotatable;
    }

    [Fact]
    public void RotatableEdges()
    {
        TestScene.Build();
        // round, on the 3001, can turn; twoStuds, the 3004 set 1.6 along x, cannot.
        BlockInstance brick = Put("3001", 0, 0, 0), round = Put("4073", 0, 0.96f, 0), twoStuds = Put("3004", 1.6f, 0.96f, 0);
        Assert.True(Rotatable(round, brick));
        Assert.False(Rotatable(twoStuds, brick));

        // A 60483 has two 3705s under it, at x 4 and x 4.8. The edge at x 4 is rotatable and the
        // one at x 4.8 is not.
        BlockInstance beam = Put("60483", 4, 0, 0), inRound = Put("3705", 4, -1.2f, 0), inCross = Put("3705", 4.8f, -1.2f, 0);
        Assert.True(Rotatable(inRound, beam));
        Assert.False(Rotatable(inCross, beam));

        BlockInstance hingeBase = Put("3937", 8, 0, 0), hingeTop = Put("3938", 8, 0.64f, 0);
        Assert.True(Rotatable(hingeTop, hingeBase));
    }

    [Fact]
    public void SimulationJoints()
    {
        TestScene.Build();
        Put("3001", 0, 0, 0); Put("3004", 1.6f, 0.96f, 0); Put("4073", 0, 0.96f, 0);
        Put("60483", 4, 0, 0); Put("3705", 4, -1.2f, 0); Put("3705", 4.8f, -1.2f, 0);
        Put("3937", 8, 0, 0); Put("3938", 8, 0.64f, 0);
        // Ctrl+Slash starts the simulation, which builds the joints from the connections of the
        // scene above.
        TestScene.Do("key LeftControl+Slash");

        Joint[] joints = Object.FindObjectsOfType<Joint>();
        // Between finds the one joint joining parts a and b, in either direction. Since both 3705s
        // share a name, x picks one of them by the x of the end named b.
        Joint Between(string a, string b, float x = 0) => joints.Single(j => new[] { j.gameObject.name, j.connectedBody.gameObject.name }.OrderBy(n => n).SequenceEqual(new[] { a, b }.OrderBy(n => n))
            && (x == 0 || new[] { j.transform, j.connectedBody.transform }.Any(t => t.name == b && t.position.x == x)));
        // There are five joints: two on the 3001's studs, two between the beam and its axles, and
        // the hinge.
        Assert.Equal(5, joints.Length);
        // Stud connections become FixedJoints whose break force differs: 200 to the 3004 and 100
        // to the 4073.
        Assert.Equal(200, Assert.IsType<FixedJoint>(Between("3001", "3004")).breakForce);
        Assert.Equal(100, Assert.IsType<FixedJoint>(Between("3001", "4073")).breakForce);
        HingeJoint round = Assert.IsType<HingeJoint>(Between("60483", "3705", 4)), cross = Assert.IsType<HingeJoint>(Between("60483", "3705", 4.8f));
        HingeJoint hinge = Assert.IsType<HingeJoint>(Between("3937", "3938"));
        // an axle turns in a round hole and is held in a cross hole
        Assert.False(round.useLimits);
        Assert.True(cross.useLimits);
        // both ends of each hinge name one point, so the joint keeps the bricks where they stand
        Assert.All(new[] { round, hinge }, j => Assert.Equal(0, Vector3.Distance(j.transform.TransformPoint(j.anchor), j.connectedBody.transform.TransformPoint(j.connectedAnchor)), 3));
    }

    [Fact]
    public void Simulation()
    {
        TestScene.Build();
        BlockInstance brick = TestScene.Place("3001", Vector3.zero);
        BlockInstance top = TestScene.Place("3004", TestScene.Top(brick));
        Vector3 grab = TestScene.Top(top);
        TestScene.Do("key LeftControl+Slash");
        Assert.True(Creator.Instance.IsCurrentState<SimulateState>());
        // Simulation hides the edited bricks and works on copies. The copy of the 3004 is a
        // Rigidbody named after its part, with mass 0.8, at the brick's position.
        Assert.False(brick.gameObject.activeSelf);
        Rigidbody clone = Object.FindObjectsOfType<Rigidbody>().Single(r => r.name == "3004");
        Assert.Equal(0.8f, clone.mass);
        Assert.Equal(top.transform.position, clone.transform.position);

        // Dragging a copy shows Creator.Handler, parented to that copy.
        TestScene.Do(TestScene.MouseAt(grab), "down", TestScene.MouseAt(grab + Vector3.up), "frames 1");
        GameObject handle = Creator.Instance.Handler;
        Assert.True(handle.activeSelf);
        Assert.Same(clone.transform, handle.transform.parent);
        // Esc ends the simulation: the editor is back in SelectState, the edited bricks are shown
        // again and no Rigidbody is left in the scene.
        TestScene.Do("up", "key Escape");
        Assert.True(Creator.Instance.IsCurrentState<SelectState>());
        Assert.True(brick.gameObject.activeSelf && top.gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Rigidbody>());

        // Esc while the drag is still held keeps the handle; the next simulation drags again
        TestScene.Do("key LeftControl+Slash", TestScene.MouseAt(grab), "down", "key Escape", "up");
        // The handle is still there but no longer parented to a body, and the next simulation can
        // drag again without errors.
        Assert.True(Creator.Instance.Handler != null && Creator.Instance.Handler.transform.parent == null);
        TestScene.Do("key LeftControl+Slash", TestScene.MouseAt(grab), "down", TestScene.MouseAt(grab + Vector3.up), "up", "key Escape");
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void Outlines()
    {
        TestScene.Build();
        BlockInstance brick = TestScene.Place("3004", Vector3.zero);
        Vector3[] lines = brick.EdgeRender.GetComponent<MeshFilter>().mesh.vertices;
        Assert.Equal(24, lines.Length); // the 12 edges of the box, no face diagonals
        // Each segment runs along exactly one axis, since a diagonal would change two coordinates.
        for (int i = 0; i < lines.Length; i += 2)
        {
            Vector3 d = lines[i + 1] - lines[i];
            Assert.Equal(1, new[] { d.x, d.y, d.z }.Count(c => c != 0));
        }

        // OutlineBtn toggles a setting that both existing bricks and bricks placed later follow. A
        // second click flips every brick back.
        TestScene.Do("call BlockUI ShowSettingUI", "click OutlineBtn");
        bool on = TestScene.IsOn("OutlineBtn");
        Assert.Equal(on, brick.EdgeRender.enabled);
        Assert.Equal(on, TestScene.Place("3022", new Vector3(4, 0, 4)).EdgeRender.enabled);
        TestScene.Do("click OutlineBtn");
        Assert.All(Creator.Instance.Blocks.Values, b => Assert.Equal(!on, b.EdgeRender.enabled));
    }
}
