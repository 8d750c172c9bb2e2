// Stand-in for the Unity engine: its scene loading.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame the loaded scene's objects go, and the host's builder makes the new one.
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
