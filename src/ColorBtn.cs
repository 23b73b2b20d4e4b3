/*
 * One color swatch button: InitColor paints its Icon from the Row's color text, and AddListener
 * wires the Toggle to one of three handlers that act only when the toggle turns on. Each handler
 * then closes the panel held in UIColorTool, and the paint and default handlers also update
 * PaintTool or Settings, which the creator must assign.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorBtn : MonoBehaviour
{
    public delegate void SelectColor(bool b); //声明委托
    public ColorTable.Row Row;
    public Image Icon;
    public GameObject UIColorTool;

    public PaintTool PaintTool;
    public Settings Settings;
    public SelectColor OnSelectColor; 

    void Start()
    {
    }

    void Update()
    {
    }

    public void InitColor()
    {
        // Row.Color is rewritten in place, e.g. "(255.128.0)" becomes "255.128.0", which splits
        // into 255, 128 and 0 and gives the color (1, 0.502, 0); fewer than three parts makes the
        // indexing below throw.
        Row.Color = Row.Color.Replace("(", ""); //用空字符串去替换“(”
        Row.Color = Row.Color.Replace(")", "");
        string[] item = Row.Color.Split('.');

        Icon.color = new Color(float.Parse(item[0])/ 255f, float.Parse(item[1])/ 255f, float.Parse(item[2])/ 255f);
    }

    void SelectPaintColor(bool b)
    {
        if (b) //当点击状态由不选中变成选中时触发
        {
            this.PaintTool.SetBtnColor(this.Row);
            Command.CmdPaintSetColer(Row.ID);
            this.UIColorTool.SetActive(false);
        }
    }

    void SetDefaultColor(bool b)
    {
        if (b)
        {
            Settings.SetBtnColor(Row);
            UIColorTool.SetActive(false);
        }
    }

    void FilterBlockByColor(bool b)
    {
        if (b)
        {
            Command.CmdBlockSelectColor(Row.ID);
            // The BlockUI is looked up in the scene on every selection rather than stored.
            BlockUI blockUI = FindObjectOfType<BlockUI>();
            blockUI.ChangeBlockColor();
            UIColorTool.SetActive(false);
        }
    }

    /// <summary>
    /// 添加事件
    ///按钮-1 筛选按色块
    ///按钮-2 涂色
    ///按钮-3 该定义颜色
    /// </summary>
    /// <param name="type"></param>
    public void AddListener(int type)
    {
        // Any type other than 1, 2 or 3 attaches nothing, and each call adds another listener.
        Toggle tgl = this.GetComponent<Toggle>();
        if (type == 1)
        {
            tgl.onValueChanged.AddListener(FilterBlockByColor);
        }
        if (type == 2)
        {
            tgl.onValueChanged.AddListener(SelectPaintColor);
        }
        if (type == 3)
        {
            tgl.onValueChanged.AddListener(SetDefaultColor);
        }

    }

}
