/*
 * Paint tool for the Creator machine. Entering lights the paint tool button and sets a pencil
 * cursor, and leaving resets the cursor. Each frame, Escape returns to SelectState and Ctrl+Z or
 * Ctrl+Y undo or redo. A left click outside the UI on a hovered block recolors it with the global
 * paint color.
 */
using ByTheTale.StateMachine;
using UnityEngine;
using UnityEngine.EventSystems;

public class PaintState : State {
	public Creator Creator {
		get {
			return GetMachine<Creator> ();
		}
	}

	public override void Enter ()
	{
		base.Enter ();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.PaintTool, true);
		Global.SetCursor (Resources.Load("UIsprites/X11Cursors/pencil") as Texture2D, new Vector2 (2, 26));
	}

	public override void Exit ()
	{
		base.Exit ();
		Global.SetCursor (null, new Vector2(1,1));
	}
	public override void Execute ()
	{
		base.Execute ();


		if (Input.GetKeyDown (KeyCode.Escape))
		{
			GetMachine<Creator> ().ChangeState<SelectState> ();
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
		if (!EventSystem.current.IsPointerOverGameObject () && Input.GetMouseButtonDown (0)) {
			if (Creator.HoverBlock != null) {
				// The paint action is built before SetMaterial runs, while the block still holds
				// its previous material.
				Creator.ActionQueue.Push (new PaintBlockAction (Creator.HoverBlock, Global.CurrentPaintColor));
				Creator.HoverBlock.SetMaterial (Global.CurrentPaintColor);
			}
		}
	}
}
