// The start: does Unity's part for the title scene. It points TitleManager's RootURL at the servers' stand-in on
// 127.0.0.1, builds the title scene's bare objects and the prefabs that the title loads (scenes and prefabs are not
// written as files), creates TitleManager as the scene would, runs the player loop until the lobby or for a bounded
// number of frames and prints how far the scripts got.
// Usage: mono host/bin/Debug/net48/Host.exe [root url, default http://127.0.0.1:8080/] [frames, default 900]
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        var rootUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
        var frames = args.Length > 1 ? int.Parse(args[1]) : 900;
        PlayerLoop.RealTime = true;

        // The prefabs, kept under an inactive holder as assets are kept out of the scene.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        var gameManager = Child(prefabs, "GameManager");
        gameManager.tag = "GameManager";
        var game = gameManager.AddComponent<GameManager>();
        game.goLoading = Child(gameManager, "Loading");
        game.animLoading = game.goLoading.AddComponent<Animator>();
        Resources.Assets["GameManager"] = gameManager;
        var black = Child(prefabs, "Black_");
        black.AddComponent<UISprite>();
        Resources.Assets["Black_"] = black;

        // The title scene: TitleManager's object and the children that it looks up by name.
        var title = new GameObject("TitleManager");
        title.SetActive(false);
        foreach (var name in new[] { "Texture_Title_Language_KOR", "Texture_Title_Language_JPN", "Title" }) Child(title, name);
        Child(title, "Label_Ver").AddComponent<UILabel>();
        Child(title, "Label_Description").AddComponent<UILabel>();
        Child(title, "Progress Bar").AddComponent<UIProgressBar>();
        Child(title, "Bradatec").AddComponent<TweenScale>();
        title.AddComponent<TitleManager>().RootURL = rootUrl;
        title.SetActive(true);

        var lobby = MonoSingleton<WebSocketManager>.instance;
        PlayerLoop.RunUntil(() => lobby.IsLobbyState() && SceneManager.GetActiveScene().name == "lobby", frames);

        var messages = MonoSingleton<MessageManager>.instance;
        Console.WriteLine("frames run:      {0}", Time.frameCount);
        Console.WriteLine("GameManager:     {0}", UnityEngine.Object.FindObjectOfType<GameManager>() != null);
        Console.WriteLine("captions:        {0}", ConfigData.theDicCaption.Count);
        Console.WriteLine("CDN file list:   {0}", MonoSingleton<GameManager>.instance.CDN_URL);
        Console.WriteLine("login:           {0} (lobby at {1})", messages.login_state, messages.lobbyuri);
        Console.WriteLine("lobby:           lobby state {0}, scene {1}", lobby.IsLobbyState(), SceneManager.GetActiveScene().name);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
