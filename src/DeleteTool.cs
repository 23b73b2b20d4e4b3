/*
 * Ties a Toggle to a delete action: turning it on shows the optional ChildUI and calls
 * Command.CmdDelete, and turning it off only hides ChildUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeleteTool : MonoBehaviour
{
    public GameObject ChildUI;
    void Start()
    {
       Toggle tgl = this.GetComponent<Toggle>();
        tgl.onValueChanged.AddListener(ClickUI);
    }

    void Update()
    {  
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void ClickUI(bool b)
    {
        if (ChildUI)
             ChildUI.SetActive(b);
        if (b)
            Command.CmdDelete();
    }
}
