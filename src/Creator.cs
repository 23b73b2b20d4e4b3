/*
 * Central scene controller and the single instance reached through Instance. It runs the editing
 * state machine, raycasts every frame for the part under the cursor, and keeps the live parts and
 * the selection in dictionaries keyed by instance ID. It creates and deletes parts while
 * refreshing neighbor connections. It saves creations as a password-protected zip holding the
 * creation JSON, a preview image and the group XML, and it also loads files that are plain JSON.
 * Vectors and quaternions go through a converter that writes only their components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ByTheTale.StateMachine;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 搭建器：状态机、当前文档、零件、选择和撤销
/// </summary>
public class Creator : MachineBehaviour
{
    // .gor 文件（带密码的 zip）里的条目
    private const string CreationEntry = "creation.json";
    private const string PreviewEntry = "preview.png";
    private const string GroupsEntry = "groups.xml";

    /// <summary>
    /// Used both for writing and reading, so vectors round-trip as plain x, y, z (and w) objects.
    /// </summary>
    private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { Converters = { new VectorConverter() } };

    public static Creator Instance { get; private set; }

    public Creation Document = new Creation();
    /// <summary>
    /// Every live part keyed by InstanceID; SelectedBlocks holds a subset of these same objects
    /// under the same keys.
    /// </summary>
    public Dictionary<int, BlockInstance> Blocks = new Dictionary<int, BlockInstance>();
    public Dictionary<int, BlockInstance> SelectedBlocks = new Dictionary<int, BlockInstance>();
    public ActionQueue ActionQueue = new ActionQueue();
    public GroupManager GroupManager = new GroupManager();
    public SelectionBox SelectionBox;
    public GameObject Container;
    public GameObject Handler;
    public Light SideLight;

    public BlockInstance HoverBlock;
    public Vector3 HoverPoint;
    public Vector3 MouseDeltaMove;
    public bool ShowHover = true;
    public bool ShowMode;
    public Vector3 Center;
    public float R;
    public float GroundLevel;

    /// <summary>
    /// Next instance ID to hand out. CreateBlockByNode raises it past any ID it receives, so IDs
    /// given out later are higher than any loaded one.
    /// </summary>
    private int mNextId = 1;
    private Vector3 mLastMouse;
    private BlockInstance mHoverShown;
    /// <summary>
    /// Camera pose captured in Start and restored by ResetCamera.
    /// </summary>
    private Vector3 mCameraPosition;
    private Quaternion mCameraRotation;

    private void Awake()
    {
        Instance = this;
        Container = new GameObject("Container");
        Container.AddComponent<BoxCollider>();
        Container.layer = 2;  // Ignore Raycast：只用它的包围盒
        Handler = new GameObject("Handler");
        Handler.AddComponent<LineRenderer>();
        Handler.SetActive(false);
        SideLight = new GameObject("SideLight").AddComponent<Light>();
        SelectionBox = new SelectionBox(transform);
    }

    public override void AddStates()
    {
        AddState<SelectState>();
        AddState<MoveState>();
        AddState<CloneState>();
        AddState<DeleteState>();
        AddState<HideState>();
        AddState<PaintState>();
        AddState<ColorState>();
        AddState<RotateState>();
        AddState<SimulateState>();
        SetInitialState<SelectState>();
    }

    public override void Start()
    {
        base.Start();
        mCameraPosition = Camera.main.transform.position;
        mCameraRotation = Camera.main.transform.rotation;
    }

    public override void Update()
    {
        // Mouse movement in pixels since the previous frame.
        MouseDeltaMove = Input.mousePosition - mLastMouse;
        mLastMouse = Input.mousePosition;
        UpdateHover();
        // Hover is refreshed before the state machine update, so states see this frame's hover.
        base.Update();
    }

    // 鼠标下的零件（只认场景里的零件，隐藏的不算）
    private void UpdateHover()
    {
        HoverBlock = null;
        RaycastHit hit;
        BlockInstance block;
        // The ray is skipped while the pointer is over UI, and mask 512 limits it to layer 9.
        if (!EventSystem.current.IsPointerOverGameObject()
            && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 512))
        {
            HoverPoint = hit.point;
            block = hit.collider.GetComponent<BlockInstance>();
            // The lookup rejects objects that carry a BlockInstance but are not the part
            // registered under that ID.
            if (block != null && block.Visible && Blocks.TryGetValue(block.InstanceID, out BlockInstance known) && known == block)
                HoverBlock = block;
        }

        // The hover highlight is off when ShowHover is false or ShowMode is on.
        block = ShowHover && !ShowMode ? HoverBlock : null;
        if (mHoverShown != block)
            HideHoverBounding();
        // Selected parts keep their selection highlight instead of the hover style.
        if (block != null && !SelectedBlocks.ContainsKey(block.InstanceID))
            block.ShowBounding(true, BoundingState.Connected);
        mHoverShown = block;
    }

    public void HideHoverBounding()
    {
        // A hovered part that became selected keeps its highlight; only unselected ones are
        // cleared.
        if (mHoverShown != null && !SelectedBlocks.ContainsKey(mHoverShown.InstanceID))
            mHoverShown.ShowBounding(false);
        mHoverShown = null;
    }

    public Bounds SelectionBound
    {
        get
        {
            // With nothing selected this is an empty Bounds at the origin. Otherwise it starts
            // from the first part's AABB so the origin is not pulled into the union.
            Bounds bounds = SelectedBlocks.Count > 0 ? SelectedBlocks.Values.First().AABB : new Bounds();
            foreach (BlockInstance block in SelectedBlocks.Values)
                bounds.Encapsulate(block.AABB);
            return bounds;
        }
    }

    #region 选择
    public void Select(BlockInstance block)
    {
        // Indexer assignment lets a part be selected again without error.
        SelectedBlocks[block.InstanceID] = block;
        block.ShowBounding(true);
        UpdateStatus();
    }

    public void SwitchSelect(BlockInstance block)
    {
        // Remove reports whether the part was selected, which decides between deselecting and
        // selecting.
        if (SelectedBlocks.Remove(block.InstanceID))
        {
            block.ShowBounding(false);
            UpdateStatus();
        }
        else
            Select(block);
    }

    public void ClearSelect()
    {
        foreach (BlockInstance block in SelectedBlocks.Values)
            block.ShowBounding(false);
        SelectedBlocks.Clear();
        UpdateStatus();
    }

    // 状态栏：选中一个零件时显示名称和标签按钮
    private void UpdateStatus()
    {
        if (SelectedBlocks.Count == 1)
        {
            // The status text falls back to the bare ID when the part table has no row for it.
            string id = SelectedBlocks.Values.First().Ref.ID;
            BlocksTable.Row row = BlockUI.Instance.GetBlockRow(id);
            BlockUI.Instance.UpdateStatusInfo(row != null ? row.Name + " (" + id + ")" : id);
            BlockUI.Instance.ShowTagEditorUI(true, id);
        }
        else
        {
            BlockUI.Instance.UpdateStatusInfo(SelectedBlocks.Count > 0 ? "已选择 " + SelectedBlocks.Count + " 个零件" : string.Empty);
            BlockUI.Instance.ShowTagEditorUI(false, null);
        }
    }
    #endregion

    #region 零件
    public BlockInstance CreateBlockInternal(string blockId, string materialId)
    {
        BlockInstance block = BlockInstanceManager.Create(blockId, materialId);
        // The new part takes the next ID and is registered, but no connection refresh happens
        // here, unlike CreateBlockByNode.
        block.InstanceID = mNextId++;
        block.Load();
        Blocks[block.InstanceID] = block;
        return block;
    }

    public BlockInstance CreateBlockByNode(BlockNode node, int instanceId)
    {
        BlockInstance block = BlockInstanceManager.Create(node.BlockId, node.MaterialId);
        block.InstanceID = instanceId;
        block.transform.SetPositionAndRotation(node.Position, node.Rotation);
        block.Load();
        Blocks[instanceId] = block;
        // Loading IDs 3 and 7 into a fresh scene leaves mNextId at 8.
        mNextId = Mathf.Max(mNextId, instanceId + 1);
        // Neighbors are recomputed as each part appears, so later parts also update those already
        // placed.
        RefreshConnection(new List<BlockInstance> { block });
        return block;
    }

    // 不动 SelectedBlocks：调用者在循环之后自己清空
    public void DeleteBlockInternal(BlockInstance block)
    {
        List<BlockInstance> near = new List<BlockInstance>();
        // Neighbors are gathered before removal so their connection state can be recomputed once
        // the part is gone.
        block.GetConnectBlock(near);
        Blocks.Remove(block.InstanceID);
        GroupManager.DeleteBlock(block.InstanceID);
        // Deactivating takes the part out of the scene at once, since Destroy only completes at
        // the end of the frame.
        block.gameObject.SetActive(false);
        Destroy(block.gameObject);
        foreach (BlockInstance other in near)
            other.ReCalculateConnectiveActivity();
    }

    // 重新计算这些零件及其相邻零件的连接点占用（重建、撤销之后）
    public void RefreshConnection(List<BlockInstance> blocks)
    {
        // Iterating a copy lets GetConnectBlock append neighbors to the same list. Distinct then
        // recomputes each part once, even when it is both an input and a neighbor.
        foreach (BlockInstance block in blocks.ToArray())
            block.GetConnectBlock(blocks);
        foreach (BlockInstance block in blocks.Distinct())
            block.ReCalculateConnectiveActivity();
    }

    // 粘贴：新编号的零件放进 Container，进入 MoveState 放置
    public void CreateTemplate(Template template)
    {
        ClearSelect();
        foreach (BlockNode node in template.Blocks)
            Select(CreateBlockByNode(node, mNextId));

        // Container is reset and placed at the bottom center of the pasted parts, which then
        // become its children so the move state can drag them as one.
        Helper.Reset(Container.transform);
        Container.transform.position = Helper.BottomCenter(SelectionBound);
        foreach (BlockInstance block in SelectedBlocks.Values)
        {
            block.transform.parent = Container.transform;
            block.transform.localScale = Vector3.one;
        }
        // First() needs at least one selected part; Import only calls here with a non-empty
        // template.
        GetState<MoveState>().DraggingBlock = SelectedBlocks.Values.First();
        GetState<MoveState>().CreateMode = true;
        ChangeState<MoveState>();
    }
    #endregion

    #region 文件
    public void Clear()
    {
        ClearSelect();
        HideHoverBounding();
        // Parts are destroyed without delete actions and the undo queue is replaced, so a cleared
        // scene cannot be undone.
        foreach (BlockInstance block in Blocks.Values)
        {
            block.gameObject.SetActive(false);
            Destroy(block.gameObject);
        }
        Blocks.Clear();
        mNextId = 1;
        ActionQueue = new ActionQueue();
        Document = new Creation();
        GroupManager.Groups.Clear();
        GroupManager.OnClear();
    }

    public void Save(string path)
    {
        // Document.Compose is given every live part just before serialization.
        Document.Compose(Blocks.Values);
        using (ZipFile zip = new ZipFile())
        {
            zip.Password = Global.PW;
            zip.AddEntry(CreationEntry, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Document, Formatting.Indented, JsonSettings)));
            zip.AddEntry(PreviewEntry, BlockUI.Instance.GetThumbnail());
            zip.AddEntry(GroupsEntry, GroupManager.Save());
            zip.Save(path);
        }
        // The unsaved flag is cleared only after zip.Save returns, so a write that throws leaves
        // it set.
        Document.HaveUnsaveChange = false;
    }

    public void Load(string path)
    {
        // The scene is cleared before reading, so a read that throws leaves an empty document.
        Clear();
        List<Group> groups;
        Creation document = Read(path, out groups);
        foreach (BlockNode node in document.Blocks)
            CreateBlockByNode(node, node.InstanceId);
        Document = document;
        Document.HaveUnsaveChange = false;
        GroupManager.Groups = groups;
        GroupManager.OnLoad();
    }

    // 导入：文件里的零件以新编号粘贴进来
    public void Import(string path)
    {
        // Only the parts are taken. Groups in the file are ignored, and CreateTemplate gives the
        // parts new IDs.
        Template template = new Template { Blocks = Read(path, out _).Blocks };
        if (template.Blocks.Count > 0)
            CreateTemplate(template);
    }

    // 不是 zip 的是纯文本的 Creation（示例 .json；在示例上保存之后它也是 .gor）
    private static Creation Read(string path, out List<Group> groups)
    {
        groups = new List<Group>();
        // A file that is not a zip is read as plain creation JSON and yields no groups.
        if (!ZipFile.IsZipFile(path))
            return JsonConvert.DeserializeObject<Creation>(File.ReadAllText(path), JsonSettings);

        using (ZipFile zip = ZipFile.Read(path))
        {
            zip.Password = Global.PW;
            // Group data is optional, and files without that entry load with an empty group list.
            if (zip.ContainsEntry(GroupsEntry))
            {
                // The XML root is a GroupManager, and only its Groups list is kept.
                groups = ((GroupManager)new XmlSerializer(typeof(GroupManager)).Deserialize(new MemoryStream(Extract(zip, GroupsEntry)))).Groups;
            }
            return JsonConvert.DeserializeObject<Creation>(Encoding.UTF8.GetString(Extract(zip, CreationEntry)), JsonSettings);
        }
    }

    private static byte[] Extract(ZipFile zip, string entry)
    {
        MemoryStream ms = new MemoryStream();
        // Extraction relies on the password already set on the zip.
        zip[entry].Extract(ms);
        return ms.ToArray();
    }

    // Vector3 / Quaternion 只存 x,y,z(,w)
    private class VectorConverter : JsonConverter
    {
        public override bool CanConvert(Type type)
        {
            return type == typeof(Vector3) || type == typeof(Quaternion);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            JObject o = new JObject();
            if (value is Vector3 v)
            {
                o["x"] = (double)v.x;
                o["y"] = (double)v.y;
                o["z"] = (double)v.z;
            }
            else
            {
                Quaternion q = (Quaternion)value;
                o["x"] = (double)q.x;
                o["y"] = (double)q.y;
                o["z"] = (double)q.z;
                o["w"] = (double)q.w;
            }
            o.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
        {
            JObject o = JObject.Load(reader);
            // Any other requested type is read as a Quaternion, which matches CanConvert accepting
            // only these two.
            if (type == typeof(Vector3))
                return new Vector3((float)o["x"], (float)o["y"], (float)o["z"]);
            return new Quaternion((float)o["x"], (float)o["y"], (float)o["z"], (float)o["w"]);
        }
    }
    #endregion

    public void ResetCamera()
    {
        Camera.main.transform.SetPositionAndRotation(mCameraPosition, mCameraRotation);
        // Also moves the main camera's ModelCamera target back to the world origin.
        Camera.main.GetComponent<ModelCamera>().Target.transform.position = Vector3.zero;
    }

    // 混淆器的字符串解码函数（替身）：不解码，原样返回第一个参数
    public static string zfhb_goToHTMfL(string s, int key)
    {
        // Returns s unchanged, and key is not used.
        return s;
    }
}
