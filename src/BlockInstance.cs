/*
 * Manages one placed building block in the scene and answers placement questions about it. Load
 * looks up the block definition by the GameObject's name, assigns meshes and materials, and sizes
 * the box collider. It also creates child objects for each collision primitive, kept in
 * Collisions, and each connection point, kept in Connections; Start calls Load only while Ref is
 * still unset. SetState moves those children between physics layers 8 and 9 at rest and 11 and 12
 * while moving, and the check methods rely on that split through their masks (256 is layer 8, 2048
 * layer 11, 16384 layer 14). CheckConnection and GetConnectBlock run the same per-type overlap
 * queries, one counting fits and the other collecting the fitting blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the block's root object, whose children "block", "edge", "parent" and "mesh" Load finds
/// by name, so the object must provide them. Collisions and Connections are filled only by Load and
/// never cleared in this class.
/// </summary>
public class BlockInstance : MonoBehaviour
{
    public MeshRenderer BlockRender;
    public MeshRenderer BoundingRender;
    public MeshRenderer EdgeRender;
    /// <summary>
    /// Block definition found by GameObject name in Load; null means Load found no definition and
    /// left the instance unconfigured, and any non-null value makes Start skip Load.
    /// </summary>
    public Block Ref;
    public int InstanceID;
    /// <summary>
    /// Material key passed to MaterialManager.Get; Load reads it, so it must be set before Load
    /// runs, and SetMaterial updates it together with the cached material.
    /// </summary>
    public string MaterialId;
    /// <summary>
    /// Computed once in Load by Helper.GetR from the definition's geometry bounding.
    /// </summary>
    public float R;
    /// <summary>
    /// When true, Load stops after meshes, materials and collider, so no collision objects or
    /// connection points exist and the collision and connection checks find nothing to test.
    /// </summary>
    public bool ShowMode;
    /// <summary>
    /// When true, Load disables the box collider, leaves collision objects on their default layer,
    /// and skips the stick lookup and all connection points.
    /// </summary>
    public bool SimulateMode;
    public bool IsConnectionDirty;
    /// <summary>
    /// Cached normal material; SetFitState(true) puts it back on the block renderer.
    /// </summary>
    private Material blockMaterial;
    /// <summary>
    /// The "m_fit" material, loaded once in Load and shown by SetFitState(false).
    /// </summary>
    private Material fitMaterial;
    /// <summary>
    /// Assigned and sized by Load only outside SimulateMode; AABB reads its bounds.
    /// </summary>
    public BoxCollider Collider;
    public bool Visit;
    /// <summary>
    /// Set by Load when Ref.ID is one of its listed stick IDs; CheckMovingStudCollision lets studs
    /// with value 1 or 3 overlap blocks that have it.
    /// </summary>
    public bool HaveStick;
    /// <summary>
    /// Half extents of the per-point probe box in CheckMovingStudCollision;
    /// CheckRotatingStudCollision uses the wider StudRotateHalfSize, 0.2 instead of 0.16 in x and z
    /// with the same 0.04 in y, so it reports studs slightly farther away.
    /// </summary>
    public static Vector3 StudDetectHalfSize = new Vector3(0.16f, 0.04f, 0.16f);
    public static Vector3 StudRotateHalfSize = new Vector3(0.2f, 0.04f, 0.2f);
    /// <summary>
    /// Cube and sphere objects built from the definition's collision primitives; their localScale
    /// is the full size, so the checks halve it to get box half extents.
    /// </summary>
    public List<GameObject> Collisions = new List<GameObject>();
    /// <summary>
    /// Connection point components in the order of the definition's connectivity items.
    /// </summary>
    public List<ConnectivityScript> Connections = new List<ConnectivityScript>();

    /// <summary>
    /// show=true hides the block mesh and shows every collision object's renderer; false does the
    /// reverse. The edge renderer is not touched.
    /// </summary>
    public void ShowColliderMode(bool show)
    {
        this.BlockRender.enabled = !show;
        foreach (GameObject collision in this.Collisions)
            collision.GetComponent<MeshRenderer>().enabled = show;
    }

    /// <summary>
    /// Reading returns only the block renderer's state; setting also drives the edge renderer, but
    /// only while Global.ShowOutline is on, so with outlines off the edge keeps its previous state.
    /// </summary>
    public bool Visible
    {
        get => BlockRender.enabled;
        set
        {
            BlockRender.enabled = value;
            if (!Global.ShowOutline)
                return;
            EdgeRender.enabled = value;
        }
    }

    /// <summary>
    /// Does nothing while this component is disabled, so no connection recomputes its activity
    /// then.
    /// </summary>
    public void ReCalculateConnectiveActivity()
    {
        if (!this.enabled)
            return;
        foreach (ConnectivityScript connection in this.Connections)
            connection.UpdateActivity();
    }

    /// <summary>
    /// Activates every connection regardless of its open state.
    /// </summary>
    public void ActiveAllConnection()
    {
        foreach (ConnectivityScript connection in this.Connections)
            connection.Active();
    }

    /// <summary>
    /// Deactivates only connections whose IsOpen is false and leaves open ones as they are.
    /// </summary>
    public void DeactiveCloseConnection()
    {
        foreach (ConnectivityScript connection in this.Connections)
        {
            if (!connection.IsOpen)
                connection.Deactive();
        }
    }

    public void DeactiveAllConnection()
    {
        foreach (ConnectivityScript connection in this.Connections)
            connection.Deactive();
    }

    /// <summary>
    /// Captures the definition ID, instance ID, material key and the world, not local, position and
    /// rotation.
    /// </summary>
    public BlockNode Save() => new BlockNode()
    {
        BlockId = this.Ref.ID,
        InstanceId = this.InstanceID,
        Position = this.transform.position,
        Rotation = this.transform.rotation,
        MaterialId = this.MaterialId
    };

    /// <summary>
    /// Stores both the key and the resolved material in blockMaterial, so a later SetFitState(true)
    /// restores this material and not the one chosen in Load.
    /// </summary>
    public void SetMaterial(string materialId)
    {
        this.MaterialId = materialId;
        this.blockMaterial = MaterialManager.Get(this.MaterialId);
        this.BlockRender.material = this.blockMaterial;
    }

    /// <summary>
    /// Returns false when rotating the block would push a stud into something, true otherwise.
    /// First pass: for each active stud field of this block whose whole-field box overlaps layer 8,
    /// each interior open point with value below 4 is probed with a StudRotateHalfSize box. Second
    /// pass: for each own collision object that overlaps layer 14, the stud fields found there are
    /// probed the same way against layer 11. It reads the persistent open state, unlike
    /// CheckMovingStudCollision.
    /// </summary>
    public bool CheckRotatingStudCollision()
    {
        foreach (ConnectivityScript connection in this.Connections)
        {
            if (connection.Type == ConnectivityType.Custom2DField)
            {
                ConnectivityFieldScript connectivityFieldScript = (ConnectivityFieldScript) connection;
                if (connectivityFieldScript.IsStud)
                {
                    if (connectivityFieldScript.Activity != 0)
                    {
                        // Half extents cover the whole field, HalfUnitSize per cell along x and z,
                        // minus 0.02 per axis; only when this coarse box hits does the per-point
                        // loop run.
                        Vector3 size = new Vector3(Global.HalfUnitSize * connectivityFieldScript.Width, 0.0f, Global.HalfUnitSize * connectivityFieldScript.Height) - new Vector3(0.02f, 0.02f, 0.02f);
                        if (Physics.CheckBox(connectivityFieldScript.Center, size, connectivityFieldScript.transform.rotation, 256))
                        {
                            // The loops start at 1 and stop before Width and Height, so only
                            // interior grid points are probed; a field with Width 3 and Height 2
                            // checks (1,1) and (2,1), and a Width or Height of 1 checks nothing.
                            for (int w = 1; w < connectivityFieldScript.Width; ++w)
                            {
                                for (int h = 1; h < connectivityFieldScript.Height; ++h)
                                {
                                    if (connectivityFieldScript.GetOpenState(w, h))
                                    {
                                        var polarity = connectivityFieldScript.GetValue(w, h);
                                        // Only points whose value V1 is below 4 are probed; other
                                        // points never block.
                                        if (polarity.V1 < 4)
                                        {
                                            // The point lies w and h units along the field's local
                                            // x and z, raised 0.08 in y, and is converted to world
                                            // space for an axis-aligned probe.
                                            Vector3 worldPosition = connectivityFieldScript.transform.TransformPoint(new Vector3(w * Global.UnitSize, 0.08f, h * Global.UnitSize));
                                            if (Physics.CheckBox(worldPosition, BlockInstance.StudRotateHalfSize, Quaternion.identity, 256))
                                            {
                                                if (Global.DebugMode)
                                                    Helper.DebugDrawPoint(worldPosition, Color.red, 5f, 10f);
                                                // The first blocking stud ends the check; in debug
                                                // mode the drawn point marks where it was.
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // This pass uses the block's own collision objects to find stud fields on layer 14, then
        // checks those fields' points against layer 11, where SetState puts the collision objects
        // of a moving block.
        foreach (GameObject collision in Collisions)
        {
            if (Physics.CheckBox(collision.transform.position, collision.transform.localScale * 0.5f, collision.transform.rotation, 16384))
            {
                Collider[] collArr = Physics.OverlapBox(collision.transform.position, collision.transform.localScale * 0.5f, collision.transform.rotation, 16384);
                foreach (Collider collider in collArr)
                {
                    // Relies on every collider found on layer 14 carrying a
                    // ConnectivityFieldScript, since the result is used directly.
                    ConnectivityFieldScript component = collider.GetComponent<ConnectivityFieldScript>();
                    if (component.IsStud)
                    {
                        if (component.Activity != 0)
                        {
                            for (int w = 1; w < component.Width; ++w)
                            {
                                for (int h = 1; h < component.Height; ++h)
                                {
                                    if (component.GetOpenState(w, h))
                                    {
                                        var polarity = component.GetValue(w, h);
                                        if (polarity.V1 < 4)
                                        {
                                            Vector3 worldPosition = component.transform.TransformPoint(new Vector3(w * Global.UnitSize, 0.08f, h * Global.UnitSize));
                                            if (Physics.CheckBox(worldPosition, BlockInstance.StudRotateHalfSize, Quaternion.identity, 2048))
                                            {
                                                if (Global.DebugMode)
                                                    Helper.DebugDrawPoint(worldPosition, Color.yellow, 5f, 10f);
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached only when neither pass found a blocking stud.
        return true;
    }

    /// <summary>
    /// Runs the same two passes as CheckRotatingStudCollision, but for translation. Each field's
    /// temporary open state is refreshed with UpdateActivityTemp and read through GetOpenStateTemp.
    /// Points are probed with the smaller StudDetectHalfSize, and studs whose value is 1 or 3 may
    /// pass when stick blocks are involved.
    /// </summary>
    public bool CheckMovingStudCollision()
    {
        foreach (ConnectivityScript connection in this.Connections)
        {
            if (connection.Type == ConnectivityType.Custom2DField)
            {
                ConnectivityFieldScript connectivityFieldScript = (ConnectivityFieldScript) connection;
                if (connectivityFieldScript.IsStud)
                {
                    if (connectivityFieldScript.Activity != 0)
                    {
                        Vector3 size = new Vector3(Global.HalfUnitSize * connectivityFieldScript.Width, 0.0f, Global.HalfUnitSize * connectivityFieldScript.Height) - new Vector3(0.02f, 0.02f, 0.02f);
                        if (Physics.CheckBox(connectivityFieldScript.Center, size, connectivityFieldScript.transform.rotation, 256))
                        {
                            // Refreshes the temporary state before GetOpenStateTemp is read in the
                            // loop below; the persistent GetOpenState is not used in this method.
                            connectivityFieldScript.UpdateActivityTemp();
                            for (int w = 1; w < connectivityFieldScript.Width; ++w)
                            {
                                for (int h = 1; h < connectivityFieldScript.Height; ++h)
                                {
                                    if (connectivityFieldScript.GetOpenStateTemp(w, h))
                                    {
                                        var polarity = connectivityFieldScript.GetValue(w, h);
                                        if (polarity.V1 < 4)
                                        {
                                            Vector3 worldPosition = connectivityFieldScript.transform.TransformPoint(new Vector3(w * Global.UnitSize, 0.08f, h * Global.UnitSize));
                                            if (Physics.CheckBox(worldPosition, BlockInstance.StudDetectHalfSize, Quaternion.identity, 256))
                                            {
                                                if (Global.DebugMode)
                                                    Helper.DebugDrawPoint(worldPosition, Color.red, 5f, 10f);
                                                // A hit on a point with value 1 or 3 is allowed only
                                                // against stick blocks: each overlapped layer 8
                                                // collider's parent, the owning block since Load
                                                // parents collision objects to it, must have
                                                // HaveStick, otherwise the check fails. A hit on any
                                                // other value fails at once.
                                                if (connectivityFieldScript.GetValue(w, h).V1 == 1 || connectivityFieldScript.GetValue(w, h).V1 == 3)
                                                {
                                                    Collider[] array = Physics.OverlapBox(worldPosition, BlockInstance.StudDetectHalfSize, Quaternion.identity, 256);
                                                    foreach (Collider collider in array)
                                                    {
                                                        // If every overlapped block has HaveStick, the loop
                                                        // ends without returning and scanning moves on to
                                                        // the next point.
                                                        if (!collider.transform.parent.GetComponent<BlockInstance>().HaveStick)
                                                            return false;
                                                    }
                                                }
                                                else
                                                    return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // This pass mirrors the rotating check against layer 11, with the stick exemption taken
        // from this block's side.
        foreach (GameObject collision in Collisions)
        {
            if (Physics.CheckBox(collision.transform.position, collision.transform.localScale * 0.5f, collision.transform.rotation, 16384))
            {
                Collider[] collArr = Physics.OverlapBox(collision.transform.position, collision.transform.localScale * 0.5f, collision.transform.rotation, 16384);
                foreach (Collider collider in collArr)
                {
                    ConnectivityFieldScript component = collider.GetComponent<ConnectivityFieldScript>();
                    if (component.IsStud)
                    {
                        if (component.Activity != 0)
                        {
                            component.UpdateActivityTemp();
                            for (int w = 1; w < component.Width; ++w)
                            {
                                for (int h = 1; h < component.Height; ++h)
                                {
                                    if (component.GetOpenStateTemp(w, h))
                                    {
                                        var polarity = component.GetValue(w, h);
                                        if (polarity.V1 < 4)
                                        {
                                            Vector3 worldPosition = component.transform.TransformPoint(new Vector3(w * Global.UnitSize, 0.08f, h * Global.UnitSize));
                                            if (Physics.CheckBox(worldPosition, BlockInstance.StudDetectHalfSize, Quaternion.identity, 2048))
                                            {
                                                if (Global.DebugMode)
                                                    Helper.DebugDrawPoint(worldPosition, Color.yellow, 5f, 10f);
                                                // Here the exemption depends on this block: with
                                                // HaveStick true, a hit on a value 1 or 3 point is
                                                // skipped by continue and the h loop goes on; every
                                                // other hit returns false.
                                                if (component.GetValue(w, h).V1 == 1 || component.GetValue(w, h).V1 == 3)
                                                {
                                                    if (this.HaveStick)
                                                        continue;
                                                }
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Tests each collision object, spheres included, as an oriented box with half extents
    /// localScale/2 at its world position and rotation against layer 8; any overlap gives false,
    /// and an empty Collisions list gives true.
    /// </summary>
    public bool CheckCollision()
    {
        foreach (GameObject collision in this.Collisions)
        {
            if (Physics.CheckBox(collision.transform.position, collision.transform.localScale * 0.5f, collision.transform.rotation, 256))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Counts fits between this block's connections and matching connections nearby, returning -1
    /// as soon as a field check reports a negative count. Each matched partner's hash code is XORed
    /// into pose.ConnectionHash, so the same set of partners gives the same hash in any order:
    /// partners A and B change it by hA^hB either way, and a partner matched twice cancels out.
    /// </summary>
    public int CheckConnection(Pose pose)
    {
        int count = 0;
        foreach (ConnectivityScript connection in this.Connections)
        {
            if (connection.Type == ConnectivityType.Custom2DField)
            {
                ConnectivityFieldScript connectivityFieldScript = (ConnectivityFieldScript) connection;
                // Inactive fields are skipped; the axel, fixed and hinge branches below have no
                // activity test.
                if (connectivityFieldScript.Activity != 0)
                {
                    // The query box sits at the field's middle, raised 0.08 in y, with zero
                    // height, spanning local x from 0 to 2*HalfUnitSize*Width and z likewise with
                    // Height; only colliders on the layer from GetMatchLayer are returned.
                    foreach (Collider collider in Physics.OverlapBox(connectivityFieldScript.transform.TransformPoint(new Vector3(Global.HalfUnitSize * connectivityFieldScript.Width, 0.08f, Global.HalfUnitSize * connectivityFieldScript.Height)), new Vector3(Global.HalfUnitSize * connectivityFieldScript.Width, 0.0f, Global.HalfUnitSize * connectivityFieldScript.Height), connectivityFieldScript.transform.rotation, 1 << connectivityFieldScript.GetMatchLayer()))
                    {
                        ConnectivityFieldScript component = collider.gameObject.GetComponent<ConnectivityFieldScript>();
                        // A negative MoveFitCheck result makes the whole method return -1,
                        // discarding fits already counted and hash changes already made.
                        int fitCount = ConnectivityFieldScript.MoveFitCheck(connectivityFieldScript, component);
                        if (fitCount < 0)
                            return -1;
                        // Only partners with at least one fit enter the hash; a zero result adds
                        // nothing.
                        if (fitCount > 0)
                            pose.ConnectionHash ^= component.GetHashCode();
                        count += fitCount;
                    }
                }
            }
            if (connection.Type == ConnectivityType.Axel)
            {
                ConnectivityAxelScript connectivityAxelScript = (ConnectivityAxelScript) connection;
                // A thin box along the axel's local y from 0 to Data.length, with zero width in x
                // and z.
                foreach (Collider collider in Physics.OverlapBox(connectivityAxelScript.transform.TransformPoint(new Vector3(0.0f, connectivityAxelScript.Data.length * 0.5f, 0.0f)), new Vector3(0.0f, connectivityAxelScript.Data.length * 0.5f, 0.0f), connectivityAxelScript.transform.rotation, 1 << connectivityAxelScript.GetMatchLayer()))
                {
                    ConnectivityAxelScript component = collider.GetComponent<ConnectivityAxelScript>();
                    if (connectivityAxelScript.IsFit(component, true))
                    {
                        ++count;
                        pose.ConnectionHash ^= component.GetHashCode();
                    }
                }
            }
            if (connection.Type == ConnectivityType.Fixed)
            {
                ConnectivityFixedScript connectivityFixedScript = (ConnectivityFixedScript) connection;
                // A zero-size box at the point's position, so only partner colliders containing
                // that point are found.
                foreach (Collider collider in Physics.OverlapBox(connectivityFixedScript.transform.position, new Vector3(), Quaternion.identity, 1 << connectivityFixedScript.GetMatchLayer()))
                {
                    ConnectivityFixedScript component = collider.GetComponent<ConnectivityFixedScript>();
                    if (connectivityFixedScript.IsFit(component))
                    {
                        ++count;
                        pose.ConnectionHash ^= component.GetHashCode();
                    }
                }
            }
            if (connection.Type == ConnectivityType.Hinge)
            {
                ConnectivityHingeScript connectivityHingeScript = (ConnectivityHingeScript) connection;
                foreach (Collider collider in Physics.OverlapBox(connectivityHingeScript.transform.position, new Vector3(), Quaternion.identity, 1 << connectivityHingeScript.GetMatchLayer()))
                {
                    ConnectivityHingeScript component = collider.GetComponent<ConnectivityHingeScript>();
                    if (connectivityHingeScript.IsFit(component, true))
                    {
                        ++count;
                        pose.ConnectionHash ^= component.GetHashCode();
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Appends to the caller's list the Block of every fitting partner. It uses the same query
    /// shapes as CheckConnection, but with ConnectivityFieldScript.IsFit instead of MoveFitCheck
    /// and no activity test on fields. The list is not cleared first, and a block reached through
    /// several connections is added once per fit.
    /// </summary>
    public void GetConnectBlock(List<BlockInstance> list)
    {
        foreach (ConnectivityScript connection in this.Connections)
        {
            if (connection.Type == ConnectivityType.Custom2DField)
            {
                ConnectivityFieldScript connectivityFieldScript = (ConnectivityFieldScript) connection;
                foreach (Collider collider in Physics.OverlapBox(connectivityFieldScript.transform.TransformPoint(new Vector3(Global.HalfUnitSize * connectivityFieldScript.Width, 0.08f, Global.HalfUnitSize * connectivityFieldScript.Height)), new Vector3(Global.HalfUnitSize * connectivityFieldScript.Width, 0.0f, Global.HalfUnitSize * connectivityFieldScript.Height), connectivityFieldScript.transform.rotation, 1 << connectivityFieldScript.GetMatchLayer()))
                {
                    ConnectivityFieldScript component = collider.gameObject.GetComponent<ConnectivityFieldScript>();
                    if (ConnectivityFieldScript.IsFit(connectivityFieldScript, component))
                        list.Add(component.Block);
                }
            }
            if (connection.Type == ConnectivityType.Axel)
            {
                ConnectivityAxelScript connectivityAxelScript = (ConnectivityAxelScript) connection;
                foreach (Collider collider in Physics.OverlapBox(connectivityAxelScript.transform.TransformPoint(new Vector3(0.0f, connectivityAxelScript.Data.length * 0.5f, 0.0f)), new Vector3(0.0f, connectivityAxelScript.Data.length * 0.5f, 0.0f), connectivityAxelScript.transform.rotation, 1 << connectivityAxelScript.GetMatchLayer()))
                {
                    ConnectivityAxelScript component = collider.GetComponent<ConnectivityAxelScript>();
                    if (connectivityAxelScript.IsFit(component, true))
                        list.Add(component.Block);
                }
            }
            if (connection.Type == ConnectivityType.Fixed)
            {
                ConnectivityFixedScript connectivityFixedScript = (ConnectivityFixedScript) connection;
                foreach (Collider collider in Physics.OverlapBox(connectivityFixedScript.transform.position, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity, 1 << connectivityFixedScript.GetMatchLayer()))
                {
                    ConnectivityFixedScript component = collider.GetComponent<ConnectivityFixedScript>();
                    if (connectivityFixedScript.IsFit(component))
                        list.Add(component.Block);
                }
            }
            if (connection.Type == ConnectivityType.Hinge)
            {
                ConnectivityHingeScript connectivityHingeScript = (ConnectivityHingeScript) connection;
                foreach (Collider collider in Physics.OverlapBox(connectivityHingeScript.transform.position, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity, 1 << connectivityHingeScript.GetMatchLayer()))
                {
                    ConnectivityHingeScript component = collider.GetComponent<ConnectivityHingeScript>();
                    if (connectivityHingeScript.IsFit(component, true))
                        list.Add(component.Block);
                }
            }
        }
    }

    /// <summary>
    /// true restores blockMaterial and false shows the "m_fit" material loaded in Load.
    /// </summary>
    public void SetFitState(bool fit)
    {
        if (fit)
            this.BlockRender.material = this.blockMaterial;
        else
            this.BlockRender.material = this.fitMaterial;
    }

    /// <summary>
    /// Moving puts collision objects on layer 11 and the root on layer 12; resting uses 8 and 9,
    /// the layers Load assigns. The 256 masks in the checks therefore hit resting collision objects
    /// and the 2048 masks hit moving ones.
    /// </summary>
    public void SetState(bool moving)
    {
        if (moving)
        {
            foreach (GameObject collision in this.Collisions)
                collision.layer = 11;
            foreach (ConnectivityScript connection in this.Connections)
                connection.SetLayer(true);
            this.gameObject.layer = 12;
        }
        else
        {
            foreach (GameObject collision in this.Collisions)
                collision.layer = 8;
            foreach (ConnectivityScript connection in this.Connections)
                connection.SetLayer(false);
            this.gameObject.layer = 9;
        }
        // The checks use children's localScale as world half extents, which match the real size
        // only while the root scale is 1.
        this.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Depends on Load having assigned Collider, which it does only outside SimulateMode.
    /// </summary>
    public Bounds AABB => this.Collider.bounds;

    /// <summary>
    /// Hiding returns early and keeps the current material; Selected switches to "m_selected",
    /// Connected to "m_connected", and any other state keeps the current material.
    /// </summary>
    public void ShowBounding(bool show = true, BoundingState state = BoundingState.Selected)
    {
        this.BoundingRender.enabled = show;
        if (!show)
            return;
        if (state == BoundingState.Selected)
            this.BoundingRender.material = MaterialManager.Get("m_selected");
        if (state != BoundingState.Connected)
            return;
        this.BoundingRender.material = MaterialManager.Get("m_connected");
    }

    /// <summary>
    /// Builds the instance from the definition named like the GameObject, and returns with nothing
    /// set up if BlockManager has none. The steps run in a fixed order with early exits. Renderers,
    /// meshes and materials are always set, then the collider is sized or disabled for
    /// SimulateMode. ShowMode stops after that; otherwise collision objects and their visibility
    /// follow. SimulateMode then stops before the stick flag and the connection points.
    /// </summary>
    public void Load()
    {
        this.Ref = BlockManager.Get(this.gameObject.name);
        if (this.Ref == null)
            return;
        this.BlockRender = this.transform.Find("block").GetComponentInChildren<MeshRenderer>();
        this.BlockRender.GetComponent<MeshFilter>().mesh = Ref.Mesh;
        this.EdgeRender = this.transform.Find("edge").GetComponentInChildren<MeshRenderer>();
        this.EdgeRender.GetComponent<MeshFilter>().mesh = Ref.EdgeMesh;
        // Edge and bounding renderers start hidden; the edge is turned on later only when
        // Global.ShowOutline is set and ShowMode did not exit first.
        this.EdgeRender.enabled = false;
        this.BoundingRender = this.gameObject.GetComponent<MeshRenderer>();
        this.gameObject.GetComponent<MeshFilter>().mesh = Ref.BoundingMesh;
        this.BoundingRender.enabled = false;
        Helper.Set(this.transform.Find("parent"), Ref.ParentPosition, Ref.ParentRotation, Ref.ParentScale);
        Helper.Set(this.transform.Find("mesh"), Ref.MeshPosition, Ref.MeshRotation, Ref.MeshScale);
        this.R = Helper.GetR(Ref.GeometryBounding);
        // Uses MaterialId as already set on the component.
        this.blockMaterial = MaterialManager.Get(MaterialId);
        this.BlockRender.material = this.blockMaterial;
        this.fitMaterial = MaterialManager.Get("m_fit");
        if (!this.SimulateMode)
        {
            this.Collider = this.gameObject.GetComponent<BoxCollider>();
            // The collider is fitted to the definition's bounding data and the root goes to layer
            // 9, the resting layer used by SetState.
            this.Collider.center = Helper.GetCenter(Ref.Bounding);
            this.Collider.size = Helper.GetSize(Ref.Bounding);
            this.gameObject.layer = 9;
        }
        else
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (this.ShowMode)
            return;
        foreach (object obj in Ref.Collision.Items)
        {
            if (obj is LEGOPrimitiveCollisionBox)
            {
                LEGOPrimitiveCollisionBox legoPrimitiveCollisionBox = obj as LEGOPrimitiveCollisionBox;
                GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
                if (!this.SimulateMode)
                    gameObject.layer = 8;
                gameObject.name = "CollisionBox";
                gameObject.transform.parent = this.transform;
                // Scale is twice sX, sY and sZ; the checks later use localScale*0.5, which is
                // exactly those values, as box half extents.
                gameObject.transform.localScale = new Vector3(legoPrimitiveCollisionBox.sX, legoPrimitiveCollisionBox.sY, legoPrimitiveCollisionBox.sZ) * 2f;
                gameObject.transform.localPosition = new Vector3(legoPrimitiveCollisionBox.tx, legoPrimitiveCollisionBox.ty, legoPrimitiveCollisionBox.tz);
                gameObject.transform.Rotate(new Vector3(legoPrimitiveCollisionBox.ax, legoPrimitiveCollisionBox.ay, legoPrimitiveCollisionBox.az), legoPrimitiveCollisionBox.angle);
                this.Collisions.Add(gameObject);
            }
            if (obj is LEGOPrimitiveCollisionSphere)
            {
                LEGOPrimitiveCollisionSphere legoPrimitiveCollisionSphere = obj as LEGOPrimitiveCollisionSphere;
                GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                if (!this.SimulateMode)
                    gameObject.layer = 8;
                gameObject.name = "CollisionSphere";
                gameObject.transform.parent = this.transform;
                // The primitive sphere has diameter 1, so scaling by radius*2 gives the stated
                // radius.
                gameObject.transform.localScale = new Vector3(legoPrimitiveCollisionSphere.radius, legoPrimitiveCollisionSphere.radius, legoPrimitiveCollisionSphere.radius) * 2f;
                gameObject.transform.localPosition = new Vector3(legoPrimitiveCollisionSphere.tx, legoPrimitiveCollisionSphere.ty, legoPrimitiveCollisionSphere.tz);
                gameObject.transform.Rotate(new Vector3(legoPrimitiveCollisionSphere.ax, legoPrimitiveCollisionSphere.ay, legoPrimitiveCollisionSphere.az), legoPrimitiveCollisionSphere.angle);
                this.Collisions.Add(gameObject);
            }
        }
        // CreatePrimitive gives each object a visible renderer, so they are hidden here unless
        // Global.ShowCollider is set.
        if (!Global.ShowCollider)
        {
            foreach (GameObject collision in this.Collisions)
                collision.GetComponent<MeshRenderer>().enabled = false;
        }
        if (Global.ShowOutline)
            this.EdgeRender.enabled = true;
        if (this.SimulateMode)
            return;
        // HaveStick becomes true when the definition ID equals one of these entries; the search
        // stops at the first match.
        string[] stickIds = new string[]
        {
            "STICK_BLOCK_ID_01", "STICK_BLOCK_ID_02", "STICK_BLOCK_ID_03", "STICK_BLOCK_ID_04",
            "STICK_BLOCK_ID_05", "STICK_BLOCK_ID_06", "STICK_BLOCK_ID_07", "STICK_BLOCK_ID_08",
            "STICK_BLOCK_ID_09", "STICK_BLOCK_ID_10", "STICK_BLOCK_ID_11", "STICK_BLOCK_ID_12",
            "STICK_BLOCK_ID_13", "STICK_BLOCK_ID_14", "STICK_BLOCK_ID_15", "STICK_BLOCK_ID_16",
            "STICK_BLOCK_ID_17", "STICK_BLOCK_ID_18", "STICK_BLOCK_ID_19", "STICK_BLOCK_ID_20",
            "STICK_BLOCK_ID_21", "STICK_BLOCK_ID_22", "STICK_BLOCK_ID_23", "STICK_BLOCK_ID_24"
        };
        for (int i = 0; i < stickIds.Length; i++)
        {
            if (Ref.ID == stickIds[i])
            {
                this.HaveStick = true;
                break;
            }
        }
        // Each connectivity item becomes an empty child named after its kind, placed at the item's
        // local offset and rotated by its angle about its axis. It gets a connection component
        // configured by Setup, and that component is added to Connections in item order.
        foreach (object obj in Ref.Connectivity.Items)
        {
            if (obj is LEGOPrimitiveConnectivityCustom2DField)
            {
                LEGOPrimitiveConnectivityCustom2DField connectivityCustom2DField = obj as LEGOPrimitiveConnectivityCustom2DField;
                GameObject gameObject = new GameObject();
                gameObject.name = "FieldX";
                gameObject.transform.parent = this.transform;
                gameObject.transform.localPosition = new Vector3(connectivityCustom2DField.tx, connectivityCustom2DField.ty, connectivityCustom2DField.tz);
                gameObject.transform.Rotate(new Vector3(connectivityCustom2DField.ax, connectivityCustom2DField.ay, connectivityCustom2DField.az), connectivityCustom2DField.angle);
                gameObject.AddComponent<ConnectivityFieldScript>().Setup(connectivityCustom2DField);
                this.Connections.Add(gameObject.GetComponent<ConnectivityFieldScript>());
            }
            if (obj is LEGOPrimitiveConnectivityAxel)
            {
                LEGOPrimitiveConnectivityAxel connectivityAxel = obj as LEGOPrimitiveConnectivityAxel;
                GameObject gameObject = new GameObject();
                gameObject.name = "Axel";
                gameObject.transform.parent = this.transform;
                gameObject.transform.localPosition = new Vector3(connectivityAxel.tx, connectivityAxel.ty, connectivityAxel.tz);
                gameObject.transform.Rotate(new Vector3(connectivityAxel.ax, connectivityAxel.ay, connectivityAxel.az), connectivityAxel.angle);
                gameObject.AddComponent<ConnectivityAxelScript>().Setup(connectivityAxel);
                this.Connections.Add(gameObject.GetComponent<ConnectivityAxelScript>());
            }
            if (obj is LEGOPrimitiveConnectivityFixed)
            {
                LEGOPrimitiveConnectivityFixed connectivityFixed = obj as LEGOPrimitiveConnectivityFixed;
                GameObject gameObject = new GameObject();
                gameObject.name = "Fixed";
                gameObject.transform.parent = this.transform;
                gameObject.transform.localPosition = new Vector3(connectivityFixed.tx, connectivityFixed.ty, connectivityFixed.tz);
                gameObject.transform.Rotate(new Vector3(connectivityFixed.ax, connectivityFixed.ay, connectivityFixed.az), connectivityFixed.angle);
                gameObject.AddComponent<ConnectivityFixedScript>().Setup(connectivityFixed);
                this.Connections.Add(gameObject.GetComponent<ConnectivityFixedScript>());
            }
            if (obj is LEGOPrimitiveConnectivityHinge)
            {
                LEGOPrimitiveConnectivityHinge connectivityHinge = obj as LEGOPrimitiveConnectivityHinge;
                GameObject gameObject = new GameObject();
                gameObject.name = "Hinge";
                gameObject.transform.parent = this.transform;
                gameObject.transform.localPosition = new Vector3(connectivityHinge.tx, connectivityHinge.ty, connectivityHinge.tz);
                gameObject.transform.Rotate(new Vector3(connectivityHinge.ax, connectivityHinge.ay, connectivityHinge.az), connectivityHinge.angle);
                gameObject.AddComponent<ConnectivityHingeScript>().Setup(connectivityHinge);
                this.Connections.Add(gameObject.GetComponent<ConnectivityHingeScript>());
            }
            if (obj is LEGOPrimitiveConnectivitySlider)
            {
                LEGOPrimitiveConnectivitySlider connectivitySlider = obj as LEGOPrimitiveConnectivitySlider;
                GameObject gameObject = new GameObject();
                gameObject.name = "Slider";
                gameObject.transform.parent = this.transform;
                gameObject.transform.localPosition = new Vector3(connectivitySlider.tx, connectivitySlider.ty, connectivitySlider.tz);
                gameObject.transform.Rotate(new Vector3(connectivitySlider.ax, connectivitySlider.ay, connectivitySlider.az), connectivitySlider.angle);
                gameObject.AddComponent<ConnectivityFixedScript>().Setup(connectivitySlider);
                this.Connections.Add(gameObject.GetComponent<ConnectivityFixedScript>());
            }
        }
    }

    /// <summary>
    /// Load appends to Collisions and Connections without clearing them, so skipping it when Ref is
    /// already set keeps an instance loaded earlier from getting duplicate children.
    /// </summary>
    private void Start()
    {
        if (Ref != null)
            return;
        this.Load();
    }

    private void OnDestroy()
    {
    }
}
