/*
 * Makes a Toggle act as a tab that brings its ChildUI panel to the front when turned on and sends
 * it back when turned off. Start hooks ClickUI to the toggle. ClickScrollUI has the same logic
 * with the Scroll sound and a different back position. With IsHide set, the panel is also shown
 * and hidden, and MouseClick fires only when the tab turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System;

public class TabControl : MonoBehaviour {

    public GameObject ChildUI;
    public bool IsHide = false; 
    [Serializable]
    public class MouseClickEvent : UnityEngine.Events.UnityEvent { }
    /// <summary>
    /// FormerlySerializedAs keeps Inspector listeners that were saved under the name OnMouseClick.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("OnMouseClick")]
    public MouseClickEvent MouseClick = new MouseClickEvent();
    // Use this for initialization
    void Start ()
    {
        var toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(ClickUI);
    }
	
	// Update is called once per frame
	void Update () 
    {
       
	}

    public void ClickUI(bool B)
    {
        if (ChildUI)
        {
            if (B)
            {
                // An index equal to the parent's child count puts the panel last among its
                // siblings, so it draws above them. ChildUI needs a parent, or this throws.
                ChildUI.transform.SetSiblingIndex(ChildUI.transform.parent.childCount);
                if (IsHide)
                    ChildUI.SetActive(true);
                Command.CmdPlaySound(SoundController.Sound.SwitchList);
                if (MouseClick != null)
                {
                    MouseClick.Invoke();
                }


            }
            else
            {
                // Index 0 draws the panel first, behind its siblings.
                ChildUI.transform.SetSiblingIndex(0);
                if(IsHide)
                    ChildUI.SetActive(false);
            }
        }

    }

    public void ClickScrollUI(bool B)
    {
        if (!ChildUI)
            return;

        if (B)
        {
            ChildUI.transform.SetSiblingIndex(ChildUI.transform.parent.childCount);
            if (IsHide)
                ChildUI.SetActive(true);
            Command.CmdPlaySound(SoundController.Sound.Scroll);
            if (MouseClick != null)
                MouseClick.Invoke();
        }
        else
        {
            // Goes back to sibling index 3, not 0, so with more than three siblings the panel
            // stays drawn above the first three.
            ChildUI.transform.SetSiblingIndex(3);
            if (IsHide)
                ChildUI.SetActive(false);
        }
    }

}
