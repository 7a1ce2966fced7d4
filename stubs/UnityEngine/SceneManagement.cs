// Stand-in for the Unity engine's scene loading: the named scene opens at the end of the frame
// (see Engine.Load).

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;

        /// <summary>While false, the scene loaded in the background does not open.</summary>
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            Engine.loading.Add(operation);
            return operation;
        }
    }
}
