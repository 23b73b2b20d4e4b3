/*
 * Keeps a flat list of block groups that form a tree through each group's ParentId, and keeps each
 * group's block index list in step with the editor's current selection. Creating a group puts the
 * selected blocks into it. AddSelectionTo then strips those blocks from sibling branches through
 * RemoveSelectionFrom and pushes them up through every ancestor. Any change in a list's length
 * sets that group's NeedUpdate. CreateGroupToView builds a scaled preview of a group's blocks
 * under a given object, and Save writes the whole manager out as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public class GroupManager
{
    /// <summary>
    /// Public, so XmlSerializer writes it; it is the only public field, so Save's output is this
    /// list.
    /// </summary>
    public List<Group> Groups = new List<Group>();
    public GroupManager()
    {

    }

    /// <summary>
    /// Drops block index i from each group that holds it and flags those groups. List.Remove
    /// removes only the first match, so a duplicate index would stay in the list.
    /// </summary>
    public void DeleteBlock(int i)
    {
        foreach (var g in Groups)
        {
            if (g.BlockList.Remove(i))
                g.NeedUpdate = true;
        }
    }

    /// <summary>
    /// The new group gets a fresh GUID string as its id. It is added to Groups before
    /// AddSelectionTo runs, because that call looks up the parent and siblings in Groups. The
    /// current selection is then appended to its list, taken out of the parent's other children,
    /// and added to every ancestor.
    /// </summary>
    public Group CreateGroup(Group parent)
    {
        Group group = new Group();
        group.GroupId = Guid.NewGuid().ToString();
        if (parent != null)
        {
            group.ParentId = parent.GroupId;
        }
        Groups.Add(group);

        AddSelectionTo(group);
        Debug.Log("CreateGroup  BlockList Count: " + group.BlockList.Count);
        return group;
    }

    /// <summary>
    /// The children move up to the removed group's parent, so the tree stays connected. The removed
    /// group's block indexes are not handed on to anyone.
    /// </summary>
    public void RemoveGroup(Group group)
    {
        var children = GetChildren(group);
        foreach(var child in children)
        {
            child.ParentId = group.ParentId;
        }
        Groups.Remove(group);
    }

    /// <summary>
    /// Linear search by id. Returns null for a top-level group, or when the parent id matches no
    /// group, which ends the upward recursion in AddSelectionTo.
    /// </summary>
    public Group GetParent(Group group)
    {
        foreach(var g in Groups)
        {
            if (g.GroupId == group.ParentId)
                return g;
        }
        return null;
    }

    /// <summary>
    /// A null group means the top level: the id stays the empty string, so groups whose ParentId is
    /// empty are returned. The result is a new list, so callers may change ParentId while looping
    /// over it, as RemoveGroup does.
    /// </summary>
    public List<Group> GetChildren(Group group)
    {
        string id = string.Empty;
        if (group != null)
            id = group.GroupId;
        List<Group> children = new List<Group>();
        foreach(var g in Groups)
        {
            if (g.ParentId == id)
                children.Add(g);
        }
        return children;
    }

    /// <summary>
    /// Rebuilds BlockList as the group's unselected indexes followed by every selected index.
    /// Example: list {1,2,3} with selection {2,5} gives {1,3,2,5}; the length goes from 3 to 4, so
    /// NeedUpdate is set. With selection {2} the result is {1,3,2}, still length 3, so the flag is
    /// not set even though the order changed.
    /// </summary>
    public void AddSelectionTo(Group group)
    {
        List<int> listIndex = new List<int>();
        foreach(var i in group.BlockList)
        {
            if (!Creator.Instance.SelectedBlocks.ContainsKey(i))
            {
                listIndex.Add(i);
            }
        }
        foreach(var i in Creator.Instance.SelectedBlocks.Keys)
        {
            listIndex.Add(i);
        }
        if(group.BlockList.Count != listIndex.Count)
        {
            group.NeedUpdate = true;
        }
        group.BlockList = listIndex;

        // The group's siblings (top-level groups when it has no parent) and all their descendants
        // lose the selected indexes. The same step then repeats on the parent, so the selection
        // climbs to the root and is cleared from each side branch on the way.
        var parent = GetParent(group);
        var brother = GetChildren(parent);
        foreach(var g in brother)
        {
            if(g != group)
            {
                RemoveSelectionFrom(g);
            }
        }
        if (parent != null)
            AddSelectionTo(parent);
    }

    /// <summary>
    /// Keeps only unselected indexes and recurses into every child, so the whole subtree below the
    /// group drops the selection. NeedUpdate is set only when something was removed.
    /// </summary>
    public void RemoveSelectionFrom(Group group)
    {
        List<int> listIndex = new List<int>();
        foreach (var i in group.BlockList)
        {
            if (!Creator.Instance.SelectedBlocks.ContainsKey(i))
            {
                listIndex.Add(i);
            }
        }
        if (group.BlockList.Count != listIndex.Count)
            group.NeedUpdate = true;
        group.BlockList = listIndex;
        var children = GetChildren(group);
        foreach(var g in children)
        {
            RemoveSelectionFrom(g);
        }
    }

    /// <summary>
    /// Clears cover's children, then clones each block at its world pose. The clones go under a
    /// container centred on their combined bounds, and the container is scaled so the bounds'
    /// half-diagonal becomes one unit.
    /// </summary>
    public void CreateGroupToView(GameObject cover, Group group)
    {
        // GameObject.Destroy is deferred to the end of the frame, so childCount stays the same
        // while this loop runs and every child is reached. Clearing comes before the empty check,
        // so an empty group leaves cover empty.
        for(int i = 0; i < cover.transform.childCount; i++)
        {
            GameObject.Destroy(cover.transform.GetChild(i).gameObject);
        }
        if (group.BlockList.Count == 0)
            return;

        List<BlockInstance> blockInstances = new List<BlockInstance>();
        Bounds bb = new Bounds();
        foreach(var i in group.BlockList)
        {
            var ori = Creator.Instance.Blocks[i];
            // Null entries in Blocks are skipped and add nothing to the bounds.
            if (ori == null)
                continue;
            var blockInstance = BlockInstanceManager.Create(ori.Ref.ID, ori.MaterialId);
            blockInstance.transform.position = ori.transform.position;
            blockInstance.transform.rotation = ori.transform.rotation;
            blockInstance.ShowMode = true;
            blockInstance.Load();
            // Only the child found under BlockContainer.NodeName is moved to layer 31, not the
            // instance root.
            blockInstance.transform.Find(BlockContainer.NodeName).gameObject.layer = 31;

            // A default Bounds has zero extents, so the first clone's AABB replaces it rather than
            // being merged with a box at the origin.
            if(bb.extents.magnitude == 0)
            {
                bb = blockInstance.AABB;
            }
            else
            {
                bb.Encapsulate(blockInstance.AABB);
            }
            blockInstances.Add(blockInstance);
        }
        GameObject container = new GameObject();
        container.name = "BlockInstanceContainer";
        // Setting transform.parent keeps world positions, so the clones keep their poses relative
        // to a container that sits at the bounds centre.
        container.transform.position = bb.center;
        foreach(var b in blockInstances)
        {
            b.transform.parent = container.transform;
        }
        container.transform.parent = cover.transform;
        // Zeroing the local position after parenting puts the bounds centre exactly on cover.
        container.transform.localPosition = new Vector3();
        float len = bb.extents.magnitude;
        // Example: extents (2,0,0) give len 2 and scale 0.5, so a bounds corner lands one unit
        // from cover's origin.
        container.transform.localScale = new Vector3(1f / len, 1f / len, 1f / len);
    }

    /// <summary>
    /// Clears first, so the editor selection ends up holding exactly the group's blocks.
    /// </summary>
    public void Select(Group group)
    {
        Creator.Instance.ClearSelect();
        foreach(var i in group.BlockList)
        {
            Creator.Instance.Select(Creator.Instance.Blocks[i]);
        }
    }

    /// <summary>
    /// MemoryStream.ToArray copies the whole stream regardless of Position, so the result is the
    /// full XML document.
    /// </summary>
    public byte[] Save()
    {
        XmlSerializer se = new XmlSerializer(typeof(GroupManager));
        MemoryStream ms = new MemoryStream();
        se.Serialize(ms, this);
        ms.Position = 0;
        return ms.ToArray();
    }

    /// <summary>
    /// Only asks BlockUI to refresh its group display; Groups itself is not touched here.
    /// </summary>
    public void OnLoad()
    {
        BlockUI.Instance.RefreshGroupUI();
    }

    public void OnClear()
    {
        BlockUI.Instance.RefreshGroupUI();
    }

    #region ASSETBUNDLE
    public void DeleteBlockCopy(int i)
    {
        foreach (var g in Groups)
        {
            if (g.BlockList.Remove(i))
                g.NeedUpdate = true;
        }
    }

    /// <summary>
    /// Same steps as CreateGroup, including the call to AddSelectionTo rather than
    /// AddSelectionToCopy.
    /// </summary>
    public Group CreateGroupCopy(Group parent)
    {
        Group group = new Group();
        group.GroupId = Guid.NewGuid().ToString();
        if (parent != null)
        {
            group.ParentId = parent.GroupId;
        }
        Groups.Add(group);

        AddSelectionTo(group);
        Debug.Log("CreateGroup  BlockList Count: " + group.BlockList.Count);
        return group;
    }

    public void RemoveGroupCopy(Group group)
    {
        var children = GetChildren(group);
        foreach (var child in children)
        {
            child.ParentId = group.ParentId;
        }
        Groups.Remove(group);
    }

    public Group GetParentCopy(Group group)
    {
        foreach (var g in Groups)
        {
            if (g.GroupId == group.ParentId)
                return g;
        }
        return null;
    }

    public List<Group> GetChildrenCopy(Group group)
    {
        string id = string.Empty;
        if (group != null)
            id = group.GroupId;
        List<Group> children = new List<Group>();
        foreach (var g in Groups)
        {
            if (g.ParentId == id)
                children.Add(g);
        }
        return children;
    }

    /// <summary>
    /// Rebuilds BlockList like AddSelectionTo. The parent lookup, sibling clearing and upward step
    /// call GetParent, GetChildren, RemoveSelectionFrom and AddSelectionTo, so only this first
    /// level runs inside this method.
    /// </summary>
    public void AddSelectionToCopy(Group group)
    {
        List<int> listIndex = new List<int>();
        foreach (var i in group.BlockList)
        {
            if (!Creator.Instance.SelectedBlocks.ContainsKey(i))
            {
                listIndex.Add(i);
            }
        }
        foreach (var i in Creator.Instance.SelectedBlocks.Keys)
        {
            listIndex.Add(i);
        }
        if (group.BlockList.Count != listIndex.Count)
        {
            group.NeedUpdate = true;
        }
        group.BlockList = listIndex;

        var parent = GetParent(group);
        var brother = GetChildren(parent);
        foreach (var g in brother)
        {
            if (g != group)
            {
                RemoveSelectionFrom(g);
            }
        }
        if (parent != null)
            AddSelectionTo(parent);
    }

    /// <summary>
    /// Recursion into the children goes through RemoveSelectionFrom.
    /// </summary>
    public void RemoveSelectionFromCopy(Group group)
    {
        List<int> listIndex = new List<int>();
        foreach (var i in group.BlockList)
        {
            if (!Creator.Instance.SelectedBlocks.ContainsKey(i))
            {
                listIndex.Add(i);
            }
        }
        if (group.BlockList.Count != listIndex.Count)
            group.NeedUpdate = true;
        group.BlockList = listIndex;
        var children = GetChildren(group);
        foreach (var g in children)
        {
            RemoveSelectionFrom(g);
        }
    }

    /// <summary>
    /// Same build as CreateGroupToView, except that the clones get ShowMode false.
    /// </summary>
    public void CreateGroupToViewCopy(GameObject cover, Group group)
    {
        for (int i = 0; i < cover.transform.childCount; i++)
        {
            GameObject.Destroy(cover.transform.GetChild(i).gameObject);
        }
        if (group.BlockList.Count == 0)
            return;

        List<BlockInstance> blockInstances = new List<BlockInstance>();
        Bounds bb = new Bounds();
        foreach (var i in group.BlockList)
        {
            var ori = Creator.Instance.Blocks[i];
            if (ori == null)
                continue;
            var blockInstance = BlockInstanceManager.Create(ori.Ref.ID, ori.MaterialId);
            blockInstance.transform.position = ori.transform.position;
            blockInstance.transform.rotation = ori.transform.rotation;
            blockInstance.ShowMode = false;
            blockInstance.Load();
            blockInstance.transform.Find(BlockContainer.NodeName).gameObject.layer = 31;

            if (bb.extents.magnitude == 0)
            {
                bb = blockInstance.AABB;
            }
            else
            {
                bb.Encapsulate(blockInstance.AABB);
            }
            blockInstances.Add(blockInstance);
        }
        GameObject container = new GameObject();
        container.name = "BlockInstanceContainer";
        container.transform.position = bb.center;
        foreach (var b in blockInstances)
        {
            b.transform.parent = container.transform;
        }
        container.transform.parent = cover.transform;
        container.transform.localPosition = new Vector3();
        float len = bb.extents.magnitude;
        container.transform.localScale = new Vector3(1f / len, 1f / len, 1f / len);
    }

    public void SelectCopy(Group group)
    {
        Creator.Instance.ClearSelect();
        foreach (var i in group.BlockList)
        {
            Creator.Instance.Select(Creator.Instance.Blocks[i]);
        }
    }

    /// <summary>
    /// Gives the same bytes as Save, since ToArray copies from the start of the stream whatever
    /// Position is.
    /// </summary>
    public byte[] SaveCopy()
    {
        XmlSerializer se = new XmlSerializer(typeof(GroupManager));
        MemoryStream ms = new MemoryStream();
        se.Serialize(ms, this);
        ms.Position = 5;
        return ms.ToArray();
    }
    #endregion
}
