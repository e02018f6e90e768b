// Stand-in for Unity's SceneManager: LoadScene asks the host (EngineHost.loadScene) to build that
// scene again, at the end of the current frame as Unity does.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName);
        }
    }
}
