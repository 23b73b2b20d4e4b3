using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GroupAndStepTests
{
    // three bricks apart on the ground: instance ids 1 (3001), 2 (3004), 3 (3022)
    static string ThreeBricks()
    {
        string data = TestScene.Build();
        TestScene.Place("3001", new Vector3(-4, 0, 0));
        TestScene.Place("3004", new Vector3(4, 0, 0));
        TestScene.Place("3022", new Vector3(0, 0, 6));
        return data;
    }

    static void Click(int id, bool ctrl = false) => TestScene.Click(Creator.Instance.Blocks[id], ctrl);

    // groups made from the selection: 1 (bricks 1, 2) holding 2 (brick 2) holding 3 (brick 2); 4 (brick 3) holding 5 (brick 3)
    static string FiveGroups()
    {
        string data = ThreeBricks();
        TestScene.Do("key LeftControl+A", "click CreateGroupBtn");
        Click(2);
        TestScene.Do("click CreateGroupBtn", "click CreateGroupBtn");
        Click(3);
        TestScene.Do("click CreateGroupBtn", "click CreateGroupBtn");
        return data;
    }

    const string Tree = "分组1 (2)|  分组2 (1)|    分组3 (1)|分组4 (1)|  分组5 (1)";

    static string Rows()
    {
        return string.Join("|", Program.Find("Groups").GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void Groups_Select_Preview_Remove()
    {
        FiveGroups();
        Assert.Equal(Tree, Rows());

        // a group's row selects its bricks and previews them
        TestScene.Do("click GroupTemp(Clone)#2");
        Assert.Equal(new[] { 2 }, Creator.Instance.SelectedBlocks.Keys);
        Assert.Equal("3004", Assert.Single(TestScene.Preview()).Ref.ID);

        // removing group 1 lifts group 2 to the top
        TestScene.Do("click GroupTemp(Clone)#1", "click RemoveGroupBtn");
        Assert.Equal("分组1 (1)|  分组2 (1)|分组3 (1)|  分组4 (1)", Rows());
        Assert.Empty(Debug.Errors);
    }

    // each group: id, parent id, bricks
    static string Groups()
    {
        return string.Join(";", Creator.Instance.GroupManager.Groups.Select(g => g.GroupId + "<" + g.ParentId + ":" + string.Join(",", g.BlockList)));
    }

    [Fact]
    public void GroupsKeptInTheSavedFile()
    {
        string file = Path.Combine(FiveGroups(), "groups.gor");
        string before = Groups();
        TestScene.SaveAs(file);
        TestScene.Do("call BlockUI NewFile");
        Assert.Equal("", Rows());
        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(file))
        {
            MemoryStream xml = new MemoryStream();
            zip["groups.xml"].ExtractWithPassword(xml, Global.PW);
            Assert.Equal((byte)'>', xml.ToArray().Last()); // the XML alone, nothing after it
        }
        TestScene.Answer(file, "call BlockUI LoadFile");
        Assert.Equal(before, Groups());
        Assert.Equal(Tree, Rows());
    }

    static int[] Shown()
    {
        return Creator.Instance.Blocks.Values.Where(b => b.Visible).Select(b => b.InstanceID).ToArray();
    }

    static string Steps()
    {
        return string.Join("|", GuideUI.Instance.Steps.Select(s => string.Join(",", s.Parts.Keys.OrderBy(i => i))));
    }

    [Fact]
    public void BuildingSteps()
    {
        ThreeBricks();
        TestScene.Do("call BlockUI ShowUIwindow GuideUI", "click InitStepsBtn", "click AddStepBtn");
        Click(2);
        TestScene.Do("call StepUITemp(Clone)#2 AddParts", "wait 2");
        Assert.Equal("1,3|2", Steps());

        // the step shows its parts only; the other step's tab shows its own
        Assert.Equal(new[] { 2 }, Shown());
        TestScene.Do("click StepUITemp(Clone)#1");
        Assert.Equal(new[] { 1, 3 }, Shown());
        TestScene.Do("click StepUITemp(Clone)#2");
        Assert.Equal(new[] { 2 }, Shown());

        // thumbnails: each step's image is its render texture; the last one made (step 2) holds step 2's parts
        Assert.All(GuideUI.Instance.StepUIs.Values, s => Assert.Same(s.Rendertexture, s.Img.texture));
        Assert.Equal("3004", Assert.Single(TestScene.Preview()).Ref.ID);
        BlockShow show = GameObject.Find("BlockShowCamera").GetComponent<BlockShow>();
        Vector3 pose = Quaternion.Euler(35, 35, 0) * new Vector3(0, 0, -show.Distance) + show.Targer.position;
        Assert.True(Vector3.Distance(pose, show.transform.position) < 0.01f); // the thumbnail camera at its place about the parts

        // steps made again from the model; a brick deleted, the step shows and previews the others
        TestScene.Do("click InitStepsBtn");
        Assert.Equal("1,2,3", Steps());
        Click(2);
        TestScene.Do("key Delete", "click AddStepBtn", "call StepUITemp(Clone)#2 AddParts", "wait 2", "click StepUITemp(Clone)#1");
        Assert.Equal(new[] { 1, 3 }, Shown());
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void MovingSelectedPartsToAStepMovesExactlyThose()
    {
        ThreeBricks();
        TestScene.Do("call BlockUI ShowUIwindow GuideUI", "click InitStepsBtn", "click AddStepBtn", "click AddStepBtn");
        Click(1);
        Click(2, true);
        TestScene.Do("call StepUITemp(Clone)#2 AddParts");
        Assert.Equal("3|1,2|", Steps());

        // one part from step 2, one from step 1 (shown by its tab)
        Click(2);
        TestScene.Do("click StepUITemp(Clone)#1");
        Click(3, true);
        TestScene.Do("call StepUITemp(Clone)#3 AddParts");
        Assert.Equal("|1|2,3", Steps());
        Assert.All(GuideUI.Instance.Parts.Values, p => Assert.Contains(p.ID, GuideUI.Instance.Steps.Single(s => s.StepID == p.StepID).Parts.Keys));
    }
}
