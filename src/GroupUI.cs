/*
 * Rebuilds a button list from the group tree in Creator.Instance.GroupManager and keeps the last
 * clicked or created group in current. Create and remove act on that group, mark the document
 * unsaved and rebuild the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 分组列表：列出 Creator 的分组，创建（由选中的零件）、删除、选择分组
/// </summary>
public class GroupUI : MonoBehaviour
{
    public Transform Content;
    public GameObject GroupTemp;    //分组按钮模板（Button + 子物体 Text）
    public GameObject Preview;      //选中分组的预览放在这里
    Group current;
    int count;

    public void RefreshGroupUI()
    {
        foreach (Transform child in Content)
        {
            Destroy(child.gameObject);
        }
        // Numbering restarts at 1 on each rebuild and follows a depth-first walk, children right
        // after their parent, so a label number is a list position, not a stable id.
        count = 0;
        AddGroups(null, 0);
    }

    void AddGroups(Group parent, int level)
    {
        foreach (Group g in Creator.Instance.GroupManager.GetChildren(parent))
        {
            GameObject go = Instantiate(GroupTemp, Content);
            go.SetActive(true);
            // Example: a child at level 1 that is the third button and holds 4 blocks reads "  分组3
            // (4)".
            go.GetComponentInChildren<Text>().text = new string(' ', level * 2) + "分组" + (++count) + " (" + g.BlockList.Count + ")";
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                current = g;
                Creator.Instance.GroupManager.Select(g);
                Creator.Instance.GroupManager.CreateGroupToView(Preview, g);
            });
            AddGroups(g, level + 1);
        }
    }

    /// <summary>
    /// 由选中的零件创建分组；选中的零件都在当前分组里时，新分组是它的子分组
    /// </summary>
    public void CreateGroup()
    {
        if (Creator.Instance.SelectedBlocks.Count == 0)
        {
            return;
        }
        // The new group nests under current only if current still exists and holds every selected
        // block; otherwise it is top-level.
        Group parent = Creator.Instance.GroupManager.Groups.Contains(current) && Creator.Instance.SelectedBlocks.Keys.All(current.BlockList.Contains) ? current : null;
        current = Creator.Instance.GroupManager.CreateGroup(parent);
        Creator.Instance.Document.HaveUnsaveChange = true;
        RefreshGroupUI();
    }

    public void RemoveGroup()
    {
        if (current != null)
        {
            Creator.Instance.GroupManager.RemoveGroup(current);
            current = null;
            Creator.Instance.Document.HaveUnsaveChange = true;
            RefreshGroupUI();
        }
    }
}
