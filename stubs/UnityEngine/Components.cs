// Stand-in for the Unity engine: the built-in components as plain state holders
// (camera, colliders, rigidbody, renderers, animation, audio, navigation, particles) and Physics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private int m_CullingMask = -1;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in Frames.objects)
                {
                    if (go.m_Destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components)
                    {
                        Camera cam = c as Camera;
                        if (cam != null && cam.enabled) list.Add(cam);
                    }
                }
                return list.ToArray();
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        private Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
        }

        private float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        // Half the view height at distance z.
        private float HalfHeight(float z)
        {
            if (m_Orthographic) return m_OrthographicSize;
            return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) h = 1E-06f;
            return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(position.x * r.width + r.x, position.y * r.height + r.y, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            if (m_Orthographic) return new Ray(near, transform.forward);
            return new Ray(near, near - transform.position);
        }
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;
        private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public virtual Bounds bounds
        {
            // A collider type without its own override gives an empty box at its object's
            // position, so RaycastAll and the trigger checks meet it only at that point; Unity's
            // bounds covers the collider's shape.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class BoxCollider : Collider
    {
        private Vector3 m_Size = Vector3.one;
        private Vector3 m_Center = Vector3.zero;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public override Bounds bounds
        {
            get
            {
                // The box is scaled but not widened for the object's rotation, whereas Unity's
                // bounds encloses the rotated collider.
                Vector3 s = Vector3.Scale(m_Size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;
        private Vector3 m_Center = Vector3.zero;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        // The box around the capsule, its height along its direction (0 x, 1 y, 2 z).
        public override Bounds bounds
        {
            get
            {
                float d = 2f * m_Radius;
                float h = Math.Max(m_Height, d);
                Vector3 s = Vector3.Scale(new Vector3(m_Direction == 0 ? h : d, m_Direction == 1 ? h : d, m_Direction == 2 ? h : d), transform.lossyScale);
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public sealed class Rigidbody : Component
    {
        /// <summary>
        /// These settings are only stored: nothing here moves the body or applies gravity, unlike
        /// Unity's physics.
        /// </summary>
        private bool m_UseGravity = true;
        private bool m_IsKinematic;
        private RigidbodyConstraints m_Constraints;

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material material
        {
            get
            {
                // Unity's material getter gives this renderer its own copy of the material on
                // first use; here the stored material itself is returned, so a change to it
                // reaches every renderer that holds the same object.
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[] { new Material() };
                return m_Materials[0];
            }
            set
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                if (m_Materials == null) m_Materials = new Material[] { new Material() };
                // Only the array is copied; the materials in it are the same objects, where Unity
                // hands out copies for this renderer.
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? null : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Mesh m_SharedMesh;
        private Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
        public Transform[] bones { get { return m_Bones; } set { m_Bones = value; } }
    }

    public sealed class ParticleSystem : Component
    {
    }

    public class TrackedReference
    {
    }

    // A clip's event: when the playing clip passes time, functionName is sent to the animated
    // GameObject with stringParameter.
    public sealed class AnimationEvent
    {
        public string functionName = string.Empty;
        public float time;
        public string stringParameter = string.Empty;
    }

    // A clip asset, shared by the models that hold it; its owner adds its events. Every stand-in clip
    // lasts one second.
    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get { return 1f; } }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }

        internal List<AnimationEvent> Events { get { return m_Events; } }
    }

    public sealed class AnimationState : TrackedReference
    {
        private readonly string m_Name;
        private float m_Speed = 1f;
        private WrapMode m_WrapMode = WrapMode.Default;
        private int m_Layer;
        internal float m_StartTime;
        // the clip time last sampled for events
        internal float m_Sampled;
        internal AnimationClip m_Clip;

        internal AnimationState(string name)
        {
            m_Name = name;
        }

        public string name { get { return m_Name; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public float length { get { return m_Clip != null ? m_Clip.length : 1f; } }
    }

    // States are made on first use, with the clip added under that name if there is one; a clip plays
    // for its length unless it loops. Playing clips with events are sampled once a frame after Update
    // (Frames.Step): each event the clip's time passes is sent to the GameObject.
    public sealed class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> sampled = new List<Animation>();

        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState playing;
        // the clips the model's asset holds, by state name (copied by Instantiate)
        [SerializeField] private List<string> m_ClipNames = new List<string>();
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    s = new AnimationState(name);
                    int i = m_ClipNames.IndexOf(name);
                    if (i >= 0) s.m_Clip = m_Clips[i];
                    states[name] = s;
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_ClipNames.Add(newName);
            m_Clips.Add(clip);
            this[newName].m_Clip = clip;
        }

        public bool isPlaying { get { return playing != null && IsPlaying(playing.name); } }

        public bool Play(string animation)
        {
            playing = this[animation];
            playing.m_StartTime = Time.time;
            playing.m_Sampled = -1f;
            if (playing.m_Clip != null && playing.m_Clip.Events.Count > 0 && !sampled.Contains(this)) sampled.Add(this);
            // Returns true even when no clip is held under that name, where Unity returns false
            // and plays nothing.
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// Unity blends from the current clip over fadeLength; here fadeLength and mode are ignored
        /// and the clip starts at once through Play.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            if (playing == null || playing.name != name) return false;
            WrapMode w = playing.wrapMode;
            if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
            float speed = Math.Abs(playing.speed);
            return speed > 0f && Time.time - playing.m_StartTime < playing.length / speed;
        }

        public void Stop()
        {
            playing = null;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(states.Values).GetEnumerator();
        }

        internal static void SampleAll()
        {
            foreach (Animation a in sampled.ToArray())
            {
                if (!a.SampleEvents()) sampled.Remove(a);
            }
        }

        // Sends the events between the last sample and now, once through the clip (until a handler
        // plays another); false once it is done.
        private bool SampleEvents()
        {
            AnimationState s = playing;
            if (m_Destroyed || !m_On || s == null || s.m_Clip == null) return false;
            float start = s.m_StartTime;
            // Clip time is capped at the length, so a looping clip sends each event only on its
            // first pass, where Unity sends it on every loop; the wrap mode plays no part here.
            float now = Math.Min((Time.time - start) * Math.Abs(s.speed), s.length);
            foreach (AnimationEvent e in s.m_Clip.Events.ToArray())
            {
                if (m_Destroyed || playing != s || s.m_StartTime != start) return true;
                if (e.time > s.m_Sampled && e.time <= now) gameObject.SendMessage(e.functionName, e.stringParameter);
            }
            if (playing != s || s.m_StartTime != start) return true;
            s.m_Sampled = now;
            return now < s.length;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            // No sound plays; isPlaying stays true until Stop even after a non-looping clip's
            // length has passed, where Unity clears it when the clip ends.
            m_Playing = m_Clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>
        /// Plays nothing here; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class NavMeshAgent : Behaviour
    {
        private float m_AngularSpeed = 120f;
        private bool m_AutoTraverseOffMeshLink = true;
        private bool m_AutoRepath = true;
        private float m_BaseOffset;
        private float m_Height = 2f;

        public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
        public bool autoTraverseOffMeshLink { get { return m_AutoTraverseOffMeshLink; } set { m_AutoTraverseOffMeshLink = value; } }
        public bool autoRepath { get { return m_AutoRepath; } set { m_AutoRepath = value; } }
        public float baseOffset { get { return m_BaseOffset; } set { m_BaseOffset = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        // The stand-in ground is open: the path is the straight line.
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.m_Corners = new Vector3[] { transform.position, targetPosition };
            return true;
        }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public NavMeshPath()
        {
        }

        public Vector3[] corners { get { return m_Corners; } }
    }

    public struct NavMeshHit
    {
        private Vector3 m_Position;

        public Vector3 position { get { return m_Position; } set { m_Position = value; } }
    }

    public sealed class NavMesh
    {
        // Every point is on the stand-in mesh.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }

    public struct RaycastHit
    {
        private Vector3 m_Point;
        private Vector3 m_Normal;
        private float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public class Collision
    {
    }

    // No physics world: a ray hits nothing, except that RaycastAll meets each enabled collider's box
    // along the ray (a floor tap). Triggers are sent on the frame loop, between boxes too.
    public class Physics
    {
        // The pairs that overlapped at the last step: a collider on an object with a Rigidbody (the
        // player) and another collider, one of the two a trigger.
        private static List<Collider[]> touching = new List<Collider[]>();

        // As the engine's physics step does: when such a pair starts to overlap, both objects get
        // OnTriggerEnter with the other's collider; when it stops, OnTriggerExit. A pair that goes
        // (destroyed, disabled) gets no exit.
        internal static void SendTriggers()
        {
            List<Collider> colliders = EnabledColliders();
            List<Collider[]> now = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider mover = colliders[i];
                if (mover.rigidbody == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider other = colliders[j];
                    if ((j < i && other.rigidbody != null) || other.transform.IsChildOf(mover.transform) || mover.transform.IsChildOf(other.transform)) continue;
                    if ((mover.isTrigger || other.isTrigger) && mover.bounds.Intersects(other.bounds)) now.Add(new Collider[] { mover, other });
                }
            }
            List<Collider[]> before = touching;
            touching = now;
            foreach (Collider[] pair in now)
            {
                if (IndexOf(before, pair) >= 0) continue;
                Send("OnTriggerEnter", pair[0], pair[1]);
                Send("OnTriggerEnter", pair[1], pair[0]);
            }
            foreach (Collider[] pair in before)
            {
                if (IndexOf(now, pair) >= 0 || !colliders.Contains(pair[0]) || !colliders.Contains(pair[1])) continue;
                Send("OnTriggerExit", pair[0], pair[1]);
                Send("OnTriggerExit", pair[1], pair[0]);
            }
        }

        private static int IndexOf(List<Collider[]> pairs, Collider[] pair)
        {
            return pairs.FindIndex(delegate(Collider[] p) { return ReferenceEquals(p[0], pair[0]) && ReferenceEquals(p[1], pair[1]); });
        }

        // (unless the first message destroyed either)
        private static void Send(string message, Collider to, Collider other)
        {
            if (!to.m_Destroyed && !other.m_Destroyed) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return RaycastAll(origin, direction, float.PositiveInfinity);
        }

        // Each hit is where the ray enters the collider's box.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in EnabledColliders())
            {
                float enter;
                // A ray that starts inside a box is reported at distance 0, while Unity's raycasts
                // skip colliders they start inside; layers are not checked.
                if (Enter(collider.bounds, origin, dir, out enter) && enter <= distance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.m_Collider = collider;
                    hit.point = origin + dir * enter;
                    hit.distance = enter;
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        // Each enabled collider of an active object.
        private static List<Collider> EnabledColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Frames.objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && collider.enabled) colliders.Add(collider);
                }
            }
            return colliders;
        }

        // The distance at which the ray enters the box (0 when it starts inside), by the slabs of its three axes.
        private static bool Enter(Bounds box, Vector3 origin, Vector3 dir, out float enter)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] min = { box.min.x, box.min.y, box.min.z };
            float[] max = { box.max.x, box.max.y, box.max.z };
            float near = 0f;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) { enter = 0f; return false; }
                    continue;
                }
                float t0 = (min[i] - o[i]) / d[i];
                float t1 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t0, t1));
                far = Math.Min(far, Math.Max(t0, t1));
            }
            enter = near;
            return near <= far;
        }

        /// <summary>
        /// No effect here; the trigger checks and RaycastAll take no account of layers.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }
}
