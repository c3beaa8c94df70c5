// Stand-in for the Unity engine: scene loading. Scenes are engine data, so what a scene holds comes
// from a builder that the host registers under the scene's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal string name;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal SceneData data;

        public string name => data?.name;
        /// <summary>
        /// A Scene with no data gives an empty array in this stub, unlike Unity, which throws when
        /// asked for the roots of a scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data?.roots.ToArray() ?? new GameObject[0];
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static SceneData active;
        static SceneData building;

        internal static SceneData BuildTarget => building ?? active;

        /// <summary>Host only: what the scene of that name holds is made by this builder.</summary>
        public static void Register(string name, Action builder) => builders[name] = builder;

        public static Scene GetActiveScene() => new Scene { data = active };
        public static Scene GetSceneByName(string name) => new Scene { data = loaded.FirstOrDefault(s => s.name == name) };

        /// <summary>Replaces every loaded scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending.Add((sceneName, LoadSceneMode.Single, null));

        /// <summary>
        /// An unregistered name still gets an operation here, and its isDone never turns true,
        /// unlike Unity, which returns null for a scene it can't load.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode, op) = pending[0];
                pending.RemoveAt(0);
                if (!builders.TryGetValue(name, out Action builder))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                    continue;
                }
                if (mode == LoadSceneMode.Single) UnloadAll();
                var scene = new SceneData { name = name };
                building = scene;
                try { builder(); }
                finally { building = null; }
                scene.isLoaded = true;
                loaded.Add(scene);
                if (mode == LoadSceneMode.Single || active == null) active = scene;
                Console.WriteLine("[scene] loaded " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
                foreach (GameObject root in scene.roots.ToList()) EngineLoop.Refresh(root);
                if (op != null) op.isDone = true;
            }
        }

        /// <summary>Destroys every object of every loaded scene, with OnDisable and OnDestroy.</summary>
        internal static void UnloadAll()
        {
            foreach (SceneData s in loaded.ToList())
            {
                foreach (GameObject root in s.roots.ToList()) EngineLoop.DestroyNow(root);
                s.isLoaded = false;
            }
            loaded.Clear();
            active = null;
        }
    }
}
