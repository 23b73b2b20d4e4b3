/*
 * Hinge tool. A click on a block builds a BlockGraph from it and keeps that block's edges that are
 * rotatable and not part of a loop. It then selects the blocks one edge turns and shows a rotation
 * handle for that edge. OnRotate applies an absolute angle for that edge unless it causes a
 * collision. OnAfterRotate pushes the moves made since the last call as one undo entry.
 */
using ByTheTale.StateMachine;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class RotateState : State {
	public Creator Creator {
		get {
			return GetMachine<Creator> ();
		}
	}
	/// <summary>
	/// Pivot for each OnRotate step: the rotating blocks are parented to it, so one turn about its
	/// local Y turns them all around the edge.
	/// </summary>
	private GameObject RotateHandle = new GameObject("RotateHandle");

	public override void Enter ()
	{
		base.Enter ();
		BlockUI.Instance.ToolBtnIsOn(UIHotKey.HotKeyID.HingeTool, true);
		HoverBlock = null;
		HoverIndex = 0;
		RotateList.Clear ();
		Creator.ClearSelect ();
	}

	public override void Exit ()
	{
		base.Exit ();
		Global.SetCursor (null, new Vector2(1,1));
		HoverBlock = null;
		HoverIndex = 0;
		RotateList.Clear ();
		Creator.ClearSelect ();
		HingeTool.Instance.DestoryHingeController();
	}
	/// <summary>
	/// Fails on the first block that collides or whose rotating studs collide, and returns true
	/// when all pass or RotateBlocks is empty.
	/// </summary>
	public bool CheckCollision()
	{
		foreach (BlockInstance i in RotateBlocks) {
			if (!i.CheckCollision()) {
				return false;
			}
			if (!i.CheckRotatingStudCollision()) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// MoveAction exists only if OnRotate ran since the last call, so each drag becomes one undo
	/// entry. Clearing it lets the next drag start a fresh one.
	/// </summary>
	public void OnAfterRotate()
	{
		if (MoveAction != null) {
			MoveAction.FinishMove (RotateBlocks);
			Creator.ActionQueue.Push (MoveAction);
			MoveAction = null;
		}
	}
	public float OnRotate(float angle)
	{
		if (HoverBlock == null) {
			return angle;
		}
		if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) {
			angle = Helper.AlignRound (angle,15);
		}
		// Tells the next click to rebuild the graph, because the geometry changed, rather than
		// cycle edges.
		AngleChanged = true;
		if (MoveAction == null) {
			MoveAction = new MoveBlockAction (RotateBlocks);
			MoveAction.RotateMode = true;
		}
		BlockGraphEdge edge = RotateList [HoverIndex % RotateList.Count];
		float currentAngle = GetAngle (edge);

		RotateHandle.transform.position = edge.Position;
		RotateHandle.transform.up = edge.Axis;

		foreach (BlockInstance i in RotateBlocks) {
			i.transform.parent = RotateHandle.transform;
			i.SetState (true);
		}

		Quaternion current = RotateHandle.transform.rotation;

		// The angle is absolute, so only the difference is applied. With a current angle of 30 and
		// a requested 45, the handle turns 15 degrees about the edge axis.
		RotateHandle.transform.Rotate (new Vector3(0, angle - currentAngle, 0), Space.Self);

		bool ok = CheckCollision ();
		if (!ok) {
			RotateHandle.transform.rotation = current;
		}

		foreach (BlockInstance i in RotateBlocks) {
			i.transform.parent = null;
			i.SetState (false);
		}
		// On collision the rotation was restored, so the unchanged current angle is returned in
		// place of the requested one.
		if (ok) {
			return angle;
		}
		else {
			return currentAngle;
		}
	}

	/// <summary>
	/// Vector3.Angle gives 0 to 180, so the cross product's sign along the axis picks the side. An
	/// unsigned 90 on the negative side becomes 270.
	/// </summary>
	private static float GetAngle(BlockGraphEdge edge)
	{
		float angle = Vector3.Angle (edge.LocalNode.transform.forward, edge.RemoteNode.transform.forward);

		if (Vector3.Dot (edge.Axis, Vector3.Cross(edge.RemoteNode.transform.forward, edge.LocalNode.transform.forward)) < 0) {
			angle = 360 - angle;		
		}
		return angle;
	}


	private BlockInstance HoverBlock;
	private int HoverIndex = 0;
	private BlockGraph Graph = new BlockGraph ();
	private List<BlockGraphEdge> RotateList = new List<BlockGraphEdge> ();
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
				if (HingeTool.Instance) {
					HingeTool.Instance.DestoryHingeController ();
				}

				Creator.ActionQueue.Undo (Creator);
			}
		}

		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
		{
			if (Input.GetKeyDown (KeyCode.Y)) {
				if (HingeTool.Instance) {
					HingeTool.Instance.DestoryHingeController ();
				}

				Creator.ActionQueue.Redo (Creator);
			}
		}

		if (!EventSystem.current.IsPointerOverGameObject () && Input.GetMouseButtonDown (0))
		{
			if (Command.CmdIsOnHingeController ()) {
				return;
			}
			if (Creator.HoverBlock != null) {

				// Clicking the same block again with no rotation in between advances HoverIndex
				// through its edges. With 3 edges, successive clicks use edges 0, 1, 2, then 0
				// again.
				if (AngleChanged || Creator.HoverBlock != HoverBlock) {
					HoverBlock = Creator.HoverBlock;
					Graph.BuildFromBlock (Creator.HoverBlock);
					RotateList.Clear ();
					HoverIndex = 0;
					foreach (BlockGraphEdge i in Graph.Nodes [Creator.HoverBlock].Edges) {
						if (i.Rotatable && !Graph.HaveLoop (i)) {
							RotateList.Add (i);
						}
					}
					AngleChanged = false;
				} else {
					HoverIndex++;
				}

				if (RotateList.Count > 0) {
					Creator.ClearSelect ();
					BlockGraphEdge edge = RotateList [HoverIndex % RotateList.Count];
					RotateBlocks.Clear ();
					// RotateBlocks receives the blocks this edge turns. They become the selection
					// and the set that OnRotate moves and checks.
					Graph.GetRotateBlock (edge,RotateBlocks);
					Command.ShowRotationHandle (edge.Position,edge.Axis,GetAngle(edge));
					foreach (BlockInstance i in RotateBlocks) {
						Creator.Select (i);
					}
				} else {
					// 没有可转动的连接：上一块的手柄不再有效
					HingeTool.Instance.DestoryHingeController ();
				}
			}
		}
	}
	private bool AngleChanged = false;
	private List<BlockInstance> RotateBlocks = new List<BlockInstance>();

	private MoveBlockAction MoveAction;
}
