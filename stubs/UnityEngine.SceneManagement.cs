// Stand-in for the engine's UnityEngine.SceneManagement namespace: a load asked for during a frame
// replaces the whole scene at the frame's end (see Engine.Frame); PlayerPrefs and statics stay.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
