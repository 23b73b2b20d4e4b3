/*
 * Builds the color picker panel from a CSV table. Start loads the ColorTable, clones the Temp
 * swatch once per row and configures each ColorBtn with this panel, Type, PaintTool and Settings.
 * It files each swatch under the Solid, Transparent or Matallic group by the row's Type and
 * finally hides the panel. Show toggles the panel's visibility, and the two lookup methods search
 * the loaded rows by ID, so they find nothing until Start has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ColorTool : MonoBehaviour
{
    public TextAsset Csv;
    public GameObject Solid;
    public GameObject Transparent;
    public GameObject Matallic;
    public GameObject Temp;
    public RectTransform Canvas;

    public int Type; //Btn类型，1筛选按钮 2涂装按钮
    public GameObject Tips;
    public PaintTool PaintTool;
    public Settings Settings;
    private ColorTable ColorTable = new ColorTable();

    void Awake()
    {
    }


    // Use this for initialization
    void Start()
    {
        //清除之前创建的颜色按钮
        foreach (Transform item in Solid.transform)
        {
            // Destroy is deferred to the end of the frame, so the old buttons are still children
            // while the new ones are added.
            Destroy(item.gameObject);
        }
        foreach (Transform item in Transparent.transform)
        {
            Destroy(item.gameObject);
        }
        ColorTable.Load(Csv);

        foreach (ColorTable.Row row in ColorTable.GetRowList())
        {
            GameObject tmp = Instantiate(Temp);
            tmp.name = row.ID;
            ShowTips tips = tmp.GetComponent<ShowTips>();
            tips.TipsText = row.Name;
            tmp.SetActive(true);
            //初始化
            ColorBtn colorBtn = tmp.GetComponent<ColorBtn>();
            colorBtn.UIColorTool = this.gameObject;
            colorBtn.Row = row;
            // Type decides which handler the button attaches; InitColor needs Row set first
            // because it parses Row.Color.
            colorBtn.AddListener(this.Type);
            colorBtn.InitColor();
            colorBtn.PaintTool = this.PaintTool;
            colorBtn.Settings = this.Settings;

            // A row whose Type matches none of the three groups stays unparented at the scene
            // root.
            if (row.Type == "Solid")
            {
                //不透明
                tmp.transform.SetParent(Solid.transform);
            }

            if (row.Type == "Transparent")
            {
                //透明
                tmp.transform.SetParent(Transparent.transform);
            }
            if (row.Type == "Matallic")
            {
                //金属
                tmp.transform.SetParent(Matallic.transform);
            }

            // SetParent keeps the world transform by default, which changes the local scale, so it
            // is reset to 1 under the new parent.
            tmp.transform.localScale = new Vector3(1, 1, 1);
        }        
        this.gameObject.SetActive(false);//在Start内激活会导致localSclae=0
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDisable()
    {
        // Closing the panel also hides the tips popup.
        Tips.SetActive(false);
    }

    public void Show()
    {
        // Flips visibility, so the same call opens and closes the panel.
        this.gameObject.SetActive(!this.gameObject.activeSelf);
    }
    

    IEnumerator Rebuild()
    {
        yield return null;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 通过ID获得颜色数据Row
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ColorTable.Row GetColorFromID(string id)
    {
        // Linear scan returning the first row with a matching ID, or null when none matches.
        foreach (ColorTable.Row row in ColorTable.GetRowList())
        {
            if (row.ID == id)
            {
                return row;
            }
        }
        return null;
    }

    /// <summary>
    /// 传入ID返回Row
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ColorTable.Row GetColorFromIDCopy(string id)
    {
        // Same search as GetColorFromID.
        foreach (ColorTable.Row row in ColorTable.GetRowList())
        {
            if (row.ID == id)
            {
                return row;
            }
        }
        return null;
    }
}
