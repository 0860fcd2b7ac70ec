// Stand-in for Unity's UI, scene management and purchasing modules: only what the game's scripts
// call; scene loads go through Host.
namespace UnityEngine.UI
{
    public class Image : Behaviour { public float fillAmount = 1f; }
    public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadSceneAsync(string sceneName) => Host.Load(sceneName);
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.Load(sceneBuildIndex);
        public static Scene GetActiveScene() =>
            new Scene { buildIndex = Host.ActiveScene, name = Host.SceneName(Host.ActiveScene) };
    }
}

namespace UnityEngine.Purchasing
{
    // Empty: StoreManager only imports this namespace.
    public class PurchasingModule { }
}
