/*
 * Checks that protocol messages survive the client's wire framing. Each message is serialized to
 * JSON, Base64-encoded behind an 8-byte header of sequence and protocol type, then unframed and
 * deserialized before its nested parts are checked. It covers a lobby reply carrying an asset
 * update pack, a game-room notice carrying typed sub-notifications, and the rounding of
 * CommonConstraints' gem conversions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DLL_Common.Constraints;
using DLL_Common.Enums;
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class DLLCommonMessageTests
    {
        // The client's frame (WebSocketManager.SendBinData / OnBinaryReceived): int32 seq, int32
        // protocol type, then Base64 of the UTF-8 JSON to the end.
        static byte[] Frame(int type, object msg)
        {
            // Base64Hepler turns the JSON into Base64 text, whose ASCII characters are then the
            // body's UTF-8 bytes.
            var body = Encoding.UTF8.GetBytes(Base64Hepler.Encoding(JsonConvert.SerializeObject(msg)));
            var data = new byte[8 + body.Length];
            BitConverter.GetBytes(1).CopyTo(data, 0);
            BitConverter.GetBytes(type).CopyTo(data, 4);
            body.CopyTo(data, 8);
            return data;
        }

        /// <summary>
        /// The protocol type at offset 4 must match before decoding, so a frame built under another
        /// type fails here; the sequence at offset 0 is not checked.
        /// </summary>
        static T Unframe<T>(byte[] data, int type)
        {
            Assert.Equal(type, BitConverter.ToInt32(data, 4));
            return JsonConvert.DeserializeObject<T>(Base64Hepler.Decoding(Encoding.UTF8.GetString(data, 8, data.Length - 8)));
        }

        [Fact]
        public void LobbyReply_CarriesRewardPackWithUnchangedPartsLeftNull()
        {
            var sent = new Response_BonusChests_OpenGamePoint { chidx = 2 };
            sent.synch_chest = new GamePointBonusChests.ChestNode { chidx = 2, bbid = 1, tcbox_idx = 7, cnt = 0 };
            sent.assetsUpdates.fcPack.GOLD = new FinanceAsset { free_cur = 1500 };
            sent.assetsUpdates.BCC = new BonusChestsCabinet { gpBC = new GamePointBonusChests() };
            sent.assetsUpdates.BCC.gpBC.list.Add(sent.synch_chest);
            sent.assetsUpdates.captainCardList.Add(new CaptainCardItem { ID = 11, Lv = 1, SID = 9001, Cnt = 3 });
            sent.assetsUpdates.rcvinfos.Add(new ItemCommonDesc { type = (int)RewardType.CARD_CAPTAIN, v1 = 11, v2 = 3, GoldTrans = 40 });

            var type = (int)LobbyProtocolType.Response_BonusChests_OpenGamePoint;
            var res = Unframe<Response_BonusChests_OpenGamePoint>(Frame(type, sent), type);

            var pack = res.assetsUpdates;
            Assert.Equal(1500L, pack.fcPack.GOLD.Currency);
            // GEM and freeBC were never set, so they come back null rather than as empty objects,
            // while the unset shipCardList comes back as an empty list.
            Assert.Null(pack.fcPack.GEM);
            Assert.Null(pack.BCC.freeBC);
            Assert.Equal(7, pack.BCC.gpBC.list[0].tcbox_idx);
            Assert.Equal(9001L, pack.captainCardList[0].SID);
            Assert.Empty(pack.shipCardList);
            Assert.Equal(RewardType.CARD_CAPTAIN, (RewardType)pack.rcvinfos[0].type);
            Assert.Equal(40, pack.rcvinfos[0].GoldTrans);
        }

        [Fact]
        public void GameRoomNotice_CarriesSubNotificationsReadByTheirType()
        {
            var gold = new SNotice_SEN_Gold_Plus { who = 7, amount = 100, prev = 300, post = 400 };
            var sent = new Notice_WarpMoving { who = 7, fromtile = 3, totile = 9 };
            // notilist holds groups of sub-notifications; each payload travels as its own JSON
            // string inside the outer JSON, and t_idx tells the reader which class to parse it
            // into.
            sent.notilist.Add(new List<SubNotificationDesc> {
                new SubNotificationDesc { t_idx = GameRoomProtocolType.SNotice_SEN_Gold_Plus, jsondata = JsonConvert.SerializeObject(gold) } });
            sent.fortcomboupdatelist[7] = new List<FortressComboInfo> { new FortressComboInfo { owner = 7, idx = 9, combo = 2 } };

            var type = (int)GameRoomProtocolType.Notice_WarpMoving;
            var notice = Unframe<Notice_WarpMoving>(Frame(type, sent), type);

            var sub = notice.notilist[0][0];
            Assert.Equal(GameRoomProtocolType.SNotice_SEN_Gold_Plus, sub.t_idx);
            var read = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Plus>(sub.jsondata);
            // The test never sets pID on the gold notice, yet it reads back equal to t_idx, so the
            // class sets its own protocol type.
            Assert.Equal((int)sub.t_idx, read.pID);
            Assert.Equal(400, read.post);
            Assert.Equal(2, notice.fortcomboupdatelist[7][0].combo);
        }

        [Fact]
        public void GemConversions_RoundAnyFractionUp()
        {
            // 110 gold: 1.1 x 10 x 0.8 = 8.8 gems (8.25 with the shipped table's Gold_to_Gem_v3 of 0.25).
            Assert.Equal(9, CommonConstraints.ConvertGoldIntoGem(110));
            // 1 gold gives 0.01 x 10 x 0.8 = 0.08 gems at the rate above, which still rounds up to
            // 1.
            Assert.Equal(1, CommonConstraints.ConvertGoldIntoGem(1));
            // 3 medals short at 15 per medal: 4.5 gems.
            Assert.Equal(5L, CommonConstraints.MedalToGem(15, 3));
            // 3 medals short at 10 per medal: exactly 3 gems (30 x 0.1 in double was 3.0000000000000004, so 4).
            Assert.Equal(3L, CommonConstraints.MedalToGem(10, 3));
            // No medals short gives zero gems, not a rounded-up one.
            Assert.Equal(0L, CommonConstraints.MedalToGem(15, 0));
        }
    }
}
