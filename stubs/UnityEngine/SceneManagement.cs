// Stand-in for UnityEngine.SceneManagement and UnityEngine.Events: scenes are loaded by name
// from builders the host registered (Stubs.Host.RegisterScene); the engine's scene files are not
// part of this project.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        private static readonly List<UnityAction<Scene, LoadSceneMode>> handlers = new List<UnityAction<Scene, LoadSceneMode>>();

        /// <summary>
        /// Sent after the new scene's objects had Awake and OnEnable, before their Start.
        /// </summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded
        {
            add { handlers.Add(value); }
            remove { handlers.Remove(value); }
        }

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        /// <summary>
        /// The load happens at the start of the next frame: everything not kept by
        /// DontDestroyOnLoad is destroyed, then the scene's objects are built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        internal static void RaiseLoaded(Scene scene)
        {
            foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.ToArray())
            {
                handler(scene, LoadSceneMode.Single);
            }
        }

        internal static void ClearHandlers()
        {
            handlers.Clear();
        }
    }
}
