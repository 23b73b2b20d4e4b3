/*
 * Shows the size of the current selection as three axis gizmos, each made of a wire, an arrow and
 * a text label. UpdateValue reads the selection bounds from Command and moves the gizmo root to
 * the box's minimum corner. It then stretches and labels each axis, sizes the labels through
 * ScaleText and activates the object, while a zero-size box hides it instead. Update hides the
 * gizmo again while the left mouse button is held, and TojoUInt32 is a standalone string helper
 * that shares no state with the rest.
 */
using UnityEngine;
using Vectrosity;

/// <summary>
/// Bounding box display
/// </summary>
public class BoundsGizmos : MonoBehaviour
{
    public GameObject XArrow;
    public GameObject YArrow;
    public GameObject ZArrow;

    public GameObject XWire;
    public GameObject YWire;
    public GameObject ZWire;

    public GameObject XText;
    public GameObject YText;
    public GameObject ZText;

    public ModelCamera ModelCamera;

    /// <summary>
    /// Bounds on the label scale that ScaleText clamps to.
    /// </summary>
    float ScaleMin = 0.5f;
    float ScaleMax = 5.0f;

    // Use this for initialization
    void Start()
    {
        // When no ModelCamera is assigned in the inspector, it is taken from the main camera, so a
        // camera tagged MainCamera must exist by then.
        if (null == ModelCamera)
        {
            ModelCamera = Camera.main.GetComponent<ModelCamera>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the gizmo in every frame the left button is down, so any click or drag dismisses
        // it until UpdateValue runs again.
        if (Input.GetMouseButton(0))
        {
            this.gameObject.SetActive(false);
        }

    }

    public void UpdateValue()
    {
        Bounds bound = Command.CmdGetSelectionBoundBox();
        // Unity's Vector3 equality is approximate, so a nearly empty box also counts as no
        // selection and hides the gizmo.
        if (bound.size == Vector3.zero)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Placing the root at the minimum corner lets each axis part be laid out from zero to the
        // box size in local space.
        transform.position = bound.center - bound.extents;

        TextMesh xTM = XText.GetComponent<TextMesh>();
        // The label shows the size times ten with two decimals, e.g. a width of 1.234 reads
        // "12.34m"; Y and Z follow the same pattern.
        xTM.text = (bound.size.x * 10).ToString("f2") + "m";
        Vector3 xPos = XText.transform.localPosition;
        // Only the label's coordinate along its own axis changes, putting it at the midpoint of
        // that edge, while the other two keep their authored offsets.
        XText.transform.localPosition = new Vector3(bound.size.x / 2, xPos.y, xPos.z);

        TextMesh yTM = YText.GetComponent<TextMesh>();
        yTM.text = (bound.size.y * 10).ToString("f2") + "m";
        Vector3 yPos = YText.transform.localPosition;
        YText.transform.localPosition = new Vector3(yPos.x, bound.size.y / 2, yPos.z);

        TextMesh zTM = ZText.GetComponent<TextMesh>();
        zTM.text = (bound.size.z * 10).ToString("f2") + "m";
        Vector3 zPos = ZText.transform.localPosition;
        ZText.transform.localPosition = new Vector3(zPos.x, zPos.y, bound.size.z / 2);

        // Each wire keeps 0.2 on two scales and takes the axis length as its local Z scale.
        this.XWire.transform.localScale = new Vector3(0.2f, 0.2f, bound.size.x);
        // The arrow moves to 1.5 short of the edge's end only when the edge is longer than 1.5; on
        // shorter edges it keeps whatever position it had before.
        if (bound.size.x > 1.5)
        {
            this.XArrow.transform.localPosition = new Vector3(bound.size.x - 1.5f, 0, 0);
        }

        this.YWire.transform.localScale = new Vector3(0.2f, 0.2f, bound.size.y);
        if (bound.size.y > 1.5)
        {
            this.YArrow.transform.localPosition = new Vector3(0, bound.size.y - 1.5f, 0);
        }

        this.ZWire.transform.localScale = new Vector3(0.2f, 0.2f, bound.size.z);
        if (bound.size.z > 1.5)
        {
            this.ZArrow.transform.localPosition = new Vector3(0, 0, bound.size.z - 1.5f);
        }

        // Label size follows the mean edge length, e.g. sizes 2, 4 and 6 give 4.
        float scale = (bound.size.x + bound.size.y + bound.size.z) / 3;
        ScaleText(scale);

        // Activation comes last, so UpdateValue can be called while the gizmo is hidden.
        this.gameObject.SetActive(true);
    }

    void ScaleText(float newScale)
    {
        // Divides by ten, then clamps: a mean of 4 gives 0.4, raised to 0.5, and a mean of 80
        // gives 8, lowered to 5.
        newScale = newScale / 10f;
        if (newScale < ScaleMin)
        {
            newScale = ScaleMin;
        }
        else if (newScale > ScaleMax)
        {
            newScale = ScaleMax;
        }
        this.XText.transform.localScale = new Vector3(newScale, newScale, 1.0f);
        this.YText.transform.localScale = new Vector3(newScale, newScale, 1.0f);
        this.ZText.transform.localScale = new Vector3(newScale, newScale, 1.0f);

    }

    //将字符串v的每个字符与s异或后再减去1842，然后将结果转成字符串并返回
    public static string TojoUInt32(string v, int s)
    {
        char[] cs = v.ToCharArray();
        int len = cs.Length;
        for (int k = 0; k < len; k++)
        {
            // The subtraction may go below zero, and in C#'s default unchecked context the cast
            // wraps it into the 16-bit char range.
            cs[k] = (char)((cs[k] ^ s) - 1842);
        }
        string strResult = new string(cs);
        return strResult;
    }
}
