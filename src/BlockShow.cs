/*
 * Orbits this object around Targer at a set Distance, steering the angles x and y with a
 * right-mouse drag. Nothing happens until Roate turns roate on. Start snapshots the tuning values
 * so that BackMove can restore them later. InitPos places the object at the current angles
 * straight away, while LateUpdate keeps following the target each frame, either smoothed or
 * snapped.
 */
using UnityEngine;
public class BlockShow : MonoBehaviour
{
    /// <summary>
    /// Gates LateUpdate: while false, mouse input is ignored and the object is not moved. It can
    /// only be set from outside, through the write-only Roate.
    /// </summary>
    private bool roate = false;
    public bool Roate
    {
        set
        {
            roate = value;
        }
    }
    public Transform Targer;
    public float XSpeed = 200.0f;
    public float YSpeed = 200.0f;
    public float MSpeed = 10.0f;
    public float Distance = 2;

    public float MaxDistance = 30;
    public float MinDitance = 2;
    /// <summary>
    /// A lock of 0 means no lock on that side, because LateUpdate only applies a lock whose value
    /// is nonzero. The Y locks follow the same rule.
    /// </summary>
    public float XLeftLock; //Lock the rotate 
    public float XRightLock;
    public float YLeftLock;
    public float YRightLock;

    public float YMinLimit = -50f;
    public float YMaxLimit = 50f;
    private float curDistance;

    public bool NeedDamping = true;
    public float Damping = 5.0f;

    public float x = -25f;
    public float y = 18;
    /// <summary>
    /// One-shot overrides: a nonzero value replaces x or y on the next active LateUpdate and is
    /// then reset to 0, so an angle of exactly 0 cannot be set this way.
    /// </summary>
    public float DefaultX;
    public float DefaultY;
    private float TargetX;
    private float TargetY;
    private float TargetZ;
    /// <summary>
    /// Copies the starting settings into the Cur fields, which BackMove uses as its restore point;
    /// the Y locks and the speeds are not part of this snapshot.
    /// </summary>
    void Start()
    {
        curDistance = Distance;
        CurMax = MaxDistance;
        CurMin = MinDitance;
        CurYMin = YMinLimit;
        CurYMax = YMaxLimit;
        CurDamping = Damping;
        CurRightLock = XRightLock;
        CurLeftLock = XLeftLock;
        CurX = x;
        CurY = y;
        TargetX = Targer.position.x;
        TargetY = Targer.position.y;
        TargetZ = Targer.position.z;
     

    }
    private float CurMax;
    private float CurMin;
    private float CurYMin;
    private float CurYMax;
    private float CurDamping;
    private float CurX;
    private float CurY;
    private float CurRightLock;
    private float CurLeftLock;
    public void BackMove()
    {
        Distance = curDistance;
        MaxDistance = CurMax;
        MinDitance = CurMin;
        YMinLimit = CurYMin;
        YMaxLimit = CurYMax;
        Damping = CurDamping;
        XRightLock = CurRightLock;
        XLeftLock = CurLeftLock;
        x = CurX;
        y = CurY;
    }
    /// <summary>  
    /// 用来控制摄像机。  
    /// </summary>  
    void LateUpdate()
    {
        #region 題目模式
        if (!roate)
        {
            return;
        }
        #endregion


        // Runs only at normal time scale, so a paused or slowed game leaves the camera where it
        // is.
        if (Time.timeScale == 1 && Targer)
        {
            if (Input.GetMouseButton(1))
            {
                //只更新xy的值，但并不应用这个改变  
                x += Input.GetAxis("Mouse X") * XSpeed * 0.02f;
                y -= Input.GetAxis("Mouse Y") * YSpeed * 0.02f;
                y = ClampAngle(y, YMinLimit, YMaxLimit);
            }

            // The locks are enforced every frame, even when no drag happens, so changing a lock
            // takes effect at once.
            if (XLeftLock != 0 && x < XLeftLock)
            {
                x = XLeftLock;
            }
            if (XRightLock != 0 && x > XRightLock)
            {
                x = XRightLock;
            }
            if (YLeftLock != 0 && y < YLeftLock)
            {
                y = YLeftLock;
            }
            if (YRightLock != 0 && y > YRightLock)
            {
                y = YRightLock;
            }
            if (DefaultX != 0)
            {
                x = DefaultX;
                DefaultX = 0;
            }
            if (DefaultY != 0)
            {
                y = DefaultY;
                DefaultY = 0;
            }

            Distance = Mathf.Clamp(Distance, MinDitance, MaxDistance);
               Quaternion rotation = Quaternion.Euler(y, x, 0);
            //表示创建一个旋转，沿z轴旋转0度，沿x轴旋转y度，沿y轴旋转x度。（欧拉角）（分别用于前后、上下、左右旋转）  
            Vector3 targetoff = new Vector3(0, 0, -Distance);
            //目的地信息
            Vector3 position = rotation * targetoff + Targer.position;
            //用position进行方向插值的实现，表达最终的摄像头的方向 

            //rotation * targetoff 表达的是与原点构成的向量，加上要指定的Targer的transform.position 则是摄像机相对与原点应该的位置  
            if (NeedDamping)
            {
                // Moves part of the remaining gap each frame: at 60 fps with Damping 5, the factor
                // is about 0.083, so roughly 8% of the distance is closed per frame.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * Damping);
                transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * Damping);
            }
            else
            {
                transform.rotation = rotation;
                transform.position = position;
            }
        }
    }

    /// <summary>
    /// 初始化摄像机位置
    /// </summary>
    public void InitPos()
    {

        // Uses the same placement formula as LateUpdate, but skips the locks, the clamping of
        // Distance and the one-shot defaults.
        Quaternion rotation = Quaternion.Euler(y, x, 0);
        Vector3 targetoff = new Vector3(0, 0, -Distance);
        Vector3 position = rotation * targetoff + Targer.position;

        //只有 LateUpdate 在转动时才接着插值，否则一次到位
        if (NeedDamping && roate)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * Damping);
            transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * Damping);
        }
        else
        {
            transform.rotation = rotation;
            transform.position = position;
        }
    }


    /// <summary>
    /// 限制角度范围
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps only once. For example, -370 becomes -10, which the clamp then keeps within
        // YMinLimit to YMaxLimit.
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

}
