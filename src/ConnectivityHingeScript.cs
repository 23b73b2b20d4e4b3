/*
 * Hinge connection point. Setup picks layer 18 or 19 by type parity and adds a 0.2 box collider.
 * UpdateActivity flags it connected when a paired hinge found at its position passes IsFit with
 * the position check.
 */
using UnityEngine;

// 铰链：绕本地 up 转动；type 2k 与 2k+1 配对
public class ConnectivityHingeScript : ConnectivityScript
{
    public LEGOPrimitiveConnectivityHinge Data;

    public override ConnectivityType Type => ConnectivityType.Hinge;

    // 有方向的铰链不能反向连接
    public bool IsOriented => Data.oriented;

    public void Setup(LEGOPrimitiveConnectivityHinge data)
    {
        Data = data;
        Init(18 + (data.type & 1), Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
    }

    // 类型配对；checkPos 时还要位置重合、同轴（有方向时同向）
    public bool IsFit(ConnectivityHingeScript other, bool checkPos = false)
    {
        if ((Data.type ^ 1) != other.Data.type)
            return false;
        if (!checkPos)
            return true;
        // Same-facing axes (positive dot) always pass. Opposite-facing axes pass only when neither
        // hinge is oriented.
        return Helper.Equal(transform.position, other.transform.position) && Helper.IsCommonAxis(transform.up, other.transform.up)
            && (Vector3.Dot(transform.up, other.transform.up) > 0f || !IsOriented && !other.IsOriented);
    }

    /// <summary>
    /// A zero-size box at the point's position only finds colliders that contain that point.
    /// </summary>
    public override void UpdateActivity() => UpdateActivity<ConnectivityHingeScript>(transform.position, Vector3.zero, Quaternion.identity, other => IsFit(other, true));
}
