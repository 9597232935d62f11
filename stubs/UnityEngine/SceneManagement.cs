// Stand-in for UnityEngine.SceneManagement: a scene is only a name. LoadScene takes effect at the
// end of the frame: what DontDestroyOnLoad does not keep is destroyed, the name becomes the active
// scene and activeSceneChanged fires. An additive load destroys nothing and leaves the active scene.
// Every load raises sceneLoaded. Nothing is loaded.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName ?? string.Empty;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>Done at the end of the frame, as LoadScene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            pending.Add((sceneName, mode, operation));
            return operation;
        }

        internal static void LoadPending()
        {
            foreach (var (name, mode, operation) in pending.ToList())
            {
                pending.RemoveAt(0);
                var scene = new Scene(name);
                if (mode == LoadSceneMode.Single)
                {
                    Scene previous = active;
                    active = scene;
                    foreach (GameObject o in Engine.objects.FindAll(o => o.transform.parent == null && !o.keepOnLoad)) Engine.DestroyNow(o);
                    activeSceneChanged?.Invoke(previous, active);
                }
                sceneLoaded?.Invoke(scene, mode);
                operation.Complete();
            }
        }

        internal static void Reset()
        {
            active = default;
            pending.Clear();
            activeSceneChanged = null;
            sceneLoaded = null;
        }
    }
}
