// The start: does Unity's part for the title scene. It points TitleManager's RootURL at the servers' stand-in on
// 127.0.0.1, creates TitleManager as the scene would, runs the player loop for a bounded number of frames and
// prints how far the scripts got.
// Usage: mono host/bin/Debug/net48/Host.exe [root url, default http://127.0.0.1:8080/] [frames, default 900]
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var rootUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
        var frames = args.Length > 1 ? int.Parse(args[1]) : 900;
        PlayerLoop.RealTime = true;

        var title = new GameObject("TitleManager");
        title.SetActive(false);
        title.AddComponent<TitleManager>().RootURL = rootUrl;
        title.SetActive(true);

        PlayerLoop.RunUntil(() => MonoSingleton<WebSocketManager>.instance.IsLobbyState(), frames);

        var messages = MonoSingleton<MessageManager>.instance;
        Console.WriteLine("frames run:      {0}", Time.frameCount);
        Console.WriteLine("GameManager:     {0}", UnityEngine.Object.FindObjectOfType<GameManager>() != null);
        Console.WriteLine("captions:        {0}", ConfigData.theDicCaption.Count);
        Console.WriteLine("CDN file list:   {0}", MonoSingleton<GameManager>.instance.CDN_URL);
        Console.WriteLine("login:           {0} (lobby at {1})", messages.login_state, messages.lobbyuri);
        Console.WriteLine("lobby socket:    open {0}, lobby state {1}",
            MonoSingleton<WebSocketManager>.instance.IsOpenState(), MonoSingleton<WebSocketManager>.instance.IsLobbyState());
    }
}
