/*
 * Switches on or off every UIHotKey under this object, inactive ones included, whose KeyID matches
 * the given id.
 */
using UnityEngine;

/// <summary>
/// 工具按钮（子物体上的 UIHotKey）的开关
/// </summary>
public class HotKeyManager : MonoBehaviour
{
    public void OnUIHotKey(UIHotKey.HotKeyID id, bool isOn)
    {
        foreach (UIHotKey key in GetComponentsInChildren<UIHotKey>(true))
        {
            if (key.KeyID == id)
            {
                key.IsOn(isOn);
            }
        }
    }
}
