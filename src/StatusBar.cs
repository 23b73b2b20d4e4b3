/*
 * Lays out a one-line status bar: an information text sized to its content, and a button placed
 * just to its right whose label shows a level or a score. The text setters move the button and the
 * label setters resize it, so whichever runs last decides the button's width.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour
{
     public Text Information;
     
     public Button TagEditorBtn;

     
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void SetText(string Str)
    {
        Information.text = Str;
        RectTransform rect = Information.transform.GetComponent<RectTransform>();
        // Fits the text's width to its content and keeps its height.
        rect.sizeDelta = new Vector2(Information.preferredWidth, rect.sizeDelta.y);
        RectTransform rect2 =  TagEditorBtn.transform.GetComponent<RectTransform>();
        // Anchors the button to the parent's left edge with an 80-unit gap after the text and a
        // width of 100. For a text 200 wide the button starts at 280 and ends at 380.
        // SetTagBtnText or SetTrainingScoreTagBtnText replaces this width if it runs later.
        rect2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Information.preferredWidth + 80, 100);  
    }
    public void SetTagBtnText(string Str)
    {
        var Text = TagEditorBtn.transform.GetComponentInChildren<UnityEngine.UI.Text>();
        // The full-width colon is part of the label, and the button width then follows the label's
        // preferred width.
        Text.text = "Level：" + Str;
        RectTransform rect = TagEditorBtn.transform.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Text.preferredWidth, rect.sizeDelta.y);
    }
    public void SetTextCopy(string Str)
    {
        Information.text = Str;
        RectTransform rect = Information.transform.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Information.preferredWidth, rect.sizeDelta.y);
        RectTransform rect2 = TagEditorBtn.transform.GetComponent<RectTransform>();
        rect2.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Information.preferredWidth + 80, 100);
    }

    public void SetTrainingScoreTagBtnText(string Str)
    {
        var Text = TagEditorBtn.transform.GetComponentInChildren<UnityEngine.UI.Text>();
        Text.text = "Score：" + Str;
        RectTransform rect = TagEditorBtn.transform.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Text.preferredWidth, rect.sizeDelta.y);
    }
}
