using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The player's answers in a game (move roll, build, siege, combat dice) leave through the
    // main scene's InGameManager and its rule set (Mode/WebSocket: ModeWebSocket) to the turn states and the
    // room socket. The scene's HUD, pages and horses are not written, so the notices' visual side stops there.
    [Collection("Client")]
    public class InGameMoveCombatTests : IDisposable
    {
        readonly WireEnd room = new WireEnd();
        readonly BestHTTP.WebSocket.WebSocket socket;
        readonly GameObject rules;

        public InGameMoveCombatTests()
        {
            // The room socket, to an endpoint on 127.0.0.1 that records what the client sends.
            socket = Harness.OpenRoom(room);
            rules = Harness.Board().rootMode.GetChild(0).gameObject;
        }

        public void Dispose()
        {
            Room.state = WebSocketGameStateClose.Instance;
            Harness.Set(Room, "webSocket", null);
            socket.Close();
            room.Stop();
            UnityEngine.Object.DestroyImmediate(rules.transform.root.gameObject);
        }

        static WebSocketGameManager Room { get { return MonoSingleton<WebSocketGameManager>.instance; } }

        // The game-room frames sent so far (keep-alives left out), once there are at least count of them.
        List<KeyValuePair<int, string>> Sent(int count)
        {
            Func<List<KeyValuePair<int, string>>> sent = () => { lock (room.Frames) return room.Frames.Where(f => f.Key != (int)GameRoomProtocolType.Request_KeepAlive).ToList(); };
            SpinWait.SpinUntil(() => sent().Count >= count, 3000);
            return sent();
        }

        T Read<T>(KeyValuePair<int, string> frame, GameRoomProtocolType type) where T : DLL_Common.Protocol.GameRoom.ClientRequestHeader
        {
            Assert.Equal((int)type, frame.Key);
            var request = JsonConvert.DeserializeObject<T>(frame.Value);
            Assert.Equal(99, request.grid);
            Assert.Equal(7, request.uid);
            return request;
        }

        // InGameManager.RollDice hands the released gauge to the rule set, which asks the room for a
        // plain move roll (no fixed faces).
        [Fact]
        public void MoveRollIsAskedOfTheRoom()
        {
            rules.SendMessage("OnClickRollDiceMy", 87);

            var roll = Read<Request_RollMovingDice>(Sent(1).Single(), GameRoomProtocolType.Request_RollMovingDice);
            Assert.Equal(87, roll.gagebar);
            Assert.False(roll.bUseC);
        }

        // The build page's and the siege page's answers (the delegates InGameManager hands them) go out
        // as the build reply and as the siege decision: fight or pay the toll.
        [Fact]
        public void BuildAndSiegeAnswersGoToTheRoom()
        {
            rules.SendMessage("Reply_FortressBuildAsk", true);
            rules.SendMessage("Reply_SiegeWarAsk", true);
            rules.SendMessage("Reply_SiegeWarAsk", false);

            var sent = Sent(3);
            Assert.True(Read<Reply_FortressBuildAsk>(sent[0], GameRoomProtocolType.Reply_FortressBuildAsk).bBuild);
            Assert.Equal(Reply_SiegeWarAsk.Decision.Battle, Read<Reply_SiegeWarAsk>(sent[1], GameRoomProtocolType.Reply_SiegeWarAsk).decision);
            Assert.Equal(Reply_SiegeWarAsk.Decision.PayToll, Read<Reply_SiegeWarAsk>(sent[2], GameRoomProtocolType.Reply_SiegeWarAsk).decision);
        }

        // Once the toll has played, the giver and the receiver each acknowledge it with its nSeq,
        // whoever's turn it is.
        [Fact]
        public void PaidTollIsAcknowledgedByGiverAndReceiver()
        {
            Room.state = WebSocketGameStateTurnOther.Instance;
            var paid = new Notice_ReplySiegeWarAsk_PayToll { nSeq = 31 };
            paid.giver.uid = 7;
            var received = new Notice_ReplySiegeWarAsk_PayToll { nSeq = 32 };
            received.giver.uid = 8;
            received.receiver.uid = 7;

            rules.SendMessage("OnCompletePayToll", paid);
            rules.SendMessage("OnCompletePayToll", received);

            var sent = Sent(2);
            Assert.Equal(new long[] { 31, 32 }, sent.Select(f => Read<Ack_NoticeRead>(f, GameRoomProtocolType.Ack_NoticeRead).nSeq));
        }

        // Both captains roll in a captain combat, so the gauge (0..1, sent as a truncated percent)
        // goes out on either player's turn.
        [Fact]
        public void CaptainCombatDiceAreRolledOnEitherTurn()
        {
            Room.state = WebSocketGameStateTurnOther.Instance;
            InGameManager.Instance.FightCaptainRollDice(0.876f);
            Room.state = WebSocketGameStateTurnMy.Instance;
            InGameManager.Instance.FightCaptainRollDice(0.5f);

            var sent = Sent(2);
            Assert.Equal(87, Read<Reply_RollCombatDiceForCaptainCombat>(sent[0], GameRoomProtocolType.Reply_RollCombatDiceForCaptainCombat).gagebar);
            Assert.Equal(50, Read<Reply_RollCombatDiceForCaptainCombat>(sent[1], GameRoomProtocolType.Reply_RollCombatDiceForCaptainCombat).gagebar);
        }

        // Only the player whose turn it is fights the boss; a boss roll on the other's turn is
        // dropped, while a siege-battle roll (job 41) goes out on either turn.
        [Fact]
        public void BossCombatDiceAreRolledOnlyOnMyTurn()
        {
            Room.state = WebSocketGameStateTurnOther.Instance;
            InGameManager.Instance.FightBossRollDice(0.3f);
            InGameManager.Instance.FightFortressRollDice(0.2f);
            Room.state = WebSocketGameStateTurnMy.Instance;
            InGameManager.Instance.FightBossRollDice(0.4f);

            var sent = Sent(2);
            Assert.Equal(2, sent.Count);
            Assert.Equal(20, Read<Reply_RollCombatDiceForSiegeWar>(sent[0], GameRoomProtocolType.Reply_RollCombatDiceForSiegeWar).gagebar);
            Assert.Equal(40, Read<Reply_RollCombatDiceForBossCombat>(sent[1], GameRoomProtocolType.Reply_RollCombatDiceForBossCombat).gagebar);
        }
    }
}
