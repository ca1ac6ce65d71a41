/*
 * Loads data tables into their DLL_DataTables classes, both the files shipped under the
 * repository's CDN folder and small tables written inline as JSON. It then checks what their
 * Optimize and Valid steps build and reject. Optimize builds lookup dictionaries from the row
 * lists and runs before any lookup or Valid here. TCBox_DataTable's Optimize takes an already
 * optimized drop list. Random draws go through FixedRandom, so each weighted choice lands on a
 * known value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLL_Common.Constraints;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_DataTables;
using DLL_DataTables.Adventure;
using DLL_DataTables.Attendance;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.BattleBoards.Managed;
using DLL_DataTables.Bot;
using DLL_DataTables.Clients;
using DLL_DataTables.DropContainers;
using DLL_DataTables.Guide;
using DLL_DataTables.InGames;
using DLL_DataTables.Language;
using DLL_DataTables.League;
using DLL_DataTables.RankGames;
using DLL_DataTables.Rewards;
using DLL_DataTables.RoadMap;
using DLL_DataTables.Shops;
using DLL_DataTables.Sound;
using DLL_DataTables.Tutorial;
using DLL_DataTables.UserAssets;
using DLL_DataTables.ViewAd;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class DataTablesTests
    {
        // Next(min, max) gives min + add, so a test picks the weighted range it wants.
        class FixedRandom : Random
        {
            readonly int add;
            public FixedRandom(int add) { this.add = add; }
            /// <summary>
            /// maxValue is ignored: the caller's add alone fixes the draw, so it has to stay below
            /// the weight total it is read against.
            /// </summary>
            public override int Next(int minValue, int maxValue) { return minValue + add; }
        }

        static string Client() { return Harness.InRepo("003_SkillEffectNotifications"); }

        // Unknown columns fail, so the shipped files match the table classes.
        static object Parse(string json, Type type)
        {
            // Members absent from the JSON are simply left at their defaults; only extra
            // properties throw.
            return JsonConvert.DeserializeObject(json, type, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Error });
        }

        /// <summary>
        /// Reads one asset of the datatables bundle folder; the files keep .xlsx names but hold
        /// JSON.
        /// </summary>
        static T Load<T>(string asset) { return (T)Parse(File.ReadAllText(Path.Combine(Client(), "CDN", "datatables", asset)), typeof(T)); }

        /// <summary>
        /// Inline tables use single quotes, and every ' becomes a double quote before parsing, so
        /// such text can't contain an apostrophe.
        /// </summary>
        static T Json<T>(string json) { return JsonConvert.DeserializeObject<T>(json.Replace('\'', '"')); }

        [Fact]
        public void Dice_ParsesGaugesAndNumberRangesAndLinksPrices()
        {
            var dt = Load<DiceDataTable>("DT_Dice_Prime.xlsx");
            // Optimize turns the gauge strings into sections and number ranges and links each die
            // to its price row; the asserts below read those results.
            dt.Optimize();
            dt.Valid();

            var basic = dt.dic_movedice[4001];
            Assert.Equal(new[] { "Low 0 30", "Middle 31 70", "High 71 100" }, basic.gage_list.Select(g => g.section + " " + g.min + " " + g.max));
            // For die 4001, the Middle gauge section maps to faces 3 and 4.
            Assert.Equal(new[] { 3, 4 }, basic.dic_numberRange[DiceSection.Middle]);
            Assert.Equal(100, basic.price_desc.reroll_value);
            var two = dt.dic_movedice[4002];
            Assert.Equal("0 50", two.gage_list[0].min + " " + two.gage_list[0].max);
            Assert.Equal(new[] { 4, 5, 6 }, two.dic_numberRange[DiceSection.High]);
            // Die 4002 has no Middle section, so the range dictionary has no Middle key rather
            // than an empty entry.
            Assert.False(two.dic_numberRange.ContainsKey(DiceSection.Middle));
            Assert.Equal(6, dt.dic_battledicenums[1].Count);
        }

        [Fact]
        public void Dice_ValidThrowsOnMissingFacesAndOnDuplicateOrUnpricedDice()
        {
            var faces = Json<DiceDataTable>("{'battledice_list':[{'idx':1,'side':6}],'battledice_numlist':[{'idx':1,'diceNum':1}]}");
            faces.Optimize();
            // A 6-sided battle die with one face number fails Valid, and the message names the
            // side count.
            Assert.Contains("side [6]", Assert.Throws<Exception>(() => faces.Valid()).Message);

            // A minimal move die, idx 7, used twice below: once duplicated with a price row, once
            // alone without one.
            var dice = "{'idx':7,'gageLow':'1~2','gageMiddle':'','gageHigh':'','gageSpecial':''}";
            var dup = Json<DiceDataTable>("{'movedice_list':[" + dice + "," + dice + "],'movedice_price_list':[{'idx':7}]}");
            dup.Optimize();
            // Both cases throw only from Valid; Optimize accepts the duplicate and the missing
            // price.
            Assert.Throws<Exception>(() => dup.Valid());
            var unpriced = Json<DiceDataTable>("{'movedice_list':[" + dice + "]}");
            unpriced.Optimize();
            Assert.Throws<Exception>(() => unpriced.Valid());
        }

        [Fact]
        public void BattleBoard_PicksMapsByWeightAndLooksUpTilesRulesAndEvents()
        {
            var dt = Load<BattleBoardDataTable>("DT_BattleBoard.xlsx");
            dt.Optimize();
            List<FortressTemplate> map;
            // kind rates 3 and 5: draws 0..2 pick kind 1, 3..7 kind 2
            Assert.True(dt.TrySelectMap(new FixedRandom(2), 1, out map));
            Assert.True(map.All(t => t.kind == 1) && map.Count == 2);
            // Draw 2 is the last value for kind 1 and draw 3 the first for kind 2, so the boundary
            // lies between them.
            Assert.True(dt.TrySelectMap(new FixedRandom(3), 1, out map));
            Assert.True(map.All(t => t.kind == 2) && map.Count == 2);
            // Board 99 has no maps, so TrySelectMap returns false instead of throwing.
            Assert.False(dt.TrySelectMap(new FixedRandom(0), 99, out map));

            Assert.Equal(12, dt.GetTileList(1).Count);
            Assert.Equal(6, dt.GetBuildingCostRuleList(1).Count);
            // An unknown board gives null from the lookups rather than an empty list.
            Assert.Null(dt.GetTileList(99));
            Assert.Equal(10, dt.dic_round_alarm.Keys.Single());

            // Gathers board 1's map row and its monop_list; the map is the same instance as
            // map_list[0], not a copy, and an unknown board gives null.
            var info = ManagedBattleBoardInfo.Get(1, dt);
            Assert.Same(dt.map_list[0], info.map);
            Assert.Equal(new[] { 1, 2 }, info.monop_list[1]);
            Assert.Null(ManagedBattleBoardInfo.Get(99, dt));

            // event rarities 2 and 6: draw 2 picks the second event and its effect rows
            var evt = BattleBoard_EventTile_EventInfo_List.GetEventInfo(1, dt).Drop(new FixedRandom(2));
            // Draw 2 falls past the first event's range 0..1 into the second's 2..7; that event
            // has a single effect row.
            Assert.Equal(2, evt.desc.evt_idx);
            Assert.Equal("Captain_HP_Healing", evt.evtEffectList.Single().eftype);
        }

        [Fact]
        public void TCBox_PopItemsRollsTheDropListsAndRedirectsGroupChests()
        {
            var drops = Load<DropList_DataTable>("DT_TCBox_DropList.xlsx");
            drops.Optimize();
            var dt = Load<TCBox_DataTable>("DT_TCBox.xlsx");
            // The drop list is optimized first and passed in, so the chest's drop classes can be
            // linked to its rows.
            dt.Optimize(drops);

            var items = new List<ItemCommonDesc>();
            int rcid = 0;
            // group chest 3 is chest 1 on board 1: a fixed gold drop, then booster set 1 (2 crew cards)
            Assert.Equal("ok", dt.PopItems(3, new FixedRandom(0), items, 1, ref rcid));
            // rcid reports back the chest actually opened: chest 1 for group chest 3.
            Assert.Equal(1, rcid);
            // Items print as type, v1, v2 in drop order: the fixed gold row first, then the
            // booster's crew card 3001 with count 2.
            Assert.Equal(new[] { "1001 10 0", "2003 3001 2" }, items.Select(i => i.type + " " + i.v1 + " " + i.v2));
            // Group chest 3 has no chest for board 2, and chest 99 does not exist; both return
            // nochest.
            Assert.Equal("nochest", dt.PopItems(3, new FixedRandom(0), items, 2, ref rcid));
            Assert.Equal("nochest", dt.PopItems(99, new FixedRandom(0), items, 1, ref rcid));

            // a roll on a row of a type that drop() doesn't pay yields no item, not the next row's
            var unpaid = Json<DropList_DataTable>("{'drop_item_list':[{'idx':1,'rarity':1,'type':'DICE'},{'idx':1,'rarity':1,'type':'GOLD','v1':10}]}");
            unpaid.Optimize();
            var fix = Json<TCBox_DataTable>("{'tcbox_list':[{'tcbox_idx':5,'ref_idx':1}],'dropclass_list':[{'idx':1,'type':'Fix','chance':100,'ref_idx':1}]}");
            fix.Optimize(unpaid);
            items.Clear();
            // The chest still reports ok although no item was added.
            Assert.Equal("ok", fix.PopItems(5, new FixedRandom(0), items, 1, ref rcid));
            Assert.Empty(items);
        }

        [Fact]
        public void TCBox_OptimizeThrowsOnABrokenReference()
        {
            var drops = Json<DropList_DataTable>("{'drop_item_list':[{'idx':1,'rarity':1}]}");
            drops.Optimize();
            // Broken references fail in Optimize itself, before any Valid: a drop class naming a
            // missing drop list, then a chest naming a missing group.
            var dt = Json<TCBox_DataTable>("{'tcbox_list':[{'tcbox_idx':5,'ref_idx':1}],'dropclass_list':[{'idx':1,'type':'Fix','ref_idx':2}]}");
            Assert.StartsWith("dropclass_fix_droplist_error", Assert.Throws<Exception>(() => dt.Optimize(drops)).Message);
            var group = Json<TCBox_DataTable>("{'tcbox_list':[{'tcbox_idx':5,'tcboxgroup_idx':9}]}");
            Assert.StartsWith("tcbox_grouplist_error", Assert.Throws<Exception>(() => group.Optimize(drops)).Message);
        }

        [Fact]
        public void BonusChests_RewardDescMatchesBoardGradeAndQualityRisesWithOpenCount()
        {
            var dt = Load<BonusChestsDataTable>("DT_BonusChests.xlsx");
            dt.Optimize();
            dt.Valid();
            // The lookup matches on all three arguments; changing only the second to 2, or only
            // the first to 9, finds no row.
            var desc = dt.getRewardDesc(1, 1, 2);
            Assert.Equal(GamePointBonusChestType.KO, desc.type);
            Assert.Equal(10, desc.needpoint);
            Assert.Null(dt.getRewardDesc(1, 2, 2));
            Assert.Null(dt.getRewardDesc(9, 1, 2));

            // With the same draw, open count 3 picks chest 2 and sets init_opc, while count 2
            // picks chest 1 without it.
            var normal = dt.PopTCBox(1, 1, 2, new FixedRandom(0));
            var high = dt.PopTCBox(1, 1, 3, new FixedRandom(0));
            Assert.Equal("False 1 True 2", normal.init_opc + " " + normal.tcbox_idx + " " + high.init_opc + " " + high.tcbox_idx);
        }

        [Fact]
        public void Shop_PricesDailyCardsAndRequiresABeginnerPack()
        {
            var dt = Load<Shop_StableProductsDataTable>("DT_Shop_StableProducts.xlsx");
            dt.Optimize();
            dt.Valid();
            var price = dt.dailycard_price[0];
            Assert.Equal(390, price.GetMultiCardPrice(2, 5));
            Assert.Equal(120, price.GetOneCardPrice(2));
            // GetCornerDesc looks up a product code within the corner type asked for: 3001 is
            // found as a treasure box but not as a daily card.
            Assert.Equal(1, dt.GetCornerDesc<TreasureBoxDesc>(3001).tcbox_idx);
            Assert.Null(dt.GetCornerDesc<DailyCardDesc>(3001));
            Assert.Contains(1, dt.corner_stablepackage[0].bbid_list);

            // Valid requires a stable package of type BeginnerPack; a table with only a common
            // corner fails with that message.
            var noPack = Json<Shop_StableProductsDataTable>("{'corner_common':[{'SICODE':1}]}");
            noPack.Optimize();
            Assert.Equal("do not have BeginnerPack", Assert.Throws<Exception>(() => noPack.Valid()).Message);
            // SICODE 1 in both the common corner and a stable package fails Valid with a generic
            // message.
            var dup = Json<Shop_StableProductsDataTable>("{'corner_common':[{'SICODE':1}],'corner_stablepackage':[{'SICODE':1,'pack_type':'BeginnerPack','arr_dp_bbid':'[1]'}]}");
            dup.Optimize();
            Assert.Equal("Shop_StableProductsDataTable Valid", Assert.Throws<Exception>(() => dup.Valid()).Message);
        }

        [Fact]
        public void Bot_PicksTemplatesByRateAndRangesMatchLevelsPerGroup()
        {
            var dt = Json<Bot_Datatable>("{'bot_template':[{'idx':1,'bot_level':1,'apear_rate':30},{'idx':2,'bot_level':1,'apear_rate':0},{'idx':3,'bot_level':1,'apear_rate':70}]," +
                "'bot_level_list':[{'group':5,'match_idx':4,'streakwin':'2,4'},{'group':5,'match_idx':2,'streakwin':'1'}]," +
                "'lowhigh_scoreboard':[{'score_type':'boss','score':9}]}");
            dt.Optimize();
            BotTemplate bot;
            // Rates 30, 0 and 70 at level 1: draws 0..29 pick template 1 and 30..99 template 3,
            // while zero-rate template 2 gets no range.
            Assert.True(dt.TrySelectBotTemplate(new FixedRandom(29), 1, out bot));
            Assert.Equal(1, bot.idx);
            Assert.True(dt.TrySelectBotTemplate(new FixedRandom(30), 1, out bot));
            Assert.Equal(3, bot.idx);
            // No template has level 2, so the selection fails.
            Assert.False(dt.TrySelectBotTemplate(new FixedRandom(0), 2, out bot));
            // Group 5's range spans its match_idx values 4 and 2, giving min 2 and max 4;
            // streakwin "2,4" splits into a list.
            Assert.Equal("2 4", dt.dic_botmatchlevel[5].min + " " + dt.dic_botmatchlevel[5].max);
            Assert.Equal(new[] { 2, 4 }, dt.bot_level_list[0].streakwin_list);
            // The scoreboard rows become fields of one object, chosen by score_type.
            Assert.Equal(9, dt.const_lowhigh_scoreboard.boss);
        }

        [Fact]
        public void Tables_BuildTheirIndexesOnce()
        {
            var att = Load<Attendance_DataTable>("DT_Attendance.xlsx");
            var league = Load<League_DataTable>("DT_League.xlsx");
            var road = Load<RoadMapDataTable>("DT_RoadMap.xlsx");
            var ad = Load<ViewAd_DataTable>("DT_ViewAd.xlsx");
            var crew = Load<CrewCardDataTable>("DT_CrewCard_Prime.xlsx");
            var adv = Load<Adventure_DataTable>("DT_Adventure.xlsx");
            // Optimize runs twice, and the counts below still equal the row counts, so a second
            // run neither doubles entries nor throws on keys already present.
            for (int i = 0; i < 2; i++)
            {
                att.Optimize(); league.Optimize(); road.Optimize(); ad.Optimize(); crew.Optimize(); adv.Optimize();
            }
            Assert.Equal(7, att.dic_board[1].Count);
            Assert.Equal(league.league_grade.Count, league.dic_league_grade.Count);
            Assert.Equal(road.roadmap_list.Count, road.dic_roadmap_list[1].Count);
            Assert.Equal(ad.viewAd_list.Count, ad.dic_viewAd.Count);
            Assert.Equal(crew.card_list.Count, crew.dic_card_list.Count);
            Assert.Equal(adv.DT_AdventureDaily.Count, adv.dic_daily.Count);
        }

        [Fact]
        public void Tables_ValidThrowsOnADuplicateKey()
        {
            var att = Json<Attendance_DataTable>("{'attendance_list':[{'board_idx':1,'idx':1},{'board_idx':1,'idx':1}]}");
            var league = Json<League_DataTable>("{'league_grade':[{'grade':1},{'grade':1}]}");
            var road = Json<RoadMapDataTable>("{'roadmap_list':[{'idx':1},{'idx':1}]}");
            var ad = Json<ViewAd_DataTable>("{'viewAd_list':[{'idx':1,'viewad_type':'FreeGem'},{'idx':2,'viewad_type':'FreeGem'}]}");
            var crew = Json<CrewCardDataTable>("{'card_list':[{'cidx':1},{'cidx':1}]}");
            var adv = Json<Adventure_DataTable>("{'DT_AdventureRecord':[{'idx':1},{'idx':1}]}");
            // Each duplicate passes Optimize and is caught only by Valid; for the view-ad table
            // the repeated key is viewad_type, since the idx values differ.
            att.Optimize(); league.Optimize(); road.Optimize(); ad.Optimize(); crew.Optimize(); adv.Optimize();
            Assert.Throws<Exception>(() => att.Valid());
            Assert.Throws<Exception>(() => league.Valid());
            Assert.Throws<Exception>(() => road.Valid());
            Assert.Throws<Exception>(() => ad.Valid());
            Assert.Throws<Exception>(() => crew.Valid());
            Assert.Throws<Exception>(() => adv.Valid());
        }

        // Every file the client ships, read into its table class (unknown columns fail), then
        // Optimize() and Valid() where the table has them.
        [Fact]
        public void ShippedTables_LoadIntoTheirClassesAndPassOptimizeAndValid()
        {
            var tables = new Dictionary<string, Type>
            {
                { "DT_Constraints.xlsx", typeof(ConstraintsLoader) }, { "DT_Attendance.xlsx", typeof(Attendance_DataTable) },
                { "DT_BattleBoard.xlsx", typeof(BattleBoardDataTable) }, { "DT_RankGame_RankRules.xlsx", typeof(RankGame_RankRules_DataTable) },
                { "DT_BonusChests.xlsx", typeof(BonusChestsDataTable) }, { "DT_CaptainCard_Prime.xlsx", typeof(CaptainCardDataTable) },
                { "DT_CaptainCard_Skill_Effects.xlsx", typeof(CaptainCard_Skill_Effects_DataTable) }, { "DT_ShipCard_Prime.xlsx", typeof(ShipCardDataTable) },
                { "DT_ShipCard_Skill_Effects.xlsx", typeof(ShipCardSkillDataTable) }, { "DT_CrewCard_Prime.xlsx", typeof(CrewCardDataTable) },
                { "DT_CrewCard_Skill_Effects.xlsx", typeof(CrewCardSkillDataTable) }, { "DT_Dice_Prime.xlsx", typeof(DiceDataTable) },
                { "DT_Dice_Opts_Client.xlsx", typeof(DiceOptsClientDataTable) }, { "DT_Rules_SkillEffects.xlsx", typeof(Rules_SkillEffects_DataTable) },
                { "DT_TCBox_DropList.xlsx", typeof(DropList_DataTable) }, { "DT_TCBox.xlsx", typeof(TCBox_DataTable) },
                { "DT_Shop_StableProducts.xlsx", typeof(Shop_StableProductsDataTable) }, { "DT_Adventure.xlsx", typeof(Adventure_DataTable) },
                { "DT_RoadMap.xlsx", typeof(RoadMapDataTable) }, { "DT_Caption.xlsx", typeof(CaptionTable) },
                { "DT_CaptionScript.xlsx", typeof(CaptionScriptDataTable) }, { "DT_ErrorCode.xlsx", typeof(ErrorCodeTable) },
                { "DT_Tutorial.xlsx", typeof(Tutorial_DataTable) }, { "DT_League.xlsx", typeof(League_DataTable) },
                { "DT_GuideMode.xlsx", typeof(Guide_DataTable) }, { "DT_ViewAd.xlsx", typeof(ViewAd_DataTable) },
                { "DT_Loading.xlsx", typeof(LoadingDataTable) }, { "DT_SoundList.xlsx", typeof(Sound_DataTable) },
            };
            var bundle = Path.Combine(Client(), "CDN", "datatables");
            // The listed names must be exactly the bundle's files: an extra file without a table
            // class, or a listed file gone, fails here.
            Assert.Equal(tables.Keys.OrderBy(k => k), Directory.GetFiles(bundle).Select(Path.GetFileName).OrderBy(k => k));
            // The CDN's file list must name the datatables bundle.
            Assert.Contains("\"assetname\": \"datatables\"", File.ReadAllText(Path.Combine(Client(), "CDN", "AssetFileList.json")));

            var files = tables.ToDictionary(t => Path.Combine(bundle, t.Key), t => t.Value);
            // Two caption files ship under Resources rather than in the bundle and are checked the
            // same way.
            files.Add(Path.Combine(Client(), "Resources", "CaptionSystem", "DT_Caption_System.xlsx.json"), typeof(CaptionSystemDataTable));
            files.Add(Path.Combine(Client(), "Resources", "CaptionSystem", "DT_Language.xlsx.json"), typeof(Language_DataTable));
            var drops = Load<DropList_DataTable>("DT_TCBox_DropList.xlsx");
            drops.Optimize();
            foreach (var file in files)
            {
                var table = Parse(File.ReadAllText(file.Key), file.Value);
                var tcbox = table as TCBox_DataTable;
                // TCBox_DataTable's Optimize takes the drop list, so it can't use the
                // parameterless reflection call below.
                if (tcbox != null) tcbox.Optimize(drops);
                else if (file.Value.GetMethod("Optimize") != null) file.Value.GetMethod("Optimize").Invoke(table, null);
                // Valid is found by name, so a table without it is only parsed and optimized; an
                // exception from Valid surfaces wrapped in a TargetInvocationException.
                if (file.Value.GetMethod("Valid") != null) file.Value.GetMethod("Valid").Invoke(table, null);
            }
        }
    }
}
