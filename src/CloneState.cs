/*
 * Runs the clone tool in the Creator state machine: Execute turns clicks, drag boxes and Ctrl+A
 * into a block selection, and CloneSelect swaps that selection for copies. The copies are parented
 * under the shared container, lifted one unit, and handed to MoveState in create and clone mode.
 * The first, firstBlock and mouseDown fields carry one press across the later frames of the same
 * gesture. EnterCopy and ExecuteCopy repeat this flow with other inputs and thresholds.
 */
using System;
using System.Linq;
using ByTheTale.StateMachine;
using UnityEngine;

public class CloneState : State {
	/// <summary>
	/// Screen position of the last press. A release at exactly this pixel counts as a click, and
	/// any other position counts as a drag.
	/// </summary>
	private Vector3 first;
	/// <summary>
	/// Block under the cursor at press time, or null. A drag only draws a selection box when the
	/// press started on empty space.
	/// </summary>
	private BlockInstance firstBlock;
	private Vector3 firstHitPoint;
	private bool mouseDown;

	public override void Enter() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.CloneTool);
		Global.SetCursor(Resources.Load("Cursor/clone") as Texture2D, new Vector2(1, 1));

		if (Creator.SelectedBlocks.Count > 0) {
			this.CloneSelect();
		}
	}

	public override void Exit() {
		base.Exit();
		Global.SetCursor(null, new Vector2(1, 1));
	}

	public override void Initialize() {
		base.Initialize();
	}

	public override void Execute() {
		base.Execute();

		// Presses over UI elements are ignored, so toolbar clicks don't start a selection.
		// Pressing on empty space drops the current selection.
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0)) {
			this.first = Input.mousePosition;
			this.firstBlock = GetMachine<Creator>().HoverBlock;
			this.firstHitPoint = GetMachine<Creator>().HoverPoint;
			if (this.firstBlock == null) {
				this.Creator.ClearSelect();
			}

			this.mouseDown = true;
		}

		if (!Input.GetMouseButton(0)) {
			this.mouseDown = false;
		}

		// A click is a release at the exact press pixel, and one pixel of movement makes it a drag
		// instead. Clicking a block makes it the sole selection and clones it.
		if (Input.GetMouseButtonUp(0) && Input.mousePosition == this.first) {
			this.Creator.ClearSelect();
			if (this.firstBlock != null) {
				this.Creator.Select(this.firstBlock);
				this.CloneSelect();
			}
		}

		//Selection box
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && this.mouseDown && this.Creator.MouseDeltaMove.magnitude > 0 && Input.mousePosition != this.first && this.firstBlock == null) {
			// Runs on every frame of a drag that began on empty space. The selection is rebuilt
			// from the box's current contents rather than added to, so blocks leaving the box are
			// deselected.
			var blocks = this.Creator.SelectionBox.RefreshBox(Input.mousePosition, this.first);

			this.Creator.ClearSelect();

			foreach (var b in blocks.Values) {
				this.Creator.Select(b);
			}
		}

		if (Input.GetMouseButtonUp(0) && this.Creator.SelectionBox.Finish()) {
			if (this.Creator.SelectedBlocks.Count > 0) {
				this.CloneSelect();
			}
		}

		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.A)) {
				var allBlocks = UnityEngine.Object.FindObjectsOfType<BlockInstance>();
				foreach (BlockInstance block in allBlocks) {
					// Only root-level blocks are taken, so blocks already parented under a
					// container are skipped. The rest are added to the existing selection.
					if (block.transform.parent == null) {
						this.Creator.Select(block);
					}
				}

				if (this.Creator.SelectedBlocks.Count > 0) {
					this.CloneSelect();
				}
			}
		}

		//Undo
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.Z)) {
				this.Creator.ActionQueue.Undo(this.Creator);
			}
		}

		//Redo
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.Y)) {
				this.Creator.ActionQueue.Redo(this.Creator);
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			this.Creator.ChangeState<SelectState>();
		}
	}

	private void CloneSelect() {
		// ToList takes a snapshot, so the loop walks the originals while ClearSelect and
		// Select(clone) change SelectedBlocks.
		var blocks = this.Creator.SelectedBlocks.Values.ToList();
		this.Creator.ClearSelect();

		foreach (BlockInstance block in blocks) {
			var clone = this.Creator.CreateBlockInternal(block.Ref.ID, block.MaterialId);
			clone.transform.position = block.transform.position;
			clone.transform.rotation = block.transform.rotation;

			this.Creator.Select(clone);
		}

		var container = this.Creator.Container;
		Helper.Reset(container.transform);
		container.transform.position = Helper.BottomCenter(this.Creator.SelectionBound);

		foreach (var b in this.Creator.SelectedBlocks.Values) {
			b.transform.parent = container.transform;
			b.transform.localScale = Vector3.one;
		}

		// Setting Transform.parent keeps world positions, so raising the container lifts every
		// clone by one unit. A clone sitting at y = 2 ends at y = 3, clear of its original.
		container.transform.position += Vector3.up;

		// First() throws on an empty sequence, so the selection must hold at least one clone here.
		this.Creator.GetState<MoveState>().DraggingBlock = this.Creator.SelectedBlocks.Values.First();
		this.Creator.GetState<MoveState>().CreateMode = true;
		this.Creator.GetState<MoveState>().CloneMode = true;
		this.Creator.ChangeState<MoveState>();
	}

	public Creator Creator {
		get { return GetMachine<Creator>(); }
	}

	/// <summary>
	/// Same setup as Enter but with a different tool button and cursor. Blocks selected on entry
	/// are cloned only when more than three are selected.
	/// </summary>
	public void EnterCopy() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ConnectedSelectionTool);
		Global.SetCursor(Resources.Load("Cursor/connectedselectionmode") as Texture2D, new Vector2(67.07377f, 46.172583f));

		if (Creator.SelectedBlocks.Count > 3) {
			this.CloneSelect();
		}
	}

	public void ExecuteCopy() {
		base.Execute();

		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(7)) {
			this.first = Input.mousePosition;
			this.firstBlock = GetMachine<Creator>().HoverBlock;
			this.firstHitPoint = GetMachine<Creator>().HoverPoint;
			if (this.firstBlock == null) {
				this.Creator.ClearSelect();
			}

			this.mouseDown = true;
		}

		if (!Input.GetMouseButton(2)) {
			this.mouseDown = true;
		}

		if (Input.GetMouseButtonUp(2) && Input.mousePosition == this.first) {
			this.Creator.ClearSelect();
			if (this.firstBlock != null) {
				this.Creator.Select(this.firstBlock);
				this.CloneSelect();
			}
		}

		//Selection box
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && this.mouseDown && this.Creator.MouseDeltaMove.magnitude > 0f && Input.mousePosition != this.first && this.firstBlock == null) {
			var blocks = this.Creator.SelectionBox.RefreshBox(Input.mousePosition, this.first);

			this.Creator.ClearSelect();

			foreach (var b in blocks.Values) {
				this.Creator.Select(b);
			}
		}

		if (Input.GetMouseButtonUp(6) && this.Creator.SelectionBox.Finish()) {
			if (this.Creator.SelectedBlocks.Count > 1) {
				this.CloneSelect();
			}
		}

		if (Input.GetKey(KeyCode.Tab) || Input.GetKey(KeyCode.CapsLock)) {
			if (Input.GetKeyDown(KeyCode.LeftControl)) {
				var allBlocks = UnityEngine.Object.FindObjectsOfType<BlockInstance>();
				foreach (BlockInstance block in allBlocks) {
					if (block.transform.parent == null) {
						this.Creator.Select(block);
					}
				}

				this.CloneSelect();
			}
		}

		//Undo
		if (Input.GetKey(KeyCode.BackSlash) || Input.GetKey(KeyCode.CapsLock)) {
			if (Input.GetKeyDown(KeyCode.H)) {
				this.Creator.ActionQueue.Undo(this.Creator);
			}
		}

		//Redo
		if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.P)) {
			if (Input.GetKeyDown(KeyCode.LeftBracket)) {
				this.Creator.ActionQueue.Redo(this.Creator);
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			this.Creator.ChangeState<SelectState>();
		}
	}
}
