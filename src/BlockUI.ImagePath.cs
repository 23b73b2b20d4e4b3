/*
 * Builds the icon path from the StreamingAssets Icons folder, the row ID and a .png extension.
 */
using UnityEngine;

public partial class BlockUI
{
    /// <summary>
    /// 零件图标文件路径
    /// </summary>
    string GetImagePath(BlocksTable.Row row)
    {
        return Application.streamingAssetsPath + "/Icons/" + row.ID + ".png";
    }
}
