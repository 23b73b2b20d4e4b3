// Stand-in for Unity's UnityEngine.ScreenCapture (engine not available here; nothing is rendered: the file is a blank PNG of the screen's size).
using System.IO;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            string path = Path.GetFullPath(filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            int scale = superSize > 1 ? superSize : 1;
            File.WriteAllBytes(path, PngFile.Encode(Screen.width * scale, Screen.height * scale, 3));
        }
    }
}
