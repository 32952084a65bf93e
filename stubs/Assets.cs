// Stand-in of the Unity engine (not Unity's code): scenes, saved prefs, resources, audio with no
// sound device, animator parameters, renderers and materials, and the UI as value holders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Keeps the parameters set by name or hash id; a trigger reads back with GetBool.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> values = new Dictionary<int, float>();
        public float speed = 1;

        public static int StringToHash(string name) => name.Aggregate(17, (h, ch) => unchecked(h * 31 + ch));

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => values[id] = 1;
        public void SetBool(string name, bool value) => values[StringToHash(name)] = value ? 1 : 0;
        public void SetFloat(int id, float value) => values[id] = value;
        public float GetFloat(string name) => values.TryGetValue(StringToHash(name), out float v) ? v : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
    }

    public class AudioClip : Object { }

    /// <summary>No sound device: every clip played is listed in played.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> played = new List<AudioClip>();
        float _volume = 1;
        public AudioClip clip;
        public bool loop;

        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        /// <summary>
        /// volumeScale is ignored and isPlaying is left unchanged, so this only records the clip.
        /// Unity scales the clip's volume by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            // The temporary object is queued for destruction at this frame's end. Unity keeps it
            // until the clip has finished.
            Object.Destroy(go);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] audio = { ".wav", ".ogg", ".mp3" };

        /// <summary>The file at path under the build's Resources folder, or null.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only audio files load, and only as an AudioClip; any other file gives null. Unity's
            // Resources.Load returns assets of any type.
            if (file == null || !audio.Contains(Path.GetExtension(file))) return null;
            return loaded[path] = new AudioClip { name = Path.GetFileName(path) };
        }
    }

    /// <summary>Ints saved to a file at each change, so that the next run sees them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            ints = new Dictionary<string, int>();
            if (path != null && File.Exists(path))
                foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
                    ints[pair[0]] = int.Parse(pair[1]);
        }

        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            // Every SetInt rewrites the whole file at once. Unity writes prefs to disk only on
            // PlayerPrefs.Save or when the application quits.
            if (file != null) File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only a flag is set, and Host.Frames stops running frames once it is true. Unity closes
        /// the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = new Color(1, 1, 1, 1) };

        public Material() { }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }

        public bool HasProperty(string name) => colors.ContainsKey(name);
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors[name];
    }

    public class Renderer : Component
    {
        bool ownMaterial, visible;
        public bool enabled = true;
        public Material sharedMaterial;

        /// <summary>A copy of the shared material, made on first use and kept as the renderer's own.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
        }

        /// <summary>Sends OnBecameInvisible to a renderer's scripts once the main camera stops seeing it.</summary>
        internal static void CheckVisibility()
        {
            Camera camera = Camera.main;
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            {
                // Only the main camera is checked, and OnBecameVisible is never sent.
                bool seen = r.enabled && camera != null && camera.Sees(r.transform.position);
                if (r.visible && !seen) Host.SendAll(r.gameObject, "OnBecameInvisible", null);
                r.visible = seen;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Scenes are the host's builders by build index; a load happens at the frame's end.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int active, pending = -1;

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        internal static void LoadPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            foreach (GameObject root in Host.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                Host.DestroyNow(root);
            if (builders.TryGetValue(active, out Action build)) Host.Build(build);
        }

        internal static void Reset()
        {
            builders.Clear();
            active = 0;
            pending = -1;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

// Named by a using in the scripts, with no member used.
namespace UnityEngine.UIElements { internal class Unused { } }
namespace UnityEngine.SocialPlatforms { internal class Unused { } }
