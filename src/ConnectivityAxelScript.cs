/*
 * Axle and axle-hole connection point. Setup stores the data and sizes the collider along local
 * up, putting axles on layer 16 and holes on 17. IsFit pairs one axle with one hole. With checkPos
 * it also needs the two to share a line and overlap along it. UpdateActivity runs that check
 * against paired points found along this point's span.
 */
using UnityEngine;

// 轴与轴孔：从本地原点沿 up 长 Data.length。type < 5 为轴（1 十字轴），否则为孔（6 圆孔，8 十字孔）；
// 十字轴在十字孔里（类型和为 9）不能转动。
public class ConnectivityAxelScript : ConnectivityScript
{
    public LEGOPrimitiveConnectivityAxel Data;

    public override ConnectivityType Type => ConnectivityType.Axel;

    // 轴总还能再穿别的孔，孔被占用后关闭
    public override bool IsOpen => Data.type < 5 || !mConnected;

    public void Setup(LEGOPrimitiveConnectivityAxel data)
    {
        Data = data;
        Init(data.type < 5 ? 16 : 17, new Vector3(0f, data.length * 0.5f, 0f), new Vector3(0.2f, data.length, 0.2f));
    }

    // 一轴一孔；checkPos 时还要共线且沿轴有重叠
    public bool IsFit(ConnectivityAxelScript other, bool checkPos)
    {
        if ((Data.type < 5) == (other.Data.type < 5))
            return false;
        if (!checkPos)
            return true;
        Vector3 axis = transform.up;
        Vector3 d = other.transform.position - transform.position;
        // t0 and t1 are where the other point's two ends fall on this axis, and the perpendicular
        // part of d must be about zero. Example: this point has length 2 and the other starts 1.5
        // along the same direction with length 1. Then t0 = 1.5 and t1 = 2.5, which overlap
        // because 2.5 > E and 1.5 < 2 - E.
        float t0 = Vector3.Dot(d, axis);
        float t1 = t0 + Vector3.Dot(other.transform.up, axis) * other.Data.length;
        return Helper.IsCommonAxis(axis, other.transform.up) && (d - axis * t0).magnitude < Helper.E
            && Mathf.Max(t0, t1) > Helper.E && Mathf.Min(t0, t1) < Data.length - Helper.E;
    }

    /// <summary>
    /// The query box is flat in x and z, so it only reaches colliders crossing the axis line from 0
    /// to length.
    /// </summary>
    public override void UpdateActivity() => UpdateActivity<ConnectivityAxelScript>(transform.TransformPoint(new Vector3(0f, Data.length * 0.5f, 0f)),
        new Vector3(0f, Data.length * 0.5f, 0f), transform.rotation, other => IsFit(other, true));
}
