// Stand-in of the Unity engine (not Unity's code): the mouse, an orthographic camera, plain 2D
// bodies and box contacts (no collision response), and ray and line casts against boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static bool held;
        internal static int pressFrame;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button, 0, exists here; other buttons always read false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && pressFrame == Host.frame;

        internal static void Reset()
        {
            held = false;
            pressFrame = 0;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Orthographic, looking along +z; a screen of 800 x 600 pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth => 800;
        public int pixelHeight => 600;
        float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) * unitsPerPixel, c.y + (position.y - pixelHeight / 2f) * unitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(pixelWidth / 2f + (position.x - c.x) / unitsPerPixel, pixelHeight / 2f + (position.y - c.y) / unitsPerPixel, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);

        internal bool Sees(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return s.x >= 0 && s.x <= pixelWidth && s.y >= 0 && s.y <= pixelHeight;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector3 min => (Vector3)((Vector2)transform.position - size * 0.5f) + new Vector3(0, 0, -1);
        internal Vector3 max => (Vector3)((Vector2)transform.position + size * 0.5f) + new Vector3(0, 0, 1);

        internal bool Overlaps(BoxCollider2D o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static List<string> names;
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>The built-in layers, or the next free user layer for a new name.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer = names.IndexOf(layerName);
            if (layer >= 0) return layer;
            // A new name takes the next layer here, 8 for the first; Unity returns -1 for a layer
            // not defined in the project.
            names.Add(layerName);
            return names.Count - 1;
        }

        internal static void Reset() =>
            names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
    }

    public static class Physics2D
    {
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Live() => Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => new RaycastHit2D
        {
            collider = Live().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Physics.Slab(start, end - start, c.min, c.max, 1, out _))
        };

        /// <summary>Moves each body by its velocity, then sends the contacts that began or ended.</summary>
        internal static void Step()
        {
            // No gravity here: a body moves only by its velocity; Unity applies gravity at the
            // default scale of 1.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);

            List<BoxCollider2D> all = Live();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].GetComponent<Rigidbody2D>() != null || all[j].GetComponent<Rigidbody2D>() != null) && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));

            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Except(touching).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Host.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Host.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Host.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            // Only trigger exits are sent here; Unity also sends OnCollisionExit2D when a solid
            // contact ends.
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(now).ToList())
            {
                if ((a.isTrigger || b.isTrigger) && a.isActiveAndEnabled && b.isActiveAndEnabled)
                {
                    Host.SendAll(a.gameObject, "OnTriggerExit2D", b);
                    Host.SendAll(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>The nearest BoxCollider on the mask's layers that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 half = box.size * 0.5f, centre = box.transform.position;
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && Slab(ray.origin, ray.direction, centre - half, centre + half, nearest, out float t))
                {
                    nearest = t;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, transform = box.transform };
                }
            }
            return hitInfo.transform != null;
        }

        /// <summary>Where origin + t * direction, t in [0, tMax], first enters the box.</summary>
        internal static bool Slab(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, float tMax, out float t)
        {
            float t0 = 0, t1 = tMax;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-7f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) t1 = -1;
                    continue;
                }
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            t = t0;
            return t0 <= t1;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // The host has a mouse only: its pointer id is -1, as in Unity; touches (0 and up) are never over UI.
        public bool IsPointerOverGameObject(int pointerId) => pointerId == -1 && Host.PointerOverUI;

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
    }
}
