// Engine stand-in: Unity's SceneManager. A load takes effect after the current frame, when the host
// builds the new scene (Engine.LoadScene) and sceneLoaded is raised.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation { }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.SceneIndex };
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
            return new AsyncOperation();
        }

        internal static void RaiseLoaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
    }
}
