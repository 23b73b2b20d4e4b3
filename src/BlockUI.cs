/*
 * Builds and runs the editor's parts panel. Start loads a CSV parts table and makes one icon
 * button per row, and RenderBlockIcon then loads the icons from disk one button per frame. The
 * filter methods (category, search, colour refresh, panel toggle) all share the same state:
 * blockBtnList holds every button, and sortBlockBtnList is the queue of buttons waiting for an
 * icon. Each filter stops the icon coroutine, rebuilds that queue and restarts the coroutine. The
 * remaining public methods pass toolbar clicks on to Command, ModelCamera and Grid, write a
 * bill-of-materials CSV, capture thumbnails and autosave every minute. Start must run first,
 * because it fills IDhash, which InitGameID reads.
 */
using EasyFeedback;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UIManagementConstants;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class BlockUI : MonoBehaviour
{
    /// <summary>
    /// Buttons parented here are the ones laid out in the grid. Buttons taken out of view are moved
    /// to this object's parent, so only the shown set sits under it.
    /// </summary>
    [SerializeField]
    private GameObject blockContent;
    [SerializeField]
    private GameObject tpyeContent;
    [SerializeField]
    private GameObject settingUI;
    [SerializeField]
    private GameObject menuUI;
    [SerializeField]
    private PopTips popTips;
    [SerializeField]
    private GameObject welcomeUI;
    Creator creator;
    ModelCamera modelCamera;
    [SerializeField]
    BlockShow blockshow;
    [SerializeField]
    private ScrollRect blockScrollrect;
    [SerializeField]
    private ScrollRect templateScrollrect;
    /// <summary>
    /// ToXml writes the values of this dictionary, and does nothing while it is empty.
    /// </summary>
    [SerializeField]
    private Dictionary<int, PartsTyep> allParts = new Dictionary<int, PartsTyep>();
    /// <summary>
    /// Placeholder that every new button shows until RenderBlockIcon replaces it. RenderBlockIcon
    /// also compares against it, so that it never destroys this shared texture.
    /// </summary>
    [SerializeField]
    private Texture loading;

    public TextAsset BlockCsv;
    /// <summary>
    /// Comma-separated IDs that InitBlockList skips. The entries are not trimmed, so they must be
    /// written without spaces around the commas.
    /// </summary>
    public TextAsset ErrorIDTxt;
    /// <summary>
    /// Comma-separated IDs for which InitGameID makes a second button typed as Combine.
    /// </summary>
    public TextAsset GameIDText;
    public GameObject TipsObj;

    /// <summary>
    /// Every button created, shown or hidden. The filter methods walk this list.
    /// </summary>
    List<GameObject> blockBtnList = new List<GameObject>();
    /// <summary>
    /// Queue read by RenderBlockIcon. It must only be changed while that coroutine is stopped,
    /// because changing a List during foreach throws.
    /// </summary>
    List<GameObject> sortBlockBtnList = new List<GameObject>();
    BlocksTable blocksTable = new BlocksTable();
    /// <summary>
    /// IDs from the last search, with exact matches first and then partial ones. ShowSearchResult
    /// uses each ID's index as the button's sibling position.
    /// </summary>
    List<string> SearchResultList = new List<string>();
    List<string> GroupTypes = new List<string>();
    [SerializeField]
    GameObject cameraControl;
    /// <summary>
    /// Last size given to ResizePanel, so that LastCameraViewport can apply it again. It starts 200
    /// wide.
    /// </summary>
    Vector2 cameraControlSize = new Vector2(200, 0);
    [SerializeField]
    private StatusBar status;

    [SerializeField]
    private HotKeyManager hotKeyManager;
    [SerializeField]
    private GameObject showBlockBtn;
    [SerializeField]
    private GameObject blockToggleBtn;
    [SerializeField]
    private FeedbackForm feedBackUI;

    [SerializeField]
    private GameObject searchResultBtn;
    [SerializeField]
    private Toggle defaultTypeBtn;

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so Instance is null while this component is
    /// disabled.
    /// </summary>
    static BlockUI instance = null;
    public static BlockUI Instance { get { return instance; } }
    /// <summary>
    /// Maps a row ID to its Row for every button made by InitBlockList. Rows excluded by ErrorIDTxt
    /// are not in it.
    /// </summary>
    Hashtable IDhash = new Hashtable();
    /// <summary>
    /// Category shown last. ClickBlockToggleBtn reopens it when the panel toggle is switched back
    /// on.
    /// </summary>
    string lastBlockType = StringConstants.Bricks;

    #region UnityAPI
    void Start()
    {
        // Derives an executable path from Application.dataPath by two string replacements. It then
        // writes a quoted command built from that path as the default value of a registry key.
        string path = Application.dataPath.Replace(StringConstants.DataFolderSuffix, StringConstants.ExeExtension);
        path = path.Replace(StringConstants.EditorName, StringConstants.TemplateViewer);
        Registry.SetValue(StringConstants.TemplateOpenCommandKey, string.Empty, StringConstants.Quote + path + StringConstants.OpenFileArgument);

        modelCamera = FindObjectOfType<ModelCamera>();
        creator = Creator.Instance;
        if (blockshow == null)
        {
            blockshow = FindObjectOfType<BlockShow>();
        }

        // The order matters: the table must load before InitBlockList, and InitBlockList must fill
        // IDhash before InitGameID looks rows up in it.
        blocksTable.Load(BlockCsv);
        InitBlockList(StringConstants.Bricks);
        InitGameID();

        // Started by name, because StopCoroutine with a string only stops coroutines that were
        // started with that same string.
        StartCoroutine(StringConstants.RenderBlockIcon);
        // Applies the starting width of 200 to the camera viewport.
        ResizePanel(cameraControlSize);
        showBlockBtn.SetActive(false);
        Toggle t = blockToggleBtn.GetComponent<Toggle>();
        t.onValueChanged.AddListener(ClickBlockToggleBtn);

        Toggle s = searchResultBtn.GetComponent<Toggle>();
        s.onValueChanged.AddListener(ShowSearchResult);
        if (feedBackUI == null)
        {
            feedBackUI = FindObjectOfType<FeedbackForm>();
        }
        // Calls AutoSave by name, first after 60 seconds and then every 60 seconds.
        InvokeRepeating(StringConstants.AutoSaveMethod, 60, 60);

        ShowWelcomeUI(Global.ShowWelcome);

        // Passed by ref so that TagEditor.LoadAll can assign a new list to Tags.
        TagEditor.LoadAll(Application.streamingAssetsPath + StringConstants.TagFile, ref Tags);
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        instance = this;
    }
    private void OnDisable()
    {
        instance = null;
    }
    #endregion

    /// <summary>
    /// 初始化 零件 按钮列表
    /// </summary>
    public void InitBlockList(string type)
    {
        // Split returns at least one element, so an empty file gives a single empty entry here.
        string[] ids = ErrorIDTxt.text.Split(',');

        foreach (BlocksTable.Row r in blocksTable.GetRowList())
        {
            if (ids.Length > 0)
            {
                if (ids.Contains(r.ID))
                {
                    continue;
                }
            }
            // Each row that is not excluded gets a button under blockContent's parent. Only rows
            // of the requested type are then moved into the grid and queued, so icons for the
            // other types load later, when ShowBlockType queues them.
            GameObject tempGo = CreateBlockBtn(r);

            if (r.Type != type)
            {
                tempGo.SetActive(false);
            }
            else
            {
                tempGo.transform.SetParent(blockContent.transform);
                sortBlockBtnList.Add(tempGo);
            }

            // If a row ID appears twice in the table, Hashtable.Add throws here and the loop
            // stops.
            IDhash.Add(r.ID, r);
        }
    }
    /// <summary>
    /// 生成零件按钮
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    GameObject CreateBlockBtn(BlocksTable.Row r)
    {
        // Named after the row ID and put on the UI layer. It starts under blockContent's parent,
        // which is outside the grid.
        GameObject go = new GameObject(r.ID) { layer = LayerMask.NameToLayer(StringConstants.UI) };
        go.transform.SetParent(blockContent.transform.parent);
        // SetParent keeps the world scale by default, so the local scale is reset to 1 after
        // reparenting.
        go.transform.localScale = Vector3.one;
        // Buttons made by InitGameID are recorded here as well, so the filters see them too.
        blockBtnList.Add(go);
        RawImage i = go.AddComponent<RawImage>();
        i.texture = loading;
        BlockBtn b = go.AddComponent<BlockBtn>();
        b.Blockshow = blockshow;
        b.Row = r;
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(() =>
        {
            b.CreateBlock();
        });
        // An EventTrigger handles every pointer event, scroll included, so the wheel would stop at
        // the button. The Scroll entry passes the event on to the panel's ScrollRect, so scrolling
        // still works over icons.
        EventTrigger et = go.AddComponent<EventTrigger>();
        EventTrigger.Entry onPointerDownEntry = new EventTrigger.Entry();
        onPointerDownEntry.eventID = EventTriggerType.PointerDown;
        onPointerDownEntry.callback.AddListener((data) => { b.OnPointerDownDelegate((PointerEventData)data); });
        EventTrigger.Entry onPointerUpEntry = new EventTrigger.Entry();
        onPointerUpEntry.eventID = EventTriggerType.PointerUp;
        onPointerUpEntry.callback.AddListener((data) => { b.OnPointerUpDelegate((PointerEventData)data); });
        EventTrigger.Entry onScrollEntry = new EventTrigger.Entry();
        onScrollEntry.eventID = EventTriggerType.Scroll;
        onScrollEntry.callback.AddListener((data) => { blockScrollrect.OnScroll((PointerEventData)data); });
        et.triggers.Add(onPointerDownEntry);
        et.triggers.Add(onPointerUpEntry);
        et.triggers.Add(onScrollEntry);

        ShowTips shoeTips = go.AddComponent<ShowTips>();
        // Tooltip text is the prefix, then the ID, a space and the name.
        shoeTips.TipsText = StringConstants.TipsPrefix + r.ID + StringConstants.Space + r.Name;

        return go;
    }

    /// <summary>
    /// 异步加载 按钮 图片
    /// </summary>
    /// <returns></returns>
    IEnumerator RenderBlockIcon()
    {
        // Loads one icon per frame through yield return null, so a long queue does not freeze the
        // UI. A button whose image file is missing is skipped after a warning and keeps the
        // placeholder.
        foreach (GameObject go in sortBlockBtnList)
        {
            BlockBtn b = go.GetComponent<BlockBtn>();
            RawImage i = go.GetComponent<RawImage>();
            string path = GetImagePath(b.Row);
            if (!File.Exists(path))
            {
                Debug.LogWarning(b.Row.Name + '-' + b.Row.ID + StringConstants.IconMissing);
                yield return null;
                continue;
            }

            FileInfo fileInfo = new FileInfo(path);
            Texture2D t = LoadRawImage(fileInfo);
            // A texture other than the placeholder is an icon loaded earlier and is destroyed
            // before being replaced. Destroying the placeholder would blank every button still
            // showing it.
            if (i.texture != loading)
            {
                Destroy(i.texture); // the icon loaded before
            }
            i.texture = t;
            go.SetActive(true);
            // The filters queue only buttons whose IsRefresh is false, so this value decides
            // whether the button is queued again on the next filter change.
            b.IsRefresh = false;

            yield return null;
        }
    }

    /// <summary>
    /// 组合零件 按钮初始化
    /// </summary>
    public void InitGameID()
    {
        string[] ids = GameIDText.text.Split(',');
        if (ids.Length < 1)
        { return; }
        foreach (string id in ids)
        {
            // Copies the row instead of changing it, so setting Type to Combine leaves the table's
            // row alone. Only ID, Name, LegoID and Key are copied, so fields such as Weight keep
            // their defaults.
            BlocksTable.Row r = new BlocksTable.Row();
            // The Hashtable indexer returns null for a missing key, so IDs absent from IDhash
            // (including those excluded by ErrorIDTxt) are logged instead of getting a button.
            BlocksTable.Row temp = (BlocksTable.Row)IDhash[id];
            if (temp != null)
            {
                r.ID = temp.ID;
                r.Name = temp.Name;
                r.LegoID = temp.LegoID;
                r.Key = temp.Key;
                r.Type = StringConstants.Combine;

                GameObject go = CreateBlockBtn(r);
                // Combine buttons start hidden. ShowBlockType shows them when the Combine category
                // is chosen, and ShowSearchResult never puts them in the grid.
                go.SetActive(false);
            }
            else
                Debug.Log(StringConstants.ErrorID + id);
        }
    }
    /// <summary>
    /// StreamingAssets 读取Image
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    Texture2D LoadRawImage(FileInfo info)
    {
        // Reads the whole file into a buffer sized to the file length.
        byte[] a = new byte[info.Length];
        using (FileStream stream = info.OpenRead())
        {
            stream.Read(a, 0, a.Length);
        }
        // The 100×100 size is only the starting size. LoadImage resizes the texture to the decoded
        // image.
        Texture2D t = new Texture2D(100, 100);
        t.LoadImage(a);
        return t;
    }

    public void ZoomBlockBtn(Slider sl)
    {

        float value = sl.value;

        GridLayoutGroup g = blockScrollrect.content.GetComponent<GridLayoutGroup>();
        // Cell edge is 50 times the slider value. For example, 1.2 gives 60×60.
        g.cellSize = new Vector2(50 * value, 50 * value);

    }

    public void ZoomInBlockBtn(Slider sl)
    {
        // Lowers the slider by 0.1, so cells shrink; 1.0 becomes 0.9, giving 45×45. Slider clamps
        // its value, so repeated presses stop at its minimum.
        sl.value -= 0.1f;

        float value = sl.value;

        GridLayoutGroup g = blockScrollrect.content.GetComponent<GridLayoutGroup>();
        g.cellSize = new Vector2(50 * value, 50 * value);
    }

    public void ZoomOutBlockBtn(Slider sl)
    {
        // Raises the slider by 0.1, so cells grow, up to the slider's maximum.
        sl.value += 0.1f;

        float value = sl.value;

        GridLayoutGroup g = blockScrollrect.content.GetComponent<GridLayoutGroup>();
        g.cellSize = new Vector2(50 * value, 50 * value);
    }

    public void ZoomTemplateBtn(Slider sl)
    {

        float value = sl.value;

        GridLayoutGroup g = templateScrollrect.content.GetComponent<GridLayoutGroup>();
        // Template cells use a base of 120. For example, a value of 0.5 gives 60×60.
        g.cellSize = new Vector2(120 * value, 120 * value);

    }
    public void ZoomInTemplateBtn(Slider sl)
    {
        sl.value -= 0.1f;

        float value = sl.value;

        GridLayoutGroup g = templateScrollrect.content.GetComponent<GridLayoutGroup>();
        g.cellSize = new Vector2(120 * value, 120 * value);
    }

    public void ZoomOutTemplateBtn(Slider sl)
    {
        sl.value += 0.1f;

        float value = sl.value;

        GridLayoutGroup g = templateScrollrect.content.GetComponent<GridLayoutGroup>();
        g.cellSize = new Vector2(120 * value, 120 * value);
    }

    /// <summary>
    /// Writes the values of allParts as an XML list to a file under Application.dataPath. It
    /// returns true whether or not anything was written.
    /// </summary>
    public bool ToXml(string Path)
    {
        if (!string.IsNullOrEmpty(Path))
        {
            if (allParts.Count > 0)
            {
                string Dir = Application.dataPath + StringConstants.BlockPanel + Path;

                if (!Directory.Exists(Application.dataPath + StringConstants.Templates))
                {
                    Directory.CreateDirectory(Application.dataPath + StringConstants.TemplateOpenCommandKey);
                }

                using (StreamWriter writer = new StreamWriter(Dir))
                {
                    XmlSerializer xml = new XmlSerializer(typeof(List<PartsTyep>)); // XmlSerializer takes no dictionary
                    xml.Serialize(writer, allParts.Values.ToList());
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true whenever it returns. A missing file makes File.OpenRead throw.
    /// </summary>
    public bool GetXml(string Path)
    {
        string Dir = Application.dataPath + StringConstants.TemplatesFolder + Path;

        XmlSerializer xml = new XmlSerializer(typeof(List<PartsTyep>));
        xml.Deserialize(File.OpenRead(Dir));
        return true;
    }

    /// <summary>
    /// 【暂无使用】根据 blocks 文件生成 blocks 按钮列表
    /// </summary>
    public void GenerateBlockList()
    {
        // Searches recursively for files matching the mesh pattern and makes one button per file
        // straight inside blockContent. These buttons get no Row and no tooltip.
        string rootPath = Application.dataPath + StringConstants.BlocksPath;
        DirectoryInfo folder = new DirectoryInfo(rootPath);
        FileInfo[] fileList = folder.GetFiles(StringConstants.MeshJsonPattern, SearchOption.AllDirectories);
        string words = string.Empty;
        foreach (FileInfo fileInfo in fileList)
        {
            string blockName = fileInfo.Name.Replace(StringConstants.MeshJsonSuffix, string.Empty);
            GameObject go = new GameObject(blockName) { layer = LayerMask.NameToLayer(StringConstants.UI) };
            go.transform.SetParent(blockContent.transform);
            go.transform.localScale = Vector3.one;

            blockBtnList.Add(go);
            RawImage i = go.AddComponent<RawImage>();
            i.texture = loading;
            BlockBtn b = go.AddComponent<BlockBtn>();
            b.Blockshow = blockshow;

            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(() =>
            {
                b.CreateBlock();
            });
            EventTrigger et = go.AddComponent<EventTrigger>();
            EventTrigger.Entry onPointerDownEntry = new EventTrigger.Entry();
            onPointerDownEntry.eventID = EventTriggerType.PointerDown;
            onPointerDownEntry.callback.AddListener((data) => { b.OnPointerDownDelegate((PointerEventData)data); });
            EventTrigger.Entry onPointerUpEntry = new EventTrigger.Entry();
            onPointerUpEntry.eventID = EventTriggerType.PointerUp;
            onPointerUpEntry.callback.AddListener((data) => { b.OnPointerUpDelegate((PointerEventData)data); });
            EventTrigger.Entry onScrollEntry = new EventTrigger.Entry();
            onScrollEntry.eventID = EventTriggerType.Scroll;
            onScrollEntry.callback.AddListener((data) => { blockScrollrect.OnScroll((PointerEventData)data); });
            et.triggers.Add(onPointerDownEntry);
            et.triggers.Add(onPointerUpEntry);
            et.triggers.Add(onScrollEntry);
            // Adds one log line per file: the block name, a comma and the name again.
            words += blockName + StringConstants.comma + blockName + StringConstants.NewLine;
        }

        Debug.Log(words);
    }

    /// <summary>
    /// 自动 调整 相机 视场 大小
    /// </summary>
    /// <param name="size"></param>
    public void ResizePanel(Vector2 size)
    {
        cameraControlSize = size;
        GameObject goCanvas = GameObject.Find(StringConstants.Canvas);
        RectTransform rtCanvas = goCanvas.GetComponent<RectTransform>();
        GameObject goPanelTemp = GameObject.Find(StringConstants.BlockPanel);
        RectTransform rtTemp = goPanelTemp.GetComponent<RectTransform>();
        // Scales widths given in a 1920-wide reference layout to screen pixels. For example, on a
        // 1280-wide screen, a panel sizeDelta.x of 400 gives about 266.7, and size.x of 200 gives
        // (200−20)/1920×1280 = 120.
        Global.SetViewSize(0, 0, rtTemp.sizeDelta.x / 1920 * Screen.width, (size.x - 20) / 1920 * Screen.width);
    }
    public void LastCameraViewport()
    {
        ResizePanel(cameraControlSize);
    }

    public void ResizeCameraControl(Vector2 size)
    {
    }

    #region UIRotate
    /// <summary>
    /// UI 旋转 结束
    /// </summary>
    public void UIRotatingEnd()
    {
        // Every call in this region and the zoom region ends movement with both flags false and a
        // zero vector.
        modelCamera.CameraControl(false, false, new Vector3(0, 0, 0));
    }
    /// <summary>
    /// UI 旋转 向左
    /// </summary>
    public void UIRotatingLeft()
    {
        // The rotation calls set only the first flag and give a 5-unit step. Left and right use
        // ±x, and up and down use ±y.
        modelCamera.CameraControl(true, false, new Vector3(5, 0, 0));
    }
    /// <summary>
    /// UI 旋转 向右
    /// </summary>
    public void UIRotatingRight()
    {
        modelCamera.CameraControl(true, false, new Vector3(-5, 0, 0));
    }
    /// <summary>
    /// UI 旋转 向上
    /// </summary>
    public void UIRotatingUp()
    {
        modelCamera.CameraControl(true, false, new Vector3(0, 5, 0));
    }
    /// <summary>
    /// UI 旋转 向下
    /// </summary>
    public void UIRotatingDown()
    {
        modelCamera.CameraControl(true, false, new Vector3(0, -5, 0));
    }
    #endregion
    #region UIZoom
    /// <summary>
    /// UI 缩放 结束
    /// </summary>
    public void UIZoomEnd()
    {
        modelCamera.CameraControl(false, false, new Vector3(0, 0, 0));
        // Grid.UIZoom is true while a UI zoom button is held and is cleared here.
        Grid.UIZoom = false;
    }
    /// <summary>
    /// UI 放大
    /// </summary>
    public void UIZoomIn()
    {
        // The zoom calls set only the second flag, with a ±0.01 step on z.
        modelCamera.CameraControl(false, true, new Vector3(0, 0, 0.01f));
        Grid.UIZoom = true;
    }
    /// <summary>
    /// UI 缩小
    /// </summary>
    public void UIZoomOut()
    {
        modelCamera.CameraControl(false, true, new Vector3(0, 0, -0.01f));
        Grid.UIZoom = true;
    }
    #endregion
    #region UIRotateBlock
    /// <summary>
    /// UI 旋转 放置块 传入 旋转轴
    /// </summary>
    /// <param name="key"></param>
    public void UIRotateBlock(int key)
    {
        // Takes an int because UI event bindings can pass an int. It is cast to the KeyCode that
        // selects the rotation axis.
        KeyCode keyCode = (KeyCode)key;
        Command.CmdRotateBlock(keyCode);
    }
    #endregion

    /// <summary>
    /// UI 相机 聚集 块
    /// </summary>
    public void UIFocusBlock()
    {
        Command.CmdFocusBlock();
    }

    /// <summary>
    /// 是否为触屏版 GetSystemMetrics
    /// </summary>
    /// <returns></returns>
    public bool IsTabletPC()
    {
        int tabletPC = WinAPI.GetSystemMetrics(SystemMetricsType.SM_TABLETPC);
        int digitizer = WinAPI.GetSystemMetrics(SystemMetricsType.SM_DIGITIZER);

        // Reports a tablet only when both metrics are non-zero.
        if (tabletPC == 0 || digitizer == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 绑定 双指 缩放
    /// </summary>
    /// <param name="t"></param>
    public void BindTouchZoom(TouchGestures t)
    {
        if (!IsTabletPC())
        {
            return;
        }
        if (Global.TouchMode)
        {
            // Global.TouchMode records whether HandleZoom is bound, and each call flips it.
            // Binding uses plain assignment, which replaces any other pinch callback, while
            // unbinding removes only HandleZoom.
            t.CallBackPinchGesture -= HandleZoom;
            Global.TouchMode = false;
        }
        else
        {
            t.CallBackPinchGesture = HandleZoom;
            Global.TouchMode = true;
        }
    }
    /// <summary>
    /// 处理 双指 缩放
    /// </summary>
    /// <param name="vector"></param>
    private void HandleZoom(Vector3 vector)
    {
        // A pinch with zero z clears the zoom flag, and any other value sets it.
        Grid.UIZoom = vector.z != 0;
        modelCamera.CameraControl(false, true, vector);
    }
    /// <summary>
    /// 相机 回到 初始 位置
    /// </summary>
    public void UIResetCamera()
    {
        Command.CmdResetCamera();
        Grid grid= FindObjectOfType<Grid>();
        grid.SetLevel();
    }
    /// <summary>
    /// 触屏板 显示 操作 按钮
    /// </summary>
    /// <param name="t"></param>
    public void ShowControlUI(EasyTween t)
    {
        if (!IsTabletPC())
        {
            return;
        }
        t.OpenCloseObjectAnimation();
    }
    /// <summary>
    /// 触屏板 隐藏 操作 按钮
    /// </summary>
    /// <param name="t"></param>
    public void HideControlUI(EasyTween t)
    {
        if (!IsTabletPC())
        {
            return;
        }
        // The controls stay open while pinch zoom is bound.
        if (!Global.TouchMode)
        {
            t.OpenCloseObjectAnimation();
        }
    }
    /// <summary>
    /// 显示 零件 分类 按钮
    /// </summary>
    /// <param name="type"></param>
    private void ShowBlockType(string type)
    {
        // The coroutine must be stopped before the queue it enumerates is cleared.
        StopCoroutine(StringConstants.RenderBlockIcon);
        sortBlockBtnList.Clear();

        lastBlockType = type;
        foreach (GameObject go in blockBtnList)
        {
            BlocksTable.Row r = go.GetComponent<BlockBtn>().Row;
            // Non-matching buttons are moved out of the grid as well as hidden, so the layout
            // holds only the chosen type. Matching buttons whose IsRefresh is true are shown but
            // not queued for an icon.
            if (r.Type != type)
            {
                go.SetActive(false);
                go.transform.SetParent(blockContent.transform.parent);
            }
            else
            {
                go.SetActive(true);
                go.transform.SetParent(blockContent.transform);

                BlockBtn b = go.GetComponent<BlockBtn>();
                if (!b.IsRefresh)
                {
                    sortBlockBtnList.Add(go);
                }
            }
        }
        // A value of 1 puts the default bottom-to-top scrollbar back at the top.
        blockScrollrect.verticalScrollbar.value = 1;
        StartCoroutine(StringConstants.RenderBlockIcon);
    }
    /// <summary>
    /// 显示 零件 分类 按钮
    /// </summary>
    /// <param name="tips"></param>
    public void ShowBlockType(ShowTips tips)
    {
        Toggle t = tips.GetComponent<Toggle>();
        // A toggle group raises onValueChanged for the toggle switched off as well, so only the
        // toggle that turned on acts. Its TipsText must equal a Row.Type value.
        if (!t.isOn)
        {
            return;
        }
        ShowBlockType(tips.TipsText);

        Command.CmdPlaySound(SoundController.Sound.SelectBox);
    }
    /// <summary>
    /// 显示 搜索 结果
    /// </summary>
    /// <param name="isOn"></param>
    public void ShowSearchResult(bool isOn)
    {
        if (!isOn)
        {
            return;
        }

        StopCoroutine(StringConstants.RenderBlockIcon);
        sortBlockBtnList.Clear();

        foreach (GameObject go in blockBtnList)
        {
            BlocksTable.Row r = go.GetComponent<BlockBtn>().Row;
            // Every button is first moved out of the grid. Combine buttons go no further, and
            // their active flag is left as it was.
            go.transform.SetParent(blockContent.transform.parent);
            if (r.Type == StringConstants.Combine)
            {
                continue;
            }
            if (!SearchResultList.Contains(r.ID))
            {
                go.SetActive(false);
            }
            else
            {
                go.SetActive(true);
                go.transform.SetParent(blockContent.transform);
                // Sets each match's position from its index in SearchResultList, which puts exact
                // matches ahead of partial ones.
                go.transform.SetSiblingIndex(SearchResultList.IndexOf(r.ID));
                BlockBtn b = go.GetComponent<BlockBtn>();
                if (!b.IsRefresh)
                {
                    sortBlockBtnList.Add(go);
                }
            }
        }
        blockScrollrect.verticalScrollbar.value = 1;
        StartCoroutine(StringConstants.RenderBlockIcon);
    }

    /// <summary>
    /// 搜索 零件
    /// </summary>
    /// <param name="searchText"></param>
    public void SearchBlock(string searchText)
    {
        // Hides every button and moves it out of the grid before matching.
        SearchResultList.Clear();
        GroupTypes.Clear();
        List<string> exactIds = new List<string>();
        List<string> partialIds = new List<string>();
        foreach (GameObject b in blockBtnList)
        {
            b.SetActive(false);
            b.transform.SetParent(blockContent.transform.parent);
            BlockBtn temp = b.GetComponent<BlockBtn>();
            // A row matches when its ID, Key or Name contains the text, ignoring case. It counts
            // as exact only on case-sensitive equality, so "brick" against the name "Brick" is
            // partial.
            if (temp.Row.ID.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1
                || temp.Row.Key.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1
                || temp.Row.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1)
            {
                if (temp.Row.ID == searchText || temp.Row.Key == searchText
                    || temp.Row.Name == searchText)
                {
                    exactIds.Add(temp.Row.ID);
                }
                else
                {
                    partialIds.Add(temp.Row.ID);
                }
                GroupTypes.Add(temp.Row.Type);
            }
            else if (Tags != null && Tags.Exists(t => t.ID == temp.Row.ID))
            {
                string tag = Tags.Find(t => t.ID == temp.Row.ID).Tag;
                if (tag.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    // A tag counts as exact when one of its space-separated words equals the text.
                    // For the tag "red round", "round" is exact and "roun" is partial.
                    string[] tagWords = tag.Split(' ');
                    bool isExact = false;
                    foreach (string word in tagWords)
                    {
                        if (word == searchText)
                        {
                            exactIds.Add(temp.Row.ID);
                            isExact = true;
                            break;
                        }
                    }
                    if (!isExact)
                    {
                        partialIds.Add(temp.Row.ID);
                    }
                    GroupTypes.Add(temp.Row.Type);
                }
            }
        }
        // Distinct removes repeats, such as a Combine button sharing a table row's ID, and keeps
        // the first-seen order. Exact IDs then come before partial ones.
        exactIds = exactIds.Distinct().ToList();
        partialIds = partialIds.Distinct().ToList();
        exactIds.AddRange(partialIds);
        SearchResultList = exactIds;

        GroupTypes = GroupTypes.Distinct().ToList();
        // With no matches, all buttons stay hidden and the result toggle is left as it was.
        if (SearchResultList.Count > 0)
        {
            searchResultBtn.SetActive(true);
            LayoutRebuilder.MarkLayoutForRebuild(tpyeContent.transform as RectTransform);
            Toggle t = searchResultBtn.GetComponent<Toggle>();
            // Switching the toggle on fires onValueChanged, which runs ShowSearchResult through
            // the listener added in Start. If it is already on, setting it raises no event, so the
            // method is called directly.
            if (!t.isOn)
            {
                t.isOn = true;
            }
            else
            {
                ShowSearchResult(true);
            }
        }
    }

    /// <summary>
    /// 搜索块
    /// </summary>
    /// <param name="go"></param>
    public void SearchBlock(GameObject go)
    {
        InputField i = go.GetComponent<InputField>();
        Button button = null;
        // Finds the clear button among the children by name. It is shown only while the field has
        // text.
        foreach (Transform child in go.transform)
        {
            if (child.name == StringConstants.ButtonText)
            {
                button = child.GetComponent<Button>();
            }
        }
        // Empty text resets the panel: all category toggles come back, the default category is
        // shown, and the result toggle and clear button are hidden.
        if (i.text == string.Empty)
        {
            SearchResultList.Clear();
            GroupTypes.Clear();
            foreach (Transform g in tpyeContent.transform)
            {
                g.gameObject.SetActive(true);
            }
            defaultTypeBtn.isOn = true;
            ShowTips t = defaultTypeBtn.GetComponent<ShowTips>();
            // Called directly so the grid shows the default category even when its toggle was
            // already on and raised no change event.
            ShowBlockType(t.TipsText);
            searchResultBtn.SetActive(false);
            LayoutRebuilder.MarkLayoutForRebuild(tpyeContent.transform as RectTransform);
            if (button != null)
            {
                button.gameObject.SetActive(false);
            }
        }
        else
        {
            button.gameObject.SetActive(true);
            SearchBlock(i.text);
        }
    }
    public void ClearSearchText(GameObject go)
    {
        InputField i = go.GetComponent<InputField>();
        i.text = string.Empty;
        // The field is now empty, so SearchBlock takes its reset branch.
        SearchBlock(go);
    }
    #region FileIO

    public void NewFile()
    {
        Command.CmdFileNew();
    }
    public void LoadFile()
    {
        Command.CmdLoadFile();
    }
    public void SaveFile()
    {
        Command.CmdSaveFile();
    }
    public void SaveAsFile()
    {
        Command.CmdSaveAsFile();
    }

    public void ExportBOM()
    {
        Command.CmdExportBOM();
    }
    public void ImportBlocks()
    {
        Command.ImportBlocksPopup();
    }

    /// <summary>
    /// BOM窗口 生成 文件用
    /// </summary>
    /// <param name="path"></param>
    public void BOM2CSV(string path)
    {
        // Groups the placed blocks by ID and MaterialId with a linear search of the list built so
        // far. Each group keeps a count and a total weight.
        List<BlockLogger.BlockBOM> BOM = new List<BlockLogger.BlockBOM>();
        foreach (BlockInstance block in Creator.Instance.Blocks.Values)
        {
            bool b = true;
            int index = 0;
            BlocksTable.Row temp = blocksTable.Find_ID(block.Ref.ID);
            foreach (BlockLogger.BlockBOM bom in BOM)
            {
                if (bom.ID == block.Ref.ID && bom.ColorID == block.MaterialId)
                {
                    // The entry is copied out, changed and stored back at its index, which keeps
                    // the change whether BlockBOM is a struct or a class.
                    BlockLogger.BlockBOM b1 = BOM[index];
                    b1.Quantity += 1;
                    float w = 0;
                    // Total weight is the count times the unit weight. For example, 3 blocks with
                    // Weight "2.5" give 7.5. A Weight that does not parse leaves the previous
                    // value.
                    if (float.TryParse(temp.Weight, out w))
                    {
                        b1.Weight = b1.Quantity * w;
                    }
                    BOM[index] = b1;
                    b = false;
                    break;
                }
                index++;
            }

            if (b)
            {
                BlockLogger.BlockBOM b1 = new BlockLogger.BlockBOM();
                b1.ID = block.Ref.ID;
                b1.Name = temp.Name;
                b1.ColorID = block.MaterialId;
                b1.Quantity = 1;
                float w = 0;
                if (float.TryParse(temp.Weight, out w))
                {
                    b1.Weight = w;
                }
                BOM.Add(b1);
            }
        }

        // Uses the BlockLogger on this GameObject. It calls Initialize with the column titles,
        // then one WriteLine per entry, then SaveBOM.
        BlockLogger bL = GetComponent<BlockLogger>();
        List<string> title = new List<string>()
        {
            StringConstants.Id,
            StringConstants.Name,
            StringConstants.ColorId,
            StringConstants.Quantity,
            StringConstants.Weight(Language.LocalLanguage),
            StringConstants.Version
        };

        bL.Initialize(path, title);
        foreach (BlockLogger.BlockBOM bom in BOM)
        {
            bL.WriteLine(bom);
        }
        bL.SaveBOM();
    }
    #endregion
    public void Undo()
    {
        Command.CmdUndo();
    }

    public void Redo()
    {
        Command.CmdRedo();
    }
    /// <summary>
    /// 搭建盒 的 颜色 变化 后，刷新方块
    /// </summary>
    public void ChangeBlockColor()
    {
        // After a colour change every icon must be reloaded. IsRefresh is cleared on all buttons,
        // and only the active ones are queued now; hidden ones are queued by the next filter.
        StopCoroutine(StringConstants.RenderBlockIcon);
        sortBlockBtnList.Clear();
        foreach (GameObject go in blockBtnList)
        {
            BlockBtn b = go.GetComponent<BlockBtn>();

            b.IsRefresh = false;
            if (go.activeSelf)
            {
                sortBlockBtnList.Add(go);
            }
        }

        blockScrollrect.verticalScrollbar.value = 1;
        StartCoroutine(StringConstants.RenderBlockIcon);
    }

    public void UpdateStatusInfo(string message)
    {
        status.SetText(message);
    }

    public void ToolBtnIsOn(global::UIHotKey.HotKeyID hotKeyID, bool isOn = true)
    {
        hotKeyManager.OnUIHotKey(hotKeyID,isOn);
    }

    public void ShowBlockBtnOn()
    {
        showBlockBtn.SetActive(true);
    }

    public void ShowBlockBtnOff()
    {
        showBlockBtn.SetActive(false);
    }

    public void ShowHideBlocks()
    {
        Command.CmdShowHideBlocks();
        showBlockBtn.SetActive(false);
    }

    void ClickBlockToggleBtn(bool isOn)
    {
        // Switching the panel on restores the last category. Switching it off stops icon loading
        // and empties the queue.
        if (isOn)
        {
            ShowBlockType(lastBlockType);
        }
        else
        {
            StopCoroutine(StringConstants.RenderBlockIcon);
            sortBlockBtnList.Clear();
        }
    }

    public void ShowFeedBackForm()
    {
        feedBackUI.Show();
    }

    public void ShowSettingUI()
    {
        settingUI.SetActive(!settingUI.activeSelf);
    }

    public void ShowPopTips(string strTips)
    {
        popTips.ShowPopTIps(strTips);
    }

    #region 测试方法
    public void TestFun()
    {
        UnityEngine.Debug.Log(UnityEngine.Camera.main.cullingMask);
        // Clears bit 5 of the main camera's culling mask, which is Unity's built-in UI layer. ~(1
        // << 5) is -33 as an int. The screenshot is written at the end of the frame.
        UnityEngine.Camera.main.cullingMask &= ~(1 << 5);
        UnityEngine.Debug.Log(UnityEngine.Camera.main.cullingMask);
        UnityEngine.Debug.Log(~(1 << 5));
        UnityEngine.ScreenCapture.CaptureScreenshot(Application.dataPath + StringConstants.ScreenshotFile);
    }

    public void TestFun2(UnityEngine.Camera newCamera)
    {
        newCamera.transform.LookAt(Vector3.zero);
        newCamera.rect = UnityEngine.Camera.main.rect;
        newCamera.Render();
        // ReadPixels reads from RenderTexture.active, so the camera's target is made active before
        // reading and reset afterwards. The camera must have a target texture.
        RenderTexture.active = newCamera.targetTexture;
        Texture2D image = new Texture2D(newCamera.targetTexture.width, newCamera.targetTexture.height, UnityEngine.TextureFormat.RGB24, false, false);
        image.ReadPixels(new Rect(0, 0, newCamera.targetTexture.width, newCamera.targetTexture.height), 0, 0);
        image.Apply();
        RenderTexture.active = null;
        byte[] bytes = image.EncodeToPNG();
    }

    public byte[] GetThumbnail()
    {
        // Instantiates the thumbnail camera prefab with the main camera's position and rotation,
        // so the thumbnail shows the current view.
        UnityEngine.GameObject go = Instantiate(Resources.Load<GameObject>(StringConstants.ThumbnailCamera));
        go.transform.position = UnityEngine.Camera.main.transform.position;
        go.transform.rotation = UnityEngine.Camera.main.transform.rotation;
        UnityEngine.Camera thumbnailCamera = go.GetComponent<UnityEngine.Camera>();
        thumbnailCamera.Render();
        // ReadPixels reads from RenderTexture.active, so the target is activated for the read and
        // then cleared.
        RenderTexture.active = thumbnailCamera.targetTexture;
        Texture2D image = new Texture2D(thumbnailCamera.targetTexture.width, thumbnailCamera.targetTexture.height, UnityEngine.TextureFormat.RGB24, false, false);
        image.ReadPixels(new Rect(0, 0, thumbnailCamera.targetTexture.width, thumbnailCamera.targetTexture.height), 0, 0);
        image.Apply();
        RenderTexture.active = null;
        byte[] bytes = image.EncodeToPNG();
        UnityEngine.Debug.Log(StringConstants.BytesLen + bytes.Length);
        // The temporary camera object is destroyed once the PNG bytes are taken.
        Destroy(go);
        return bytes;
    }
    #endregion

    public BlocksTable.Row GetBlockRow(string id)
    {
        return blocksTable.Find_ID(id);
    }

    /// <summary>
    /// 自动保存文件
    /// </summary>
    void AutoSave()
    {
        string dir = Application.streamingAssetsPath + StringConstants.temp;
        // Creates the autosave folder under StreamingAssets if it does not exist, then saves
        // there.
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        Command.CmdFileSave(dir + StringConstants.AutoSave, true);
    }

    public void ShowUIwindow(GameObject go)
    {
        go.SetActive(!go.activeSelf);
    }

    public void ShowMenuUI()
    {
        menuUI.SetActive(!menuUI.activeSelf);
    }
    public void ShowWelcomeUI(bool ifShow)
    {
        welcomeUI.SetActive(ifShow);
    }
    [SerializeField]
    TagEditor tagEditorUI;
    [SerializeField]
    GameObject tagEditorBtn;

    public void ShowTagEditorUI(bool ifShow,string id)
    {
        // The tag button follows ifShow. The editor is filled only for an ID present in the table.
        tagEditorBtn.SetActive(ifShow);
        if (ifShow)
        {
            if (blocksTable.GetRowList().Exists(t => t.ID == id))
            {
                status.SetTagBtnText(TagEditor.GetBlockTag(id));
                BlocksTable.Row r = blocksTable.Find_ID(id);
                tagEditorUI.InitEditor(r);
            }
        }
    }

    /// <summary>
    /// Block tags loaded in Start and matched by SearchBlock. UpdateBlockTag keeps them current.
    /// </summary>
    List<TagEditor.BlockTag> Tags = new List<TagEditor.BlockTag>();

    public void UpdateBlockTag(TagEditor.BlockTag tempTag)
    {
        // Replaces the tag text of the first entry with the same ID, or appends the entry if there
        // is none. This keeps one entry per ID as long as the loaded list has no repeats.
        if (Tags.Exists(t=>t.ID == tempTag.ID))
        {
            Tags.Find(t => t.ID == tempTag.ID).Tag = tempTag.Tag;
        }
        else
        {
            Tags.Add(tempTag);
        }
    }

    [SerializeField]
    GroupUI groupUI;
    public void RefreshGroupUI()
    {
        groupUI.RefreshGroupUI();
    }
}
