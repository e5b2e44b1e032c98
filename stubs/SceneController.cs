// Stand-in for the loading-screen add-on's SceneController: no loading screen, the scene loads at once.
using UnityEngine.SceneManagement;

namespace ItsHarshdeep.LoadingScene.Controller
{
    public static class SceneController
    {
        public static void LoadLevel(string sceneName, float delay) => SceneManager.LoadScene(sceneName);
    }
}
