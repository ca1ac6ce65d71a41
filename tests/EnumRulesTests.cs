/*
 * Pins the numbers that the enums and protocol types carry, as independent xUnit facts with no
 * shared state. Reward types are checked both by casting a shop box's int and by JSON parsing a
 * bare number. Equip types are checked by building one from a category shifted into the high 16
 * bits. Each protocol enum is walked for members named Request_, each of which must have a
 * matching Response_ member one higher.
 */
using System;
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Shops;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class EnumRulesTests
    {
        [Fact]
        public void RewardType_CardAndBoxNumbersMatchWhatTheClientCompares()
        {
            // Shop boxes carry the box type as an int, and the client compares ints 2001..2006.
            Assert.Equal(RewardType.TCBOX, (RewardType)new TreasureBox().itm.type);
            Assert.Equal(2006, (int)RewardType.TCBOX);
            Assert.Equal(new[] { 2001, 2002, 2003 }, new[] { (int)RewardType.CARD_CAPTAIN, (int)RewardType.CARD_SHIP, (int)RewardType.CARD_CREW });
            // Json.NET reads a bare number into the enum field, so 2002 must come back as
            // CARD_SHIP.
            var res = JsonConvert.DeserializeObject<Response_Deck_Save>("{\"deckCategory\":2002}");
            Assert.Equal(RewardType.CARD_SHIP, res.deckCategory);
        }

        [Fact]
        public void EffectEquipType_CarriesItsCategoryInTheHigh16Bits()
        {
            var trap = new Response_ReJoinGame.Equip { type = EffectEquipType.TRAP };
            Assert.Equal(EffectCategory.TRAP, trap.category);
            // Example: FORTRESS shifted left by 16, ORed with kind 5; category must recover
            // FORTRESS whatever the low bits hold.
            var fortressKind = new Response_ReJoinGame.Equip { type = (EffectEquipType)(((int)EffectCategory.FORTRESS << 16) | 5) };
            Assert.Equal(EffectCategory.FORTRESS, fortressKind.category);
        }

        [Fact]
        public void LobbyResponses_FollowTheirRequestNumbers()
        {
            Assert.Equal(100105, (int)LobbyProtocolType.Response_GuideMode_TakeReward);
            foreach (LobbyProtocolType request in Enum.GetValues(typeof(LobbyProtocolType)))
            {
                var name = request.ToString();
                if (!name.StartsWith("Request_")) continue;
                // Substring(8) drops the eight-character "Request_" prefix, and Enum.Parse throws
                // when no matching Response_ member exists, which fails the test.
                var response = (LobbyProtocolType)Enum.Parse(typeof(LobbyProtocolType), "Response_" + name.Substring(8));
                Assert.Equal((int)request + 1, (int)response);
            }
        }

        [Fact]
        public void GameRoomResponses_FollowTheirRequestNumbers()
        {
            foreach (GameRoomProtocolType request in Enum.GetValues(typeof(GameRoomProtocolType)))
            {
                var name = request.ToString();
                if (!name.StartsWith("Request_")) continue;
                var response = (GameRoomProtocolType)Enum.Parse(typeof(GameRoomProtocolType), "Response_" + name.Substring(8));
                Assert.Equal((int)request + 1, (int)response);
            }
        }
    }
}
