// Stand-in for UnityEngine.SceneManagement: a scene is only a name. LoadScene takes effect at the
// end of the frame: what DontDestroyOnLoad does not keep is destroyed, the name becomes the active
// scene and activeSceneChanged fires. Nothing is loaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName ?? string.Empty;
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            Scene previous = active;
            active = new Scene(pending);
            pending = null;
            foreach (GameObject o in Engine.objects.FindAll(o => o.transform.parent == null && !o.keepOnLoad)) Engine.DestroyNow(o);
            activeSceneChanged?.Invoke(previous, active);
        }

        internal static void Reset()
        {
            active = default;
            pending = null;
            activeSceneChanged = null;
        }
    }
}
