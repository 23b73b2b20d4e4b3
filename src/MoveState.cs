/*
 * Drives the drag-and-drop state of a block editor: while it is active, the selected blocks move
 * with a shared container object that follows the mouse or touch. Enter prepares the selection
 * bounds, the hidden-block list and the open connection points. Execute reads input each frame and
 * calls PlaceSelectBlocks, which either rests the container on the ground plane or runs
 * SearchAllPose. That search casts each open connection along the mouse ray, snaps a helper Handle
 * onto every matching target and scores the resulting container transforms as cached Poses, then
 * applies the best one. Exit restores colliders and connections and records an undo action unless
 * Cancel ran first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using ByTheTale.StateMachine;

public class MoveState : State
{
    /// <summary>
    /// Base rotation that every placement attempt resets the container to. It is captured in Enter
    /// and replaced after each arrow-key rotation.
    /// </summary>
    private Quaternion mOriginalUP;

    /// <summary>
    /// Read by AlignGridRound for grid snapping, so it must be set before any ground placement
    /// runs.
    /// </summary>
    public BlockInstance DraggingBlock;

    /// <summary>
    /// When true, the selection is new: Cancel deletes it, and Exit records a create action instead
    /// of a move action.
    /// </summary>
    public bool CreateMode;

    /// <summary>
    /// When true, leaving the state returns to CloneState and clears the selection.
    /// </summary>
    public bool CloneMode;

    /// <summary>
    /// Scratch object carrying one component of each connectivity type, so any socket can be copied
    /// onto it and snapped to a target.
    /// </summary>
    private GameObject Handle;
    /// <summary>
    /// Follows Handle as a child so that moving Handle also moves the container's would-be
    /// transform.
    /// </summary>
    private GameObject Picker;

    /// <summary>
    /// Built in Enter before anything moves, so it can hold the starting transforms; it is finished
    /// and pushed in Exit.
    /// </summary>
    private MoveBlockAction mMoveBlockAction;

    private Vector3 mOriginalPosition;
    private Quaternion mOriginalRotation;

    /// <summary>
    /// Combined bounds of all unselected blocks, merged with the container bounds to size the grid
    /// and the camera focus.
    /// </summary>
    private Bounds mOtherBounds;

    /// <summary>
    /// Set by Cancel so that Exit skips recording an undo action.
    /// </summary>
    private bool mCancel;

    /// <summary>
    /// mFit: a release of the mouse button may drop the blocks. mFitState: the current placement is
    /// acceptable.
    /// </summary>
    private bool mFit;
    private bool mFitState;

    /// <summary>
    /// Per-search counters, only reported in debug logs.
    /// </summary>
    private int mIntersectCheckCount;
    private int mConnectionCheckCount;

    /// <summary>
    /// Index into mPoseList for Tab cycling. mOnGround blocks Tab while the container rests on the
    /// ground plane.
    /// </summary>
    private int rotateCount;
    private bool mOnGround;

    private int mConnectionCheckComfortaCount;

    public MoveState()
    {
    }

    private Vector3 mTouchStartPosition;
    /// <summary>
    /// Open connections of the selected blocks; these are the sockets the pose search tries to
    /// attach.
    /// </summary>
    private List<ConnectivityScript> mOpenList = new List<ConnectivityScript>();

    /// <summary>
    /// Cache of evaluated container transforms. Lookups are by position through binary search, and
    /// each search pass re-sorts the list by score.
    /// </summary>
    private List<Pose> mPoseList = new List<Pose>();

    /// <summary>
    /// Blocks currently highlighted as connection targets; cleared by HideConnectEffect.
    /// </summary>
    private List<BlockInstance> mConnectTargetList = new List<BlockInstance>();

    /// <summary>
    /// Blocks that are not visible. Their connections are switched off during casts and switched on
    /// again before each evaluation.
    /// </summary>
    private List<BlockInstance>	mOtherList	=	new List<BlockInstance>();

    /// <summary>
    /// Distinct targets hit by the per-point rays of one socket; cleared after each use.
    /// </summary>
    private HashSet<ConnectivityFieldScript> hitCache = new HashSet<ConnectivityFieldScript>();

    /// <summary>
    /// Reused buffer for BoxCastNonAlloc; hits beyond 256 are dropped.
    /// </summary>
    private RaycastHit[] mRaycastHits = new RaycastHit[256];

    public override void Initialize()
    {
        base.Initialize();
        // Both helper objects are created once and reused for every evaluation instead of being
        // allocated per frame.
        Handle = new GameObject("Handle");
        Handle.AddComponent<ConnectivityFieldScript>();
        Handle.AddComponent<ConnectivityAxelScript>();
        Handle.AddComponent<ConnectivityFixedScript>();
        Handle.AddComponent<ConnectivityHingeScript>();

        Picker = new GameObject("picker");
    }

    public override void Enter()
    {

        base.Enter();

        Creator.ShowHover = false;

        mCancel = false;

        // Saved so Cancel can put a moved selection back exactly where it started.
        mOriginalPosition = this.Container.transform.position;
        mOriginalRotation = this.Container.transform.rotation;

        // With touch input, or when creating, a single release drops the blocks. A desktop move
        // first needs a release to arm dropping, which Execute handles.
        if (Global.TouchMode)
        {
            mFit = true;
        }
        else
        {
            mFit = CreateMode;
        }

        // Created before the container moves so it holds the starting transforms of the selected
        // blocks.
        if (!CreateMode) mMoveBlockAction = new MoveBlockAction(this.Creator.SelectedBlocks.Values);

        Creator creator = GetMachine<Creator>();

        if (!CreateMode)
        {
            // Only an existing selection has connections into the scene that need resetting; new
            // blocks are recalculated on their own in the else branch below.
            ConnectivityManager.Reset();
            ConnectivityManager.MarkDirty(creator.SelectedBlocks.Values);

        }

        // Starts as a zero-size box at the container pivot, so the pivot is always inside the
        // result even if it lies outside every block.
        Bounds all = new Bounds(creator.Container.transform.position, new Vector3(0, 0, 0));
        foreach (BlockInstance selBlock in creator.SelectedBlocks.Values)
        {
            selBlock.ShowBounding(false, BoundingState.Selected);
            selBlock.SetState(true);

            all.Encapsulate(selBlock.AABB);
        }

        // The collider center is stored relative to the container, so the world center is offset
        // by the pivot. Example: pivot (1,0,0) and world center (3,1,0) give a local center of
        // (2,1,0).
        creator.Container.GetComponent<BoxCollider>().center = all.center -creator.Container.transform.position;
        creator.Container.GetComponent<BoxCollider>().size = all.size;

        if (!CreateMode)
        {
            ConnectivityManager.Update();
        }
        else
        {
            foreach(BlockInstance block in creator.SelectedBlocks.Values) {
                block.ReCalculateConnectiveActivity();
            }
        }


        // Starts as a zero-size box at the world origin, so the origin is always inside the bounds
        // of the other blocks.
        mOtherBounds = new Bounds(new Vector3(), new Vector3());
        mOtherList.Clear();
        foreach(BlockInstance block in Creator.Blocks.Values)
        {
            if (!Creator.SelectedBlocks.ContainsKey(block.InstanceID)) mOtherBounds.Encapsulate(block.AABB);
            // Runs for every block, selected or not, before the search begins.
            block.DeactiveCloseConnection();
            if (!block.Visible) mOtherList.Add(block);
        }

        mOriginalUP = Container.transform.rotation;

        // All block colliders stay off for the whole drag and are switched back on in Exit.
        foreach (BlockInstance block in creator.Blocks.Values)
        {
            block.Collider.enabled = false;
            
        }

        // Only sockets that are open on the selection are search candidates; closed ones are
        // already in use.
        mOpenList.Clear();
        foreach (BlockInstance block in creator.SelectedBlocks.Values)
        {
            foreach(ConnectivityScript script in block.Connections)
            {
                if (script.IsOpen)
                {
                    mOpenList.Add(script);
                }
            }
        }

        mPoseList.Clear();

        // A desktop drag places the blocks immediately; on touch, placement waits for the first
        // movement.
        if (!Global.TouchMode) PlaceSelectBlocks();
    }

    public bool IsSoloMode
    {
        get
        {
            return Creator.SelectedBlocks.Count == 1;
        }
    }

    public void Cancel()
    {
        // Set before ChangeState so that the Exit which follows records no undo action.
        mCancel = true;
        if(CreateMode)
        {
            foreach (BlockInstance block in GetMachine<Creator>().SelectedBlocks.Values)
            {
                // New blocks are removed outright, since nothing existed before the drag started.
                Creator.DeleteBlockInternal(block);

            }
            Creator.SelectedBlocks.Clear();
        } else
        {
            Container.transform.position = mOriginalPosition;
            Container.transform.rotation = mOriginalRotation;
        }

        if(CloneMode)
        {
            Creator.ClearSelect();
            Creator.ChangeState<CloneState>();
        } else
        {
            Creator.ChangeState<SelectState>();
        }
    }

    public override void Exit()
    {



        base.Exit();
        // Undoes what Enter switched off: colliders and connections return on every block.
        foreach (BlockInstance block in Creator.Blocks.Values)
        {
            block.Collider.enabled = true;
          
            block.ActiveAllConnection();
        }
        foreach (BlockInstance sel in Creator.SelectedBlocks.Values)
        {
            sel.ShowBounding(true, BoundingState.Selected);
            sel.SetState(false);
            // Unparents each selected block from the container so it keeps its final world
            // transform on its own.
            sel.transform.parent = null;


        }

        ConnectivityManager.UpdateSelection();

        mOpenList.Clear();
        mPoseList.Clear();

        foreach (BlockInstance connect in mConnectTargetList)
        {
            connect.ShowBounding(false, BoundingState.Selected);
        }
        mConnectTargetList.Clear();
        mOtherList.Clear();

       
        // Only a drop that was not cancelled records history: a create action for new blocks, or
        // the finished move action for existing ones.
        if (!mCancel)
        {
            if(CreateMode)
            {
                CreateBlockAction push = new CreateBlockAction(Creator.SelectedBlocks.Values);
                Creator.ActionQueue.Push(push);
            } else
            {
                mMoveBlockAction.FinishMove(Creator.SelectedBlocks);
                Creator.ActionQueue.Push(mMoveBlockAction);
            }
        }

        if(CloneMode)
        {
            Creator.ClearSelect();
        }
        // The mode flags reset on every exit, so whoever enters this state must set CreateMode or
        // CloneMode each time.
        CreateMode = false;
        Creator.ShowHover = true;
        CloneMode = false;
    
    }

    public Creator Creator
    {
        get
        {
            return GetMachine<Creator>();
        }
    }


    public GameObject Container
    {
        get
        {
            return GetMachine<Creator>().Container;
        }
    }

    /// <summary>
    /// Stores the flag and passes it on to every selected block.
    /// </summary>
    public void SetFitState(bool fit)
    {
        mFitState = fit;
        foreach (BlockInstance selBlock in GetMachine<Creator>().SelectedBlocks.Values)
        {
            selBlock.SetFitState(fit);
        }
    }

    public bool CheckCollision()
    {
        // Fails fast: the first selected block that reports a collision ends the check. All block
        // collisions are tested before any moving-stud collision.
        mIntersectCheckCount ++;
        foreach (BlockInstance selBlock in GetMachine<Creator>().SelectedBlocks.Values)
        {
            if (!selBlock.CheckCollision()) return false;
        }
        foreach (BlockInstance selBlock in GetMachine<Creator>().SelectedBlocks.Values)
        {
            if (!selBlock.CheckMovingStudCollision()) return false;
        }


        return true;
    }

    public int CheckConnection(Pose pose)
    {

        mConnectionCheckCount ++;
        // Sums the values of the selected blocks, and any negative value rejects the pose at once.
        // Example: 2, 0 and 3 give 5, while 2 followed by -1 gives -1.
        int result = 0;
        foreach (BlockInstance selBlock in GetMachine<Creator>().SelectedBlocks.Values)
        {
            int val = selBlock.CheckConnection(pose);
            if (val < 0) return -1;
            result += val;
        }
        return result;
    }

    public void HideConnectEffect()
    {
        // Removes the highlight from the previous targets and empties the list, so
        // ShowConnectEffect starts fresh.
        foreach (BlockInstance oldBlock in mConnectTargetList)
        {

            oldBlock.ShowBounding(false, BoundingState.Selected);
        }
        mConnectTargetList.Clear();

    }

    public void ShowConnectEffect()
    {

        // Each selected block appends its connected blocks to the shared list, which is then
        // highlighted in the Connected style.
        foreach (BlockInstance selBlock in GetMachine<Creator>().SelectedBlocks.Values)
        {
            selBlock.GetConnectBlock(mConnectTargetList);
        }
        foreach (BlockInstance block in mConnectTargetList)
        {
            block.ShowBounding(true, BoundingState.Connected);
        }
    }

    private void DeactiveHideConnection()
    {
        // Turns off every connection of the hidden blocks so the following casts do not land on
        // them.
        foreach (BlockInstance block in mOtherList)
        {
            block.DeactiveAllConnection();
        }
    }

    private void ActiveHideConnection()
    {
        // Turns back on only the hidden blocks' open sockets; closed ones stay off.
        foreach (BlockInstance block in mOtherList)
        {
            foreach(ConnectivityScript script in block.Connections)
            {
                if (script.IsOpen)
                {
                    script.Active();
                }
            }
        }
    }

    public override void Execute()
    {
        base.Execute();
        // Input over a UI element, or a multi-finger touch, is ignored so that clicks on the
        // interface or camera gestures do not move the blocks.
        if(!Global.TouchMode && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (Global.TouchMode && Input.touchCount > 1)
        {
            return;
        }
        // Arrow-key rotations are applied before the drop test, so a drop uses the rotated
        // placement.
        ProcessRotate();

        if (Input.GetMouseButtonDown(0) && mFit)
        {
            mTouchStartPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mFit)
            {
                // On desktop, the drop happens only when the press and release share the same
                // screen position, meaning a click and not a drag. A touch release always
                // qualifies.
                if (Global.TouchMode || mTouchStartPosition == Input.mousePosition)
                {
                    // If the placement is not acceptable, the release is ignored and dragging
                    // continues.
                    if (!mFitState) return;

                    if (CloneMode)
                    {
                        Creator.ChangeState<CloneState>();
                    }
                    else
                    {
                        Creator.ChangeState<SelectState>();
                    }
                    Command.CmdDropSound();
                    return;
                }
            }
            // Reached by the first release of a desktop move, or by a desktop drag-release; either
            // way, the next click can drop the blocks.
            mFit = true;
        }



        // The search runs only on frames where the mouse moved, not on every frame.
        if (GetMachine<Creator>().MouseDeltaMove.sqrMagnitude > 0) PlaceSelectBlocks();

        // Escape, or Ctrl+Z while dragging, abandons the move.
        if (Input.GetKeyDown(KeyCode.Escape) || 
            ((Input.GetKey(KeyCode.LeftControl)
            || Input.GetKey(KeyCode.RightControl))
            && Input.GetKeyDown(KeyCode.Z)))
        {
            Cancel();
        }
        // Tab steps through the cached poses, which SearchAllPose left sorted best first. The
        // first press shows the second-best pose, because the counter is incremented before it is
        // read.
        if (Input.GetKeyUp(KeyCode.Tab) && mFitState && !mOnGround)
        {
            Debug.Log("rotate");
            rotateCount++;
            Pose pose = mPoseList[rotateCount % mPoseList.Count];
            if (pose.Acceptable)
            {
                Container.transform.position = pose.Position;
                Container.transform.rotation = pose.Rotation;
            } else
            {
                // When an unacceptable pose is reached, the counter goes back to 0 and the
                // container stays where it is.
                rotateCount = 0;
            }

        }
    }

    

    private void PlaceSelectBlocks()
    {

        // Each placement starts from a clean state: Tab cycling is reset, the fit flag is cleared
        // and the rotation returns to the base rotation.
        rotateCount = 0;
        mOnGround = false;
        mFitState = false;
        Container.transform.rotation = mOriginalUP;

        // Shifts the selection bounds so they sit at the camera while keeping their offset from
        // the pivot. The box then sweeps from the eye along the mouse ray.
        Bounds boundingBox = Container.GetComponent<BoxCollider>().bounds;
        Vector3 deltaCenter = boundingBox.center -  Container.transform.position;
        boundingBox.center = Camera.main.transform.position + deltaCenter;     
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        HideConnectEffect();


        RaycastHit hit;
        // The sweep reaches up to twice the camera distance, and the mask 256 limits which layers
        // it can hit.
        bool collision = Physics.BoxCast(boundingBox.center, boundingBox.extents, mouseRay.direction, out hit, Quaternion.identity, Camera.main.GetComponent<ModelCamera>().Distance * 2f, 256);

        if (collision)
        {
            // Something lies under the cursor, so a connection pose is searched for, starting from
            // the camera position.
            SearchAllPose(Camera.main.transform.position);
        }
        else
        {
            // Nothing lies under the cursor, so the blocks rest on the ground plane, and that
            // position is always accepted.
            PlaceOnGround();
            SetFitState(true);

           
        }

      
        // A container more than 255 from the origin on any axis is never accepted. Example: x =
        // 300 rejects the placement even after a ground drop.
        if(Mathf.Abs(Container.transform.position.x) > 255 || Mathf.Abs(Container.transform.position.y) > 255 || Mathf.Abs(Container.transform.position.z) > 255)
        {
            SetFitState(false);
        }

        // The grid and the camera focus cover both the moving selection and the rest of the scene.
        // R is set to the length of the combined diagonal.
        Bounds newBounds = new Bounds();
        newBounds.Encapsulate(Container.GetComponent<BoxCollider>().bounds);
        newBounds.Encapsulate(mOtherBounds);

        GameObject.Find("BaseGrid").GetComponent<Grid>().UpdateGrid(newBounds.min.x, newBounds.max.x, newBounds.min.z, newBounds.max.z, 0f);

        Creator.Center = newBounds.center;
        Creator.R = newBounds.size.magnitude;
    }



    private void PlaceOnGround()
    {
        // Sets the ground flag and resets the base rotation before projecting the mouse ray onto
        // the floor.
        mOnGround = true;
        Container.transform.rotation = mOriginalUP;
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        // footLevel is the height from the container pivot down to the bottom of its collider.
        float footLevel = Container.transform.position.y - Container.GetComponent<BoxCollider>().bounds.min.y;
        // The plane with normal up and distance -h is the plane y = h, so the pivot lands
        // footLevel above the ground and the bottom of the box touches it. Example: pivot y 2, box
        // bottom 1.2 and ground 0 give a plane at y 0.8.
        Plane base_plane = new Plane(new Vector3(0, 1, 0), - (Creator.GroundLevel + footLevel));
        float distance = 0.0f;
        // If the ray does not reach the plane, for example when pointing upward, the container is
        // not moved.
        if (base_plane.Raycast(mouseRay, out distance))
        {
            

            Vector3 pos = mouseRay.GetPoint(distance);

            AlignGridRound(pos);

        }
    }

    private void PlaceOnGround(int PopCount)
    {
        mOnGround = true;
        Container.transform.rotation = mOriginalUP;
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        float footLevel = Container.transform.position.y - Container.GetComponent<BoxCollider>().bounds.min.y;
        Plane base_plane = new Plane(new Vector3(0, 1, 0), -(Creator.GroundLevel + footLevel));
        float distance = 0.0f;
        if (base_plane.Raycast(mouseRay, out distance))
        {


            Vector3 pos = mouseRay.GetPoint(distance);

            AlignGridRound(pos);

        }
    }

    private Pose GetPose(Vector3 position)
    {
        // Only the position of the probe matters for the lookup, so its rotation is left empty. A
        // miss returns null, and callers then create and evaluate a new pose.
        Pose search = new Pose(position, new Quaternion());
        int val = mPoseList.BinarySearch(search);
        if(val >= 0)
        {
            return mPoseList[val];
        }
        return null;
    }
    private void AddPose(Pose pose)
    {
        // A negative result is the bitwise complement of the insertion index, which keeps the list
        // in order. An existing position is logged and not inserted.
        int val = mPoseList.BinarySearch(pose);
        if(val < 0)
        {
            mPoseList.Insert(~val, pose);
        } else
        {
            Debug.LogError("asdf");
        }
    }

    private void SearchAllPose(Vector3 cameraPosition)
    {

        // Resets the debug counters and starts a timer for this pass.
        mIntersectCheckCount = 0;
        mConnectionCheckCount = 0;
        mConnectionCheckComfortaCount = 0;
        float startTime = Time.realtimeSinceStartup;

        // 上次按分数排序过，GetPose/AddPose 的二分查找要按位置排序
        mPoseList.Sort();
        // Every cached pose starts the pass at -100, so a pose not evaluated again in this pass
        // ranks below the ones that are.
        foreach(Pose pose in mPoseList)
        {
            pose.CurrentValue = -100f;
        }

        // Comfort is cleared on all sockets before any is tested, so comfort recorded in an
        // earlier frame cannot skip a socket now.
        foreach (var script in mOpenList)
        {
            script.Comfortable = 0.0f;
        }
        foreach (var script in mOpenList)
        {

            // A socket already reported as comfortable by poses evaluated earlier in this pass is
            // not searched again, only counted.
            if (script.IsComfortable())
            {
                mConnectionCheckComfortaCount++;
                continue;
            }

            // Hidden connections are switched off before each socket's casts; ConnectEval switches
            // them on again before checking the result.
            DeactiveHideConnection();

            if (script.Type == ConnectivityType.Field)
            {
                ConnectivityFieldScript fieldScript = (ConnectivityFieldScript)script;
                if (fieldScript == null) continue;
                if (fieldScript.Activity == 0) continue;
                // A field socket is searched in one of three ways: with every box-cast hit when a
                // single block is selected, with one ray per open point when its data has holes,
                // or with a single box cast otherwise.
                if (IsSoloMode) SearchFieldConnectivityPoseAllHits(cameraPosition, fieldScript); else if(fieldScript.FieldData.HaveHole) SearchFieldConnectivityPoseByPoints(cameraPosition, fieldScript);
                else
                SearchFieldConnectivityPose(cameraPosition, fieldScript);
            }

            if (script.Type == ConnectivityType.Axel)
            {
                ConnectivityAxelScript axelScript = (ConnectivityAxelScript)script;
                if (axelScript == null) continue;
                SearchAxleConnectivityPose(cameraPosition, axelScript);
            }

            if (script.Type == ConnectivityType.Fixed)
            {
                ConnectivityFixedScript fixedScript = (ConnectivityFixedScript)script;
                if (fixedScript == null) continue;
                SearchFixedConnectivityPose(cameraPosition, fixedScript);


            }

            if (script.Type == ConnectivityType.Hinge)
            {
                ConnectivityHingeScript hingeScript = (ConnectivityHingeScript)script;
                if (hingeScript == null) continue;
                SearchHingeConnectivityPose(cameraPosition, hingeScript);
            }

        }

        // The ground placement is always added as a candidate, so mPoseList holds at least one
        // pose when First is called below.
        EvalGroundPose();

        // Orders the cache by score, best first, for the selection below and for Tab cycling.
        mPoseList.Sort(CompareByCurrentValueDescending);

        Pose resultPose = mPoseList.First();
        Pose nearestPose = resultPose;
        // Looks for the connected pose (score at least 1) that is closest to the camera.
        foreach (Pose pose in mPoseList)
        {
            if (pose.CameraDistance < nearestPose.CameraDistance &&  pose.CurrentValue >= 1f)
            {
                nearestPose = pose;
            }
        }
        // The closer pose replaces the best one only if it connects differently. Example: best has
        // score 3 at distance 10, and another pose with score 1.5 at distance 6 and a different
        // connection hash is chosen instead.
        if ((nearestPose != resultPose))
        {
            if (nearestPose.ConnectionHash != resultPose.ConnectionHash)
                resultPose = nearestPose;
        }

        Container.transform.position = resultPose.Position;
        Container.transform.rotation = resultPose.Rotation;
        
        // Targets are highlighted only when the chosen pose actually connects.
        if (resultPose.CurrentValue >= 1f)
        {
            ShowConnectEffect();
        }

        if (Global.DebugMode)
        {
            Debug.Log("open: " + mOpenList.Count + " / mConnectionCheckComplete: " + mConnectionCheckComfortaCount);
            Debug.Log(
                 string.Format("Open {0}, \n Collision {1}, \n  ConnectCount : {2}, \n validation : {3} \n weight : {4} \n poses : {5} \n time : {6}", 
                 mOpenList.Count,
                 mIntersectCheckCount,
                 mConnectionCheckCount,
                 resultPose.CollisionValue, 
                 resultPose.ConnectionValue,  
                 mPoseList.Count,
                 Time.realtimeSinceStartup - startTime)
             );
        }

        // The final acceptability of the chosen pose decides whether a release may drop the
        // blocks.
        SetFitState(resultPose.Acceptable);
    }

    private void SearchHingeConnectivityPose(Vector3 cameraPosition, ConnectivityHingeScript script)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Each search starts with the container at the camera in its base rotation, so the cast
        // begins at the viewer's eye.
        Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);

        BoxCollider scriptCollider = script.GetComponent<BoxCollider>();
        int matchLayer = script.GetMatchLayer();
        RaycastHit hit;
        // Sweeps the socket's own box along the mouse ray, hitting only the layer that this socket
        // can mate with.
        bool connectCheck = Physics.BoxCast(script.transform.TransformPoint(scriptCollider.center), scriptCollider.size * 0.5f, mouseRay.direction, out hit, script.transform.rotation, Camera.main.GetComponent<ModelCamera>().Distance * 2, 1 << matchLayer);
        if (connectCheck)
        {
            


            // Pushing the container forward by the hit distance brings the socket up to the
            // contact point before the exact snap.
            Container.transform.position = Container.transform.position + mouseRay.direction * hit.distance;

            // Dot product of the two up vectors: 1 means parallel and -1 opposite. The limit 0.7
            // allows about 45 degrees of tilt.
            float align = Vector3.Dot(script.transform.up, hit.collider.transform.up);

            ConnectivityHingeScript targetScript = hit.collider.GetComponent<ConnectivityHingeScript>();
            if (!script.IsFit(targetScript, false)) return;
            if (Global.DebugMode) Helper.DebugDrawPoint(targetScript.transform.position, Color.green, 5, 1);
            // A hinge accepts a roughly parallel target, or a roughly opposite one when it is not
            // oriented.
            if (align > 0.7f)
            {
                ConnectEval(script, targetScript);

            }

            else if ((align < -0.7f) && (!script.IsOriented))
            {
                ConnectEval(script, targetScript);

            }
        }
    }
    private void SearchFixedConnectivityPose(Vector3 cameraPosition, ConnectivityFixedScript script)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);

        BoxCollider scriptCollider = script.GetComponent<BoxCollider>();
        int matchLayer = script.GetMatchLayer();
        RaycastHit hit;
        bool connectCheck = Physics.BoxCast(script.transform.TransformPoint(scriptCollider.center), scriptCollider.size * 0.5f, mouseRay.direction, out hit, script.transform.rotation, Camera.main.GetComponent<ModelCamera>().Distance * 2, 1 << matchLayer);
        if (connectCheck)
        {


            Container.transform.position = Container.transform.position + mouseRay.direction * hit.distance;

            float align = Vector3.Dot(script.transform.up, hit.collider.transform.up);

            ConnectivityFixedScript targetScript = hit.collider.GetComponent<ConnectivityFixedScript>();

            if(!script.IsFit(targetScript)) return;

            if(Global.DebugMode) Helper.DebugDrawPoint(targetScript.transform.position, Color.green, 5, 1);

            // A fixed socket accepts only targets that face roughly the same way.
            if (align > 0.7f)
            {
                ConnectEval(script, targetScript);


            }
        }
    }


    private void SearchAxleConnectivityPose(Vector3 cameraPosition, ConnectivityAxelScript script)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);

        BoxCollider scriptCollider = script.GetComponent<BoxCollider>();
        int matchLayer = script.GetMatchLayer();
        RaycastHit hit;
        bool connectCheck = Physics.BoxCast(script.transform.TransformPoint(scriptCollider.center), scriptCollider.size * 0.5f, mouseRay.direction, out hit, script.transform.rotation, Camera.main.GetComponent<ModelCamera>().Distance * 2, 1 << matchLayer);
        if(connectCheck)
        {


            Container.transform.position = Container.transform.position + mouseRay.direction * hit.distance;

            float align = Vector3.Dot(script.transform.up, hit.collider.transform.up);

            ConnectivityAxelScript targetScript = hit.collider.GetComponent<ConnectivityAxelScript>();

            if (!script.IsFit(targetScript, false)) return;
            if (Global.DebugMode) Helper.DebugDrawPoint(targetScript.transform.position, Color.green, 5, 1);

            // An axle accepts a target facing either way along the axis.
            if (align > 0.7f || align < -0.7)
            {
                ConnectEval(script, targetScript);


            }
        }
    }

    private void EvalGroundPose()
    {
        PlaceOnGround();
        // The ground placement is scored as a candidate, but mOnGround is cleared again so Tab
        // cycling stays available after a search.
        mOnGround = false;


        // Reuses the cached result for this position when there is one. Otherwise it runs the
        // collision check, and the connection check only if there is no collision, then caches the
        // new pose.
        Pose pose = GetPose(Container.transform.position);
        if (pose == null)
        {
            pose = new Pose(Container.transform.position, Container.transform.rotation);
            pose.CollisionValue = CheckCollision() ? 1 : -1;
            if (pose.CollisionValue == 1)
            {
                pose.ConnectionValue = CheckConnection(pose);
                pose.SaveComfortable(mOpenList);
            }
            
            AddPose(pose);
        }
        else
        {
            pose.LoadComfortable(mOpenList);
        }

        pose.IsGround = true;

        pose.Eval();
    }

    private void SearchFieldConnectivityPose(Vector3 cameraPosition, ConnectivityFieldScript script)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);

        BoxCollider scriptCollider = script.GetComponent<BoxCollider>();
        int matchLayer = script.GetMatchLayer();
        RaycastHit hit;
        bool connectCheck = Physics.BoxCast(script.transform.TransformPoint(scriptCollider.center), scriptCollider.size * 0.5f , mouseRay.direction, out hit, script.transform.rotation, Camera.main.GetComponent<ModelCamera>().Distance * 2, 1 << matchLayer);
        if (connectCheck)
        {




            // Same approach as the other sweeps: move the container to the first contact, then let
            // ConnectEval snap it exactly.
            Container.transform.position = Container.transform.position + mouseRay.direction * hit.distance;

            float align = Vector3.Dot(script.transform.up, hit.collider.transform.up);

            ConnectivityFieldScript targetScript = hit.collider.GetComponent<ConnectivityFieldScript>();

            if (Global.DebugMode) Helper.DebugDrawPoint(targetScript.Center, Color.green, 5, 1);
            if (align > 0.7f)
            {
                ConnectEval(script, targetScript);
                
            }
        }
    }


    /// <summary>
    /// Used for fields with holes: one ray per open connect point, instead of one box over the
    /// whole field.
    /// </summary>
    private void SearchFieldConnectivityPoseByPoints(Vector3 cameraPosition, ConnectivityFieldScript script)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);

        int matchLayer = script.GetMatchLayer();

        // Both bounds are inclusive, so a field of width W has W+1 columns of points.
        for(int w=0; w<=script.Width; w ++)
        {
            for (int h = 0; h <= script.Height; h++)
            {
                if (!script.GetOpenState(w, h) || !script.IsConnectPoint(w, h)) continue;

                Vector3 position = script.GetPosition(w, h);
        

                RaycastHit hit;
                // Each ray starts at its point and follows the mouse direction within the same
                // reach as the box casts.
                bool connectCheck = Physics.Raycast(position, mouseRay.direction, out hit, Camera.main.GetComponent<ModelCamera>().Distance * 2, 1 << matchLayer);
                if(connectCheck)
                {
                    ConnectivityFieldScript targetScript = hit.collider.GetComponent<ConnectivityFieldScript>();
                    // When several rays hit the same target, only the last distance is kept; the
                    // set holds each target only once.
                    targetScript.RaycastDistance = hit.distance;
                    hitCache.Add(targetScript);
                }


            }
        }

        foreach (var targetScript in hitCache)
        {
            // The container is placed from the camera position using the stored distance of that
            // target.
            Container.transform.position = cameraPosition + mouseRay.direction * targetScript.RaycastDistance;

            float align = Vector3.Dot(script.transform.up, targetScript.transform.up);

            if (Global.DebugMode) Helper.DebugDrawPoint(targetScript.Center, Color.green, 5, 1);
            if (align > 0.7f)
            {
                ConnectEval(script, targetScript);
            }
        }
        // Emptied so the next socket starts with no targets.
        hitCache.Clear();
    }

    /// <summary>
    /// Used when a single block moves: every target along the sweep is evaluated, not only the
    /// first one hit.
    /// </summary>
    private void SearchFieldConnectivityPoseAllHits(Vector3 cameraPosition, ConnectivityFieldScript script)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);

        BoxCollider scriptCollider = script.GetComponent<BoxCollider>();
        int matchLayer = script.GetMatchLayer();
        // The box is widened by 0.08 on each side in x and z, so targets near the edge are hit as
        // well.
        int cnt = Physics.BoxCastNonAlloc(script.transform.TransformPoint(scriptCollider.center), scriptCollider.size * 0.5f + new Vector3(0.08f, 0f, 0.08f), mouseRay.direction, mRaycastHits, script.transform.rotation, Camera.main.GetComponent<ModelCamera>().Distance * 2, 1 << matchLayer);
        if (cnt == 0) return;

        for(int k=0; k<cnt; k++)
        {
            RaycastHit hit = mRaycastHits[k];
            // The container is reset before each hit, so each distance is measured from the camera
            // and not from the previous hit.
            Container.transform.SetPositionAndRotation(cameraPosition, mOriginalUP);
            Container.transform.position += mouseRay.direction * hit.distance;

            float align = Vector3.Dot(script.transform.up, hit.collider.transform.up);

            ConnectivityFieldScript targetScript = hit.collider.GetComponent<ConnectivityFieldScript>();

            if (Global.DebugMode) Helper.DebugDrawPoint(targetScript.Center, Color.green, 5, 1);
            if (align > 0.7f)
            {
                ConnectEval(script, targetScript);
              
            }
        }
    }

    private void ConnectEval(ConnectivityFieldScript handle, ConnectivityFieldScript target)
    {
        ActiveHideConnection();

        // Handle takes the moving socket's transform and field setup, so the snap can be done on
        // it without touching the real block.
        Helper.CopyFrom(Handle.transform, handle.transform);
        Handle.GetComponent<ConnectivityFieldScript>().Setup(handle);
        Handle.layer = 28;


        // Picker copies the container transform and becomes a child of Handle. Its world transform
        // then always shows where the container would be for the current Handle placement.
        Helper.CopyFrom(Picker.transform, Container.transform);
        Picker.transform.parent = Handle.transform;
        Picker.transform.localScale = new Vector3(1, 1, 1);


        // Rotates Handle about the axis perpendicular to both up vectors, by the angle between
        // them, so that its up matches the target's up.
        if (Handle.transform.up != target.transform.up)
        {
            Vector3 vec = Vector3.Cross(Handle.transform.up, target.transform.up);

            vec.Normalize();
            var rad = Helper.Acos(Vector3.Dot(Handle.transform.up, target.transform.up));
            var angle = rad * Mathf.Rad2Deg;
            Handle.transform.Rotate(vec, angle, UnityEngine.Space.World);
        }

        // Parented to the target, so the rest of the snap works in the target's local grid.
        Handle.transform.parent = target.transform;
        Handle.transform.localScale = new Vector3(1, 1, 1);

        // Moves to the field center by half the width and height before rounding the yaw, so the
        // 90-degree snap turns about the center and not about a corner, then moves back.
        Vector3 revise = new Vector3(Handle.GetComponent<ConnectivityFieldScript>().Width * Global.HalfUnitSize, 0f, Handle.GetComponent<ConnectivityFieldScript>().Height * Global.HalfUnitSize);
        Handle.transform.Translate(revise, Space.Self);

        // Clears local tilt and rounds yaw to a multiple of 90. Example: 100 degrees gives 90, and
        // 140 degrees gives 180.
        Handle.transform.localEulerAngles = new Vector3(0, Mathf.Round(Handle.transform.localEulerAngles.y / 90.0f) * 90.0f, 0);

        Handle.transform.Translate(-revise, Space.Self);

        List<EvaluationNode<Vector3>> posList = new List<EvaluationNode<Vector3>>();
        // The four candidate sites are the grid corners around Handle's local position. Example:
        // with a unit size of 1, local x 2.4 and z 0.7 give blockX 2 and blockZ 0, so the sites
        // are (2,0), (3,0), (2,1) and (3,1).
        int blockX = Mathf.FloorToInt(Handle.transform.localPosition.x / Global.UnitSize);
        int blockZ = Mathf.FloorToInt(Handle.transform.localPosition.z / Global.UnitSize);
        posList.Add(new EvaluationNode<Vector3>(new Vector3(blockX * Global.UnitSize, 0.0f, blockZ * Global.UnitSize)));
        posList.Add(new EvaluationNode<Vector3>(new Vector3(((blockX+1) * Global.UnitSize), 0.0f, blockZ * Global.UnitSize)));
        posList.Add(new EvaluationNode<Vector3>(new Vector3(blockX * Global.UnitSize, 0.0f, ((blockZ + 1) * Global.UnitSize))));
        posList.Add(new EvaluationNode<Vector3>(new Vector3(((blockX+1) * Global.UnitSize), 0.0f, ((blockZ+1) * Global.UnitSize))));
        // Each site is tested by moving Handle there and reading the container pose from Picker.
        foreach (var site in posList)
        {
            Handle.transform.localPosition = site.Site;
            Pose pose = GetPose(Picker.transform.position);
            if (pose != null)
            {
                // A cached pose that failed collision or connection gets a value of -1; any other
                // cached pose is scored again with MoveFitCheck, then evaluated.
                site.Value =  (pose.ConnectionValue < 0 || pose.CollisionValue < 0) ? -1 : ConnectivityFieldScript.MoveFitCheck(Handle.GetComponent<ConnectivityFieldScript>(), target);
                pose.Eval();
                continue;
            }
            else
            {

                // An uncached site is scored with MoveFitCheck. A negative result is cached as a
                // rejected pose so later passes skip the full checks.
                site.Value = ConnectivityFieldScript.MoveFitCheck(Handle.GetComponent<ConnectivityFieldScript>(), target);
                if(site.Value < 0)
                {
                    Pose p = new Pose(Picker.transform.position, Picker.transform.rotation);
                    p.ConnectionValue = -1;
                    p.Eval();
                    AddPose(p);
                }
            }
        }

        // After sorting, the last node is taken as the chosen site.
        posList.Sort();

        Handle.transform.localPosition = posList.Last().Site;
        Handle.transform.localScale = new Vector3(1, 1, 1);

        // Only a site with a non-negative fit goes through the full collision and connection
        // evaluation.
        if (posList.Last().Value >= 0.0f)
        {

            // The container takes the Picker's world transform, which is the snapped placement.
            Helper.CopyFrom(Container.transform, Picker.transform);

            Pose pose = GetPose(Container.transform.position);
            if (pose == null)
            {
                pose = new Pose(Container.transform.position, Container.transform.rotation);
                pose.CollisionValue = CheckCollision() ? 1 : -1;
                if (pose.CollisionValue == 1)
                {
                    pose.ConnectionValue = CheckConnection(pose);
                    pose.SaveComfortable(mOpenList);
                }

                AddPose(pose);
            }
            else
            {
                pose.LoadComfortable(mOpenList);
            }
            
            pose.Eval();
        }


        // Both helpers are unparented so the target's transform does not move them later.
        Picker.transform.parent = null;
        Handle.transform.parent = null;
    }

    private void ConnectEval(ConnectivityAxelScript handle, ConnectivityAxelScript target)
    {
        ActiveHideConnection();


        Helper.CopyFrom(Handle.transform, handle.transform);
        Handle.GetComponent<ConnectivityAxelScript>().Setup(handle.Data);
        Handle.layer = 28;


        Helper.CopyFrom(Picker.transform, Container.transform);
        Picker.transform.parent = Handle.transform;
        Picker.transform.localScale = new Vector3(1, 1, 1);

        // The sign of this dot product decides whether the axle aligns with the target's up or
        // with its opposite.
        float align = Vector3.Dot(handle.transform.up, target.transform.up);

        // If the axes already match either way, no rotation is needed; otherwise Handle turns
        // toward the nearer of up and minus up.
        if (Handle.transform.up != target.transform.up && Handle.transform.up != -target.transform.up)
        {
            if(align > 0)
            {
                Vector3 vec = Vector3.Cross(Handle.transform.up, target.transform.up);

                vec.Normalize();
                var rad = Helper.Acos(Vector3.Dot(Handle.transform.up, target.transform.up));
                var angle = rad * Mathf.Rad2Deg;
                Handle.transform.Rotate(vec, angle, UnityEngine.Space.World);
            }
            else
            {
                Vector3 vec = Vector3.Cross(Handle.transform.up, -target.transform.up);

                vec.Normalize();
                var rad = Helper.Acos(Vector3.Dot(Handle.transform.up, -target.transform.up));
                var angle = rad * Mathf.Rad2Deg;
                Handle.transform.Rotate(vec, angle, UnityEngine.Space.World);
            }
        }

        Handle.transform.parent = target.transform;
        Handle.transform.localScale = new Vector3(1, 1, 1);
        // Snaps Handle onto the target's axis (local x and z set to 0) and rounds its position
        // along the axis to 0.1. Example: 0.437 becomes 0.4.
        Handle.transform.localPosition = new Vector3(0, Mathf.Round(Handle.transform.localPosition.y * 10f) * 0.1f, 0);


       // The span the handle axle covers along the target axis: upward by its length, or downward
       // when the two face opposite ways.
       float localPosTowerBot = Handle.transform.localPosition.y ;
        float localPosTowerTop = Handle.transform.localPosition.y + handle.Data.length;

        if (align < 0)
        {
            localPosTowerTop = Handle.transform.localPosition.y ;
            localPosTowerBot = Handle.transform.localPosition.y - handle.Data.length ;

        }

     
        // Evaluated only if the two spans overlap. Example: bottom -0.5 and top 0.5 overlap a
        // target of length 1, because the top is above 0 and the bottom is below 1.
        if ( localPosTowerTop > 0 && localPosTowerBot < target.Data.length )
        {


            Helper.CopyFrom(Container.transform, Picker.transform);

            Pose pose = GetPose(Container.transform.position);
            if (pose == null)
            {
                pose = new Pose(Container.transform.position, Container.transform.rotation);
                pose.CollisionValue = CheckCollision() ? 1 : -1;
                if (pose.CollisionValue == 1)
                {
                    pose.ConnectionValue = CheckConnection(pose);
                    pose.SaveComfortable(mOpenList);
                }

                AddPose(pose);
            }
            else
            {
                pose.LoadComfortable(mOpenList);
            }

            pose.Eval();
        }


        Picker.transform.parent = null;
        Handle.transform.parent = null;
    }
    private void ConnectEval(ConnectivityHingeScript handle, ConnectivityHingeScript target)
    {
        ActiveHideConnection();

        Helper.CopyFrom(Handle.transform, handle.transform);

        Handle.GetComponent<ConnectivityHingeScript>().Setup(handle.Data);
        Handle.layer = 28;

        Helper.CopyFrom(Picker.transform, Container.transform);
        Picker.transform.parent = Handle.transform;
        Picker.transform.localScale = new Vector3(1, 1, 1);


        float align = Vector3.Dot(handle.transform.up, target.transform.up);

        if (Handle.transform.up != target.transform.up && Handle.transform.up != -target.transform.up)
        {
            if (align > 0)
            {
                Vector3 vec = Vector3.Cross(Handle.transform.up, target.transform.up);

                vec.Normalize();
                var rad = Helper.Acos(Vector3.Dot(Handle.transform.up, target.transform.up));
                var angle = rad * Mathf.Rad2Deg;
                Handle.transform.Rotate(vec, angle, UnityEngine.Space.World);
            }
            else
            {
                Vector3 vec = Vector3.Cross(Handle.transform.up, -target.transform.up);

                vec.Normalize();
                var rad = Helper.Acos(Vector3.Dot(Handle.transform.up, -target.transform.up));
                var angle = rad * Mathf.Rad2Deg;
                Handle.transform.Rotate(vec, angle, UnityEngine.Space.World);
            }
        }

        Handle.transform.parent = target.transform;
        Handle.transform.localScale = new Vector3(1, 1, 1);
        // A hinge snaps straight onto the target's origin, and that pose is always evaluated.
        Handle.transform.localPosition = new Vector3(0, 0, 0);

        {
            Helper.CopyFrom(Container.transform, Picker.transform);

            Pose pose = GetPose(Container.transform.position);
            if (pose == null)
            {
                pose = new Pose(Container.transform.position, Container.transform.rotation);
                pose.CollisionValue = CheckCollision() ? 1 : -1;
                if (pose.CollisionValue == 1)
                {
                    pose.ConnectionValue = CheckConnection(pose);
                    pose.SaveComfortable(mOpenList);
                }

                AddPose(pose);
            }
            else
            {
                pose.LoadComfortable(mOpenList);
            }


            pose.Eval();
        }

        Picker.transform.parent = null;
        Handle.transform.parent = null;
    }

    private void ConnectEval(ConnectivityFixedScript handle, ConnectivityFixedScript target)
    {
        ActiveHideConnection();

        Helper.CopyFrom(Handle.transform, handle.transform);
        Handle.GetComponent<ConnectivityFixedScript>().Setup(handle.Data);
        Handle.layer = 28;

        Helper.CopyFrom(Picker.transform, Container.transform);
        Picker.transform.parent = Handle.transform;
        Picker.transform.localScale = new Vector3(1, 1, 1);


        float align = Vector3.Dot(handle.transform.up, target.transform.up);
        // A fixed socket is rotated only when it already faces roughly the same way as the target.
        if (Handle.transform.up != target.transform.up && align > 0)
        {
            Vector3 vec = Vector3.Cross(Handle.transform.up, target.transform.up);

            vec.Normalize();
            var rad = Helper.Acos(Vector3.Dot(Handle.transform.up, target.transform.up));
            var angle = rad * Mathf.Rad2Deg;
            Handle.transform.Rotate(vec, angle, UnityEngine.Space.World);
        }

        Handle.transform.parent = target.transform;
        Handle.transform.localScale = new Vector3(1, 1, 1);
        // Like the hinge, it snaps to the target origin without any further range check.
        Handle.transform.localPosition = new Vector3(0, 0, 0);

        {
            Helper.CopyFrom(Container.transform, Picker.transform);

            Pose pose = GetPose(Container.transform.position);
            if (pose == null)
            {
                pose = new Pose(Container.transform.position, Container.transform.rotation);
                pose.CollisionValue = CheckCollision() ? 1 : -1;
                if (pose.CollisionValue == 1)
                {
                    pose.ConnectionValue = CheckConnection(pose);
                    pose.SaveComfortable(mOpenList);
                }

                AddPose(pose);
            }
            else
            {
                pose.LoadComfortable(mOpenList);
            }


            pose.Eval();
        }

        Picker.transform.parent = null;
        Handle.transform.parent = null;
    }

    private void AlignGridRound(Vector3 pos)
    {
        // The snap offset depends on where the dragging block sits relative to the container
        // pivot, so the grid follows that block and not the pivot.
        Vector3 delta = DraggingBlock.transform.position - Container.transform.position;
        pos.x = Helper.AlignRound(pos.x, Global.FullUnitSize, Global.UnitSize - delta.x);
        pos.z = Helper.AlignRound(pos.z, Global.FullUnitSize, Global.UnitSize - delta.z);
        Container.transform.position = pos;
    }

    private void AlignGrid(Vector3 pos, int corner)
    {
        Vector3 delta = DraggingBlock.transform.position - Container.transform.position;
        if (corner == 0)
        {
            pos.x = Helper.AlignFloor(pos.x, Global.FullUnitSize, Global.UnitSize - delta.x);
            pos.z = Helper.AlignFloor(pos.z, Global.FullUnitSize, Global.UnitSize - delta.z);
        }
        if (corner == 1)
        {
            pos.x = Helper.AlignFloor(pos.x, Global.FullUnitSize, Global.UnitSize - delta.x) + Global.FullUnitSize;
            pos.z = Helper.AlignFloor(pos.z, Global.FullUnitSize, Global.UnitSize - delta.z);
        }
        if (corner == 2)
        {
            pos.x = Helper.AlignFloor(pos.x, Global.FullUnitSize, Global.UnitSize - delta.x);
            pos.z = Helper.AlignFloor(pos.z, Global.FullUnitSize, Global.UnitSize - delta.z) + Global.FullUnitSize;
        }
        if (corner == 3)
        {
            pos.x = Helper.AlignFloor(pos.x, Global.FullUnitSize, Global.UnitSize - delta.x) + Global.FullUnitSize;
            pos.z = Helper.AlignFloor(pos.z, Global.FullUnitSize, Global.UnitSize - delta.z) + Global.FullUnitSize;
        }
        Container.transform.position = pos;
    }

    private void ProcessRotate()
    {
        // Each newly pressed arrow key is handled in turn.
        KeyCode[] kc = {KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow};
        foreach (KeyCode key in kc)
        {
            if (Input.GetKeyDown(key))
            {
                ProcessRotate(key);
            }
        }
    }
    public void ProcessRotate(KeyCode key)
    {
        
        GameObject container = GetMachine<Creator>().Container;
        // Left and right turn the container 90 degrees about world up.
        if (key == KeyCode.LeftArrow) container.transform.Rotate(0, 90.0f, 0, Space.World);
        if (key == KeyCode.RightArrow) container.transform.Rotate(0, -90.0f, 0, Space.World);
        // Camera forward is flattened and reduced to its main horizontal axis. Example:
        // (0.3,-0.5,0.8) becomes (0,0,1), and the cross product of up with it gives the tilt axis
        // (1,0,0).
        Vector3 forward = Camera.main.transform.forward;
        forward.y = 0;

        if (Mathf.Abs(forward.x) > Math.Abs(forward.z))
        {
            forward.z = 0;
        }
        else
        {
            forward.x = 0;
        }
        forward.Normalize();
        Vector3 sideward = Vector3.Cross(Vector3.up, forward);
        // Up and down tilt the container 90 degrees about that horizontal axis.
        if (key == KeyCode.UpArrow) container.transform.Rotate(sideward, 90.0f, Space.World);
        if (key == KeyCode.DownArrow) container.transform.Rotate(sideward, -90.0f, Space.World);

        // The new rotation becomes the base rotation for all later placements.
        mOriginalUP = Container.transform.rotation;

        // The cached poses were built for the old rotation and would no longer match, so the cache
        // is emptied before placing again.
        mPoseList.Clear();

        PlaceSelectBlocks();
    }


    /// <summary>
    /// Sorts higher scores first. Example: a left score of 2 against a right score of 5 returns 1,
    /// so the left pose goes after the right one.
    /// </summary>
    private static int CompareByCurrentValueDescending(Pose lhs, Pose rhs)
    {
        if (lhs.CurrentValue < rhs.CurrentValue)
        {
            return 1;
        }
        else if (lhs.CurrentValue == rhs.CurrentValue)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

}
