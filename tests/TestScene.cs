using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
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

    public static string Build(string dataPath = null)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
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

    public static void Answer(params string[] answers)
    {
        Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
    }

    // the "mouse x y" command that points at a world point
    public static string MouseAt(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y);
    }
}
