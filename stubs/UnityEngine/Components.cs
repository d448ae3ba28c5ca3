// Stand-in for Unity's engine: built-in components (camera, renderers, animator, particles, 2D physics, audio) (not the real engine).
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first active object tagged MainCamera that has an enabled Camera.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    if (g.destroyed || g.tag != "MainCamera" || !g.activeInHierarchy) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // Screen units are world units: the ray starts at the camera's position + the point and looks along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x, position.y, 0), new Vector3(0, 0, 1));
        }
    }

    public class Renderer : Component
    {
        Material materialValue;
        bool ownsMaterial;

        public bool enabled { get; set; } = true;

        // The first read makes this renderer's own copy, "<name> (Instance)"; later reads return it.
        public Material material
        {
            get
            {
                if (materialValue == null) materialValue = new Material { name = "Default-Material" };
                if (!ownsMaterial)
                {
                    materialValue = new Material(materialValue) { name = materialValue.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return materialValue;
            }
            set { materialValue = value; ownsMaterial = false; }
        }

        internal override Component CloneFor(GameObject go)
        {
            var r = (Renderer)base.CloneFor(go);
            r.ownsMaterial = false;
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    // Stores and returns parameters; there is no animation.
    public class Animator : Behaviour
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { length = 1, normalizedTime = 1 };
        }

        internal override Component CloneFor(GameObject go)
        {
            var a = (Animator)base.CloneFor(go);
            a.parameters = new Dictionary<string, float>(parameters);
            return a;
        }
    }

    public class ParticleSystem : Component
    {
        internal bool noiseEnabled = true;

        public NoiseModule noise { get { return new NoiseModule(this); } }

        // A handle: setting enabled on any copy sets it on the system.
        public struct NoiseModule
        {
            readonly ParticleSystem system;
            internal NoiseModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.noiseEnabled; } set { system.noiseEnabled = value; } }
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        // The first (creation order) enabled BoxCollider2D on an active object whose box holds the ray's x,y.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            foreach (GameObject g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c.destroyed || !(c is BoxCollider2D box) || !box.enabled) continue;
                    Vector3 p = g.transform.position;
                    float hx = box.size.x / 2, hy = box.size.y / 2;
                    if (ray.origin.x >= p.x - hx && ray.origin.x <= p.x + hx && ray.origin.y >= p.y - hy && ray.origin.y <= p.y + hy)
                        return new RaycastHit2D { collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    // Audio is not played.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }
}
