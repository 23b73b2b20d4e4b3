/*
 * Creates named block instances from one prefab, which is loaded from Resources on first use, and
 * counts every creation in TotalCreateBlock.
 */
using System; 
using UnityEngine;

public static class BlockInstanceManager
{
    static UnityEngine.Object BlockInstanceObject;
    public static int TotalCreateBlock = 0;
    /// <summary>
    /// material_id defaults to null and is stored as given.
    /// </summary>
    public static BlockInstance Create(string name,string material_id=null)
    {
        if (BlockInstanceObject == null)
        {
            BlockInstanceObject = Resources.Load("Block_Instance");
        }
        TotalCreateBlock++;
        GameObject gameObject = UnityEngine.Object.Instantiate(BlockInstanceObject) as GameObject;
        gameObject.name = name;
        BlockInstance blockInstance = gameObject.GetComponent<BlockInstance>();
        blockInstance.MaterialId = material_id;
        
        return blockInstance;
    }
}
