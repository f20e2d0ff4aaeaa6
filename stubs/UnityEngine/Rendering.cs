// Stand-in for Unity's renderers, colliders, cameras and particle systems (UnityEngine). Nothing is drawn:
// a renderer has a local box that gives its world bounds, a particle system only keeps time.

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>The box the renderer covers in its own space (set by sprites, or by the host).</summary>
        public Bounds localBounds;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public bool enabled => m_Enabled;

        /// <summary>The world box around the eight corners of the local box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 min = localBounds.min, max = localBounds.max;
                Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
                }
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>An orthographic camera looking along +z, unrotated; the screen is Screen.width x height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                {
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
    }

    /// <summary>Plays for its duration (or until stopped when looping); no particles are drawn.</summary>
    public class ParticleSystem : Behaviour
    {
        public float duration = 5f;
        public bool loop;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public float time;
        bool playing;

        public bool isPlaying => playing;

        void OnEnable()
        {
            if (playOnAwake)
            {
                playing = true;
                time = 0;
            }
        }

        void Update()
        {
            if (!playing) return;
            time += Time.deltaTime;
            if (time >= duration)
            {
                if (loop) time -= duration;
                else playing = false;
            }
        }

        public void Play(bool withChildren = true) { Each(withChildren, p => p.playing = true); }
        public void Stop(bool withChildren = true) { Each(withChildren, p => p.playing = false); }
        public void Clear(bool withChildren = true) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            Each(withChildren, p =>
            {
                p.playing = false;
                p.time = restart ? t : p.time + t;
            });
        }

        void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (withChildren)
            {
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
            }
            else
            {
                action(this);
            }
        }
    }
}
