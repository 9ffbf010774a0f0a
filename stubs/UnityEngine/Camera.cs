// Stand-in for Unity's Camera, Screen, CanvasGroup and renderers: plain, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Looks along its local +Z; screen pixels run from the bottom-left corner of Screen.width x Screen.height.
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public Camera()
        {
            s_all.Add(this);
        }

        // The first enabled camera on an active object tagged MainCamera, else the first such camera.
        public static Camera main
        {
            get
            {
                s_all.RemoveAll(c => c == null);
                Camera first = null;
                foreach (Camera c in s_all)
                {
                    if (!c.enabled || c.gameObject == null || !c.gameObject.m_inScene || !c.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }

        // Half the view size at distance 1 (x, y) in camera space.
        Vector2 HalfView(float depth)
        {
            float aspect = Screen.height > 0 ? Screen.width / (float)Screen.height : 1f;
            float h = orthographic ? orthographicSize : MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f) * depth;
            return new Vector2(h * aspect, h);
        }

        Vector3 ScreenToLocal(Vector3 p)
        {
            Vector2 half = HalfView(p.z);
            return new Vector3((2 * p.x / Screen.width - 1) * half.x, (2 * p.y / Screen.height - 1) * half.y, p.z);
        }

        // Perspective: from the camera position through the point; orthographic: parallel to the view.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Quaternion rot = transform.rotation;
            Vector3 local = ScreenToLocal(new Vector3(pos.x, pos.y, 1));
            if (orthographic)
            {
                return new Ray(transform.position + rot * new Vector3(local.x, local.y, 0), rot * Vector3.forward);
            }
            return new Ray(transform.position, rot * local);
        }

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            return transform.position + transform.rotation * ScreenToLocal(pos);
        }

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            Vector2 half = HalfView(local.z);
            return new Vector3((local.x / half.x + 1) * 0.5f * Screen.width, (local.y / half.y + 1) * 0.5f * Screen.height, local.z);
        }
    }

    public static class Screen
    {
        // Settable here so a host or test can pick the resolution.
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }
}
