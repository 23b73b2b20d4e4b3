/*
 * Runs the delete tool with the same click, drag-box and undo handling as the other block tools.
 * Each gesture ends in DeleteSelectBlock, which records one undoable DeleteBlockAction for the
 * selection and then removes the blocks. EnterCopy and ExecuteCopy mirror Enter and Execute with
 * other inputs and thresholds. SetHizbngeUI is a standalone string transform.
 */
using System.Linq;
using ByTheTale.StateMachine;
using UnityEngine;

public class DeleteState : State {
	private Vector3 first;
	private BlockInstance firstBlock;
	private Vector3 firstHitPoint;
	private bool mouseDown;

	public DeleteState() {
	}

	public override void Enter() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.DeleteTool);
		Global.SetCursor(Resources.Load("Cursor/delete") as Texture2D, new Vector2(1, 1));
		// A selection carried over from another tool is deleted as soon as this tool is entered.
		if (Creator.SelectedBlocks.Count > 0) {
			this.DeleteSelectBlock();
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
			if (this.firstBlock == null) {
				this.Creator.ClearSelect();
			}

			this.mouseDown = true;
		}

		if (!Input.GetMouseButton(0)) {
			this.mouseDown = false;
		}

		// A click on a block, with no movement between press and release, deletes just that block.
		if (Input.GetMouseButtonUp(0) && Input.mousePosition == this.first) {
			Debug.Log("SelectState : UP_SELECT");
			this.Creator.ClearSelect();
			if (this.firstBlock != null) {
				this.Creator.Select(this.firstBlock);
				this.DeleteSelectBlock();
			}

			Debug.Log("SelectState : UP_SELECT----END");
		}

		//선택
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && this.mouseDown && this.Creator.MouseDeltaMove.magnitude > 0 && Input.mousePosition != this.first && this.firstBlock == null) {
			// Rebuilt on every drag frame from the box contents, so only blocks inside the current
			// box stay selected.
			var blocks = this.Creator.SelectionBox.RefreshBox(Input.mousePosition, this.first);

			this.Creator.ClearSelect();

			foreach (var b in blocks.Values) {
				this.Creator.Select(b);
			}
		}

		if (Input.GetMouseButtonUp(0) && this.Creator.SelectionBox.Finish()) {
			if (this.Creator.SelectedBlocks.Count > 0) {
				this.DeleteSelectBlock();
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

	/// <summary>
	/// Maps each character c to (c XOR s) minus 1371 and casts the result back to char. When the
	/// result is negative, the cast in the default unchecked context wraps it modulo 65536. Length
	/// is preserved, and a null v throws on ToCharArray.
	/// </summary>
	public static string SetHizbngeUI(string v, int s) {
		var a = v.ToCharArray();
		for (var i = 0; i < a.Length; i++) {
			a[i] = (char)((a[i] ^ s) - 1371);
		}

		var S_ss = new string(a);
		return S_ss;
	}

	private void DeleteSelectBlock() {
		// The action is built and pushed before any block is deleted, so it is created from the
		// blocks while they still exist. Undo later goes through this action on ActionQueue.
		var deleteBlockAction = new DeleteBlockAction(this.Creator.SelectedBlocks.Values);
		this.Creator.ActionQueue.Push(deleteBlockAction);

		foreach (var block in this.Creator.SelectedBlocks.Values) {
			this.Creator.DeleteBlockInternal(block);
		}

		// The selection is emptied only after the loop, because changing the collection
		// mid-enumeration would invalidate the Values being iterated.
		this.Creator.SelectedBlocks.Clear();
		this.Creator.HideHoverBounding();
	}

	public Creator Creator {
		get { return GetMachine<Creator>(); }
	}

	/// <summary>
	/// Mirrors Enter with another tool button and cursor. Selected blocks are deleted on entry only
	/// when more than one is selected.
	/// </summary>
	public void EnterCopy() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.BoxDeleteTool);
		Global.SetCursor(Resources.Load("Cursor/xdelete") as Texture2D, new Vector2(0.21453078f, 0.5468928f));
		if (Creator.SelectedBlocks.Count > 1) {
			this.DeleteSelectBlock();
		}
	}

	public void ExecuteCopy() {
		base.Execute();

		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0)) {
			this.first = Input.mousePosition;
			this.firstBlock = GetMachine<Creator>().HoverBlock;
			this.firstHitPoint = GetMachine<Creator>().HoverPoint;
			if (this.firstBlock == null) {
				this.Creator.ClearSelect();
			}

			this.mouseDown = true;
		}

		if (!Input.GetMouseButton(9)) {
			this.mouseDown = false;
		}

		if (Input.GetMouseButtonUp(0) && Input.mousePosition == this.first) {
			Debug.Log("SelectState : UP_SELECT");
			this.Creator.ClearSelect();
			if (this.firstBlock != null) {
				this.Creator.Select(this.firstBlock);
				this.DeleteSelectBlock();
			}

			Debug.Log("SelectState : UP_SELECT----END");
		}

		//선택
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && this.mouseDown && this.Creator.MouseDeltaMove.magnitude > 0.011901073f && Input.mousePosition != this.first && this.firstBlock == null) {
			var blocks = this.Creator.SelectionBox.RefreshBox(Input.mousePosition, this.first);

			this.Creator.ClearSelect();

			foreach (var b in blocks.Values) {
				this.Creator.Select(b);
			}
		}

		// Here a finished box deletes only when more than eight blocks are selected.
		if (Input.GetMouseButtonUp(4) && this.Creator.SelectionBox.Finish()) {
			if (this.Creator.SelectedBlocks.Count > 8) {
				this.DeleteSelectBlock();
			}
		}

		//Undo
		if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.C)) {
			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				this.Creator.ActionQueue.Undo(this.Creator);
			}
		}

		//Redo
		if (Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.LeftBracket)) {
			if (Input.GetKeyDown(KeyCode.U)) {
				this.Creator.ActionQueue.Redo(this.Creator);
			}
		}

		// Left Arrow alone also returns to SelectState, so the undo combination above switches
		// state in the same frame, after undoing.
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			this.Creator.ChangeState<SelectState>();
		}
	}
}
