/*
 * Static command entry points that UI code calls to drive the block editor; each one forwards to
 * the Creator component and its state machine, the action queue, the file dialogs or the sound
 * controller. Most commands that change tool first cancel an active MoveState, so a move in
 * progress never carries into the next state. File commands share Global.SaveFilePath, the file
 * last loaded or saved, and Global.OpenOrSaveFile, which the load and save dialogs check, set
 * while open and clear in their callback so the same dialog cannot be stacked. Preview helpers
 * build scaled copies of blocks under a given view object.
 */
using Newtonsoft.Json;
using System.IO;
using System;
using Ionic.Zip;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class Command
{
    /// <summary>
    /// Runs GameObject.Find and GetComponent on every access, so repeated uses in one method repeat
    /// the lookup; if no object named "Creator" exists, the GetComponent call on null throws.
    /// </summary>
    public static Creator Creator
    {
        get { return GameObject.Find("Creator").GetComponent<Creator>(); }
    }
    
    /// <summary>
    /// With unsaved changes an OK/Cancel box appears first: Cancel aborts, OK saves through
    /// CmdSaveFile before anything is cleared.
    /// </summary>
    public static void CmdFileNew()
    {
        if (global::Creator.Instance.Document.HaveUnsaveChange &&
            WinAPI.MessageBox("是否保存当前文件", "提示", MessageBoxType.MB_OKCANCEL) == MessageBoxResult.IDCANCEL)
        {
            // Cancel creating new file
            return;
        }
        // The flag is tested again because reaching this line means either there were no changes
        // or the user pressed OK.
        if (global::Creator.Instance.Document.HaveUnsaveChange)
        {
            // OK: save first; a cancelled save keeps the document
            CmdSaveFile();
            if (global::Creator.Instance.Document.HaveUnsaveChange)
                return;
        }
        
        // The move is cancelled before Clear so the state machine is not left in MoveState over
        // blocks that Clear removes.
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        // Clear everything
        Creator.Clear();
        
        // An empty path makes the next CmdSaveFile open the Save As dialog instead of writing over
        // the previous file.
        Global.SaveFilePath = string.Empty;
    }

    /// <summary>
    /// Refused in contest mode; otherwise the loaded path becomes the save target, so a later
    /// CmdSaveFile writes back to the same file.
    /// </summary>
    public static void CmdFileLoad(string path)
    {
        if (Global.ContestMode)
        {
            WinAPI.MessageBox("测试模式不能打开文件", "提示", MessageBoxType.MB_OK);
            return;
        }
        
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.Load(path);
        Global.SaveFilePath = path;
    }

    /// <summary>
    /// ignoreChange = true is a quiet save: it returns when nothing changed or while a move is
    /// active, never cancels the move, and gives no sound or tip. ignoreChange = false always
    /// cancels a move, saves and confirms. Neither mode changes Global.SaveFilePath.
    /// </summary>
    public static void CmdFileSave(string path, bool ignoreChange = false)
    {
        if (ignoreChange)
        {
            if (!Creator.Document.HaveUnsaveChange)
                return;
            
            if (Creator.IsCurrentState<MoveState>())
                return;
        }
        
        // Only reached with an active move when ignoreChange is false, because the quiet path
        // returned earlier.
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.Save(path);
        if (!ignoreChange)
        {
            CmdPlaySound(SoundController.Sound.SaveOver);
            CmdPopTips("保存成功");
        }
    }

    public static void CmdPaint(string a)
    {
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<PaintState>();
    }

    /// <summary>
    /// The color is stored as the current paint color even with no selection; only with a selection
    /// does it switch to SelectState, push one PaintBlockAction for the whole selection, then
    /// recolor each selected block.
    /// </summary>
    public static void CmdPaintSetColer(string color)
    {
        Global.CurrentPaintColor = color;
        if (Creator.SelectedBlocks.Count == 0)
            return;
        
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<SelectState>();
        Creator.ActionQueue.Push(new PaintBlockAction(Creator.SelectedBlocks.Values, color));
        foreach (BlockInstance block in Creator.SelectedBlocks.Values)
        {
            block.SetMaterial(color);
        }
    }

    //-----------------------------------------------------------
    //  Select
    //-----------------------------------------------------------//
    public static void CmdSelect(SelectMode mode = SelectMode.Normal)
    {
        Debug.Log("Command Selec: " + mode);
        Creator.GetState<SelectState>().Mode = mode;
        if(Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<SelectState>();
    }

    /// <summary>
    /// During a move the first press only cancels the move and nothing is undone; a second press
    /// reaches the action queue. CmdRedo behaves the same way.
    /// </summary>
    public static void CmdUndo()
    {
        if (Creator.IsCurrentState<MoveState>())
        {
            Creator.CurrentState<MoveState>().Cancel();
            return;
        }
        Creator.ActionQueue.Undo(Creator);
    }

    public static void CmdClone()
    {
        if(Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<CloneState>();
    }

    public static void CmdDelete()
    {
        if(Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<DeleteState>();
    }
    
    public static void CmdHide()
    {
        if(Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<HideState>();
    }

    public static void CmdRedo()
    {
        if (Creator.IsCurrentState<MoveState>())
        {
            Creator.CurrentState<MoveState>().Cancel();
            return;
        }
        Creator.ActionQueue.Redo(Creator);
    }

    /// <summary>
    /// Rotation keys act only while a move is active; in any other state they are ignored.
    /// </summary>
    public static void CmdRotateBlock(KeyCode key)
    {
        if (Creator.IsCurrentState<MoveState>())
        {
            Creator.CurrentState<MoveState>().ProcessRotate(key);
        }
    }

    /// <summary>
    /// Acts only with exactly one selected block, moving the camera's target to that block; with
    /// zero or several selected nothing happens.
    /// </summary>
    public static void CmdFocusBlock()
    {
        if (Creator.SelectedBlocks.Count == 1)
        {
            Camera.main.GetComponent<ModelCamera>().Target.transform.position = 
                Creator.SelectedBlocks.First().Value.transform.position;
        }

    }

    /// <summary>
    /// Only records Global.CurrentColor, which is separate from Global.CurrentPaintColor set by
    /// CmdPaintSetColer; no block changes here.
    /// </summary>
    public static void CmdBlockSelectColor(string color)
    {
        Global.CurrentColor = color;
    }

    public static void CmdResetCamera()
    {
        Creator.ResetCamera();
    }

    /// <summary>
    /// Clears the scene without the unsaved-change prompt used by CmdFileNew, then sets
    /// ContestMode, which makes CmdFileLoad refuse to open files.
    /// </summary>
    public static void CmdEnterContestMode()
    {
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.Clear();
        
        WinAPI.MessageBox("已进入测试模式", "提示", MessageBoxType.MB_OK);
        
        Global.ContestMode = true;
    }

    /// <summary>
    /// Only resets the flag and shows a message; the scene cleared on entry is not restored.
    /// </summary>
    public static void CmdExitContestMode()
    {
        WinAPI.MessageBox("已退出测试模式", "提示", MessageBoxType.MB_OK);
        Global.ContestMode = false;
        
        Debug.Log("CmdExitContestMode");
    }

    /// <summary>
    /// 载入文件
    /// </summary>
    public static void CmdLoadFile()
    {
        if (global::Creator.Instance.Document.HaveUnsaveChange &&
            WinAPI.MessageBox("是否保存当前文件", "提示", MessageBoxType.MB_OKCANCEL) == MessageBoxResult.IDCANCEL)
        {
            // Cancel loading a file
            return;
        }
        if (global::Creator.Instance.Document.HaveUnsaveChange)
        {
            // OK: save first; a cancelled save keeps the document
            CmdSaveFile();
            if (global::Creator.Instance.Document.HaveUnsaveChange)
                return;
        }

        LoadFilePopup();
    }

    /// <summary>
    /// Returns at once while another guarded dialog is open. onFinish receives false on cancel and
    /// true after the file is loaded; the recent-file list is updated only when a BlockINI instance
    /// exists. The guard flag is cleared after either branch.
    /// </summary>
    public static void LoadFilePopup(Action<bool> onFinish = null)
    {
        if (Global.OpenOrSaveFile) return;
        Global.OpenOrSaveFile = true;
        FileBrowser.OpenFilePanel("载入文件", null, new string[] {".gor"}, null,
            (canceled, path) =>
            {
                if (canceled)
                {
                    Debug.Log("[Open File] Canceled");
                    onFinish?.Invoke(false);
                }
                else
                {
                    Debug.Log("[Open File] Selected file: " + path);
                    Command.CmdFileLoad(path);
                    onFinish?.Invoke(true);

                    if (BlockINI.Instance != null)
                    {
                        BlockINI.Instance.OpenRecent(path);
                    }
                }

                Global.OpenOrSaveFile = false;
            });
    }

    /// <summary>
    /// A null or empty path opens the Save As dialog; otherwise the file is written with sound and
    /// tip confirmation.
    /// </summary>
    public static void CmdSaveFile()
    {
        if (Global.SaveFilePath == null || Global.SaveFilePath == string.Empty)
        {
            SaveFilePopup();
        }
        else
        {
            Debug.Log(Global.SaveFilePath);
            CmdFileSave(Global.SaveFilePath);
        }
    }

    /// <summary>
    /// 另存为
    /// </summary>
    public static void CmdSaveAsFile()
    {
        SaveFilePopup();
    }
    
    /// <summary>
    /// Pop up save file dialog
    /// </summary>
    public static void SaveFilePopup(Action<bool> onFinish = null)
    {
        // 保存文件
        if (Global.OpenOrSaveFile) return;
        Global.OpenOrSaveFile = true;
        FileBrowser.SaveFilePanel("保存文件", "", null, "", new string[] { ".gor" }, null,
            (canceled, path) =>
            {
                if (canceled)
                {
                    Debug.Log("[Save File] Canceled");
                    onFinish?.Invoke(false);
                }
                else
                {
                    Debug.Log("[Save File] You can now save the file to the path: "+path);
                    CmdFileSave(path);
                    Global.SaveFilePath = path;
                    BlockINI.Instance.OpenRecent(path);
                    onFinish?.Invoke(true);
                }

                Global.OpenOrSaveFile = false;
            });
    }

    /// <summary>
    /// 查看图片保存
    /// </summary>
    public static void CmdViewScreenshotSave()
    {
        if (Global.OpenOrSaveFile) return;
        Global.OpenOrSaveFile = true;
        FileBrowser.SaveFilePanel("保存图片",
            "瞬间截图文件名称",
            Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "", new string[] { ".png" }, null, // CaptureScreenshot writes PNG
            (canceled, path) =>
            {
                if (canceled)
                {
                    Debug.Log("[Save File] Canceled");
                    BlocksView blocksView = GameObject.FindObjectOfType<BlocksView>();
                    if(blocksView)
                        blocksView.ShowUI();
                }
                else
                {
                    Debug.Log("[Save File] You can now save the file to the path: " + path);
                    ScreenCapture.CaptureScreenshot(path);
                    BlocksView blocksView = GameObject.FindObjectOfType<BlocksView>();
                    if(blocksView)
                        blocksView.ShowUI();
                }

                Global.OpenOrSaveFile = false;
            });
    }

    /// <summary>
    /// 导出清单
    /// </summary>
    public static void CmdExportBOM()
    {
        if (Global.OpenOrSaveFile) return;
        Global.OpenOrSaveFile = true;
        FileBrowser.SaveFilePanel("导出清单", "导出零件清单", null, "", new string[] { ".csv" }, null,
            (canceled, path) =>
            {
                if (canceled)
                {
                    Debug.Log("[Save File] Canceled");
                }
                else
                {
                    Debug.Log("[Save File] You can now save the file to the path: " + path);
                    BlockUI.Instance.BOM2CSV(path);
                }

                Global.OpenOrSaveFile = false;
            });
    }

    public static void CmdDropSound()
    {
        SoundController.Instance.PlayDrop();
    }

    public static void CmdMouseClickSound()
    {
        SoundController.Instance.PlayMouseClick();
    }

    public static void CmdPickUpSound()
    {
        SoundController.Instance.PlayPickUp();
    }
    public static void CmdPlaySound(SoundController.Sound sound)
    {
        SoundController.Instance.PlaySound(sound);
    }

    /// <summary>
    /// Makes every hidden block visible and records the instance ID of exactly those blocks in one
    /// ShowBlockAction, so one undo step covers them all.
    /// </summary>
    public static void CmdShowHideBlocks()
    {
        ShowBlockAction actionShowHide = new ShowBlockAction(); 
        foreach (var block in Creator.Blocks.Values)
        {
            if (!block.Visible)
            {
                block.Visible = true;
                actionShowHide.Blocks.Add(block.InstanceID);
            }
        }

        // When every block was already visible no action is pushed, so the undo history gets no
        // empty step.
        if (actionShowHide.Blocks.Count > 0)
        {
            Creator.ActionQueue.Push(actionShowHide);
        }
    }

    /// <summary>
    /// Level 0 or below disables both effects, level 1 enables MSAA only, level 2 and above enable
    /// MSAA and the side light.
    /// </summary>
    public static void CmdSetQuality(int level)
    {
        // Antialiasing
        if (level > 0)
            Camera.main.allowMSAA = true;
        else
            Camera.main.allowMSAA = false;
        
        // Side fill light
        if (level > 1)
            Creator.SideLight.enabled = true;
        else
            Creator.SideLight.enabled = false;
    }

    /// <summary>
    /// The outline is drawn only for visible blocks: with visible true a hidden block keeps its
    /// edge renderer off. The setting is also kept in Global.ShowOutline.
    /// </summary>
    public static void CmdSetOutlineVisible(bool visible)
    {
        Global.ShowOutline = visible;
        foreach (var block in Creator.Blocks.Values)
        {
            block.EdgeRender.enabled = block.Visible && visible;
        }
    }

    public static void OnHideBlock()
    {
        BlockUI.Instance.ShowBlockBtnOn();
    }

    /// <summary>
    /// Ends any move, forces Normal select mode, enters SelectState only if it is not already
    /// current, then clears the selection and the hover box.
    /// </summary>
    public static void OnEnterShowMode()
    {
        Debug.Log("OnEnterShowMode");
        if (Creator.IsCurrentState<MoveState>())
        {
            Creator.CurrentState<MoveState>().Cancel();
        }

        Creator.GetState<SelectState>().Mode = SelectMode.Normal;
        if (!Creator.IsCurrentState<SelectState>())
            Creator.ChangeState<SelectState>();
        Creator.ClearSelect();
        Creator.HideHoverBounding();
    }

    public static void CmdPickColor()
    {
        if(Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<ColorState>();
    }

    /// <summary>
    /// Inversion acts only while SelectState is current; in any other state it does nothing.
    /// </summary>
    public static void CmdSelectInvert()
    {
        if (Creator.IsCurrentState<SelectState>())
        {
            Creator.CurrentState<SelectState>().SelectInvert();
        }
    }

    /// <summary>
    /// Returns null when nothing is selected, so callers must check before using the template.
    /// </summary>
    public static Template CreateTemplateFromSelection()
    {
        if (Creator.SelectedBlocks.Count == 0)
            return null;
        
        Template template = new Template();
        template.Compose(Creator.SelectedBlocks.Values);
        
        return template;
    }

    /// <summary>
    /// Builds a preview copy of the template under view: old children are destroyed, each block is
    /// created at its stored world pose and its container node moved to layer 31, and the union of
    /// their AABBs is gathered.
    /// </summary>
    public static void CreateFromTemplateToView(GameObject view, Template template)
    {
        // Clear previous model
        for (int i = 0; i < view.transform.childCount; i++)
        {
            GameObject.Destroy(view.transform.GetChild(i).gameObject);
        }
        
        List<BlockInstance> blocks = new List<BlockInstance>();
        Bounds bounds = new Bounds();
        foreach (var block in template.Blocks)
        {
            BlockInstance blockIns = BlockInstanceManager.Create(block.BlockId, block.MaterialId);
            blockIns.transform.position = block.Position;
            blockIns.transform.rotation = block.Rotation;
            blockIns.ShowMode = true;
            blockIns.Load();
            blockIns.transform.Find(BlockContainer.NodeName).gameObject.layer = 31;
            // The first block's AABB seeds the box because a default Bounds sits at the origin
            // with zero size and would pull the origin in: blocks spanning x 10 to 12 would give 0
            // to 12 instead of 10 to 12.
            if (bounds.extents.magnitude == 0)
            {
                bounds = blockIns.AABB;
            }
            else
            {
                bounds.Encapsulate(blockIns.AABB);
            }
            
            blocks.Add(blockIns);
        }

        // The "Preview" parent is placed at the box center before the blocks are parented to it,
        // so, since setting transform.parent keeps world positions, the model's center ends up at
        // the parent's origin.
        GameObject preview = new GameObject();
        preview.name = "Preview";
        preview.transform.position = bounds.center;
        foreach (var block in blocks)
        {
            block.transform.parent = preview.transform;
        }
        Debug.Log(bounds.extents);
        preview.transform.parent = view.transform; 
        // Putting the parent at the view's local origin centers the model on the view, and scaling
        // by 1 / half-diagonal makes the half-diagonal one unit: extents (3, 4, 0) give magnitude
        // 5 and scale 0.2.
        preview.transform.localPosition = Vector3.zero;
        float size = bounds.extents.magnitude;
        preview.transform.localScale = new Vector3(1 / size, 1 / size, 1 / size);
    }

    /// <summary>
    /// Ignored while a move is active, and templates with no blocks are skipped.
    /// </summary>
    public static void CreateFromTemplateToScene(Template template)
    {
        if (Creator.IsCurrentState<MoveState>())
            return;
        
        if (template.Blocks.Count > 0)
            Creator.CreateTemplate(template);
    }

    public static void ShowRotationHandle(Vector3 target, Vector3 direction, float angle)
    {
        if (HingeTool.Instance)
            HingeTool.Instance.CreateHingeController(target, direction, angle);
    }

    /// <summary>
    /// While rotating, returns the angle as adjusted by RotateState.OnRotate; in any other state
    /// the angle passes back unchanged.
    /// </summary>
    public static float OnSetRotation(float angle)
    {
        if (Creator.IsCurrentState<RotateState>())
        {
            return Creator.CurrentState<RotateState>().OnRotate(angle);
        }

        return angle;
    }

    public static void CmdRotate()
    {
        if(Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.ChangeState<RotateState>();
    }

    /// <summary>
    /// Every tip also plays the pop-up sound, so CmdFileSave's confirmation plays its save sound
    /// and then this one.
    /// </summary>
    public static void CmdPopTips(string text)
    {
        BlockUI.Instance.ShowPopTips(text);
        CmdPlaySound(SoundController.Sound.PopUp);
    }

    /// <summary>
    /// Casts a ray from the mouse up to 100 units against layer 29 only. The result is true when
    /// the hit object is tagged Constraint, or when another object is hit while the UI's selected
    /// object is tagged Constraint; with no hit it is false even if that UI object is tagged
    /// Constraint.
    /// </summary>
    public static bool CmdIsOnHingeController()
    {
        bool result = false;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        bool isHit = Physics.Raycast(ray, out hitInfo, 100f, 1<<29);
        if (isHit)
        {
            if (hitInfo.transform.gameObject.tag != "Constraint") //射线穿过灰色建模区
            {
                GameObject currentSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (currentSelected && currentSelected.tag=="Constraint")
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Adds the blocks from the file into the current scene through Creator.Import; the save target
    /// path is left as it is.
    /// </summary>
    public static void ImportBlocks(string path)
    {
        if (Creator.IsCurrentState<MoveState>())
            Creator.CurrentState<MoveState>().Cancel();
        
        Creator.Import(path);
    }
    
    public static void ImportBlocksPopup()
    {
        FileBrowser.OpenFilePanel("导入文件", null, new string[] { ".gor" }, null,
            (canceled, path) =>
            {
                if (canceled)
                {
                    Debug.Log("[Open File] Canceled");
                }
                else
                {
                    Debug.Log("[Open File] Selected file: " + path);
                    ImportBlocks(path);
                }
            });
    }
    public static void OnAfterRotate()
    {
        Debug.Log("OnAfterRotate");
        if (Creator.IsCurrentState<RotateState>())
            Creator.CurrentState<RotateState>().OnAfterRotate();
    }
    
    /// <summary>
    /// Load thumbnail from file, null if not found.
    /// </summary>
    public static byte[] CmdLoadThumbnailFromFile(string path)
    {
        // Open the file
        try
        {
            using (ZipFile z = new ZipFile(path))
            {
                z.Password = Global.PW;
                MemoryStream ms = new MemoryStream();
                // look for a thumbnail
                if (!z.ContainsEntry("preview.png"))
                {
                    return null;
                }
                else
                {
                    z["preview.png"].Extract(ms);
                    ms.Position = 0;
                    return ms.ToArray();
                }
            }
        }
        catch (Exception) {
            return null;
        }
    }

    /// <summary>
    /// With no selection returns a default Bounds at the origin with zero size. The box is seeded
    /// with the first block's position and zero size, so the result contains that point as well as
    /// every selected AABB. The selection is cleared before returning, so callers lose it after
    /// asking for its bounds.
    /// </summary>
    public static Bounds CmdGetSelectionBoundBox()
    {
        if (global::Creator.Instance.SelectedBlocks.Count == 0)
            return new Bounds();
        
        Bounds bounds = new Bounds(global::Creator.Instance.SelectedBlocks.Values.First().transform.position, new Vector3(0f, 0f, 0f));
        foreach (BlockInstance block in global::Creator.Instance.SelectedBlocks.Values)
        {
            bounds.Encapsulate(block.AABB);
        }
        Creator.ClearSelect();
        return bounds;
    }
    
    public static SelectMode CmdGetCurrentMode()
    {
        return global::Creator.Instance.GetState<SelectState>().Mode;
    }

    /// <summary>
    /// Hides every block, then shows only the listed instance IDs; IDs absent from Creator.Blocks
    /// are skipped and duplicates are harmless.
    /// </summary>
    public static void CmdShowBlockSet(List<int> list)
    {
        foreach (var block in Creator.Blocks.Values)
        {
            block.Visible = false;
        }

        foreach (int i in list)
        {
            if (Creator.Blocks.ContainsKey(i)) // a deleted part stays in its step
                Creator.Blocks[i].Visible = true;
        }
    }

    /// <summary>
    /// Replaces the selection with the listed blocks; it indexes Creator.Blocks without a
    /// ContainsKey check, so every ID in the list must exist there.
    /// </summary>
    public static void CmdSetSelection(List<int> list)
    {
        Creator.ClearSelect();
        foreach (int i in list)
        {
            Creator.Select(Creator.Blocks[i]);
        }
    }

    /// <summary>
    /// Returns a new list of the selected instance IDs in the key order of SelectedBlocks, so
    /// changing it does not change the selection.
    /// </summary>
    public static List<int> CmdGetSelection()
    {
        return Creator.SelectedBlocks.Keys.ToList();
    }
    
    /// <summary>
    /// Works like CreateFromTemplateToView but copies existing blocks by instance ID, using each
    /// block's current world pose and material. A null or empty list leaves the view empty after
    /// its children are destroyed, and IDs not found in Blocks are skipped.
    /// </summary>
    public static void CmdCreateBlockSetPreview(GameObject view, List<int> list)
    {
        // Clear previous model
        for (int i = 0; i < view.transform.childCount; i++)
        {
            GameObject.Destroy(view.transform.GetChild(i).gameObject);
        }

        if (list == null || list.Count == 0)
        {
            return;
        }
        
        List<BlockInstance> blocks = new List<BlockInstance>();
        Bounds bounds = new Bounds();
        
        foreach (var blockId in list)
        {
            BlockInstance block;
            global::Creator.Instance.Blocks.TryGetValue(blockId, out block);
            if (block == null) continue;
            
            BlockInstance blockIns = BlockInstanceManager.Create(block.Ref.ID, block.MaterialId);
            blockIns.transform.position = block.transform.position;
            blockIns.transform.rotation = block.transform.rotation;
            blockIns.ShowMode = true;
            blockIns.Load();
            blockIns.transform.Find(BlockContainer.NodeName).gameObject.layer = 31;
            if (bounds.extents.magnitude == 0)
            {
                bounds = blockIns.AABB;
            }
            else
            {
                bounds.Encapsulate(blockIns.AABB);
            }
            
            blocks.Add(blockIns);
        }
        
        GameObject preview = new GameObject();
        preview.name = "Preview";
        preview.transform.position = bounds.center;
        foreach (var block in blocks)
        {
            block.transform.parent = preview.transform;
        }

        preview.transform.parent = view.transform; 
        preview.transform.localPosition = Vector3.zero;
        float size = bounds.extents.magnitude;
        preview.transform.localScale = new Vector3(1 / size, 1 / size, 1 / size);
    }

    /// <summary>
    /// Produces one BlockNode per block, in the enumeration order of Creator.Blocks.
    /// </summary>
    public static List<BlockNode> CmdSaveBlocks()
    {
        List<BlockNode> nodes = new List<BlockNode>();
        foreach (var block in Creator.Blocks.Values)
        {
            nodes.Add(block.Save());
        }

        return nodes;
    }
    
    /// <summary>
    /// Clears the selection and then the scene, and recreates each node under its saved InstanceId,
    /// so ID lists taken before, such as those passed to CmdShowBlockSet or CmdSetSelection, still
    /// match the rebuilt blocks.
    /// </summary>
    public static void CmdLoadBlocks(List<BlockNode> nodes)
    {
        global::Creator.Instance.ClearSelect();
        global::Creator.Instance.Clear();

        foreach (var node in nodes)
        {
            global::Creator.Instance.CreateBlockByNode(node, node.InstanceId);
        }
    }
}
