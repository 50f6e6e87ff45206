// A stand-in for the Unity engine, not Unity itself: scene loading, which Engine carries out.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex)
    {
        Engine.sceneToLoad = sceneBuildIndex;
    }
}
