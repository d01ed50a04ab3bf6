// Stand-in for the Unity engine: scene loading, the UI's text and the event system's selection.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;

        // The build's scenes in order, and what lays a scene out when it loads; set by the example.
        public static string[] scenes = new string[0];
        public static Action<Scene> layout;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, $"with build index {sceneBuildIndex}");

        public static void LoadScene(string sceneName) => Load(Array.IndexOf(scenes, sceneName), $"'{sceneName}'");

        // Everything not kept by DontDestroyOnLoad goes; a scene the build lacks loads nothing.
        static void Load(int index, string asked)
        {
            if (index < 0 || index >= scenes.Length)
            {
                Engine.Error($"Scene {asked} couldn't be loaded: it is not in the build.");
                return;
            }
            foreach (var root in Engine.objects.ToArray())
                if (root.transform.parent == null && !root.kept)
                    Engine.Kill(root);
            active = new Scene { name = scenes[index], buildIndex = index };
            layout(active);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;
    }
}
