/*
 * Drives a selection-tool menu: a Toggle on this object opens the tool, its ChildUI holds one
 * Toggle per tool, and each Click method passes a SelectMode to Command. When the main toggle
 * turns on, the child toggle that is active and on fires its own onValueChanged again, so the last
 * chosen tool is applied again. Start must run before the menu is used, because it registers that
 * listener, sets up the child hot keys and hides ChildUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class SingleSelectionTool : MonoBehaviour
{
    public static SingleSelectionTool Instance
    {
        get { return _instance; }
    }
    
    public GameObject ChildUI;

    public Image Icon;
    static SingleSelectionTool _instance;

    /// <summary>
    /// Throws if this object has no Toggle, since GetComponent then returns null. Children without
    /// a UIHotKey are skipped, and ChildUI stays hidden until ShowChildBtn.
    /// </summary>
    void Start ()
    {    
        ///增加開關UI
        var toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(ClickUI);
        ///增加子物件快捷UI
        foreach (Transform t in ChildUI.transform)
        {
            UIHotKey HotKey = t.GetComponent<UIHotKey>();
            if (HotKey)
            {
                HotKey.AddListenerFunction();
            }
        }
        ChildUI.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
        // With several enabled instances the last one enabled wins, and disabling any of them
        // clears Instance.
        _instance = this;
    }

    void OnDisable()
    {
        _instance = null;
    }

    /// <summary>
    /// Turning the toggle off does nothing; only the on edge applies a tool again.
    /// </summary>
    public void ClickUI(bool b)
    {
        if (b)
        {
            ClickSelectionTool();
        }
    }


    public void ShowChildBtn()
    {
        ChildUI.SetActive(true);
    }

    public void ClickSelectionTool()
   {
     // Hidden children and children without a Toggle are skipped; if several toggles are on, each
     // fires in child order.
     foreach(Transform t in ChildUI.transform)
     {
       if(!t.gameObject.activeSelf)       
         continue;    
      
       Toggle toggle = t.GetComponent<Toggle>();
       if(toggle && toggle.isOn) 
       {         
          toggle.onValueChanged.Invoke(true);
       }
     }   
   }
   

    public void ClickSingleSelectionTool()
    {
        Command.CmdSelect(SelectMode.Normal);
    }
    public void ClickMultipleSelectionTool()
    {
        Command.CmdSelect(SelectMode.Normal);
    }
    public void ClickConnectedSelectionTool()
    {
        Command.CmdSelect(SelectMode.Connectivity);
    }
    public void ClickColorSelectionTool()
    {
        Command.CmdSelect(SelectMode.Color);
    }
    public void ClickShapeSelectionTool()
    {
        Command.CmdSelect(SelectMode.Shape);
    }
    public void ClickColorAndShapeSelectionTool()
    {
        Command.CmdSelect(SelectMode.ColorAndShape);
    }
    public void ClickInvertSelectionTool()
    {
        Command.CmdSelectInvert();
        Debug.Log(Time.timeSinceLevelLoad);
    }

    public void SwitchingSelectionTool()
    {
        // Steps to the mode after the current one in Enum.GetValues order, which is sorted by
        // underlying value. If the current mode is the last value, or is not found, the loop ends
        // without a match and Normal is selected. Example: with values Normal, Connectivity, Color
        // and current Color, no later value exists, so it wraps to Normal.
        SelectMode current = Command.CmdGetCurrentMode();
        bool find = false;
        foreach(SelectMode mode in System.Enum.GetValues(typeof(SelectMode)))
        {
            if(find)
            {
                Command.CmdSelect(mode);
                return;
            }
            else if(mode == current)
                find = true;
         }
        
        Command.CmdSelect(SelectMode.Normal);
    }

    public void InvokeActiveSelectionTool()
    {
        foreach (Transform child in ChildUI.transform)
        {
            if (!child.gameObject.activeSelf)
                continue;

            Toggle childToggle = child.GetComponent<Toggle>();
            if (childToggle && childToggle.isOn)
                childToggle.onValueChanged.Invoke(true);
        }
    }

    public void SelectFirstSelectionTool()
    {
        SelectMode current = Command.CmdGetCurrentMode();
        // The flag starts true, so the first value Enum.GetValues yields is selected on the first
        // pass of the loop.
        bool find = true;
        foreach (SelectMode mode in System.Enum.GetValues(typeof(SelectMode)))
        {
            if (find)
            {
                Command.CmdSelect(mode);
                return;
            }
            else if (mode == current)
                find = true;
        }

        Command.CmdSelect(SelectMode.Normal);
    }
}
