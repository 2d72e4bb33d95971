// Stand-in for the Unity engine (UnityEngine): a camera, rays and simple box physics. Not Unity:
// bodies fall under gravity and rest on static boxes; the camera is orthographic and looks along +z.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        /// <summary>Impulse changes the velocity by F/m; Force acts for one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force * ((mode == ForceMode.Impulse ? 1 : 0.02f) / mass);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) { gameObject = other; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        const float Gravity = -9.81f;
        internal static readonly HashSet<(BoxCollider body, BoxCollider ground)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static IEnumerable<BoxCollider> ActiveBoxes() =>
            Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>()).Where(c => c != null && c.enabled);

        /// <summary>Moves every active body; one that falls onto a static box rests on it, and
        /// touching and leaving send OnCollisionEnter and OnCollisionExit to both objects' scripts.</summary>
        internal static void Step()
        {
            var statics = ActiveBoxes().Where(c => c.GetComponent<Rigidbody>() == null).ToList();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var body in Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                if (body.useGravity) body.velocity.y += Gravity * Host.FrameTime;
                body.transform.position += body.velocity * Host.FrameTime;
                var box = body.GetComponent<BoxCollider>();
                if (box == null || !box.enabled) continue;
                foreach (var ground in statics)
                {
                    bool over = box.min.x < ground.max.x && box.max.x > ground.min.x && box.min.z < ground.max.z && box.max.z > ground.min.z;
                    if (!over || box.min.y > ground.max.y + 1e-3f || body.transform.position.y < ground.transform.position.y) continue;
                    Vector3 p = body.transform.position;
                    p.y = ground.max.y + box.size.y / 2;
                    body.transform.position = p;
                    if (body.velocity.y < 0) body.velocity.y = 0;
                    touching.Add((box, ground));
                }
            }
            foreach (var c in touching.Except(contacts).ToList()) Send("OnCollisionEnter", c);
            foreach (var c in contacts.Except(touching).ToList()) Send("OnCollisionExit", c);
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        static void Send(string message, (BoxCollider body, BoxCollider ground) contact)
        {
            foreach (var script in contact.body.gameObject.components.OfType<MonoBehaviour>().ToList())
                script.Call(message, new Collision(contact.ground.gameObject));
            foreach (var script in contact.ground.gameObject.components.OfType<MonoBehaviour>().ToList())
                script.Call(message, new Collision(contact.body.gameObject));
        }

        /// <summary>Hits the nearest active box collider along the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            // Unlike Unity, which does not detect a collider the ray starts inside, near starts at
            // 0 here, so such a box is hit at distance 0 and wins as nearest.
            foreach (var box in ActiveBoxes())
            {
                float near = 0, far = float.MaxValue;
                Vector3 lo = box.min, hi = box.max;
                bool hit = Slab(origin.x, direction.x, lo.x, hi.x, ref near, ref far)
                    && Slab(origin.y, direction.y, lo.y, hi.y, ref near, ref far)
                    && Slab(origin.z, direction.z, lo.z, hi.z, ref near, ref far);
                if (hit && near < nearest)
                {
                    nearest = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-9f) return origin >= lo && origin <= hi;
            float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>An orthographic camera looking along +z; the screen is pixelWidth by pixelHeight.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080, pixelHeight = 1920;

        public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = transform.position;
            // Unlike Unity, the ray starts at the camera's own z rather than on its near clip
            // plane, and any camera rotation is ignored.
            var origin = new Vector3(p.x + (position.x - pixelWidth / 2f) * UnitsPerPixel, p.y + (position.y - pixelHeight / 2f) * UnitsPerPixel, p.z);
            return new Ray(origin, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + pixelWidth / 2f, (position.y - p.y) / UnitsPerPixel + pixelHeight / 2f, position.z - p.z);
        }
    }
}
