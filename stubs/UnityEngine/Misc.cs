// Stand-in for the Unity engine: camera and screen, logging, quitting, saved prefs, inspector
// attributes, and the state that renderers, particles and audio would show or play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 720;
        public static int height { get; } = 1280;
    }

    /// <summary>An orthographic camera looking down the z axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            EngineLoop.AllObjects().Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f)) };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Application
    {
        /// <summary>Host only: set once the game has asked to quit.</summary>
        public static bool quitRequested { get; set; }

        /// <summary>As the engine does on quit: every scene unloaded (OnDisable, OnDestroy), then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            quitRequested = true;
            SceneManagement.SceneManager.UnloadAll();
            PlayerPrefs.Save();
            Console.WriteLine("[quit] the game quits");
        }
    }

    /// <summary>Saved settings; Save writes a plain file that the next start reads.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string path = "playerprefs.txt";

        /// <summary>Host only: the file the prefs are read from and saved to; setting it reads them anew.</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }

    public class Sprite : Object { }
    public class Texture2D : Object { }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startLifetime = 1f;
        /// <summary>Host only: how often Play was called.</summary>
        public int playCount;

        public void Play() => playCount++;
    }

    /// <summary>Plays nothing; it records that it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Host only: how often Play or PlayDelayed was called.</summary>
        public int playCount;

        public void Play() => playCount++;
        public void PlayDelayed(float delay) => playCount++;
    }

    /// <summary>The game's layer names, read from the project's settings file Layers.txt beside the program.</summary>
    public static class LayerMask
    {
        static Dictionary<string, int> layers;

        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
                string file = Path.Combine(AppContext.BaseDirectory, "Layers.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Split(' ', 2);
                        if (parts.Length == 2 && int.TryParse(parts[0], out int index)) layers[parts[1].Trim()] = index;
                    }
            }
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }
}
