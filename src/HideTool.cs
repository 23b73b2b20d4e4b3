using UnityEngine;
using UnityEngine.UI;

public class HideTool : MonoBehaviour
{
    public GameObject ChildUI;
    // Start is called before the first frame update
    void Start()
    {
        Toggle toggle = this.GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(ClickUI);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClickUI(bool active)
    {
        if (ChildUI)
        {
            ChildUI.SetActive(active);
        }
        if (active)
        {
            Command.CmdHide();
        }
    }
}
