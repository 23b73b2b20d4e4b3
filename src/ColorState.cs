/*
 * Runs the colour picker tool: releasing the left button over a block makes that block's material
 * the current paint colour and updates the paint tool's button to match. Escape or Ctrl+Z returns
 * to SelectState.
 */
using ByTheTale.StateMachine;
using UnityEngine;

public class ColorState : State {
	public ColorState() {
	}

	public Creator Creator {
		get { return GetMachine<Creator>(); }
	}

	public override void Enter() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ColorPickerTool);
		Global.SetCursor(Resources.Load("Cursor/color") as Texture2D, new Vector2(2, 28));
	}

	public override void Exit() {
		base.Exit();
		Global.SetCursor(null, new Vector2(1, 1));
	}

	public override void Execute() {
		base.Execute();

		if (Input.GetKeyDown(KeyCode.Escape) || ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetKeyDown(KeyCode.Z))) {
			GetMachine<Creator>().ChangeState<SelectState>();
		}

		// The pick happens on release, so it reads whatever block is hovered at that moment, not
		// at press time.
		if (Input.GetMouseButtonUp(0) && this.Creator.HoverBlock != null) {
			PaintTool.Instance.SetBtnColor(this.Creator.HoverBlock.MaterialId);
			Global.CurrentPaintColor = this.Creator.HoverBlock.MaterialId;
		}
	}

	/// <summary>
	/// Same as Enter with a different cursor. ExecuteCopy picks on right-button release and leaves
	/// on G, or on Z while F1 or Keypad 3 is held.
	/// </summary>
	public void EnterCopy() {
		base.Enter();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.ColorPickerTool);
		Global.SetCursor(Resources.Load("Cursor/defaultColor") as Texture2D, new Vector2(59.61217f, 18.629362f));
	}

	public void ExecuteCopy() {
		base.Execute();

		if (Input.GetKeyDown(KeyCode.G) || ((Input.GetKey(KeyCode.F1) || Input.GetKey(KeyCode.Keypad3)) && Input.GetKeyDown(KeyCode.Z))) {
			GetMachine<Creator>().ChangeState<SelectState>();
		}

		if (Input.GetMouseButtonUp(1) && this.Creator.HoverBlock != null) {
			PaintTool.Instance.SetBtnColor(this.Creator.HoverBlock.MaterialId);
			Global.CurrentPaintColor = this.Creator.HoverBlock.MaterialId;
		}
	}
}
