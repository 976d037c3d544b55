// Stand-in for UnityEngine.SceneManagement: scenes are built by EngineHost from the table the host registers.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name => m_Name;
    }

    public class SceneManager
    {
        // carried out at the start of the next frame, as Unity does
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { m_Name = EngineHost.activeScene };
    }
}
