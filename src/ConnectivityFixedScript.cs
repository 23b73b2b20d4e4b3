/*
 * Fixed connection point, also used for slider data by copying only the slider's type. Setup puts
 * it on layer 20 or 21 by the lowest bit of its type, with a 0.2 box collider. UpdateActivity
 * marks it connected when a paired point containing its position passes IsFit.
 */
using UnityEngine;

// 固定连接（Slider 也按固定处理）：type 2k 与 2k+1 配对
public class ConnectivityFixedScript : ConnectivityScript
{
    public LEGOPrimitiveConnectivityFixed Data;

    public override ConnectivityType Type => ConnectivityType.Fixed;

    public void Setup(LEGOPrimitiveConnectivityFixed data)
    {
        Data = data;
        Init(20 + (data.type & 1), Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
    }

    public void Setup(LEGOPrimitiveConnectivitySlider data) => Setup(new LEGOPrimitiveConnectivityFixed { type = data.type });

    // 类型配对且朝向相同；位置由调用方在本连接点处的点查询保证（碰撞盒 0.2 见方）
    public bool IsFit(ConnectivityFixedScript other) => (Data.type ^ 1) == other.Data.type && Vector3.Dot(transform.up, other.transform.up) > 0.7f;

    public override void UpdateActivity() => UpdateActivity<ConnectivityFixedScript>(transform.position, Vector3.zero, Quaternion.identity, IsFit);
}
