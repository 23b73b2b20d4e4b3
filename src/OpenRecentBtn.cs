/*
 * Shows a recent or sample file as a button. Init stores the path and fills the name label and
 * thumbnail from it. The click handler added in Start loads that path only if the file still
 * exists when clicked.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 最近打开 / 示例 文件按钮：显示文件名和缩略图，点击打开文件
/// </summary>
public class OpenRecentBtn : MonoBehaviour
{
    public Text NameText;
    public RawImage Thumbnail;
    string path;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (File.Exists(path))
            {
                Command.CmdFileLoad(path);
            }
        });
    }

    public void Init(string path)
    {
        this.path = path;
        bool exists = File.Exists(path); // "", "null" 与缺失的文件都不显示
        NameText.text = exists ? Path.GetFileNameWithoutExtension(path) : string.Empty;
        // Cleared first so that a failed thumbnail read leaves no stale image.
        Thumbnail.texture = null;
        Thumbnail.enabled = exists;
        byte[] bytes = exists ? Command.CmdLoadThumbnailFromFile(path) : null;
        if (bytes != null)
        {
            Texture2D t = new Texture2D(2, 2);
            t.LoadImage(bytes);
            Thumbnail.texture = t;
        }
    }
}
