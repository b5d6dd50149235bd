// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Perspective camera at its Transform, looking along forward, with a vertical field of view
    /// and the Screen size in pixels (origin bottom-left). Screen z is the distance along forward.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        /// <summary>First enabled camera on an active live object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    if (g.tag != "MainCamera" || !g.LiveActive) continue;
                    foreach (Component c in g.components)
                        if (c is Camera cam && cam.enabledFlag) return cam;
                }
                return null;
            }
        }

        /// <summary>Old name of main.</summary>
        public static Camera mainCamera => main;

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = Math.Abs(l.z) < 1e-7f ? 1e-7f : l.z, th = TanHalf;
            return new Vector3((l.x / (z * th * aspect) + 1f) * 0.5f * Screen.width,
                (l.y / (z * th) + 1f) * 0.5f * Screen.height, l.z);
        }

        /// <summary>The world point at screen (x, y) and distance z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            return t.position + t.rotation * (ViewDirection(position) * position.z);
        }

        /// <summary>Ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = ViewDirection(position);
            return new Ray(t.position + t.rotation * (d * nearClipPlane), t.rotation * d);
        }

        // Camera-space direction with z = 1 through a screen point.
        Vector3 ViewDirection(Vector3 screen)
        {
            float nx = Screen.width > 0 ? 2f * screen.x / Screen.width - 1f : 0f;
            float ny = Screen.height > 0 ? 2f * screen.y / Screen.height - 1f : 0f;
            float th = TanHalf;
            return new Vector3(nx * th * aspect, ny * th, 1f);
        }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            var c = (Camera)src;
            fieldOfView = c.fieldOfView;
            nearClipPlane = c.nearClipPlane;
            farClipPlane = c.farClipPlane;
        }
    }
}
