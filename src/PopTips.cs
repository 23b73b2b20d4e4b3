/*
 * Logs a tip, shows it on this object and hides the object two seconds later. Showing another tip
 * stops the pending hide, so the two seconds start again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出提示，约 2 秒后隐藏
/// </summary>
public class PopTips : MonoBehaviour
{
    public Text TipsText;

    public void ShowPopTIps(string tips)
    {
        Debug.Log(tips);
        TipsText.text = tips;
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
