// Stand-in for UnityEngine.SceneManagement and AsyncOperation. Scenes have no contents here: loading one
// destroys every object not kept by DontDestroyOnLoad, makes it the active scene and raises sceneLoaded
// (where the start program builds the scene's scripts).
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name; } }
        // The build order of the game: title, lobby, main.
        public int buildIndex { get { return Array.IndexOf(SceneManager.s_BuildScenes, m_Name); } }
    }

    public static class SceneManager
    {
        internal static readonly string[] s_BuildScenes = { "title", "lobby", "main" };
        static Scene s_Active = new Scene { m_Name = "title" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { Load(sceneName); }
        // The load happens at the start of the next frame; the operation is done then.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            PlayerLoop.Post(() => { Load(sceneName); op.isDone = true; });
            return op;
        }

        static void Load(string sceneName)
        {
            World.Unload();
            s_Active = new Scene { m_Name = sceneName };
            var h = sceneLoaded;
            if (h != null) h(s_Active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
