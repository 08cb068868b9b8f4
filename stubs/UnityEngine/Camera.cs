// Stand-in for Unity's Camera, Ray and Screen: a real perspective projection on a 1080 x 1920 phone screen.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 here, unlike Unity, where Screen gives the size of
        /// the current window or display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;

        static Camera cached;
        public static Camera main
        {
            get
            {
                // Any active Camera is taken here, unlike Unity, where Camera.main is the first
                // enabled camera tagged MainCamera.
                if (cached == null || !cached.gameObject.activeInHierarchy) cached = FindObjectOfType<Camera>();
                return cached;
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }
        // A vertical field of view of 60 degrees.
        float tanHalf { get { return (float)Math.Tan(30f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (Math.Abs(l.z) < 1e-6f) l.z = 1e-6f;
            return new Vector3((l.x / (l.z * tanHalf * aspect) + 1f) / 2f, (l.y / (l.z * tanHalf) + 1f) / 2f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = new Vector3((v.x * 2f - 1f) * v.z * tanHalf * aspect, (v.y * 2f - 1f) * v.z * tanHalf, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }
}
