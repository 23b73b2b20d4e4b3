/*
 * Shows a hint label that follows the pointer on a canvas and hides itself once touch input stops
 * or moves. Start picks the canvas by scene name, SetTipsText fills and sizes the label, and
 * Update moves it each frame while the static IsMove flag is true.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;

public class Tips : MonoBehaviour
{
    /// <summary>
    /// Static, so one value gates the movement of every Tips instance at once.
    /// </summary>
    public static bool IsMove = true;

    Text HintText;
    Canvas myCanvas;
    RectTransform rtf;
    
    // Use this for initialization
    void Start()
    {
        // Only this scene uses the parent of "Game Canvas"; every other scene uses the canvas on
        // "Creator".
        if (SceneManager.GetActiveScene().name == "Crazy Shooter Level 1")
        {
            myCanvas = GameObject.Find("Game Canvas").transform.parent.GetComponent<Canvas>();
        }
        else
        {
            myCanvas = GameObject.Find("Creator").transform.GetComponent<Canvas>();
        }
        HintText = transform.GetComponentInChildren<Text>();
        
        rtf = myCanvas.transform as RectTransform;
    }

    // Update is called once per frame
    void Update()
    {

        if (IsMove)
        {
            if (Global.TouchMode)
            {
                if (Input.touchCount == 0)
                {
                    gameObject.SetActive(false);
                }
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    gameObject.SetActive(false);
                }
            }

            Vector2 localpoint;
            // Converts the pointer into the canvas rectangle's local space; if that fails, the
            // hint keeps its last position.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rtf, Input.mousePosition, myCanvas.worldCamera, out localpoint))
            {
                // Near the left edge the pivot moves to the label's left side so it grows
                // rightward, near the right edge the reverse, and otherwise it is centred below
                // the pointer.
                if (Input.mousePosition.x < 60)
                {
                    transform.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                    localpoint += new Vector2(23, 0);
                }
                else if (Input.mousePosition.x > 1000)
                {
                    transform.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
                    localpoint += new Vector2(-10, 0);
                }
                else
                {
                    transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    localpoint += new Vector2(0, -30);
                }
                transform.GetComponent<RectTransform>().anchoredPosition = localpoint;
            }
        }
    }

    /// <summary>
    /// 设置提示文字
    /// </summary>
    public void SetTipsText(string tipsText)
    {
        // Fetched here because this can run before Start.
        if (HintText == null)
        {
            HintText = transform.GetComponentInChildren<Text>();
        }
        Localize MyLocalize= HintText.transform.GetComponent<Localize>();
        // A known localization term goes to the Localize component; any other string is shown as
        // it is.
        if (LocalizationManager.GetTermData(tipsText) != null)
        {
            MyLocalize.SetTerm(tipsText);
        }
        else
        {
            HintText.text = tipsText;
        }
        // Width is text width plus 30 and height is fixed at 30: text 120 wide gives a 150 by 30
        // box.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(HintText.preferredWidth + 30, 30);
    }



}
