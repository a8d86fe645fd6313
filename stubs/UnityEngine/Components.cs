// Stand-in for the Unity engine (UnityEngine), written for this project: the built-in components
// (Camera, Light, Animation, renderers, colliders, meshes, TextMesh, AudioSource) and Physics.Raycast.
// Nothing is drawn or played; the components keep their values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The near plane is fixed at 0.3, Unity's default, whereas Unity exposes it as
        /// nearClipPlane and lets it change.
        /// </summary>
        const float near = 0.3f;
        public float fov = 60f;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.scene)
                {
                    if (go.destroyed || go.tag != "MainCamera") continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }
        public static Camera mainCamera => main;

        float TanHalf => (float)Math.Tan(fov * 0.5f * Mathf.Deg2Rad);
        static float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = v.z * TanHalf;
            if (h == 0) h = 1e-6f;
            float nx = v.x / (h * Aspect), ny = v.y / h;
            return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
            var v = new Vector3(nx * s.z * TanHalf * Aspect, ny * s.z * TanHalf, s.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, near));
            return new Ray(p, p - transform.position);
        }
    }

    public class Light : Behaviour { }

    public class AnimationState
    {
        public float speed = 1f;
        public string name { get; }
        internal AnimationState(string name) { this.name = name; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;

        AnimationState State(string name)
        {
            foreach (AnimationState s in states) if (s.name == name) return s;
            var st = new AnimationState(name);
            states.Add(st);
            return st;
        }

        /// <summary>
        /// Any name gets a state and Play returns true, while Unity returns false when no clip of
        /// that name exists; CrossFade here switches at once without blending.
        /// </summary>
        public bool Play(string animation) { playing = State(animation); return true; }
        public void CrossFade(string animation) => playing = State(animation);
        public void Stop(string name) { if (playing != null && playing.name == name) playing = null; }
        public bool IsPlaying(string name) => playing != null && playing.name == name;
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();


        internal override void AfterClone()
        {
            var old = states;
            states = new List<AnimationState>();
            foreach (AnimationState s in old) State(s.name).speed = s.speed;
            if (playing != null) playing = State(playing.name);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] _materials = new Material[0];

        /// <summary>
        /// Reading this gives the stored material itself, or a new shader-less one if none is set,
        /// whereas Unity's getter hands back a copy owned by this renderer.
        /// </summary>
        public Material material
        {
            get
            {
                if (_materials.Length == 0) _materials = new[] { new Material((Shader)null) };
                else if (_materials[0] == null) _materials[0] = new Material((Shader)null);
                return _materials[0];
            }
            set
            {
                if (_materials.Length == 0) _materials = new Material[1];
                _materials[0] = value;
            }
        }

        public Material[] materials
        {
            get => (Material[])_materials.Clone();
            set => _materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        internal override void AfterClone()
        {
            _materials = (Material[])_materials.Clone();
            for (int i = 0; i < _materials.Length; i++)
                if (_materials[i] != null) _materials[i] = (Material)_materials[i].CloneAsset();
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        internal Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        internal float startWidth = 1, endWidth = 1;
        internal Color startColor = Color.white, endColor = Color.white;

        internal override void AfterClone() { base.AfterClone(); positions = new Dictionary<int, Vector3>(positions); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Collider : Component
    {
        internal virtual Vector3 LocalSize => Vector3.one;

        // World axis-aligned box around the local box of LocalSize centred at the object's origin.
        public Bounds bounds
        {
            get
            {
                Vector3 h = LocalSize * 0.5f, lo = Vector3.zero, hi = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    Vector3 w = transform.TransformPoint(corner);
                    lo = i == 0 ? w : Vector3.Min(lo, w);
                    hi = i == 0 ? w : Vector3.Max(hi, w);
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        int[] _triangles = new int[0];
        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])_normals.Clone(); set => _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = value == null ? new int[0] : (int[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        /// <summary>
        /// The getter returns the stored mesh, creating an empty one when unset, where Unity's
        /// getter hands back a copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get => _mesh ?? (_mesh = new Mesh()); set => _mesh = value; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor = TextAnchor.MiddleLeft;
        public TextAlignment alignment = TextAlignment.Left;
        public float characterSize = 1f;
    }

    public class AudioSource : Behaviour
    {
        public int priority = 128;

        /// <summary>
        /// Only prints the clip's name; Unity creates a temporary object that plays the clip at the
        /// position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("Sound: " + (ReferenceEquals(clip, null) ? "(none)" : clip.name));
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Tests each collider's world axis-aligned box rather than its shape, with no distance
        /// limit or layer mask, and fills only the hit's transform.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (GameObject go in Engine.scene)
            {
                if (go.destroyed) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is Collider col) || col.destroyed) continue;
                    if (Slab(ray, col.bounds, out float t) && t < best) { best = t; hitInfo.transform = go.transform; }
                }
            }
            return hitInfo.transform != null;
        }

        // Distance along the ray to the box, if the ray enters it ahead of its origin.
        static bool Slab(Ray r, Bounds b, out float t)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo[i] || o > hi[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
            }
            t = tmin;
            return tmin <= tmax && tmin >= 0;
        }
    }
}
