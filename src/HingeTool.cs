/*
 * Sphere handle for turning a hinge. CreateHingeController places it on a circle of Radius around
 * an axis. Update drags it, reporting each angle to Command.OnSetRotation, and calls
 * Command.OnAfterRotate on release. A drag starts only when a left click hits the handle. While
 * dragging, the handle sits at whatever angle OnSetRotation returns.
 */
using UnityEngine;

/// <summary>
/// 铰链旋转手柄：拖动手柄绕轴旋转（第 29 层，Tag "Constraint"）
/// </summary>
public class HingeTool : MonoBehaviour
{
    public static HingeTool Instance { get; private set; }

    public float Radius = 2f;
    GameObject handle;
    Vector3 center;
    Vector3 axis;
    Vector3 zeroDir;        //角度 0 对应的方向
    bool dragging;

    void Awake()
    {
        Instance = this;
    }

    public void CreateHingeController(Vector3 target, Vector3 direction, float angle)
    {
        DestoryHingeController();
        center = target;
        axis = direction.normalized;
        // The zero direction must be perpendicular to the axis; when the axis is nearly vertical
        // (axis = up gives a zero cross product), world right is used instead.
        zeroDir = Vector3.Cross(axis, Vector3.up);
        if (zeroDir.sqrMagnitude < 0.01f)
        {
            zeroDir = Vector3.Cross(axis, Vector3.right);
        }
        zeroDir.Normalize();
        handle = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        handle.name = "HingeController";
        handle.layer = 29;
        handle.tag = "Constraint";
        handle.transform.localScale = Vector3.one * 0.5f;
        SetHandleAngle(angle);
    }

    public void DestoryHingeController()
    {
        if (handle)
        {
            Destroy(handle);
        }
        handle = null;
        dragging = false;
    }

    void SetHandleAngle(float angle)
    {
        handle.transform.position = center + Quaternion.AngleAxis(angle, axis) * zeroDir * Radius;
    }

    void Update()
    {
        if (!handle)
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The mask 1 << 29 limits the ray to the handle's layer.
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 29) && hit.transform.gameObject == handle)
        {
            dragging = true;
        }
        if (!dragging)
        {
            return;
        }
        float enter;
        if (Input.GetMouseButton(0) && new Plane(axis, center).Raycast(ray, out enter))
        {
            Vector3 v = Vector3.ProjectOnPlane(ray.GetPoint(enter) - center, axis);
            if (v.sqrMagnitude > 1e-6f)
            {
                float angle = Vector3.SignedAngle(zeroDir, v, axis);
                // SignedAngle returns -180..180; negatives are shifted into 0..360, so -90 is sent
                // as 270.
                SetHandleAngle(Command.OnSetRotation(angle < 0 ? angle + 360f : angle));
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            dragging = false;
            Command.OnAfterRotate();
        }
    }
}
