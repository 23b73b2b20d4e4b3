/*
 * Selection state of the Creator machine. A press outside the UI records the cursor position, the
 * hovered block and the hit point. A release at the same position is a click that selects
 * according to Mode. Moving with the button held either hands the dragged selection to MoveState
 * or grows a selection box. Ctrl shortcuts select all, invert, copy into a private Template,
 * paste, undo, redo and save, and Delete removes the selection through an undoable action.
 */
using ByTheTale.StateMachine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectState : State {
	public SelectMode Mode;
	public override void Initialize ()
	{
		base.Initialize ();
	}
	/// <summary>
	/// The cursor is reset even in guide mode, but guide mode skips lighting the tool button for
	/// the current Mode.
	/// </summary>
	public override void Enter ()
	{
		base.Enter ();
		Debug.Log (Mode);
		Global.SetCursor (null, new Vector2(1,1));

		if (Global.GuideMode) {
			return;
		}

		if (Mode == SelectMode.Normal) {
			BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.SingleSelectionTool, true);
		}

		if (Mode == SelectMode.Color) {
			BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ColorSelectionTool, true);
		}
		if (Mode == SelectMode.Shape) {
			BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ShapeSelectionTool, true);
		}
		if (Mode == SelectMode.ColorAndShape) {
			BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ColorAndShapeSelectionTool, true);
		}
		if (Mode == SelectMode.Connectivity) {
			BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ConnectedSelectionTool, true);
		}
	}

	/// <summary>
	/// Screen position at the press. A release at exactly this position counts as a click; anything
	/// else counts as a drag.
	/// </summary>
	private Vector3 MouseDown;
	/// <summary>
	/// Block under the cursor at the press. Its hit point becomes the Container origin if a drag
	/// moves the selection.
	/// </summary>
	private BlockInstance DraggingBlock;
	private Vector3 DraggingHit;
	private bool MultiMod;
	private bool Dragging;
	public override void Execute ()
	{
		base.Execute ();
		MultiMod = Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl);
		if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown (0)) {
			MouseDown = Input.mousePosition;
			DraggingBlock = GetMachine<Creator> ().HoverBlock;
			DraggingHit = GetMachine<Creator> ().HoverPoint;
			if (DraggingBlock == null && !MultiMod && !Global.TouchMode) {
				Creator.ClearSelect ();
			}
			Dragging = true;
		}
		if (!Input.GetMouseButton (0)) {
			Dragging = false;
		}
		// Click: without Ctrl the selection is cleared first. Then Normal mode takes the clicked
		// block, and the other modes take every block that matches it.
		if (Input.GetMouseButtonUp (0) && Input.mousePosition == MouseDown) {
			if (!MultiMod) {
				Creator.ClearSelect ();
			}
			if (DraggingBlock != null) {
				if (Mode == SelectMode.Normal) {
					if (MultiMod) {
						Creator.SwitchSelect (DraggingBlock);
					}
					else {
						Creator.Select (DraggingBlock);
					}
				}
				else {
					// Color, Shape and ColorAndShape scan all blocks, comparing MaterialId and
					// Ref.ID with the clicked block. Connectivity follows connections instead.
					list.Clear();
					if (Mode == SelectMode.Connectivity) {
						list = SelectConnectBlock(DraggingBlock);
					}
					else {
						foreach(BlockInstance i in Creator.Instance.Blocks.Values) {
							if (Mode == SelectMode.Color) {
								if (i.MaterialId == DraggingBlock.MaterialId) {
									list.Add(i);
								}
							}
							else if (Mode == SelectMode.Shape) {
								if (i.Ref.ID == DraggingBlock.Ref.ID) {
									list.Add(i);
								}
							}
							else if (Mode == SelectMode.ColorAndShape) {
								if (i.MaterialId == DraggingBlock.MaterialId && i.Ref.ID == DraggingBlock.Ref.ID) {
									list.Add(i);
								}
							}
						}
					}
					foreach (BlockInstance i in list) {
						if (MultiMod) {
							Creator.SwitchSelect (i);
						} else {
							Creator.Select (i);
						}
					}
					list.Clear();
				}
			}
		}
		// Drag: this runs only while the button is still held after a press outside the UI, and
		// the mouse has left the press point.
		if (!EventSystem.current.IsPointerOverGameObject () && Dragging && Creator.MouseDeltaMove.magnitude > 0 && Input.mousePosition != MouseDown ) {
			if (DraggingBlock != null) {
				// Dragging an unselected block replaces the selection with that block. Dragging a
				// selected one keeps the whole selection.
				if (GetMachine<Creator> ().SelectedBlocks.Count == 0) {
					Creator.Select (DraggingBlock);
				}
				else if (!GetMachine<Creator>().SelectedBlocks.ContainsValue(DraggingBlock)) {
					Creator.ClearSelect ();
					Creator.Select (DraggingBlock);
				}

				// This runs only if the machine has a MoveState. The selected blocks are parented
				// to the reset Container at the press hit point, so MoveState carries them as one
				// group.
				if (GetMachine<Creator> ().ContainsState<MoveState> ()) {
					if (GetMachine<Creator> ().SelectedBlocks.ContainsValue (DraggingBlock)) {
						GameObject go = GetMachine<Creator> ().Container;
						Helper.Reset (go.transform);
						go.transform.position = DraggingHit;
						foreach (BlockInstance i in GetMachine<Creator>().SelectedBlocks.Values) {
							i.transform.parent = go.transform;
							i.transform.localScale = new Vector3 (1, 1, 1);
						}
						GetMachine<Creator> ().GetState<MoveState> ().DraggingBlock = DraggingBlock;
						GetMachine<Creator> ().ChangeState<MoveState> ();
					}
				}
			} else {
				// Box from empty space. With Ctrl, the selection from before the box is restored
				// and the box contents are toggled, so boxing already selected blocks deselects
				// them.
				Dictionary<int,BlockInstance> newDict = Creator.SelectionBox.RefreshBox (Input.mousePosition, MouseDown);
				Creator.ClearSelect ();
				if (MultiMod) {
					foreach (BlockInstance i in Creator.SelectionBox.OldSelectedBlocks) {
						Creator.Select (i);
					}
					foreach (BlockInstance i in newDict.Values) {
						Creator.SwitchSelect (i);
					}
				} else {
					foreach (BlockInstance i in newDict.Values) {
						Creator.Select (i);
					}
				}
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			Creator.SelectionBox.Finish ();
		}


		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.A)) {
				// Only blocks without a parent transform are selected.
				var allBlock = GameObject.FindObjectsOfType<BlockInstance> ();
				foreach(BlockInstance i in allBlock) {
					if (i.transform.parent==null) {
						Creator.Select (i);
					}
				}
			}
		}

		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.I)) {
				Command.CmdSelectInvert ();
			}
		}
			
		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.C)) {
				ClipBoard.Compose (GetMachine<Creator> ().SelectedBlocks.Values);
			}
		}

		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.V)) {
				DoPaste ();
			}
		}

		if (Input.GetKeyDown (KeyCode.Delete)) {
			DeleteSelectBlock ();
		}

		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.Z)) {
				Creator.ActionQueue.Undo(Creator);
			}
		}

		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.Y)) {
				Creator.ActionQueue.Redo(Creator);
			}
		}

		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.S)) {
				Command.CmdSaveFile ();
				Debug.Log ("save");
			}
		}
		// This shortcut needs the left Ctrl and fires when the slash key is released.
		if (Input.GetKey (KeyCode.LeftControl) &&Input.GetKeyUp (KeyCode.Slash)) {
			Creator.ChangeState<SimulateState>();
		}
	}
	private void DeleteSelectBlock()
	{
		// The action is built and pushed while the blocks still exist. The selection is cleared
		// afterwards because it refers to the deleted blocks.
		DeleteBlockAction action = new DeleteBlockAction (Creator.SelectedBlocks.Values);
		Creator.ActionQueue.Push (action);
		foreach (BlockInstance b in Creator.SelectedBlocks.Values) {
			Creator.DeleteBlockInternal (b);
		}
		GetMachine<Creator> ().SelectedBlocks.Clear ();
		Creator.HideHoverBounding ();
	}

	private void DoPaste()
	{
		if (ClipBoard.Blocks.Count > 0) {
			Creator.CreateTemplate (ClipBoard);
		}
	}

	public void SelectInvert()
	{
		foreach (BlockInstance b in Creator.Blocks.Values) {
			Creator.SwitchSelect (b);
		}
	}

	public Creator Creator {
		get {
			return GetMachine<Creator> ();
		}
	}
	private Template ClipBoard = new Template();
	private List<BlockInstance> list = new List<BlockInstance>();
	public void CreateBlock(BlockInstance instance)
	{
		Creator.ClearSelect ();
		Creator.Select (instance);
		GameObject go = GetMachine<Creator> ().Container;
		Helper.Reset (go.transform);
		// The selection now holds only the new block, so the Container origin goes to that block's
		// bottom centre before MoveState takes over in create mode.
		go.transform.position = Helper.BottomCenter (Creator.SelectionBound);

		instance.transform.parent = go.transform;
		instance.transform.localScale = new Vector3 (1, 1, 1);
		Creator.GetState<MoveState> ().DraggingBlock = instance;
		Creator.GetState<MoveState> ().CreateMode = true;
		Creator.ChangeState<MoveState> ();
	}

	/// <summary>
	/// Breadth-first flood from src. Each round asks the unvisited frontier blocks for their
	/// connections, and the next frontier is whatever is still unvisited. It stops when a round
	/// finds nothing new and returns src with every block reached.
	/// </summary>
	private List<BlockInstance> SelectConnectBlock(BlockInstance src) {
		HashSet<BlockInstance> set = new HashSet<BlockInstance> ();
		List<BlockInstance> cur = new List<BlockInstance> ();
		List<BlockInstance> tmp = new List<BlockInstance> ();

		cur.Add (src);
		while (cur.Count > 0) {
			foreach(BlockInstance i in cur) {
				if (!set.Contains(i)) {
					i.GetConnectBlock (tmp);
					set.Add (i);
				}
			}
			cur.Clear ();
			foreach (BlockInstance t in tmp) {
				if (!set.Contains(t)) {
					cur.Add (t);
				}
			}
			tmp.Clear ();
		}
		return set.ToList ();

	}
}
