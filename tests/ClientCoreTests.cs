/*
 * Drives the client's check-in handling directly. Each test sets the socket singleton's state to
 * the open state and feeds a serialized Response_CheckIn to that state's BinaryReceived, then
 * checks the stored user data and the socket's resulting state. With the tutorial entry done, the
 * client moves to the lobby state and scene. With it left and a title UI present, the socket stays
 * open.
 */
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // The client's statics (MyUserData, ConfigData, the socket state) are shared: one test at a time.
    [Collection("Client")]
    public class ClientCoreTests
    {
        /// <summary>
        /// Serializes a check-in for player 4242 with a single tutorial entry, step 1, whose done
        /// flag the caller picks.
        /// </summary>
        static string CheckIn(bool _tutorialDone)
        {
            var res = new Response_CheckIn();
            res.accPrimeIf.uid = 4242;
            res.tuto_list.Add(new TutorialInfo { tuto_step = 1, bDone = _tutorialDone });
            return JsonConvert.SerializeObject(res);
        }

        [Fact]
        public void CheckIn_KeepsUserDataAndMovesToLobby()
        {
            var socket = MonoSingleton<WebSocketManager>.instance;
            socket.state = WebSocketStateOpen.Instance;

            WebSocketStateOpen.Instance.BinaryReceived(LobbyProtocolType.Response_CheckIn, CheckIn(true));

            Assert.Equal(4242, MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid);
            Assert.True(socket.IsLobbyState());
            // The scene change only happens as the player loop runs, so the loop is run until the
            // active scene is lobby or RunUntil's limit of 30 runs out.
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "lobby", 30));
        }

        [Fact]
        public void CheckIn_WithTitleTutorialLeftStaysOpenForTheTutorial()
        {
            // The title scene's UI, without the tutorial's own pages.
            var ui = new GameObject("UI Root");
            ui.AddComponent<UIRoot>();
            new GameObject("Title").transform.parent = ui.transform;
            var socket = MonoSingleton<WebSocketManager>.instance;
            socket.state = WebSocketStateOpen.Instance;

            WebSocketStateOpen.Instance.BinaryReceived(LobbyProtocolType.Response_CheckIn, CheckIn(false));

            Assert.Equal(4242, MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid);
            Assert.True(socket.IsOpenState());
        }
    }
}
