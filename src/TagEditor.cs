/*
 * The tag list lives in a static field shared by every editor. LoadAll replaces it from the XML
 * file when present, and GetBlockTag finds a tag by block id, or an empty string if there is none.
 * Save has BlockUI update the entry, rewrites the tag file under StreamingAssets from the static
 * list and closes the editor. Save reads the row set by InitEditor, so InitEditor must run first.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UIManagementConstants;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 零件标签编辑
/// </summary>
public class TagEditor : MonoBehaviour
{
    public class BlockTag
    {
        public string ID;
        public string Tag;
    }

    public InputField TagInput;
    BlocksTable.Row row;
    static List<BlockTag> tags = new List<BlockTag>();

    /// <summary>
    /// 读取标签文件（文件不存在时保持原列表）
    /// </summary>
    public static void LoadAll(string path, ref List<BlockTag> list)
    {
        if (File.Exists(path))
        {
            using (FileStream fs = File.OpenRead(path))
            {
                list = (List<BlockTag>)new XmlSerializer(typeof(List<BlockTag>)).Deserialize(fs);
            }
        }
        // With no file, the caller's list becomes the shared list as is, so both then refer to one
        // object.
        tags = list;
    }

    public static string GetBlockTag(string id)
    {
        BlockTag t = tags.Find(x => x.ID == id);
        return t == null ? string.Empty : t.Tag;
    }

    public void InitEditor(BlocksTable.Row row)
    {
        this.row = row;
        TagInput.text = GetBlockTag(row.ID);
    }

    /// <summary>
    /// 保存按钮
    /// </summary>
    public void Save()
    {
        BlockUI.Instance.UpdateBlockTag(new BlockTag { ID = row.ID, Tag = TagInput.text });
        using (FileStream fs = File.Create(Application.streamingAssetsPath + StringConstants.TagFile))
        {
            new XmlSerializer(typeof(List<BlockTag>)).Serialize(fs, tags);
        }
        BlockUI.Instance.ShowTagEditorUI(true, row.ID);
        gameObject.SetActive(false);
    }
}
