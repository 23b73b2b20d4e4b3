/*
 * Orbit camera that stores no angles of its own. Each frame it reads yaw, pitch and distance back
 * from its transform and Target, applies UI and mouse input, then places itself on the sphere
 * around Target. Mouse input is ignored while the pointer is over UI. A rotation or zoom set
 * through CameraControl keeps applying every frame until cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 模型相机：围绕 Target 右键旋转，中键平移，滚轮缩放（相对 Target 的位姿即状态，外部可直接设置相机或 Target）
/// </summary>
public class ModelCamera : MonoBehaviour
{
    public GameObject Target;
    public float Distance
    {
        get { return Vector3.Distance(transform.position, Target.transform.position); }
    }
    public float WheelSpeed = 10f;
    public float TranslationSpeed = 0.7f;

    bool uiRotate;
    bool uiZoom;
    Vector3 uiDelta;

    void Awake()
    {
        if (Target == null)
        {
            Target = new GameObject("CameraTarget");
        }
    }

    /// <summary>
    /// UI 按钮 / 双指 持续旋转 (delta.x, delta.y) 或缩放 (delta.z)，(false, false, 0) 停止
    /// </summary>
    public void CameraControl(bool rotate, bool zoom, Vector3 delta)
    {
        uiRotate = rotate;
        uiZoom = zoom;
        uiDelta = delta;
    }

    void Update() // before Grid.Update, which sets the grid level from the distance on a wheel turn
    {
        float distance = Distance;
        Vector3 e = transform.eulerAngles;
        float x = e.y;
        // Pitch 0..360 is mapped to -180..180 before the ±89 clamp, e.g. 350 becomes -10.
        float y = e.x > 180f ? e.x - 360f : e.x;
        if (uiRotate)
        {
            x += uiDelta.x * Time.deltaTime * 20f;
            y += uiDelta.y * Time.deltaTime * 20f;
        }
        if (uiZoom)
        {
            distance = Zoom(distance, uiDelta.z);
        }
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetMouseButton(1))
            {
                x += Input.GetAxis("Mouse X") * 4f;
                y -= Input.GetAxis("Mouse Y") * 4f;
            }
            if (Input.GetMouseButton(2))
            {
                // Pan speed grows with distance: at distance 50 and the default speed, k = 0.7 ×
                // 50 × 0.02 = 0.7.
                float k = TranslationSpeed * distance * 0.02f;
                Target.transform.position -= (transform.right * Input.GetAxis("Mouse X") + transform.up * Input.GetAxis("Mouse Y")) * k;
            }
            distance = Zoom(distance, Input.GetAxis("Mouse ScrollWheel") * WheelSpeed * 0.1f);
        }
        Quaternion rotation = Quaternion.Euler(Mathf.Clamp(y, -89f, 89f), x, 0f);
        transform.rotation = rotation;
        transform.position = Target.transform.position - rotation * Vector3.forward * distance;
    }

    static float Zoom(float distance, float amount)
    {
        // Scales the distance by 1 - amount and keeps it within 1..500; e.g. 10 with amount 0.1
        // gives 9.
        return Mathf.Clamp(distance * (1f - amount), 1f, 500f);
    }
}
