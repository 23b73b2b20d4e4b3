/*
 * Runs the hide tool. The same click, drag-box and Ctrl+A selection used by the clone and delete
 * tools feeds HideSelect. HideSelect makes each selected block invisible, records a
 * HideBlockAction for undo, raises Command.OnHideBlock and clears the selection. EnterCopy and
 * ExecuteCopy repeat the flow with other buttons, keys and thresholds.
 */
using System.Linq;
using ByTheTale.StateMachine;
using UnityEngine;

public class HideState : State {
	private Vector3 first;
	private BlockInstance firstBlock;
	private Vector3 firstHitPoint;
	/// <summary>
	/// True from a press outside the UI until the button is released; it gates the drag-box update.
	/// </summary>
	private bool mouseDown;

	public HideState() {
	}

	public override void Enter() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.HideTool);
		Global.SetCursor(Resources.Load("Cursor/eyeslash") as Texture2D, new Vector2(1, 1));

		if (Creator.SelectedBlocks.Count > 0) {
			this.HideSelect();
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

		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0)) {
			this.first = Input.mousePosition;
			this.firstBlock = GetMachine<Creator>().HoverBlock;
			this.firstHitPoint = GetMachine<Creator>().HoverPoint;
			// Pressing empty space starts a new selection. Pressing a block keeps the selection
			// until the release decides between a click and a drag.
			if (this.firstBlock == null) {
				this.Creator.ClearSelect();
			}

			this.mouseDown = true;
		}

		if (!Input.GetMouseButton(0)) {
			this.mouseDown = false;
		}


		if (Input.GetMouseButtonUp(0) && Input.mousePosition == this.first) {
			this.Creator.ClearSelect();
			if (this.firstBlock != null) {
				this.Creator.Select(this.firstBlock);
				this.HideSelect();
			}
		}

		//선택
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && this.mouseDown && this.Creator.MouseDeltaMove.magnitude > 0 && Input.mousePosition != this.first && this.firstBlock == null) {
			// Only drags that started off any block draw a box, and the selection is replaced with
			// the box contents on each frame.
			var blocks = this.Creator.SelectionBox.RefreshBox(Input.mousePosition, this.first);

			this.Creator.ClearSelect();

			foreach (var b in blocks.Values) {
				this.Creator.Select(b);
			}
		}

		if (Input.GetMouseButtonUp(0) && this.Creator.SelectionBox.Finish()) {
			if (this.Creator.SelectedBlocks.Count > 0) {
				this.HideSelect();
			}
		}

		//전체 선택
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.A)) {
				var allBlocks = UnityEngine.Object.FindObjectsOfType<BlockInstance>();
				foreach (BlockInstance block in allBlocks) {
					// Select-all takes root-level blocks only and adds them to the current
					// selection before hiding them all.
					if (block.transform.parent == null) {
						this.Creator.Select(block);
					}
				}

				this.HideSelect();
			}
		}

		//Undo
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.Z)) {
				this.Creator.ActionQueue.Undo(this.Creator);
			}
		}

		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.Y)) {
				this.Creator.ActionQueue.Redo(this.Creator);
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			this.Creator.ChangeState<SelectState>();
		}
	}

	private void HideSelect() {
		// Visibility changes before the action is built, and the selection is cleared only
		// afterwards. As a result, HideBlockAction and Command.OnHideBlock both run while the
		// hidden blocks are still selected.
		foreach (var block in this.Creator.SelectedBlocks.Values) {
			block.Visible = false;
		}

		var hideBlockAction = new HideBlockAction(this.Creator.SelectedBlocks.Values);
		this.Creator.ActionQueue.Push(hideBlockAction);
		Command.OnHideBlock();

		// Clearing here means the next gesture starts from an empty selection.
		this.Creator.ClearSelect();
	}

	public Creator Creator {
		get { return GetMachine<Creator>(); }
	}

	/// <summary>
	/// Mirrors Enter with another tool button and cursor. Blocks selected on entry are hidden only
	/// when more than six are selected.
	/// </summary>
	public void EnterCopy() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.InactiveModeTool);
		Global.SetCursor(Resources.Load("Cursor/eye") as Texture2D, new Vector2(0.067799155f, 0.14357589f));

		if (Creator.SelectedBlocks.Count > 6) {
			this.HideSelect();
		}
	}

	public void ExecuteCopy() {
		base.Execute();

		// The press is read from mouse button 5, and the click test uses button 5's release. The
		// held check and the box finish use button 8.
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(5)) {
			this.first = Input.mousePosition;
			this.firstBlock = GetMachine<Creator>().HoverBlock;
			this.firstHitPoint = GetMachine<Creator>().HoverPoint;
			if (this.firstBlock == null) {
				this.Creator.ClearSelect();
			}

			this.mouseDown = true;
		}

		if (!Input.GetMouseButton(8)) {
			this.mouseDown = false;
		}


		if (Input.GetMouseButtonUp(5) && Input.mousePosition == this.first) {
			this.Creator.ClearSelect();
			if (this.firstBlock != null) {
				this.Creator.Select(this.firstBlock);
				this.HideSelect();
			}
		}

		//선택
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && this.mouseDown && this.Creator.MouseDeltaMove.magnitude > 0.56129634f && Input.mousePosition != this.first && this.firstBlock == null) {
			var blocks = this.Creator.SelectionBox.RefreshBox(Input.mousePosition, this.first);

			this.Creator.ClearSelect();

			foreach (var b in blocks.Values) {
				this.Creator.Select(b);
			}
		}

		// A finished box hides its blocks only when more than eight are selected.
		if (Input.GetMouseButtonUp(8) && this.Creator.SelectionBox.Finish()) {
			if (this.Creator.SelectedBlocks.Count > 8) {
				this.HideSelect();
			}
		}

		//전체 선택
		if (Input.GetKey(KeyCode.X) || Input.GetKey(KeyCode.X)) {
			if (Input.GetKeyDown(KeyCode.Alpha9)) {
				var allBlocks = UnityEngine.Object.FindObjectsOfType<BlockInstance>();
				foreach (BlockInstance block in allBlocks) {
					if (block.transform.parent == null) {
						this.Creator.Select(block);
					}
				}

				this.HideSelect();
			}
		}

		//Undo
		if (Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.L)) {
			if (Input.GetKeyDown(KeyCode.F9)) {
				this.Creator.ActionQueue.Undo(this.Creator);
			}
		}

		if (Input.GetKey(KeyCode.RightCommand) || Input.GetKey(KeyCode.LeftBracket)) {
			if (Input.GetKeyDown(KeyCode.P)) {
				this.Creator.ActionQueue.Redo(this.Creator);
			}
		}

		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			this.Creator.ChangeState<SelectState>();
		}
	}
}
