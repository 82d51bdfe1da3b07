// Stand-in of Unity (not Unity itself): scene loading. Scene content comes from the host, which
// fills the table of builders; a builder makes the scene's objects in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Its progress rises over a few frames; then the work is done and isDone is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly Action work;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal AsyncOperation(Action work)
        {
            this.work = work;
            PlayerLoop.operations.Add(this);
        }

        /// <summary>
        /// Progress goes 0.3, 0.6, 0.9 over three ticks and the work runs in full on the fourth
        /// tick. Unity's progress instead follows a background load.
        /// </summary>
        internal bool Tick()
        {
            if (progress < 0.9f)
            {
                progress = Mathf.Min(0.9f, progress + 0.3f);
                return false;
            }
            work();
            progress = 1f;
            isDone = true;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        private static readonly List<string> loaded = new List<string>();
        private static string active = "";
        private static string building;

        /// <summary>Host: the builder of each scene, by name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static string NewObjectScene { get { return building ?? active; } }

        internal static void Clear()
        {
            loaded.Clear();
            active = "";
        }

        private static IEnumerable<GameObject> Roots(Func<string, bool> inScene)
        {
            return PlayerLoop.objects.Where(o => o.transform.parent == null && inScene(o.scene)).ToArray();
        }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static Scene GetSceneByName(string name) { return new Scene { name = loaded.Contains(name) ? name : null }; }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            active = scene.name;
            return true;
        }

        /// <summary>
        /// Unlike Unity, where LoadScene completes in the next frame, this stub builds the scene
        /// and activates its root objects before the call returns.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Roots(s => s != DontDestroyOnLoadScene)) PlayerLoop.DestroyNow(root);
                loaded.Clear();
                active = sceneName;
            }
            loaded.Add(sceneName);
            building = sceneName;
            PlayerLoop.loading = true;
            try { build(); }
            finally
            {
                PlayerLoop.loading = false;
                building = null;
            }
            foreach (GameObject root in Roots(s => s == sceneName))
                if (root.activeInHierarchy) PlayerLoop.Activate(root, true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return new AsyncOperation(() => LoadScene(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return new AsyncOperation(() =>
            {
                foreach (GameObject root in Roots(s => s == sceneName)) PlayerLoop.DestroyNow(root);
                loaded.Remove(sceneName);
            });
        }
    }
}
