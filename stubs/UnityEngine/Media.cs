// Stand-in of Unity (not Unity itself): animator, audio, particles, renderers, GL and cameras,
// written from the game's calls. Nothing is drawn or heard; each keeps the state the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters. The host attaches animation events to a parameter: setting that
    /// trigger, turning that bool on or that float from zero sends them to the Animator's object.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        [SerializeField] private List<string> events = new List<string>();

        /// <summary>Host: the clip of that parameter calls the method with that name.</summary>
        public void AddEvent(string parameter, string methodName) { events.Add(parameter + "/" + methodName); }

        public void SetTrigger(string name) { Set(name, 1f, true); }
        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f, false); }
        public void SetFloat(string name, float value) { Set(name, value, false); }
        public bool GetBool(string name) { return GetFloat(name) != 0f; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0f; }

        private void Set(string name, float value, bool trigger)
        {
            bool starts = trigger || (GetFloat(name) == 0f && value != 0f);
            parameters[name] = value;
            if (!starts || !gameObject.activeInHierarchy) return;
            foreach (string e in events.ToArray())
                if (e.StartsWith(name + "/")) gameObject.SendMessage(e.Substring(name.Length + 1));
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays while a looping clip runs until Stop, or for the clip's length after a one-shot.</summary>
    public class AudioSource : Behaviour
    {
        private float remaining;
        private bool looping;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get { return looping || remaining > 0f; } }

        public void Play()
        {
            looping = loop && clip != null;
            remaining = clip == null ? 0f : clip.length;
        }

        public void Stop() { looping = false; remaining = 0f; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) remaining = Mathf.Max(remaining, clip.length); }
        internal void Tick() { remaining -= PlayerLoop.step; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Particles emitted so far.</summary>
        public int particleCount { get; private set; }
        public void Emit(int count) { particleCount += count; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public bool SetPass(int pass) { return true; }
    }

    public class Renderer : Component
    {
        private Material own;

        /// <summary>This renderer's own copy of its (blank) material.</summary>
        public Material material { get { return own ?? (own = new Material()); } }
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] positions) { this.positions = (Vector3[])positions.Clone(); }
    }

    public class Sprite : Object { }

    /// <summary>Keeps the vertices it was given since the last PushMatrix and draws nothing.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;
        public static readonly List<Vector3> vertices = new List<Vector3>();
        public static Matrix4x4 modelview;

        public static void PushMatrix() { vertices.Clear(); }
        public static void PopMatrix() { }
        public static void LoadProjectionMatrix(Matrix4x4 matrix) { }
        public static void Viewport(Rect pixelRect) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color color) { }
        public static void Vertex3(float x, float y, float z) { vertices.Add(new Vector3(x, y, z)); }
    }

    /// <summary>An orthographic camera: screen pixels map onto the plane it faces.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth { get { return 800; } }
        public int pixelHeight { get { return 600; } }
        public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }
        public Matrix4x4 projectionMatrix { get { return Matrix4x4.identity; } }
        public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.identity; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.tag == "MainCamera") return c;
                return null;
            }
        }

        private float unitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.right * ((position.x - pixelWidth / 2f) * unitsPerPixel)
                + transform.up * ((position.y - pixelHeight / 2f) * unitsPerPixel) + transform.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / unitsPerPixel + pixelWidth / 2f, local.y / unitsPerPixel + pixelHeight / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }

    public class Canvas : Behaviour
    {
        public float planeDistance = 100f;
    }
}
