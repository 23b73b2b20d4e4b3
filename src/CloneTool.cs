/*
 * Ties a Toggle to a clone action: turning it on shows the optional ChildUI and calls
 * Command.CmdClone, and turning it off only hides ChildUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloneTool : MonoBehaviour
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

    public void ClickUI(bool b)
    {
        if (ChildUI)
            ChildUI.SetActive(b);

        if (b)
        {
            Command.CmdClone();
        }
    }
}
