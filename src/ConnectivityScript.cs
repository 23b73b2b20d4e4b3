/*
 * Base for all connection points. Init records the resting layer, finds the owning BlockInstance
 * on the parent, and creates or resizes the BoxCollider. SetLayer switches between that layer and
 * the moving layer. UpdateActivity<T> clears the connected flag, then sets it when any overlapping
 * T on the mask passes the subclass's fit test. Active and Deactive enable or disable the
 * collider.
 */
using UnityEngine;

// 连接点基类。每个连接点是零件下的一个子物体，带一个按连接点大小设置的 BoxCollider。
// 层：静止时公、母各占一层（场 14/15，轴 16/17，铰链 18/19，固定 20/21），配对层 = 本层 ^ 1；
// 移动中零件的连接点都在 13 层，移动零件自己的查询（256、2048、16384 和配对层）都找不到它们。
public abstract class ConnectivityScript : MonoBehaviour
{
    public const int MovingLayer = 13;

    public BlockInstance Block;
    /// <summary>
    /// Best fraction of points connected during a move, raised by field checks; IsComfortable needs
    /// it to reach 1.
    /// </summary>
    public float Comfortable;
    protected int mLayer;
    protected bool mConnected;

    public abstract ConnectivityType Type { get; }

    public virtual bool IsOpen => !mConnected;

    public bool IsComfortable() => Comfortable >= 1f;

    public int GetMatchLayer() => mLayer ^ 1;

    public void SetLayer(bool moving) => gameObject.layer = moving ? MovingLayer : mLayer;

    public void Active() => GetComponent<BoxCollider>().enabled = true;

    public void Deactive() => GetComponent<BoxCollider>().enabled = false;

    // 重新计算哪些点已连上：只和同一状态（都静止或都在移动）的连接点比较
    public abstract void UpdateActivity();

    /// <summary>
    /// A moving point only sees other moving points and a resting point only its paired layer, so a
    /// moving part is never counted as joined to a resting one.
    /// </summary>
    protected int ActivityMask => gameObject.layer == MovingLayer ? 1 << MovingLayer : 1 << GetMatchLayer();

    // 框内有与本点配对的 T 类连接点即为已连上
    protected void UpdateActivity<T>(Vector3 center, Vector3 halfExtents, Quaternion rotation, System.Func<T, bool> isFit) where T : ConnectivityScript
    {
        // Reset first, so the flag stays false when nothing fits.
        mConnected = false;
        foreach (Collider c in Physics.OverlapBox(center, halfExtents, rotation, ActivityMask))
        {
            T other = c.GetComponent<T>();
            if (other != null && isFit(other))
                mConnected = true;
        }
    }

    protected void Init(int layer, Vector3 center, Vector3 size)
    {
        mLayer = layer;
        // Block stays null when the point has no parent or the parent has no BlockInstance.
        Block = transform.parent != null ? transform.parent.GetComponent<BlockInstance>() : null;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null)
            box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        gameObject.layer = layer;
    }
}
