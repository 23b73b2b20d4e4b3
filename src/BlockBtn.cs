/*
 * Palette button for one part row. Clicking creates a part of that row's ID in the current color,
 * after cancelling any active move, and hands the new part to the select state. Pressing or
 * releasing the pointer turns rotation of the attached preview on or off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 零件按钮：点击创建零件
/// </summary>
public class BlockBtn : MonoBehaviour
{
    public BlockShow Blockshow;
    public BlocksTable.Row Row;
    public bool IsRefresh;          //当前颜色的图标已加载

    public void CreateBlock()
    {
        Creator creator = Creator.Instance;
        if (creator.IsCurrentState<MoveState>())
        {
            creator.CurrentState<MoveState>().Cancel();
        }
        BlockInstance block = creator.CreateBlockInternal(Row.ID, Global.CurrentColor);
        creator.GetState<SelectState>().CreateBlock(block);
    }

    /// <summary>
    /// 按住时预览相机可旋转
    /// </summary>
    public void OnPointerDownDelegate(PointerEventData data)
    {
        if (Blockshow)
        {
            Blockshow.Roate = true;
        }
    }

    public void OnPointerUpDelegate(PointerEventData data)
    {
        if (Blockshow)
        {
            Blockshow.Roate = false;
        }
    }
}
