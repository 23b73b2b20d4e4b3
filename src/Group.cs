/*
 * Plain data for a group: its id, its parent's id (empty by default), the block indices it holds
 * and a NeedUpdate flag.
 */
using System.Collections.Generic;

public class Group 
{
    public string GroupId = string.Empty;
    public string ParentId = string.Empty;
    public List<int> BlockList = new List<int>();

    public bool NeedUpdate;
}
