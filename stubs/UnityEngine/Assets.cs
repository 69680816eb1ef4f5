// Stand-in for Unity's assets and services: textures, sprites, materials, renderers, Resources,
// WWW (file urls, PNG/JPEG through StbImageSharp), Application, PlayerPrefs, Debug, Time and the
// gaze ray, which answers with the object the host aims the head at (there is no geometry).
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Unity's asset and service classes with only the members the scripts use: pixels live in
    /// managed arrays, files are read from disk at once, and the host, not geometry, decides what a
    /// raycast hits.
    /// </summary>
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Color[] GetPixels()
        {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, m_pixels, m_pixels.Length);
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Apply uploads the changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Ignores rect and pivot, which Unity uses as the sprite's area and centre; here the
        /// sprite keeps only the texture and its name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class MeshRenderer : Component
    {
        private Material m_own;
        public Material sharedMaterial;

        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_own == null && sharedMaterial != null)
                {
                    m_own = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                }
                return m_own;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        /// <summary>A prefab the host registered under that path, else the text of a file of that
        /// path (any extension) under EngineHost.resourcesFolder; null when there is none.</summary>
        public static Object Load(string path)
        {
            if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab;
            }
            string full = Path.Combine(EngineHost.resourcesFolder, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) };
                }
            }
            return null;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    /// <summary>Reads a file:// url at once; texture decodes it as a PNG or JPEG picture.</summary>
    public class WWW : IDisposable
    {
        private readonly byte[] m_bytes;

        public string error { get; private set; }

        /// <summary>
        /// Always true because the constructor reads the whole file, whereas Unity's WWW loads in
        /// the background and is done later.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }

        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring("file://".Length) : url;
            if (path.StartsWith("//", StringComparison.Ordinal))
            {
                path = path.Substring(1);
            }
            try
            {
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public Texture2D texture
        {
            get
            {
                if (m_bytes == null)
                {
                    return null;
                }
                ImageResult image = ImageResult.FromMemory(m_bytes, ColorComponents.RedGreenBlueAlpha);
                Texture2D tex = new Texture2D(image.Width, image.Height);
                Color[] pixels = new Color[image.Width * image.Height];
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0; x < image.Width; x++)
                    {
                        int i = (y * image.Width + x) * 4;
                        byte[] d = image.Data;
                        // Unity's rows run from the bottom up.
                        pixels[(image.Height - 1 - y) * image.Width + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
                    }
                }
                tex.SetPixels(pixels);
                return tex;
            }
        }

        public void Dispose()
        {
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>Hits the active object that the host aims the head at (EngineHost.gazeTarget).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // The ray is ignored here, unlike Unity, which casts it against colliders; only the
            // host's gaze target can be hit.
            GameObject target = EngineHost.gazeTarget;
            bool hit = target != null && target.activeInHierarchy;
            hitInfo = new RaycastHit { transform = hit ? target.transform : null };
            return hit;
        }
    }
}
