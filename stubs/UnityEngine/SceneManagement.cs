// Stand-in of the game engine's scene manager (UnityEngine.SceneManagement): not the engine, a plain
// replacement that runs the game's scripts. The host registers the scenes with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every scene object goes and the scene is built anew.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
    }
}
