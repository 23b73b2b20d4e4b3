/*
 * On hover, BlockUI's shared tips object is activated and given TipsText; on exit it is
 * deactivated. HideTips passes its flag straight to SetActive, so true shows it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 鼠标悬停显示提示文字
/// </summary>
public class ShowTips : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string TipsText;

    public void OnPointerEnter(PointerEventData eventData)
    {
        HideTips(true);
        BlockUI.Instance.TipsObj.GetComponent<Tips>().SetTipsText(TipsText);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HideTips(false);
    }

    public void HideTips(bool isShow)
    {
        BlockUI.Instance.TipsObj.SetActive(isShow);
    }
}
