using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ActorTests
    {
        /// <summary>
        /// Builds one sub-notice with the given t_idx and an empty jsondata, e.g. Sub(900001) gives
        /// {"t_idx":900001,"jsondata":"{}"}.
        /// </summary>
        static string Sub(int type)
        {
            return "{\"t_idx\":" + type + ",\"jsondata\":\"{}\"}";
        }

        // A turn-state notice plays as its actor; its sub-notices run group by group in
        // order, and only the notice that asks for it is acknowledged, with its own nSeq.
        [Fact]
        public void TurnNoticePlaysItsActorInOrderAndAcksOnlyWhenAsked()
        {
            bool realTime = PlayerLoop.RealTime;
            var sink = new WireEnd();
            Harness.OpenRoom(sink);
            PlayerLoop.RealTime = true;
            var played = new List<string>();
            // Adds each id in the order its log text appears, so the final comparison checks the
            // play order across both notices.
            Application.LogCallback log = (text, trace, type) => { foreach (var t in new[] { "900001", "900002", "900003" }) if (text.Contains(t)) played.Add(t); };
            Application.logMessageReceived += log;
            try
            {
                var state = WebSocketGameStateTurnMy.Instance;
                state.BinaryReceived(GameRoomProtocolType.Notice_AvoidCaptainBattle,
                    "{\"bNeedAck\":false,\"nSeq\":41,\"notilist\":[[" + Sub(900001) + "]]}");
                state.BinaryReceived(GameRoomProtocolType.Notice_AvoidCaptainBattle,
                    "{\"bNeedAck\":true,\"nSeq\":42,\"notilist\":[[" + Sub(900002) + "],[" + Sub(900003) + "]]}");

                var actors = ActorManager.Instance.lsActiveActor;
                // Both notices are already queued as actors before any frame runs.
                Assert.Equal(2, actors.Count);
                Assert.True(ActorManager.Instance.IsActiveActor("Notice_AvoidCaptainBattle"));
                Assert.NotNull(actors[0].GetComponent<Actor_Notice_AvoidCaptainBattle>());

                // The ten extra frames leave time for a second acknowledgement to arrive, which
                // would make Single fail if the nSeq 41 notice were acknowledged too.
                Assert.True(PlayerLoop.RunUntil(() => actors.Count == 0 && sink.Frames.Count > 0, 300));
                PlayerLoop.RunFrames(10);

                Assert.Equal(new[] { "900001", "900002", "900003" }, played);
                var ack = sink.Frames.Single();
                Assert.Equal((int)GameRoomProtocolType.Ack_NoticeRead, ack.Key);
                var read = JsonConvert.DeserializeObject<Ack_NoticeRead>(ack.Value);
                Assert.Equal(42, read.nSeq);
                Assert.Equal(99, read.grid);
                Assert.Equal(7, read.uid);
            }
            finally
            {
                // Restores the handler and the loop mode so that later tests run as before.
                Application.logMessageReceived -= log;
                PlayerLoop.RealTime = realTime;
            }
        }

        // The board roll shows the numbers the server sent and calls back only once it has played.
        [Fact]
        public void BoardRollShowsServerNumbersThenCallsBack()
        {
            var dice = DiceManager.Instance;
            bool done = false;
            dice.RollDice_Me(3, 5, false, () => done = true);
            // The callback does not run inside the call itself; it waits for frames.
            Assert.False(done);

            Assert.True(PlayerLoop.RunUntil(() => done, 300));
            Assert.Equal(new[] { 3, 5 }, dice.number);
        }
    }
}
