/*
 * Drives the editor through TestScene command scripts to check how models reach and leave disk:
 * new, save, save as, autosave, open, recent files, examples, import, BOM export, contest mode,
 * templates, the zipped .gor and the INI settings. TestScene.Build gives a data folder, and
 * calling Build(data) again over the same folder is treated as the next start, so whatever was
 * written there must come back. Answer runs commands with a path as the reply to the file dialog,
 * and an empty path cancels the dialog. Bricks turns the scene into one string, so a model can be
 * compared before and after a round trip.
 */
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// new, save, open, import, BOM, contest mode, templates; the .gor and the INI
public class FileTests
{
    // a new file: a red 2x4, a blue 1x2 on its studs (the colour of new bricks set back to red)
    static readonly string[] Model = { "call BlockUI NewFile", "click 3001", "mouse 640 360", "down", "up", "click BlockColors/Solid/23",
        "click 3004", "mouse 631 369", "down", "up", "click BlockColors/Solid/21" };

    // the bricks: part, colour, place, turn
    static string Bricks()
    {
        // Sorting by InstanceID makes the same model give the same string. Position and rotation
        // go through their ToString, so two models match only as far as that text does.
        return string.Join(";", Creator.Instance.Blocks.Values.OrderBy(b => b.InstanceID).Select(b => b.Ref.ID + " " + b.MaterialId + " " + b.transform.position + " " + b.transform.rotation));
    }

    // unsaved changes: OK to the question saves them first; a cancelled save dialog keeps the model
    [Fact]
    public void NewFile()
    {
        string data = TestScene.Build(), a = data + "/a.gor";
        TestScene.Do(Model);
        string model = Bricks();
        // An empty answer cancels the save that NewFile offers, so nothing is cleared and the
        // snapshot still matches.
        TestScene.Answer("", "call BlockUI NewFile");
        Assert.Equal(model, Bricks());
        // With a path, the unsaved model is saved to a before the scene is cleared. The Ctrl+Z
        // after NewFile still leaves the scene empty.
        TestScene.Answer(a, "call BlockUI NewFile", "key LeftControl+Z");
        Assert.Empty(Creator.Instance.Blocks);
        // Loading a brings back the model saved by the previous NewFile, which shows that the save
        // happened.
        TestScene.Answer(a, "call BlockUI LoadFile");
        Assert.Equal(model, Bricks());
    }

    [Fact]
    public void Save_SaveAs_AutoSave()
    {
        string data = TestScene.Build(), a = data + "/a.gor", b = data + "/b.gor";
        TestScene.Do(Model);
        // The list is cleared so the check below sees only this save's sounds, SaveOver then
        // PopUp, in that order.
        AudioSource.Played.Clear();
        TestScene.Answer(a, "call BlockUI SaveFile");
        Assert.True(File.Exists(a));
        Assert.Equal("保存成功", TestScene.Text("PopTips/Text"));
        Assert.Equal(new[] { "SaveOver", "PopUp" }, AudioSource.Played);
        TestScene.Do("click 3001", "mouse 400 300", "down", "up", "key LeftControl+S"); // Ctrl+S: the same file, no dialog
        // After Ctrl+S the document reports no unsaved changes, although a brick was added just
        // before.
        Assert.False(Creator.Instance.Document.HaveUnsaveChange);
        TestScene.SaveAs(b);
        // Save as puts b at the top of the recent list and pushes a to second place.
        Assert.Equal("b", TestScene.Text("OpenRecent1/Btn/Name"));
        Assert.Equal("a", TestScene.Text("OpenRecent2/Btn/Name"));

        // autosave after 60 s, offered on the next start
        TestScene.Do("click 3001", "mouse 400 500", "down", "up", "wait 61");
        // After 61 s with a change pending, the autosave is written under StreamingAssets/temp in
        // the data folder.
        Assert.True(File.Exists(data + "/StreamingAssets/temp/AutoSave.gor"));
        TestScene.Build(data); // next start: the autosave offered
        Assert.Equal("AutoSave", TestScene.Text("AutoSave/Btn/Name"));
        TestScene.Do("click AutoSave/Btn");
        // The autosave holds four bricks: the two of Model and the two added after the first save.
        Assert.Equal(4, Creator.Instance.Blocks.Count);
    }

    [Fact]
    public void Open_Recent_Examples()
    {
        string data = TestScene.Build(), a = data + "/a.gor";
        TestScene.Do(Model);
        string model = Bricks();
        TestScene.SaveAs(a);
        TestScene.Answer(data + "/nothere.gor", "call BlockUI LoadFile"); // no such file: the dialog cancels, the model stays
        Assert.Equal(model, Bricks());
        TestScene.Answer(a, "call BlockUI NewFile", "call BlockUI LoadFile");
        Assert.Equal(model, Bricks());
        TestScene.Do("click 3001", "mouse 400 300", "down", "up");
        model = Bricks();
        TestScene.Answer(a, "call BlockUI LoadFile"); // OK to the question saves the added brick to a first
        Assert.Equal(model, Bricks());

        TestScene.Build(data); // next start: the recent file with its thumbnail
        // The recent entry's thumbnail texture is already loaded at start.
        Assert.NotNull(Program.Find("OpenRecent1/Btn/Thumbnail").GetComponent<RawImage>().texture);
        TestScene.Do("click OpenRecent1/Btn");
        Assert.Equal(model, Bricks());

        // an example opened, a brick added, saved (onto the example), opened again
        TestScene.Do("click ExampleContent/Example0/Btn");
        // The example replaces the model with its own two bricks. A brick added and saved with
        // Ctrl+S goes onto the example, so opening it again gives three.
        Assert.Equal(2, Creator.Instance.Blocks.Count);
        TestScene.Do("click 3001", "mouse 400 300", "down", "up", "key LeftControl+S", "click ExampleContent/Example0/Btn");
        Assert.Equal(3, Creator.Instance.Blocks.Count);
    }

    [Fact]
    public void Import()
    {
        string data = TestScene.Build(), a = data + "/a.gor";
        TestScene.Do(Model);
        TestScene.SaveAs(a);
        // Importing a adds its two bricks to the model instead of replacing it. The imported
        // bricks follow the mouse and the click at 700, 500 drops them, leaving four in all.
        TestScene.Answer(a, "call BlockUI ImportBlocks", "mouse 700 500", "down", "up");
        Assert.Equal(4, Creator.Instance.Blocks.Count);
        // After the drop the editor is in SelectState with only the imported bricks selected. They
        // keep their parts and colours and the 0.96 height step of the 3004 on the 3001's studs.
        Assert.True(Creator.Instance.IsCurrentState<SelectState>());
        BlockInstance[] added = Creator.Instance.SelectedBlocks.Values.OrderBy(b => b.InstanceID).ToArray();
        Assert.Equal(new[] { "3001 21", "3004 23" }, added.Select(b => b.Ref.ID + " " + b.MaterialId));
        Assert.Equal(0.96f, added[1].transform.position.y - added[0].transform.position.y, 3);
    }

    [Fact]
    public void ExportBOM_OneRowPerPartAndColour()
    {
        string data = TestScene.Build(), csv = data + "/bom.csv";
        TestScene.Do(Model);
        TestScene.Do("click 3001", "mouse 400 300", "down", "up");
        // The export writes a header row, which is skipped here, then one row per part and colour.
        // The Model 3001 and the added one, both colour 21, share a single row that shows 2.
        TestScene.Answer(csv, "call BlockUI ExportBOM");
        string[] rows = File.ReadAllLines(csv, Encoding.UTF8);
        Assert.Equal(new[] { "3001,Brick 2x4,21,2,4.64,1", "3004,Brick 1x2,23,1,0.8,1" }, rows.Skip(1));
    }

    [Fact]
    public void ContestMode()
    {
        string data = TestScene.Build(), a = data + "/a.gor";
        TestScene.Do(Model);
        TestScene.SaveAs(a);
        // In contest mode, loading a leaves the scene empty; after leaving contest mode the same
        // file loads its two bricks.
        TestScene.Answer(a, "click ContestBtn", "call BlockUI LoadFile");
        Assert.Empty(Creator.Instance.Blocks);
        TestScene.Answer(a, "click ExitContestBtn", "call BlockUI LoadFile");
        Assert.Equal(2, Creator.Instance.Blocks.Count);
    }

    [Fact]
    public void Template_And_StepPreview()
    {
        TestScene.Build();
        TestScene.Do(Model);
        // Ctrl+A then SaveTemplateBtn stores both bricks as a template. Its preview shows two
        // bricks whose edge child sits on layer 31.
        TestScene.Do("key LeftControl+A", "click SaveTemplateBtn");
        BlockInstance[] preview = TestScene.Preview();
        Assert.Equal(2, preview.Length);
        Assert.All(preview, b => Assert.Equal(31, b.transform.Find("edge").gameObject.layer));
        // Placing the template drops a copy at the mouse, giving four bricks.
        TestScene.Do("click PlaceTemplateBtn", "mouse 700 500", "down", "up");
        Assert.Equal(4, Creator.Instance.Blocks.Count);

        // the steps' thumbnails: a preview of a set of bricks
        TestScene.Do("call BlockUI ShowUIwindow GuideUI", "click InitStepsBtn", "wait 2");
        Assert.Equal(4, TestScene.Preview().Length);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void Gor_RoundTrip()
    {
        string data = TestScene.Build(), a = data + "/a.gor";
        TestScene.Do(Model);
        // LeftArrow turns the added brick before it is dropped, so the round trip also covers a
        // rotation.
        TestScene.Do("click 3001", "mouse 400 300", "key LeftArrow", "down", "up");
        string model = Bricks();
        TestScene.SaveAs(a);
        // A .gor is a zip whose entries are all encrypted. With Global.PW as the password, the
        // JSON entry lists the bricks by BlockId; it sits next to preview.png, three entries in
        // all.
        using (ZipFile zip = ZipFile.Read(a))
        {
            Assert.All(zip.Entries, e => Assert.True(e.UsesEncryption));
            zip.Password = Global.PW;
            MemoryStream json = new MemoryStream();
            zip.Entries.First(e => e.FileName.EndsWith(".json")).Extract(json);
            Assert.Contains("\"BlockId\": \"3004\"", Encoding.UTF8.GetString(json.ToArray()));
            Assert.True(zip.ContainsEntry("preview.png"));
            Assert.Equal(3, zip.Count);
        }
        TestScene.Answer(a, "call BlockUI NewFile", "call BlockUI LoadFile");
        Assert.Equal(model, Bricks());
    }

    [Fact]
    public void Ini_Defaults_And_RecentFiles()
    {
        string data = TestScene.Build(), ini = TestScene.Ini(data), a = data + "/a.gor", b = data + "/b.gor";
        // A fresh start writes the INI defaults. Carriage returns are stripped so the checks hold
        // with either line ending.
        Assert.Contains("Sound=On\nOutline=On\nnWheelSpeed=10\nbTranslationSpeed=0.7\nQuality=1\nType=-1", File.ReadAllText(ini).Replace("\r", ""));
        Assert.Contains("jSave1=\njSave2=\njSave3=\njAutoSave=/temp/AutoSave.gor", File.ReadAllText(ini).Replace("\r", ""));
        TestScene.Do(Model);
        TestScene.SaveAs(a);
        TestScene.SaveAs(b);
        File.Delete(b);
        TestScene.Build(data); // next start: the vanished file pruned from jSave1..3
        // Pruning keeps the surviving a in jSave1 and writes the literal null into the freed
        // slots, unlike the empty values of a fresh INI.
        Assert.Contains("jSave1=" + a + "\njSave2=null\njSave3=null", File.ReadAllText(ini).Replace("\r", ""));
        Assert.Equal("a", TestScene.Text("OpenRecent1/Btn/Name"));
    }
}
