/*
 * Each test starts the program over a fresh copy of Assets with TestScene.Build, drives it with
 * typed host commands through TestScene.Do or TestScene.Answer, and checks the scene, static
 * settings and files left behind. Several tests build twice over the same data folder to see what
 * the INI or tags file carries into the next start. Shown is the shared reading of the palette,
 * used by the search, category and tag tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// view mode, settings, finding parts, camera, selection size, tutorial, tips, sounds, tags,
// feedback, arrow note, debug tools; search matching
public class ViewAndSettingsTests
{
    // the palette buttons shown
    static string Shown()
    {
        // Without the includeInactive flag only active buttons are collected; sorting the IDs as
        // strings makes the result independent of layout order, so "60483" follows "4593", and an
        // empty palette gives "".
        return string.Join(",", Program.Find("BlockContent").GetComponentsInChildren<BlockBtn>().Select(b => b.Row.ID).OrderBy(id => id));
    }

    [Fact]
    public void ViewMode_Skybox_Screenshot()
    {
        // The screenshot path lies inside this run's own temporary data folder.
        string shot = TestScene.Build() + "/shot.png";
        GameObject viewUI = Program.Find("ViewModeUI");
        TestScene.Do("click ViewModeBtn");
        // View mode hides the main canvas through its CanvasGroup alpha while the canvas object
        // stays in the scene.
        Assert.Equal(0f, Program.Find("Canvas").GetComponent<CanvasGroup>().alpha);
        Assert.True(viewUI.activeSelf);
        Material sky = RenderSettings.skybox;
        TestScene.Do("click SkyBoxBtn");
        // The sky button swaps the material; a second click must bring back the very same
        // instance, not a copy.
        Assert.NotSame(sky, RenderSettings.skybox);
        TestScene.Do("click SkyBoxBtn");
        Assert.Same(sky, RenderSettings.skybox);

        // the free camera walks with W
        Vector3 from = Camera.main.transform.position;
        TestScene.Do("click CameraModeBtn", "key W");
        Assert.True(Camera.main.GetComponent<FreeCamera>().enabled);
        Assert.NotEqual(from, Camera.main.transform.position);
        TestScene.Do("click CameraModeBtn");

        // Answer feeds this path through console input to the save dialog the button opens.
        TestScene.Answer(shot, "click ScreenshotBtn");
        Assert.True(File.Exists(shot));
        // Letting frames run after the shot checks the view UI is still shown.
        TestScene.Do("frames 5");
        Assert.True(viewUI.activeSelf);
        TestScene.Do("click ViewModeBtn");
        Assert.Equal(1f, Program.Find("Canvas").GetComponent<CanvasGroup>().alpha);
        Assert.False(viewUI.activeSelf);
    }

    // each setting written to its INI key and read back on the next start (on a machine that writes 1,5); Sound=On starts with sound
    [Fact]
    public void Settings_KeptInIni()
    {
        // A German culture writes 1,5; the INI must still hold "1.5", and the second start under
        // that culture must read it back as 1.5f.
        string data = TestScene.Build(null, "de-DE"), ini = TestScene.Ini(data);
        TestScene.Do("call BlockUI ShowSettingUI", "click SoundBtn", "click OutlineBtn", "click OutlineBtn", "type GraphicsSettings 2",
            "type WheelSpeedSlider 20", "type TranslationSpeedSlider 1.5", "click DefaultColorBtn", "click DefaultColors/Solid/23", "click Background3");
        Assert.False(SoundController.IsSound);
        Assert.False(Global.ShowOutline);
        Assert.Equal(Color.white, Camera.main.backgroundColor);
        string[] keys = { "Sound=Off", "Outline=Off", "Quality=2", "nWheelSpeed=20", "bTranslationSpeed=1.5", "Type=23", "color=FFFFFFFF" };
        Assert.All(keys, k => Assert.Contains(k, File.ReadAllLines(ini)));

        TestScene.Build(data, "de-DE");
        ModelCamera mc = Camera.main.GetComponent<ModelCamera>();
        // IsOn("SoundBtn") is true while sound is off, so the toggle shows the muted state.
        Assert.Equal(new object[] { false, true, 20f, 1.5f, 2, true, "23", Color.white },
            new object[] { SoundController.IsSound, TestScene.IsOn("SoundBtn"), mc.WheelSpeed, mc.TranslationSpeed,
                Program.Find("GraphicsSettings").GetComponent<Dropdown>().value, Creator.Instance.SideLight.enabled, Global.CurrentColor, Camera.main.backgroundColor });

        TestScene.Do("call BlockUI ShowSettingUI", "click SoundBtn", "click OutlineBtn");
        // This start uses the invariant culture over the INI written under de-DE.
        TestScene.Build(data);
        Assert.True(SoundController.IsSound);
        Assert.True(Global.ShowOutline);
        Assert.False(TestScene.IsOn("SoundBtn"));
    }

    [Fact]
    public void FindParts_Category_Zoom()
    {
        TestScene.Build();
        TestScene.Do("click Technic");
        Assert.Equal("3705,4592,4593,60483", Shown());
        TestScene.Do("type SearchInput 3001");
        Assert.Equal("3001", Shown());
        // Clicking the input's Text child must show 3004 next to 3001, not only the typed ID.
        TestScene.Do("click SearchInput/Text");
        Assert.Equal("3001,3004", Shown());
        TestScene.Do("type ZoomSlider 1.5");
        Assert.Equal(new Vector2(75, 75), Program.Find("BlockContent").GetComponent<GridLayoutGroup>().cellSize);
    }

    // search by part of an ID, a name, a key, a tag kept in the tags file; no match shows nothing
    [Fact]
    public void Search_MatchesIdNameKeyTag()
    {
        string data = TestScene.Copy();
        // The tags file is written before Build so the start loads the tag for 3022.
        File.WriteAllText(data + "/StreamingAssets/BlockTags.xml", "<ArrayOfBlockTag><BlockTag><ID>3022</ID><Tag>roof flat</Tag></BlockTag></ArrayOfBlockTag>");
        TestScene.Build(data);
        string[] cases = { "300", "Round Plate", "梁", "roof", "zzz" };
        // Each search replaces the one before, and the palette is read after each.
        string[] found = cases.Select(s => { TestScene.Do("type SearchInput " + s); return Shown(); }).ToArray();
        Assert.Equal(new[] { "3001,3004", "4073", "60483", "3022", "" }, found);
    }

    [Fact]
    public void Camera_Orbit_Zoom_Pan_Reset_Focus_GridLevel()
    {
        TestScene.Build();
        Transform cam = Camera.main.transform;
        ModelCamera mc = cam.GetComponent<ModelCamera>();
        // A drag with button 1 orbits around the origin, which keeps the distance at the start
        // value sqrt(0²+20²+20²) ≈ 28.28.
        TestScene.Do("mouse 600 300", "down 1", "mouse 650 300", "up 1");
        Assert.NotEqual(new Vector3(0, 20, -20), cam.position);
        Assert.Equal(28.28f, mc.Distance, 1);
        // Scrolling out past 150 switches to the sparse grid, which hides the circle.
        TestScene.Do("scroll -5");
        Assert.True(mc.Distance > 150);
        Assert.False(Grid.Instance.Circle.activeSelf); // a sparse grid far away
        // A drag with button 2 pans, moving the target away from the origin.
        TestScene.Do("down 2", "mouse 700 300", "up 2");
        Assert.NotEqual(Vector3.zero, mc.Target.transform.position);
        Vector3 before = cam.forward;
        TestScene.Do("call BlockUI UIRotatingLeft", "frames 10", "call BlockUI UIRotatingEnd");
        Assert.NotEqual(before, cam.forward);

        TestScene.Do("call BlockUI UIResetCamera");
        // Resetting puts the camera back at (0, 20, -20) within 0.01 and shows the circle again.
        Assert.True((new Vector3(0, 20, -20) - cam.position).magnitude < 0.01f);
        Assert.True(Grid.Instance.Circle.activeSelf);
        TestScene.Place("3001", Vector3.zero);
        TestScene.Do("call BlockUI UIFocusBlock");
        // In a fresh scene the first placed brick has key 1.
        Assert.Equal(Creator.Instance.Blocks[1].transform.position, mc.Target.transform.position);
    }

    [Fact]
    public void SelectionSize()
    {
        TestScene.Build();
        TestScene.Place("3001", Vector3.zero);
        TestScene.Do("call BaseGrid ShowSelectionBoundSize");
        GameObject g = Program.Find("BoundsGizmos");
        Assert.True(g.activeSelf);
        // The gizmo labels each axis of the selection bounds with two decimals and "m".
        Assert.Equal(new[] { "32.00m", "9.60m", "16.00m" }, new[] { "X", "Y", "Z" }.Select(a => g.transform.Find(a + "Text").GetComponent<TextMesh>().text));
    }

    [Fact]
    public void Tutorial()
    {
        TestScene.Build();
        TestScene.Do("click TutorialBtn");
        Assert.Equal("添加零件", TestScene.Text("TitleText"));
        Assert.True(Program.Find("TutorialTips/Left").activeSelf);
        Assert.False(Program.Find("PrevBtn").activeSelf);
        TestScene.Do("click NextBtn");
        Assert.Equal("选择", TestScene.Text("TitleText"));
        Assert.True(Program.Find("TutorialTips/Top").activeSelf);
        TestScene.Do("click NextBtn");
        // On the last step the tips panel is hidden and OverBtn takes the place of NextBtn.
        Assert.Equal("按 Ctrl+S 保存文件。", TestScene.Text("ExplanatoryText"));
        Assert.False(Program.Find("TutorialTips").activeSelf);
        Assert.True(Program.Find("OverBtn").activeSelf);
        TestScene.Do("click PrevBtn");
        Assert.Equal("选择", TestScene.Text("TitleText"));
        TestScene.Do("click OverBtn");
        // OverBtn closes both the tutorial and its tips.
        Assert.False(Program.Find("Tutorial").activeSelf);
        Assert.False(Program.Find("TutorialTips").activeSelf);
    }

    [Fact]
    public void HoverTip_PopTip_StatusBar()
    {
        string data = TestScene.Build();
        TestScene.Do("click Plates");
        // Clicking a category shows a hover tip with its name; placing a brick hides it.
        Assert.True(Program.Find("Tips").activeSelf);
        Assert.Equal("薄板", TestScene.Text("Tips/Text"));
        TestScene.Place("3001", Vector3.zero);
        Assert.False(Program.Find("Tips").activeSelf);
        Assert.Equal("Brick 2x4 (3001)", TestScene.Text("StatusBar/Information"));
        TestScene.Answer(data + "/a.gor", "call BlockUI SaveFile");
        Assert.Equal("保存成功", TestScene.Text("PopTips/Text"));
        // The pop tip closes by itself within two seconds.
        TestScene.Do("wait 2");
        Assert.False(Program.Find("PopTips").activeSelf);
    }

    [Fact]
    public void Sounds_OnAndOff()
    {
        // Played is a local function that clears the recorded clips first, so each call counts
        // only its own two tool switches and one drop.
        TestScene.Build(TestScene.Build()); // the second start reads Sound=On from the INI
        // the clips played for two tool switches and a dropped brick
        List<string> Played()
        {
            AudioSource.Played.Clear();
            TestScene.Do("click PaintTool", "click SelectionTool");
            TestScene.Place("3001", Vector3.zero);
            return AudioSource.Played;
        }
        Assert.Equal(new[] { "SwitchTool", "SwitchTool", "Drop" }, Played());
        TestScene.Do("call BlockUI ShowSettingUI", "click SoundBtn");
        // With sound off, the same actions play nothing.
        Assert.Empty(Played());
    }

    [Fact]
    public void PartTags()
    {
        string data = TestScene.Build();
        TestScene.Place("3001", Vector3.zero);
        Assert.True(Program.Find("TagEditorBtn").activeSelf);
        // Do splits on spaces, so the host joins "wall" and "red" back into one tag value.
        TestScene.Do("click TagEditorBtn", "type TagInput wall red", "click SaveTagBtn");
        Assert.Equal("Level：wall red", TestScene.Text("TagEditorBtn/Text"));
        Assert.Contains("<Tag>wall red</Tag>", File.ReadAllText(data + "/StreamingAssets/BlockTags.xml"));
        TestScene.Do("type SearchInput red");
        // A single word of a saved tag is enough to find the part.
        Assert.Equal("3001", Shown());
    }

    [Fact]
    public void FeedbackForm()
    {
        TestScene.Build();
        TestScene.Do("call BlockUI ShowFeedBackForm");
        Assert.True(Program.Find("FeedbackPanel").activeSelf);
    }

    [Fact]
    public void ArrowNote_DragEnds()
    {
        TestScene.Build();
        // With the panel centred, the arrow ends are placed at viewport fractions of a 1280×720
        // screen.
        Program.Find("ArrowPanel").transform.position = new Vector3(640, 360, 0); // a panel in the middle of the screen
        TestScene.Do("call BlockUI ShowUIwindow ArrowPanel", "mouse 100 100");
        Arrow arrow = Program.Find("Arrow").GetComponent<Arrow>();
        Vectrosity.VectorLine line = (Vectrosity.VectorLine)typeof(Arrow).GetField("line", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(arrow);
        // the ends stand on the screen where the line starts and ends (viewport 0.1, 0.15 and 0.9, 0.4)
        Vector3 front = arrow.FrontAnchorPoint.transform.position, end = arrow.EndAnchorPoint.transform.position;
        // 0.1×1280 = 128 and 0.15×720 = 108 give the front end; 0.9×1280 = 1152 and 0.4×720 = 288
        // give the back end.
        Assert.True((front - new Vector3(128, 108, 0)).magnitude < 0.01f && (end - new Vector3(1152, 288, 0)).magnitude < 0.01f);
        // "#2" picks the second clone; the first drag moves the front from (100,100) to (150,120),
        // the second moves the back from (150,120) to (130,100).
        TestScene.Do("click AnchorPoint(Clone)", "down", "mouse 150 120", "up", "click AnchorPoint(Clone)#2", "down", "mouse 130 100", "up");
        Assert.Equal(front + new Vector3(50, 20, 0), arrow.FrontAnchorPoint.transform.position);
        Assert.Equal(end + new Vector3(-20, -20, 0), arrow.EndAnchorPoint.transform.position);
        // The line's points are in viewport units: the front at (128+50)/1280 and (108+20)/720,
        // the back at (1152−20)/1280 and (288−20)/720.
        Assert.True((new Vector2(178f / 1280, 128f / 720) - line.points2[0]).magnitude < 0.001f);
        Assert.True((new Vector2(1132f / 1280, 268f / 720) - line.points2[line.points2.Count - 1]).magnitude < 0.001f);
    }

    [Fact]
    public void DebugTool_TestScene()
    {
        TestScene.Build();
        TestScene.Do("call DebugTool BuildTestScene");
        // After the debug tool builds its test scene, the debug text reads "8".
        Assert.Equal("8", TestScene.Text("DebugText"));
    }
}
