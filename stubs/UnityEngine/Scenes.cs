// A plain stand-in for the Unity engine: scene loading.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static string loadedScene = "";

    // No scene is written: the new one is empty.
    public static void LoadScene(string sceneName)
    {
        foreach (GameObject gameObject in GameObject.scene)
            gameObject.SendMessage("StopAllCoroutines", null);
        GameObject.scene.Clear();
        loadedScene = sceneName;
    }
}
