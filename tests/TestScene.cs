using System;
using System.Globalization;
using System.IO;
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
        SceneBuilder.Build(dataPath);
        return dataPath;
    }
}
