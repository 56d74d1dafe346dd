// Stand-in for UnityEngine (CoreModule): Camera with a plain perspective projection onto the screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool allowHDR = true;
        public int cullingMask = -1;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.Live)
                {
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                    {
                        foreach (Component component in go.Components)
                        {
                            if (component is Camera camera && camera.enabled)
                            {
                                return camera;
                            }
                        }
                    }
                }
                return null;
            }
        }

        private float Aspect
        {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
        }

        private float TanHalfFov
        {
            get { return MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float x = Vector3.Dot(d, transform.right);
            float y = Vector3.Dot(d, transform.up);
            float z = Vector3.Dot(d, transform.forward);
            float h = z * TanHalfFov;
            float w = h * Aspect;
            return new Vector3(0.5f + 0.5f * x / w, 0.5f + 0.5f * y / h, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = position.z * TanHalfFov;
            float w = h * Aspect;
            float x = (position.x - 0.5f) * 2f * w;
            float y = (position.y - 0.5f) * 2f * h;
            return transform.position + transform.right * x + transform.up * y + transform.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            // The whole Screen size is used here. Unity scales by the camera's pixel rect, so the
            // results match only when the camera's viewport covers the full screen.
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = new Vector3(position.x / Math.Max(Screen.width, 1), position.y / Math.Max(Screen.height, 1), nearClipPlane);
            Vector3 origin = ViewportToWorldPoint(viewport);
            return new Ray(origin, origin - transform.position);
        }
    }
}
