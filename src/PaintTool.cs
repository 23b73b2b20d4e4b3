/*
 * Colours the brush button's icon with the current paint colour. Awake exposes the latest instance
 * as Instance, and an id missing from the colour table leaves the icon unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 刷子按钮：显示当前涂装颜色
/// </summary>
public class PaintTool : MonoBehaviour
{
    public static PaintTool Instance { get; private set; }

    public Image Icon;

    void Awake()
    {
        Instance = this;
    }

    public void SetBtnColor(ColorTable.Row row)
    {
        Icon.color = ColorTable.ToColor(row.Color);
    }

    public void SetBtnColor(string id)
    {
        ColorTable.Row row = MaterialManager.Colors.Find_ID(id);
        if (row != null)
        {
            SetBtnColor(row);
        }
    }
}
