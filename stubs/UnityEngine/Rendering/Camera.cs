// Stand-in for Unity's UnityEngine.Camera (engine not available here; nothing is rendered): projection maths only.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera mainCache;

        /// <summary>
        /// fieldOfView and nearClipPlane are read-only here, unlike Unity's Camera, so projections
        /// always use 60 degrees and 0.3.
        /// </summary>
        public float fieldOfView { get; } = 60f;
        public float nearClipPlane { get; } = 0.3f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public int cullingMask { get; set; } = -1;
        public bool allowMSAA { get; set; } = true;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                if (IsMain(mainCache))
                {
                    return mainCache;
                }
                mainCache = null;
                foreach (GameObject go in GameObject.SceneObjects)
                {
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        foreach (Camera cam in go.GetComponents<Camera>())
                        {
                            if (cam.enabled)
                            {
                                return mainCache = cam;
                            }
                        }
                    }
                }
                return null;
            }
        }

        static bool IsMain(Camera cam) => cam != null && cam.enabled && !cam.gameObject.IsAsset && cam.gameObject.activeInHierarchy && cam.gameObject.CompareTag("MainCamera");

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        /// <summary>
        /// Computed only; Unity's Camera.aspect can also be set.
        /// </summary>
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        // Half extents of the view at distance 1 along forward.
        Vector2 HalfView()
        {
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector2(h * aspect, h);
        }

        Vector2 ToNdc(Vector3 screen)
        {
            Rect r = pixelRect;
            return new Vector2((screen.x - r.x) / r.width * 2f - 1f, (screen.y - r.y) / r.height * 2f - 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 n = ToNdc(position), v = HalfView();
            Quaternion q = transform.rotation;
            Vector3 dir = q * Vector3.right * (n.x * v.x) + q * Vector3.up * (n.y * v.y) + q * Vector3.forward;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Quaternion q = transform.rotation;
            Vector3 d = position - transform.position;
            float x = Vector3.Dot(d, q * Vector3.right), y = Vector3.Dot(d, q * Vector3.up), z = Vector3.Dot(d, q * Vector3.forward);
            Vector2 v = HalfView();
            Rect r = pixelRect;
            return new Vector3(r.x + (x / (z * v.x) + 1f) * 0.5f * r.width, r.y + (y / (z * v.y) + 1f) * 0.5f * r.height, z);
        }

        /// <summary>
        /// Draws nothing, unlike Unity's Camera.Render, which renders the view to its target.
        /// </summary>
        public void Render()
        {
        }
    }
}
