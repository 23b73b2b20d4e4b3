/*
 * Links a tool button's Toggle to actions. When the toggle turns on, it fires OnClickEx. For
 * buttons under a parent button, it also copies its icon to the parent and closes the sub-button
 * list. Start wires the paint and color-picker tools itself, while the selection tools are wired
 * only when AddListenerFunction is called. IsOn lets code switch a button and its parent together.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIHotKey : MonoBehaviour {

    /// <summary>
    /// Names the tool a button stands for; only some values get listeners wired in this class.
    /// </summary>
    public enum HotKeyID
    {
        SingleSelectionTool,            //单选
        MultipleSelectionTool,          //多选
        ConnectedSelectionTool,         //连选
        ColorSelectionTool,             //色选
        ShapeSelectionTool,             //型选
        ColorAndShapeSelectionTool,     //色&型
        InvertSelection,                //反选
        PaintTool,                      //刷子
        CloneTool,                      //复制
        DeleteTool,                     //橡皮擦
        HideTool,                       //隐藏(未添加)
        SelectionTool,                  //选择模块
        HingeTool,                      //铰链旋转

        ColorPickerTool,                //拾色器
        BoxDeleteTool,
        InactiveModeTool,
    }


    /// <summary>
    /// Empty for top-level buttons; when set, IsOn reads its Toggle and ChangeIcon reads its
    /// UIHotKey.
    /// </summary>
    public GameObject ParentBtn;        //如果这个按钮拥有父按钮(父按钮为多个子按钮提供接口用于显示子按钮列表)
    public Image Icon;                  //该按钮对应的Icon图片
    public HotKeyID KeyID;              //该按钮的唯一ID

    public HotKey HotKey;               //该按钮对应的HotKey
    
	[System.Serializable]	
	public class ToggleEvent : UnityEvent { }
	/// <summary>
	/// Invoked only when the toggle turns on, never when it turns off.
	/// </summary>
	public ToggleEvent OnClickEx = new ToggleEvent();

    // Use this for initialization
    void Start () {
        // Other IDs are not wired here; the selection tools depend on AddListenerFunction.
        switch (KeyID)
        {
            case HotKeyID.PaintTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }

            case HotKeyID.ColorPickerTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
        }
    }    
	// Update is called once per frame
	void Update () {
		
	}
    
    /// <summary>
    /// 为UIHotKey添加不同的监听函数
    /// </summary>
    public void AddListenerFunction()
    {

        // Each call adds another listener, so calling it twice makes ClickUI run twice per change;
        // IDs outside the selection tools are ignored.
        switch (KeyID)
        {
            #region 选择类工具
            case HotKeyID.SingleSelectionTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
            case HotKeyID.MultipleSelectionTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
            case HotKeyID.ConnectedSelectionTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
            case HotKeyID.ColorSelectionTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
            case HotKeyID.ShapeSelectionTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
            case HotKeyID.ColorAndShapeSelectionTool:
                {
                    Toggle BtnToggle = GetComponent<Toggle>();
                    BtnToggle.onValueChanged.AddListener(ClickUI);
                    break;
                }
                #endregion
        }
    }

    /// <summary>
    /// 与UI交互即触发该函数(已添加监听)
    /// </summary>
    private void ClickUI(bool isOn)
    {
        if (isOn)
        {
            // OnClickEx runs before the icon change, so its listeners still see the sub-button
            // list open.
            OnClickEx.Invoke();
            ChangeIcon(isOn);

        }
    }

    /// <summary>
    /// 是否开启，父按钮和子按钮二选一，同时改变
    /// </summary>
    public void IsOn(bool isOn)
    {
        // Parent first, then this button; each isOn write happens only when the value differs, and
        // a real change fires that toggle's onValueChanged listeners.
        if (ParentBtn)
        {
            Toggle ParentToggle = ParentBtn.GetComponent<Toggle>();
            if (ParentToggle.isOn != isOn)
            {
                ParentToggle.isOn = isOn;
            }
        }

        Toggle BtnToggle = GetComponent<Toggle>();
        // A button without a Toggle skips this step.
        if (BtnToggle && BtnToggle.isOn != isOn)
        {
            BtnToggle.isOn = isOn;
        }
    }

    /// <summary>
    /// 点击下方按钮改变对应父按钮的Icon图片(父按钮为提供接口为多个子按钮用于显示子按钮列表)
    /// </summary>
    private void ChangeIcon(bool isOn)
    {
        // Needs both an on state and a parent; a parent without UIHotKey leaves everything
        // unchanged.
        if (isOn && ParentBtn)
        {
            UIHotKey UI = ParentBtn.GetComponent<UIHotKey>();
            if (UI)
            {
                UI.Icon.sprite = Icon.sprite;
                // Hides the object that holds this button and its siblings, closing that list,
                // then hides any tooltip through ShowTips.HideTips(false).
                transform.parent.gameObject.SetActive(false);
                ShowTips Tips = GetComponent<ShowTips>();
                if (Tips)
                {
                    Tips.HideTips(false);
                }
            }

        }
    }
}
