// A plain stand-in for the Unity engine: scene loading, carried out by Engine at the end of the frame.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static void LoadScene(string sceneName)
    {
        Engine.pendingScene = sceneName;
    }

    public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
}
