/*
 * Loads the game's JSON-serialized data tables into static fields of ConfigData and builds
 * theDicCaption, which maps each caption id to text in the player's language. InitCaptionSystem
 * reads the caption-system and language tables from Resources. InitConfigData then reads the
 * remaining tables from the "datatables" asset bundle through AssetBundleManager_PD, adds the
 * bundle's caption table to the same dictionary, and derives LEAGUE. The bundle pass reads
 * theLanguageDataTable, so the Resources pass has to run first. Each table is deserialized with
 * Newtonsoft.Json and has Optimize called right after. The file also holds card-grade frame names
 * and colors, and ConfigDataLoader, a MonoBehaviour singleton that is found or created lazily.
 */
using UnityEngine;
using DLL_Common.Enums;
using DLL_Common.Constraints;
using System.Collections.Generic;
using DLL_DataTables;
using DLL_DataTables.Attendance;
using DLL_DataTables.BattleBoards;
using System;
using DLL_DataTables.Clients;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using DLL_DataTables.InGames;
using DLL_DataTables.Rewards;
using DLL_DataTables.RankGames;
using DLL_DataTables.Shops;
using DLL_DataTables.Adventure;
using DLL_DataTables.RoadMap;
using DLL_DataTables.Tutorial;
using DLL_DataTables.League;
using DLL_DataTables.Guide;
using DLL_DataTables.Sound;
using DLL_DataTables.ViewAd;
using DLL_DataTables.Language;
using SystemLanguage = DLL_Common.Enums.SystemLanguage;

[System.Serializable]
public static class ConfigData
{
    /// <summary>
    /// Only LoadFromJSON assigns this; LoadFromBundle never does. SetCaptionLanguage reads it, so
    /// it must be set before InitConfigData runs.
    /// </summary>
    public static Language_DataTable theLanguageDataTable;
    public static Attendance_DataTable theAttendanceTable;
    public static BattleBoardDataTable theBattleBoardDataTable;
    public static RankGame_RankRules_DataTable theRankGame_RankRules_DataTable;
    public static BonusChestsDataTable theBonusChestsDataTable;
    public static CaptainCardDataTable theCaptainCardDataTable;
    public static CaptainCard_Skill_Effects_DataTable theCaptainCard_Skill_Effects_DataTable;
    public static ShipCardDataTable theShipCardDataTable;
    public static ShipCardSkillDataTable theShipCardSkillDataTable;
    public static CrewCardDataTable theCrewCardDataTable;
    public static CrewCardSkillDataTable theCrewCardSkillDataTable;
    public static DiceDataTable theDiceDataTable;
    public static DiceOptsClientDataTable theDiceOptsClientDataTable;
    public static Rules_SkillEffects_DataTable theRules_SkillEffects_DataTable;
    public static DropList_DataTable theDropList_DataTable;
    public static TCBox_DataTable theTCBoxDataTable;
    public static Shop_StableProductsDataTable theShop_StableProductsDataTable;
    public static Adventure_DataTable theAdventureDataTable;
    public static RoadMapDataTable theRoadMapDataTable;
    public static CaptionScriptDataTable theCaptionScriptDataTable;
    public static ErrorCodeTable theErrorCodeTable;
    public static ViewAd_DataTable theViewAdTable;
    public static LoadingDataTable theLoadingTable;
    public static Sound_DataTable theSoundTable;
    public static Tutorial_DataTable theTutoTable;
    public static League_DataTable theLeagueTable;
    public static Guide_DataTable theGuideDataTable;

    /// <summary>
    /// Starts at 1 and is only ever raised, by InitConfigData, to the highest gradeidx in the
    /// rank-rules grade list. With an empty list it stays 1.
    /// </summary>
    public static int LEAGUE = 1;

    /// <summary>
    /// Both caption passes write here. LoadFromJSON clears the dictionary and adds the
    /// caption-system rows; SetCaptionLanguage adds the bundle caption rows without clearing. A
    /// caption_id that appears in both tables, or twice in one, makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public static Dictionary<string, string> theDicCaption = new Dictionary<string, string>();

    /// <summary>
    /// Entry point for the Resources-based pass. Call it before InitConfigData so
    /// theLanguageDataTable and the checked user language are ready for SetCaptionLanguage.
    /// </summary>
    public static void InitCaptionSystem()
    {
        LoadFromJSON();
    }

    // 앱 시작시 최초 한번만 로드 및 디코딩 해두자.
    public static void InitConfigData()
    {
        // Loads every bundle table first, because the loop below reads
        // theRankGame_RankRules_DataTable, which LoadFromBundle assigns.
        LoadFromBundle();

        // Keeps the largest gradeidx seen: with grades 1, 2 and 5, LEAGUE goes 1 to 2 to 5. The
        // comparison starts from the current LEAGUE, so a second call never lowers it.
        foreach (BattleBoardGradeInfo gInfo in ConfigData.theRankGame_RankRules_DataTable.bb_grade_list)
        {
            if (LEAGUE < gInfo.gradeidx)
                LEAGUE = gInfo.gradeidx;
        }
    }

    /// <summary>
    /// Rebuilds the caption dictionary from Resources. It clears the dictionary, loads the
    /// caption-system and language tables, replaces the user's language with English if the
    /// language table lacks it, then copies one language column of every caption-system row into
    /// theDicCaption.
    /// </summary>
    public static void LoadFromJSON()
    {
       // Clearing lets this method run again without its own rows colliding in Dictionary.Add. It
       // also drops any rows SetCaptionLanguage added earlier, and those stay missing until that
       // method runs again.
       theDicCaption.Clear();

        TextAsset tex = null;
        string csvString = string.Empty;
        CaptionSystemDataTable captionSystem = null;
        //caption system
        try
        {
            // A failure here is only logged: a missing asset makes the as cast give null and
            // tex.text throw, and bad JSON throws in DeserializeObject. captionSystem then stays
            // null, and the foreach in the switch below throws NullReferenceException.
            tex = Resources.Load("CaptionSystem/DT_Caption_System.xlsx") as TextAsset;
            csvString = tex.text;
            captionSystem = Newtonsoft.Json.JsonConvert.DeserializeObject<CaptionSystemDataTable>(csvString);
            captionSystem.Optimize();
        }
        catch
        {
            Debug.LogError("캡션 시스템 테이블 로드 에러");
        }

        // 언어
        try
        {
            // Errors are only logged here too. If loading or parsing fails, theLanguageDataTable
            // keeps its previous value, which is null on the first run, and the Find below throws.
            // If only Optimize fails, the table is kept without its Optimize step.
            tex = Resources.Load("CaptionSystem/DT_Language.xlsx") as TextAsset;
            csvString = tex.text;
            theLanguageDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Language_DataTable>(csvString);
            theLanguageDataTable.Optimize();
        }
        catch
        {
            Debug.LogError("언어 테이블 로드 에러");
        }

        // 플레이어 데이터에 저장되어 있는 언어코드가 해당 디바이스 언어코드에서 지원하지 않는 값이면 영어로 강제 설정
        DLL_DataTables.Language.LanguageConsts temp = theLanguageDataTable.language.Find(p => p.language == MonoSingleton<MyUserData>.instance.language);
        if (temp == null)
        {
            MonoSingleton<MyUserData>.instance.language = SystemLanguage.English;
        }


        // Picks which column of each row becomes the dictionary value; the key is always
        // caption_id. Unknown, and any language that passed the check above but has no case here,
        // falls back to the english column, the same as English.
        switch (MonoSingleton<MyUserData>.instance.language)
        {
            case SystemLanguage.Korean:
                // Each branch walks all rows in table order. A null caption_id makes Add throw
                // ArgumentNullException, and a repeated one makes it throw ArgumentException,
                // leaving the dictionary partly filled.
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.korean);
                }
                break;
            case SystemLanguage.English:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.english);
                }
                break;
            case SystemLanguage.Portuguese:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.portuguese);
                }
                break;
            case SystemLanguage.Spanish:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.spanish);
                }
                break;
            case SystemLanguage.German:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.german);
                }
                break;
            case SystemLanguage.French:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.french);
                }
                break;
            case SystemLanguage.Russian:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.russian);
                }
                break;                
            case SystemLanguage.ChineseSimplified:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.ch_simplified);
                }
                break;
            case SystemLanguage.ChineseTraditional:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.ch_traditional);
                }
                break;
            case SystemLanguage.Indonesian:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.indonesian);
                }
                break;
            case SystemLanguage.Vietnamese:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.vietnamese);
                }
                break;
            case SystemLanguage.Thai:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.thai);
                }
                break;
            case SystemLanguage.Japanese:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.japanese);
                }
                break;
            // Reached only if the language table lists Unknown. Otherwise the check above already
            // replaced it with English, so either way the english column is used.
            case SystemLanguage.Unknown:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.english);
                }
                break;
            default:
                foreach (CaptionSystemData captionData in captionSystem.caption_system)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.english);
                }
                break;
        }
    }

    /// <summary>
    /// Reads each table as a TextAsset from the "datatables" bundle, deserializes its text with
    /// Newtonsoft.Json and calls Optimize, in a fixed order. Only the constraints step catches
    /// exceptions. A missing asset or bad JSON in any later step throws out of this method: tables
    /// loaded before it keep their new values, and every table after it keeps its old value, which
    /// is null on the first run.
    /// </summary>
    public static void LoadFromBundle()
    {
        TextAsset tex = null;
        string csvString = string.Empty;

        try
        {
            // ConstraintsLoader is not stored in a field; MappingToGameConstraints is what applies
            // it. Errors are logged with Debug.Log rather than LogError, and loading continues
            // with the rest of the tables.
            tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Constraints.xlsx") as TextAsset;
            csvString = tex.text;
            ConstraintsLoader constraint = Newtonsoft.Json.JsonConvert.DeserializeObject<ConstraintsLoader>(csvString);
            constraint.MappingToGameConstraints();
        }
        catch (Exception e)
        {
            Debug.Log("============================" + e.ToString());
        }



        // 출석체크 관련
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Attendance.xlsx") as TextAsset;
        // From here on no step is guarded. If LoadAssetBundle returns null or an object that is
        // not a TextAsset, the as cast gives null and tex.text throws NullReferenceException.
        csvString = tex.text;
        theAttendanceTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Attendance_DataTable>(csvString);
        theAttendanceTable.Optimize();

        // 챕터보드
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_BattleBoard.xlsx") as TextAsset;
        csvString = tex.text;
        theBattleBoardDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<BattleBoardDataTable>(csvString);
        theBattleBoardDataTable.Optimize();

        // InitConfigData reads bb_grade_list from this table to set LEAGUE, so this table has to
        // be loaded before that loop runs.
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_RankGame_RankRules.xlsx") as TextAsset;
        csvString = tex.text;
        theRankGame_RankRules_DataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<RankGame_RankRules_DataTable>(csvString);
        theRankGame_RankRules_DataTable.Optimize();

        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_BonusChests.xlsx") as TextAsset;
        csvString = tex.text;
        theBonusChestsDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<BonusChestsDataTable>(csvString);
        theBonusChestsDataTable.Optimize();

        // 캡틴 프라임
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_CaptainCard_Prime.xlsx") as TextAsset;
        csvString = tex.text;
        theCaptainCardDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<CaptainCardDataTable>(csvString);
        theCaptainCardDataTable.Optimize();

        // 캡틴 스킬
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_CaptainCard_Skill_Effects.xlsx") as TextAsset;
        csvString = tex.text;
        theCaptainCard_Skill_Effects_DataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<CaptainCard_Skill_Effects_DataTable>(csvString);
        theCaptainCard_Skill_Effects_DataTable.Optimize();

        // 선박카드 프라임
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_ShipCard_Prime.xlsx") as TextAsset;
        csvString = tex.text;
        theShipCardDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<ShipCardDataTable>(csvString);
        theShipCardDataTable.Optimize();

        // 선박카드 스킬
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_ShipCard_Skill_Effects.xlsx") as TextAsset;
        csvString = tex.text;
        theShipCardSkillDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<ShipCardSkillDataTable>(csvString);
        theShipCardSkillDataTable.Optimize();

        // 선원카드 프라임
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_CrewCard_Prime.xlsx") as TextAsset;
        csvString = tex.text;
        theCrewCardDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<CrewCardDataTable>(csvString);
        theCrewCardDataTable.Optimize();

        // 선원카드 스킬
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_CrewCard_Skill_Effects.xlsx") as TextAsset;
        csvString = tex.text;
        theCrewCardSkillDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<CrewCardSkillDataTable>(csvString);
        theCrewCardSkillDataTable.Optimize();

        // 주사위 프라임
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Dice_Prime.xlsx") as TextAsset;
        csvString = tex.text;
        theDiceDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<DiceDataTable>(csvString);
        theDiceDataTable.Optimize();

        // 주사위 클라이언트
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Dice_Opts_Client.xlsx") as TextAsset;
        csvString = tex.text;
        theDiceOptsClientDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<DiceOptsClientDataTable>(csvString);
        theDiceOptsClientDataTable.Optimize();

        // 룰 스킬
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Rules_SkillEffects.xlsx") as TextAsset;
        csvString = tex.text;
        theRules_SkillEffects_DataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Rules_SkillEffects_DataTable>(csvString);
        theRules_SkillEffects_DataTable.Optimize();

        // TC 세트
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_TCBox_DropList.xlsx") as TextAsset;
        csvString = tex.text;
        theDropList_DataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<DropList_DataTable>(csvString);
        theDropList_DataTable.Optimize();

        // TC 정보
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_TCBox.xlsx") as TextAsset;
        csvString = tex.text;
        theTCBoxDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<TCBox_DataTable>(csvString);
        // Unlike the other tables, Optimize here takes the drop-list table as an argument, so
        // DT_TCBox_DropList must be loaded before this step.
        theTCBoxDataTable.Optimize(theDropList_DataTable);

        // 스토어
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Shop_StableProducts.xlsx") as TextAsset;
        csvString = tex.text;
        theShop_StableProductsDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Shop_StableProductsDataTable>(csvString);
        theShop_StableProductsDataTable.Optimize();

        // 모험
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Adventure.xlsx") as TextAsset;
        csvString = tex.text;
        theAdventureDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Adventure_DataTable>(csvString);
        theAdventureDataTable.Optimize();

        // 아틀란티스 로드맵
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_RoadMap.xlsx") as TextAsset;
        csvString = tex.text;
        theRoadMapDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<RoadMapDataTable>(csvString);
        theRoadMapDataTable.Optimize();

        // Adds the bundle caption table to theDicCaption. It reads theLanguageDataTable, so it
        // relies on LoadFromJSON having run already; without that the Find call throws
        // NullReferenceException.
        ConfigData.SetCaptionLanguage();

        // 가이드 캡션
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_CaptionScript.xlsx") as TextAsset;
        csvString = tex.text;
        theCaptionScriptDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<CaptionScriptDataTable>(csvString);
        theCaptionScriptDataTable.Optimize();

        // 에러코드
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_ErrorCode.xlsx") as TextAsset;
        csvString = tex.text;
        theErrorCodeTable = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorCodeTable>(csvString);
        theErrorCodeTable.Optimize();

        // 튜토리얼
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Tutorial.xlsx") as TextAsset;
        csvString = tex.text;
        theTutoTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Tutorial_DataTable>(csvString);
        theTutoTable.Optimize();

        // 리그
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_League.xlsx") as TextAsset;
        csvString = tex.text;
        theLeagueTable = Newtonsoft.Json.JsonConvert.DeserializeObject<League_DataTable>(csvString);
        theLeagueTable.Optimize();

        // 가이드 모드
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_GuideMode.xlsx") as TextAsset;
        csvString = tex.text;
        theGuideDataTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Guide_DataTable>(csvString);
        theGuideDataTable.Optimize();

        // 광고본 주사위
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_ViewAd.xlsx") as TextAsset;
        csvString = tex.text;
        theViewAdTable = Newtonsoft.Json.JsonConvert.DeserializeObject<ViewAd_DataTable>(csvString);
        theViewAdTable.Optimize();

        // 로딩팁
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Loading.xlsx") as TextAsset;
        csvString = tex.text;
        theLoadingTable = Newtonsoft.Json.JsonConvert.DeserializeObject<LoadingDataTable>(csvString);
        theLoadingTable.Optimize();

        // 사운드
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_SoundList.xlsx") as TextAsset;
        csvString = tex.text;
        theSoundTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Sound_DataTable>(csvString);
        theSoundTable.Optimize();
    }

    /// <summary>
    /// Loads DT_Caption from the bundle and adds one language column per row to theDicCaption,
    /// choosing the column the same way LoadFromJSON does. It never clears the dictionary, so
    /// running it twice without LoadFromJSON in between adds the same caption_ids again and
    /// Dictionary.Add throws ArgumentException.
    /// </summary>
    public static void SetCaptionLanguage()
    {
        TextAsset tex = null;
        string csvString = string.Empty;

        // There is no try block here. A missing asset or bad JSON throws straight out to
        // LoadFromBundle, which does not catch it either, so the tables after the road map are not
        // loaded.
        tex = AssetBundleManager_PD.Instance.LoadAssetBundle("datatables", "DT_Caption.xlsx") as TextAsset;
        csvString = tex.text;
        CaptionTable captionTable = Newtonsoft.Json.JsonConvert.DeserializeObject<CaptionTable>(csvString);
        captionTable.Optimize();

        // 플레이어 데이터에 저장되어 있는 언어코드가 해당 디바이스 언어코드에서 지원하지 않는 값이면 영어로 강제 설정
        DLL_DataTables.Language.LanguageConsts temp = theLanguageDataTable.language.Find(p => p.language == MonoSingleton<MyUserData>.instance.language);
        if (temp == null)
        {
            MonoSingleton<MyUserData>.instance.language = SystemLanguage.English;
        }


        // Same column choice as LoadFromJSON: Unknown and any value without its own case use the
        // english column.
        switch (MonoSingleton<MyUserData>.instance.language)
        {
            case SystemLanguage.Korean:
                // Keys from this table share the dictionary with the caption-system keys, so the
                // two tables must not use the same caption_id.
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.korean);
                }
                break;
            case SystemLanguage.English:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.english);
                }
                break;
            case SystemLanguage.Portuguese:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.portuguese);
                }
                break;
            case SystemLanguage.Spanish:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.spanish);
                }
                break;
            case SystemLanguage.German:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.german);
                }
                break;
            case SystemLanguage.French:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.french);
                }
                break;
            case SystemLanguage.Russian:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.russian);
                }
                break;
            case SystemLanguage.ChineseSimplified:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.ch_simplified);
                }
                break;
            case SystemLanguage.ChineseTraditional:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.ch_traditional);
                }
                break;
            case SystemLanguage.Indonesian:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.indonesian);
                }
                break;
            case SystemLanguage.Vietnamese:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.vietnamese);
                }
                break;
            case SystemLanguage.Thai:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.thai);
                }
                break;
            case SystemLanguage.Japanese:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.japanese);
                }
                break;
            case SystemLanguage.Unknown:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.english);
                }
                break;
            default:
                foreach (DLL_DataTables.CaptionData captionData in captionTable.caption_list)
                {
                    theDicCaption.Add(captionData.caption_id, captionData.english);
                }
                break;
        }
    }

    /// <summary>
    /// Frame sprite names by card grade. Frame_Normal and Frame1_Grade123 hold the same name, as do
    /// Frame_Legend and Frame1_Grade4.
    /// </summary>
    public static string Frame_Normal = "Frame_Character00";
    public static string Frame_Rare = "Frame_Character02";
    public static string Frame_Efic = "Frame_Character03";
    public static string Frame_Legend = "Frame_Character00_4star";

    /// <summary>
    /// Values start at 1, so casting a grade number from 1 to 4 gives the matching member. Casting
    /// 0 or 5 gives an unnamed enum value rather than an error.
    /// </summary>
    public enum CardGrade { NORMAL = 1, RARE = 2, EFIC = 3, LEGEND = 4 }

    // Build index of each scene, in the order the game loads them.
    public enum SCENE_TYPE { LOBBY = 1, GAME = 2 }

    /// <summary>
    /// Each of the two frame sets splits only at grade 4: grades 1 to 3 share one name per set, and
    /// grade 4 uses the _4star variant.
    /// </summary>
    public static string Frame1_Grade123 = "Frame_Character00";
    public static string Frame1_Grade4 = "Frame_Character00_4star";
    public static string Frame2_Grade123 = "Frame_Character01";
    public static string Frame2_Grade4 = "Frame_Character01_4star";

    /// <summary>
    /// Unity's Color takes channels from 0 to 1, so each 0–255 value is divided by 255; for example
    /// 61/255 ≈ 0.239. The three-argument constructor leaves alpha at 1.
    /// </summary>
    public static Color Color_Grade1 = new Color(61.0f / 255.0f, 34.0f / 255.0f, 0.0f / 255.0f);
    /// <summary>
    /// Each Dis color pairs with the grade color just above it. For grade 1 all three channels are
    /// equal, 64/255 ≈ 0.251 each.
    /// </summary>
    public static Color Color_Grade1Dis = new Color(64.0f / 255.0f, 64.0f / 255.0f, 64.0f / 255.0f);

    public static Color Color_Grade2 = new Color(9.0f / 255.0f, 61.0f / 255.0f, 180.0f / 255.0f);
    public static Color Color_Grade2Dis = new Color(85.0f / 255.0f, 95.0f / 255.0f, 120.0f / 255.0f);

    public static Color Color_Grade3 = new Color(132.0f / 255.0f, 0.0f / 255.0f, 200.0f / 255.0f);
    public static Color Color_Grade3Dis = new Color(125.0f / 255.0f, 88.0f / 255.0f, 145.0f / 255.0f);

    /// <summary>
    /// 255/255 gives exactly 1.0, the top of the 0 to 1 range, for this red channel.
    /// </summary>
    public static Color Color_Grade4 = new Color(255.0f / 255.0f, 90.0f / 255.0f, 0.0f / 255.0f);
    public static Color Color_Grade4Dis = new Color(168.0f / 255.0f, 102.0f / 255.0f, 67.0f / 255.0f);
}

/// <summary>
/// A MonoBehaviour whose only member is the lazily resolved Instance accessor; none of the table
/// loading above runs through it.
/// </summary>
public class ConfigDataLoader : MonoBehaviour
{
    /// <summary>
    /// A cached reference. Unity's overloaded bool test treats a destroyed component as false, so
    /// after the object is destroyed, Instance looks it up or creates it again.
    /// </summary>
    static ConfigDataLoader _instance;

    public static ConfigDataLoader Instance
    {
        get
        {
            // 인스턴스가 없는 경우에 접근하려 하면 인스턴스를 할당해준다.
            if (!_instance)
            {
                // FindObjectOfType returns an active ConfigDataLoader from the loaded scenes, or
                // null when there is none. Components on inactive objects are not found, so one of
                // those leads to a second instance being created.
                _instance = FindObjectOfType(typeof(ConfigDataLoader)) as ConfigDataLoader;

                // 인스턴스가 할당되지 않았을 경우 빈 오브젝트를 생성해 ConfigDataLoader 컴포넌트를 할당해준다.
                if (!_instance)
                {
                    // Creates a new GameObject in the active scene. Nothing here marks it
                    // DontDestroyOnLoad, so a scene load can destroy it, and the next Instance
                    // access then creates another.
                    GameObject container = new GameObject();
                    container.name = "ConfigDataLoader";
                    _instance = container.AddComponent(typeof(ConfigDataLoader)) as ConfigDataLoader;
                }
            }

            return _instance;
        }
    }
}
