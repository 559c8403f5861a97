// Stand-in for UnityEngine.SceneManagement: which scenes are loaded, loading and unloading by name
// (the scenes themselves are engine files and hold nothing here), and moving GameObjects between
// scenes. Every load and unload, LoadScene's too, takes effect on a later frame than the one asking.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public event Action<AsyncOperation> completed;

        internal AsyncOperation(Action work)
        {
            var asked = Time.frameCount;
            Action finish = null;
            finish = () =>
            {
                if (Time.frameCount == asked) return;
                Engine.Ticked -= finish;
                work();
                isDone = true;
                completed?.Invoke(this);
            };
            Engine.Ticked += finish;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => SceneManager.loaded.Contains(name);
    }

    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string> { "Main" };
        static string active = "Main";

        public static Scene GetActiveScene() => new Scene { name = active };
        public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene { name = name } : default;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            new AsyncOperation(() => Load(sceneName, mode));

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var name in loaded.ToArray()) Unload(name);
                active = sceneName;
            }
            loaded.Add(sceneName);
        }

        /// <summary>
        /// Unloads even the only loaded scene and keeps the unloaded scene as active, while Unity
        /// refuses to unload the last scene and picks another active one.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation(() => Unload(sceneName));

        /// <summary>
        /// Doesn't check that go is a root object, which Unity requires, and only go itself gets
        /// the new scene.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.scene = scene;

        // Unloading a scene destroys the root objects in it.
        static void Unload(string sceneName)
        {
            loaded.Remove(sceneName);
            foreach (var g in Engine.objects.Where(g => g.scene.name == sceneName && g.transform.parent == null).ToArray())
                Engine.DestroyNow(g);
        }

        internal static void Reset()
        {
            loaded.Clear();
            loaded.Add(active = "Main");
        }
    }
}
