using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the host's scene over a copy of Assets in a temporary folder.
public static class TestScene
{
    public static string Copy()
    {
        string from = SceneBuilder.FindAssets();
        string to = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"), "Assets");
        foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(to + dir.Substring(from.Length));
        }
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string rel = file.Substring(from.Length + 1);
            if (rel.EndsWith(".ini") || rel.Replace('\\', '/').Contains("StreamingAssets/temp/"))
            {
                continue; // written at run time
            }
            File.Copy(file, Path.Combine(to, rel));
        }
        return to;
    }

    // the program started under the machine's culture (invariant unless a test names one)
    public static string Build(string dataPath = null, string culture = "")
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
        dataPath = dataPath ?? Copy();
        EngineLoop.Reset();
        foreach (Type t in new[] { typeof(Global), typeof(SoundController) })
        {
            // a new start of the program: its static settings as a fresh process has them
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
            t.TypeInitializer.Invoke(null, null);
        }
        SceneBuilder.Build(dataPath);
        return dataPath;
    }

    // typed host commands, as a person gives them (README); a file dialog reads its answer from Answer
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    // the commands, a file dialog they open answered with path
    public static void Answer(string path, params string[] lines)
    {
        Console.SetIn(new StringReader(path + "\n"));
        Do(lines);
    }

    public static void SaveAs(string path) => Answer(path, "call BlockUI SaveAsFile");

    // the "mouse x y" command that points at a world point
    public static string MouseAt(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y);
    }

    // a brick from the palette dropped where the mouse points
    public static BlockInstance Place(string id, Vector3 at)
    {
        Do("click " + id, MouseAt(at), "down", "up");
        return Creator.Instance.Blocks.Values.OrderBy(b => b.InstanceID).Last();
    }

    public static Vector3 Top(BlockInstance b) => new Vector3(b.AABB.center.x, b.AABB.max.y, b.AABB.center.z);

    // a point on the brick's top that a brick on its studs leaves free
    public static string On(BlockInstance b) => MouseAt(new Vector3(b.AABB.max.x - 0.4f, b.AABB.max.y, b.AABB.center.z));

    public static void Click(BlockInstance b, bool ctrl = false)
    {
        Do(On(b));
        Do(ctrl ? new[] { "down LeftControl", "down", "up", "up LeftControl" } : new[] { "down", "up" });
    }

    // a UI object's text, a toggle's state, by the host's names
    public static string Text(string name) => Program.Find(name).GetComponent<Text>().text;

    public static bool IsOn(string name) => Program.Find(name).GetComponent<Toggle>().isOn;

    public static BlockInstance[] Preview() => GameObject.Find("PreviewTarget").GetComponentsInChildren<BlockInstance>();

    public static string Ini(string data) => data + "/StreamingAssets/size1000-height1000.ini";
}
