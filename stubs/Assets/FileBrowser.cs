// Stand-in for the Native File Browser asset: prints the dialog's title and reads the chosen path from standard input.
// As a native open dialog, it hands back only a file that exists: another path closes it as canceled.
using System;
using System.IO;

public static class FileBrowser
{
    public static void OpenFilePanel(string title, string startingDirectory, string[] extensionArray, string buttonName, Action<bool, string> onDone)
    {
        Console.WriteLine("[" + title + "] path (" + string.Join(" ", extensionArray ?? new string[0]) + "), empty line cancels:");
        Answer((canceled, path) =>
        {
            if (!canceled && !File.Exists(path))
            {
                Console.WriteLine("[" + title + "] no such file: " + path + " (canceled)");
                canceled = true;
                path = null;
            }
            onDone(canceled, path);
        });
    }

    public static void SaveFilePanel(string title, string message, string startingDirectory, string defaultName, string[] extensionArray, string buttonName, Action<bool, string> onDone)
    {
        Console.WriteLine("[" + title + "] " + message + " path (" + string.Join(" ", extensionArray ?? new string[0]) + "), empty line cancels:");
        Answer(onDone);
    }

    static void Answer(Action<bool, string> onDone)
    {
        string path = Console.In.ReadLine();
        if (string.IsNullOrWhiteSpace(path))
        {
            onDone(true, null);
        }
        else
        {
            onDone(false, path.Trim());
        }
    }
}
