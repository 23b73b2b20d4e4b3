// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine not available here): one scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene("Main");
    }
}
