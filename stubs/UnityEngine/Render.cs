// Stand-in for the game engine's rendering, animation, particles, audio and UI (the engine itself
// can't be had here): they keep the state the game sets, for the host to read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>Host side: a material whose shader has these float properties, all at 0.</summary>
        public Material(params string[] floatProperties)
        {
            foreach (string property in floatProperties) floats[property] = 0;
        }

        public Material(Material source)
        {
            floats = new Dictionary<string, float>(source.floats);
            name = source.name;
        }

        public bool HasProperty(string property) => floats.ContainsKey(property);
        public float GetFloat(string property) => floats.TryGetValue(property, out float value) ? value : 0;

        public void SetFloat(string property, float value)
        {
            if (HasProperty(property)) floats[property] = value;
        }
    }

    public class Renderer : Behaviour
    {
        public Material[] sharedMaterials = new Material[0];
        [System.NonSerialized] Material[] instances;
        [field: System.NonSerialized] public bool isVisible { get; internal set; }

        /// <summary>Copies of the shared materials, made once for this renderer.</summary>
        public Material[] materials => instances ??= sharedMaterials.Select(m => new Material(m)).ToArray();
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9;

        bool Sees(Renderer r)
        {
            Vector3 offset = r.transform.position - transform.position, half = r.transform.lossyScale / 2;
            return Mathf.Abs(offset.x) - Mathf.Abs(half.x) <= orthographicSize * aspect && Mathf.Abs(offset.y) - Mathf.Abs(half.y) <= orthographicSize;
        }

        /// <summary>A renderer that was seen and is seen by no orthographic camera now gets OnBecameInvisible.</summary>
        internal static void CheckVisibility()
        {
            List<Camera> cameras = World.Live<Camera>().ToList();
            foreach (Renderer r in World.Live<Renderer>())
            {
                bool seen = cameras.Any(c => c.Sees(r));
                if (r.isVisible && !seen) World.SendAll(r.gameObject, "OnBecameInvisible", null);
                r.isVisible = seen;
            }
        }
    }

    public class ParticleSystem : Component
    {
        [field: System.NonSerialized] public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Animation : Behaviour
    {
        /// <summary>Host side: the clip last played.</summary>
        [System.NonSerialized] public string playing;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] public Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [System.NonSerialized] double startTime = double.NegativeInfinity;

        public bool isPlaying => clip != null && World.time - startTime < clip.length;

        public void Play() => startTime = World.time;
        public void Stop() => startTime = double.NegativeInfinity;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour { }
}
