/*
 * Runs a physics preview of the built model. On entry each placed block is cloned as a rigidbody
 * on layer 0, weighted from its block table row, and the clones are linked by fixed and hinge
 * joints found by overlapping each block's connection points with matching ones. The originals are
 * hidden while the clones fall and can be dragged with the mouse: the shared handle from Creator
 * is parented to the grabbed clone, and each frame a force pulls it toward the cursor. Exit
 * releases the handle, destroys the clones and shows the originals again.
 */
using UnityEngine;
using ByTheTale.StateMachine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Globalization;

public class SimulateState : State
{
    /// <summary>
    /// Layer given to every clone, and the only layer the pick raycast tests, through the mask 1
    /// &lt;&lt; 0 = 1.
    /// </summary>
    private const int SIMULATE_LAYER = 0;
    /// <summary>
    /// Longest ray, in world units, that can pick a clone to drag.
    /// </summary>
    private const float DRAG_DISTANCE = 1500f;

    /// <summary>
    /// True from a mouse-down that picked a clone until mouse-up or Exit; it gates the drag step in
    /// Execute.
    /// </summary>
    private bool mSimulateMouseDown;
    private BlockInstance mSimulateBlock;
    /// <summary>
    /// Borrowed from Creator and parented under the grabbed clone while held, so it has to be
    /// detached again before that clone is destroyed.
    /// </summary>
    private GameObject mSimulateHandler;

    /// <summary>
    /// Clones keyed by the InstanceID of the block they copy. ExpandNode looks up both ends of each
    /// joint here, so a partner block without an entry throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, BlockInstance> SimulateBlocks_ = new Dictionary<int, BlockInstance>();

    public override void Enter()
    {
        // Clone blocks for simulation

        foreach (var block in Creator.Instance.Blocks.Values)
        {
            // Each clone is built from the original's block reference and material, with
            // SimulateMode set before Load.
            var sblock = BlockInstanceManager.Create(block.Ref.ID, block.MaterialId);
            sblock.SimulateMode = true;
            sblock.Load();
            sblock.transform.position = block.transform.position;
            sblock.transform.rotation = block.transform.rotation;

            // Add physics
            var rigidbody = sblock.gameObject.AddComponent<Rigidbody>();
            // Mass is the Weight text from the block's table row, parsed with the invariant
            // culture so "0.5" reads as one half whatever the system locale; text that does not
            // parse throws and stops Enter part way.
            rigidbody.mass = float.Parse(BlockUI.Instance.GetBlockRow(sblock.Ref.ID).Weight, CultureInfo.InvariantCulture);
            rigidbody.angularDrag = 0.1f;
            rigidbody.drag = 0.1f;
            rigidbody.useGravity = true;
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            rigidbody.interpolation = RigidbodyInterpolation.None;
            // Centre of mass and inertia tensor are recomputed from the colliders the clone has at
            // this point.
            rigidbody.ResetCenterOfMass();
            rigidbody.ResetInertiaTensor();

            // Convert to simulation block
            sblock.gameObject.layer = SIMULATE_LAYER;

            // Set instance id
            sblock.InstanceID = block.InstanceID;
            // Indexer assignment, so a repeated instance id replaces the earlier entry instead of
            // throwing.
            SimulateBlocks_[block.InstanceID] = sblock;
        }

        // A second pass is needed because every joint points at the partner's clone, which must
        // already be in SimulateBlocks_. Each original is hidden right after its own joints are
        // built.
        foreach (var block in Creator.Instance.Blocks.Values)
        {
            ExpandNode(block.InstanceID);
            block.gameObject.SetActive(false);
        }

        base.Enter();
    }

    public override void Exit()
    {
        // A drag still held lets go of the shared handle as a mouse-up does, so it is not
        // destroyed with the clone it hangs on.
        if (mSimulateHandler != null)
        {
            mSimulateHandler.transform.parent = null;
            mSimulateHandler.SetActive(false);
        }
        mSimulateMouseDown = false;
        mSimulateBlock = null;
        mSimulateHandler = null;

        // Destroying a clone also removes the joints on it, and clearing the map lets a later
        // Enter start empty.
        foreach (var block in SimulateBlocks_.Values)
        {
            UnityEngine.Object.Destroy(block.gameObject);
        }
        SimulateBlocks_.Clear();

        foreach (var block in Creator.Instance.Blocks.Values)
        {
            block.gameObject.SetActive(true);
        }

        base.Exit();
    }

    public override void PhysicsExecute()
    {
        base.PhysicsExecute();
    }

    public override void Execute()
    {
        base.Execute();

        // Escape, or Slash released while Left Control is held, switches the machine to
        // SelectState.
        if (Input.GetKeyUp(KeyCode.Escape) || (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(KeyCode.Slash)))
        {
            Creator.Instance.ChangeState<SelectState>();
        }

        // Dragging
        if (mSimulateMouseDown && Input.GetMouseButton(0))
        {
            mSimulateHandler.SetActive(true);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The cursor ray is cut with a plane through the handle that faces the camera, so the
            // drag target keeps the handle's depth in the view.
            Plane p = new Plane(-Camera.main.transform.forward, mSimulateHandler.transform.position);
            float dist = 0;
            if (p.Raycast(ray, out dist))
            {
                Vector3 hit = ray.GetPoint(dist);
                Vector3 force = hit - mSimulateHandler.transform.position;
                // The pull is the handle-to-cursor offset times 50, applied at the handle as a
                // continuous force; a cursor 0.1 units away gives a force of 5.
                force = force * 50;
                mSimulateBlock.GetComponent<Rigidbody>().AddForceAtPosition(force, mSimulateHandler.transform.position, ForceMode.Force);

                // The line renderer draws the pull from the handle to the cursor.
                mSimulateHandler.GetComponent<LineRenderer>().SetPosition(0, mSimulateHandler.transform.position);
                mSimulateHandler.GetComponent<LineRenderer>().SetPosition(1, hit);
            }
        }

        // Move
        if (Input.GetMouseButtonDown(0))
        {
            // A click over UI is ignored; otherwise the ray takes the nearest collider on the
            // simulate layer within DRAG_DISTANCE.
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!EventSystem.current.IsPointerOverGameObject() &&
                Physics.Raycast(ray, out hit, DRAG_DISTANCE, 1 << SIMULATE_LAYER))
            {
                // Validate raycast on simulate layer should not be on other blocks
                if (hit.collider.transform.parent == null)
                {
                    return;
                }

                // The hit collider sits on a child of the block object, so the block is looked up
                // on its parent; without a BlockInstance there no drag starts.
                mSimulateBlock = hit.collider.transform.parent.GetComponent<BlockInstance>();
                if (mSimulateBlock == null)
                {
                    return;
                }

                mSimulateHandler = Creator.Instance.Handler;
                // The handle is shrunk to 0.2 and put at the hit point. Parenting it to the clone
                // makes it follow the clone, so the force point in the drag step moves with the
                // block.
                mSimulateHandler.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                mSimulateHandler.transform.position = hit.point;
                mSimulateHandler.transform.parent = mSimulateBlock.gameObject.transform;
                mSimulateMouseDown = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // The handle is detached before being hidden so it outlives the clone, and then all
            // drag state is cleared.
            if (mSimulateHandler != null)
            {
                mSimulateHandler.transform.parent = null;
                mSimulateHandler.SetActive(false);
            }

            mSimulateMouseDown = false;
            mSimulateBlock = null;
            mSimulateHandler = null;
        }
    }

    /// <summary>
    /// Builds the joints for one block's clone. For each connection point of the original it
    /// overlaps a box against that point's match layer, and each fitting partner found gets a joint
    /// from this clone to the partner's clone. Joint kind and break limits depend on the connection
    /// type.
    /// </summary>
    private void ExpandNode(int id)
    {
        var p = Creator.Instance.Blocks[id];
        var sp = SimulateBlocks_[id];

        foreach (var c in p.Connections)
        {
            if (c.Type == ConnectivityType.Field)
            {
                var p1 = c as ConnectivityFieldScript;
                // The field's origin is one corner, so the box centre sits half the width and half
                // the height in from it, lifted 0.08 along local up. The half-extents match that
                // size with zero thickness, so a 2 by 4 field is centred 2 and 4 half-units in.
                var colliders = Physics.OverlapBox(p1.transform.TransformPoint(new Vector3(Global.HalfUnitSize * p1.Width, 0.08f, Global.HalfUnitSize * p1.Height)),
                    new Vector3(Global.HalfUnitSize * p1.Width, 0, Global.HalfUnitSize * p1.Height), p1.transform.rotation, (1 << p1.GetMatchLayer()));
                foreach (var collider in colliders)
                {
                    ConnectivityFieldScript p2 = collider.gameObject.GetComponent<ConnectivityFieldScript>();
                    // FitCheck gives how far the two fields engage. Zero or less adds no joint,
                    // and the break force grows with the amount: an amount of 4 breaks at 400.
                    int amount = ConnectivityFieldScript.FitCheck(p1, p2);
                    if (amount > 0)
                    {
                        var fixedJoint = sp.gameObject.AddComponent<FixedJoint>();
                        fixedJoint.connectedBody = SimulateBlocks_[p2.Block.InstanceID].GetComponent<Rigidbody>();
                        fixedJoint.autoConfigureConnectedAnchor = true;
                        fixedJoint.enableCollision = true;
                        fixedJoint.enablePreprocessing = false;
                        fixedJoint.breakForce = amount * 100;
                    }
                }
            }
            
            if (c.Type == ConnectivityType.Axel)
            {
                var h1 = c as ConnectivityAxelScript;
                // A thin box along the axle's local up axis, centred at half its length, so it
                // covers the axle from its origin to its far end.
                var colliders = Physics.OverlapBox(h1.transform.TransformPoint(new Vector3(0, h1.Data.length * 0.5f, 0)),
                    new Vector3(0, h1.Data.length * 0.5f, 0), h1.transform.rotation, (1 << h1.GetMatchLayer()));
                foreach (var collider in colliders)
                {
                    var h2 = collider.GetComponent<ConnectivityAxelScript>();
                    if (h1.IsFit(h2, true))
                    {
                        var edge = new BlockGraphEdge();
                        edge.LocalNode = h1;
                        edge.RemoteNode = h2;
                        edge.Rotatable = true;
                        // A pair whose two axle types add up to 9 is non-rotatable: its hinge is
                        // held by limits at 0 degrees.
                        if (h1.Data.type + h2.Data.type == 9) edge.Rotatable = false;
                        // The hinge sits midway between the two axle origins and turns about this
                        // axle's up axis.
                        edge.Position = (h1.transform.position + h2.transform.position) * 0.5f;
                        edge.Axis = h1.transform.up;

                        var hinge = sp.gameObject.AddComponent<HingeJoint>();
                        hinge.connectedBody = SimulateBlocks_[h2.Block.InstanceID].GetComponent<Rigidbody>();

                        // Configure constraints
                        hinge.anchor = sp.transform.worldToLocalMatrix.MultiplyPoint(edge.Position);
                        hinge.axis = sp.transform.worldToLocalMatrix.MultiplyVector(h1.transform.up);
                        // The connected anchor is the same point in the other body's frame.
                        hinge.autoConfigureConnectedAnchor = false;
                        hinge.connectedAnchor = hinge.connectedBody.transform.worldToLocalMatrix.MultiplyPoint(edge.Position);
                        hinge.useLimits = !edge.Rotatable;
                        hinge.enableCollision = true;
                        hinge.enablePreprocessing = false;
                        // A force or torque above 200 breaks the hinge, and the two blocks then
                        // move apart.
                        hinge.breakForce = 200;
                        hinge.breakTorque = 200;
                    }
                }
            }
            if (c.Type == ConnectivityType.Hinge)
            {
                var l1 = c as ConnectivityHingeScript;
                // Hinge points are matched at a single spot: a zero-size box at the point's
                // position on its match layer.
                var colliders = Physics.OverlapBox(l1.transform.position,
                    new Vector3(0, 0, 0), Quaternion.identity, (1 << l1.GetMatchLayer()));
                foreach (var collider in colliders)
                {
                    var l2 = collider.GetComponent<ConnectivityHingeScript>();
                    if (l1.IsFit(l2,true))
                    {
                        var edge = new BlockGraphEdge();
                        edge.LocalNode = l1;
                        edge.RemoteNode = l2;
                        edge.Rotatable=true;
                        // As with axles, the hinge sits midway between the two points and turns
                        // about this point's up axis.
                        edge.Position = (l1.transform.position + l2.transform.position) * 0.5f;
                        edge.Axis = l1.transform.up;

                        var hinge = sp.gameObject.AddComponent<HingeJoint>();
                        hinge.connectedBody = SimulateBlocks_[l2.Block.InstanceID].GetComponent<Rigidbody>();

                        // Configure constraints
                        hinge.anchor = sp.transform.worldToLocalMatrix.MultiplyPoint(edge.Position);
                        hinge.axis = sp.transform.worldToLocalMatrix.MultiplyVector(l1.transform.up);
                        hinge.autoConfigureConnectedAnchor = false;
                        hinge.connectedAnchor = hinge.connectedBody.transform.worldToLocalMatrix.MultiplyPoint(edge.Position);
                        hinge.enableCollision = true;
                        hinge.enablePreprocessing = false;
                        hinge.breakForce = 200;
                        hinge.breakTorque = 200;

                    }
                }
            }

            if (c.Type == ConnectivityType.Fixed)
            {
                var f1 = c as ConnectivityFixedScript;
                // Fixed points are probed the same way as hinge points. A fitting pair is held
                // rigidly until 500, which is stronger than a stud joint with fewer than 5 engaged
                // and stronger than any hinge.
                var colliders = Physics.OverlapBox(f1.transform.position,
                    new Vector3(0, 0, 0), Quaternion.identity, (1 << f1.GetMatchLayer()));
                foreach (var collider in colliders)
                {
                    var f2 = collider.GetComponent<ConnectivityFixedScript>();
                    if (f1.IsFit(f2))
                    {
                        var fixedJoint = sp.gameObject.AddComponent<FixedJoint>();
                        fixedJoint.connectedBody = SimulateBlocks_[f2.Block.InstanceID].GetComponent<Rigidbody>();
                        fixedJoint.autoConfigureConnectedAnchor = true;
                        fixedJoint.enableCollision = true;
                        fixedJoint.enablePreprocessing = false;
                        fixedJoint.breakForce = 500;
                    }
                }
            }
        }
    }
}
