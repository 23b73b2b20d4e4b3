/*
 * Flying camera: mouse motion turns its yaw and pitch angles while the right button is held, and
 * the rotation is rebuilt from them every frame. WASD moves along the current facing and E/Q along
 * world up, at MoveSpeed units per second. Set starts it from another camera's pose.
 */
using UnityEngine;

/// <summary>
/// 自由相机（手持模式）：WASD/QE 移动，右键转向
/// </summary>
public class FreeCamera : MonoBehaviour
{
    public float MoveSpeed = 10f;
    public float LookSpeed = 4f;
    float yaw;
    float pitch;

    /// <summary>
    /// 从相机当前位姿开始自由飞行
    /// </summary>
    public void Set(Camera camera)
    {
        transform.position = camera.transform.position;
        Vector3 e = camera.transform.eulerAngles;
        yaw = e.y;
        // Unity reports pitch in 0..360; mapping it to -180..180 turns a slight upward look such
        // as 350 into -10 before the ±89 clamp.
        pitch = e.x > 180f ? e.x - 360f : e.x;
    }

    void Update()
    {
        if (Input.GetMouseButton(1))
        {
            yaw += Input.GetAxis("Mouse X") * LookSpeed;
            pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * LookSpeed, -89f, 89f);
        }
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        Vector3 move = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) move += transform.forward;
        if (Input.GetKey(KeyCode.S)) move -= transform.forward;
        if (Input.GetKey(KeyCode.D)) move += transform.right;
        if (Input.GetKey(KeyCode.A)) move -= transform.right;
        if (Input.GetKey(KeyCode.E)) move += Vector3.up;
        if (Input.GetKey(KeyCode.Q)) move -= Vector3.up;
        transform.position += move * MoveSpeed * Time.deltaTime;
    }
}
