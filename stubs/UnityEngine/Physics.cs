// Stand-in for Unity's physics (Physics, Rigidbody, Collider, BoxCollider, SphereCollider, Collision,
// RaycastHit, LayerMask) and Camera/Screen: plain, only what the scripts rely on. Moving bodies carry
// SphereColliders and touch world-axis BoxColliders; a contact that begins reflects the velocity off the
// face and calls OnCollisionEnter on the moving object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        [SerializeField] bool m_DetectCollisions = true;
        public bool detectCollisions { get => m_DetectCollisions; set => m_DetectCollisions = value; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Scales size by lossyScale but ignores rotation, so a rotated box keeps world-axis bounds
        /// of its unrotated size. Unity's bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds =>
            new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale)));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * worldRadius));
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>
    /// Only distance is filled here; Unity's RaycastHit also carries point, normal and collider.
    /// </summary>
    public struct RaycastHit
    {
        public float distance;
    }

    public struct LayerMask
    {
        // The layers of the project's tag manager: Unity's built-in ones and the game's own.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "WallHome", "Wall", "Zombie", "BoarderItem" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(SphereCollider, BoxCollider)> s_Contacts = new HashSet<(SphereCollider, BoxCollider)>();

        static bool Solid(BoxCollider box)
        {
            if (!box.enabled || box.m_Destroyed || !box.gameObject.activeInHierarchy) return false;
            Rigidbody rb = box.attachedRigidbody;
            return rb == null || (rb.isKinematic && rb.detectCollisions);
        }

        static List<BoxCollider> Boxes()
        {
            var boxes = new List<BoxCollider>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
                if (Solid(box)) boxes.Add(box);
            return boxes;
        }

        // Not Unity's own entry point for the player loop, but Unity's name for stepping the world.
        public static void Simulate(float step)
        {
            List<BoxCollider> boxes = Boxes();
            var live = new HashSet<(SphereCollider, BoxCollider)>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                SphereCollider sphere = body.GetComponent<SphereCollider>();
                if (sphere == null) continue;
                float radius = sphere.worldRadius;
                Vector3 move = body.isKinematic ? Vector3.zero : body.velocity * step;
                int steps = Math.Clamp((int)Math.Ceiling(move.magnitude / Math.Max(radius * 0.5f, 1e-4f)), 1, 64);
                for (int i = 0; i < steps && body; i++)
                {
                    if (!body.isKinematic) body.transform.position += body.velocity * (step / steps);
                    if (!sphere.enabled || !body.detectCollisions || !body.gameObject.activeInHierarchy) break;
                    Touch(body, sphere, boxes, live);
                }
            }
            s_Contacts.IntersectWith(live);
        }

        static void Touch(Rigidbody body, SphereCollider sphere, List<BoxCollider> boxes, HashSet<(SphereCollider, BoxCollider)> live)
        {
            Vector3 c = sphere.bounds.center;
            float r = sphere.worldRadius;
            foreach (BoxCollider box in boxes)
            {
                if (!Solid(box) || box.attachedRigidbody == body) continue;
                Bounds b = box.bounds;
                Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, c));
                Vector3 d = c - closest;
                if (d.sqrMagnitude > r * r) continue;
                live.Add((sphere, box));
                if (!s_Contacts.Add((sphere, box))) continue;
                Vector3 n = d.sqrMagnitude > 1e-12f ? d.normalized : InsideNormal(b, c);
                Vector3 v = body.velocity;
                // The velocity is mirrored off the normal with no loss of speed and no friction,
                // whatever physic material Unity would apply.
                if (!body.isKinematic && Vector3.Dot(v, n) < 0f) body.velocity = v - 2f * Vector3.Dot(v, n) * n;
                var collision = new Collision(box);
                // Only OnCollisionEnter is sent, and only to the moving object. Unlike Unity,
                // there are no Stay or Exit calls, and the box's object is not told.
                foreach (MonoBehaviour mb in body.gameObject.GetComponents<MonoBehaviour>())
                    Engine.Call(mb, "OnCollisionEnter", collision);
                if (!body || !sphere.enabled || !body.detectCollisions) return;
            }
        }

        static Vector3 InsideNormal(Bounds b, Vector3 c)
        {
            Vector3 toMin = c - b.min, toMax = b.max - c;
            float best = float.MaxValue; Vector3 n = Vector3.up;
            void Check(float dist, Vector3 normal) { if (dist < best) { best = dist; n = normal; } }
            Check(toMin.x, Vector3.left); Check(toMax.x, Vector3.right);
            Check(toMin.y, Vector3.down); Check(toMax.y, Vector3.up);
            Check(toMin.z, Vector3.back); Check(toMax.z, Vector3.forward);
            return n;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            bool found = false;
            foreach (BoxCollider box in Boxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Bounds b = box.bounds;
                // Growing the box by the radius on every axis gives it square corners instead of
                // the rounded ones a swept sphere has. Near an edge or corner, a hit can therefore
                // be found where Unity finds none.
                b.extents += Vector3.one * radius;
                if (b.Contains(origin)) continue;
                if (!Slab(b, origin, direction, out float distance) || distance > maxDistance || (found && distance >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { distance = distance };
            }
            return found;
        }

        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float tEnter)
        {
            tEnter = 0f;
            float tExit = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-8f)
                {
                    if (o[axis] < b.min[axis] || o[axis] > b.max[axis]) return false;
                    continue;
                }
                float t1 = (b.min[axis] - o[axis]) / d[axis], t2 = (b.max[axis] - o[axis]) / d[axis];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                tEnter = Math.Max(tEnter, near);
                tExit = Math.Min(tExit, far);
                if (tEnter > tExit) return false;
            }
            return tExit >= 0f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size of 1080 by 1920; Unity reports the actual window or display
        /// resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        float m_Aspect = -1f;
        public float aspect { get => m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; set => m_Aspect = value; }

        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                    if (cam.enabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        // Only orthographic views are drawn here: a viewport point is a point on the view's plane at depth z.
        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 world) => Vector3.Scale(WorldToViewportPoint(world), new Vector3(Screen.width, Screen.height, 1f));
        public Ray ScreenPointToRay(Vector3 screen) =>
            new Ray(ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, 0f)), transform.rotation * Vector3.forward);
    }
}
