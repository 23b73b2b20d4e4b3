// Stand-in for Unity's UnityEngine.Application (engine not available here).
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Unity sets this from the project or player location, not the working directory.
        /// </summary>
        public static string dataPath { get; private set; } = Environment.CurrentDirectory.Replace('\\', '/') + "/Assets";
        public static string streamingAssetsPath { get; private set; } = dataPath + "/StreamingAssets";

        public static void SetDataPath(string path) // host/test only
        {
            dataPath = path;
            streamingAssetsPath = path + "/StreamingAssets";
        }
    }
}
