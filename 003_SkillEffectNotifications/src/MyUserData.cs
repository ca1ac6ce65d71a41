/*
 * Holds server responses for the signed-in player and wraps every locally persisted setting in
 * PlayerPrefs. The credential is saved as JSON then Base64 under pd_guid. The trial integration
 * record is saved as plain JSON. Each simple setting is a property whose getter re-reads
 * PlayerPrefs on every access and whose setter writes straight through. The new-card list is kept
 * as a JSON int array. Two reset methods restore defaults either for an account change or for
 * everything.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common.Protocol;
using Newtonsoft.Json;
using System.Text;
using System;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Protocol.GameRoom;

/// <summary>
/// Serialized to JSON, Base64-encoded and saved under pd_guid by SetCredential and SetCONNECTED.
/// </summary>
public class Credential {
    public string guid;
    public CDType cdtype;
    public bool connected;
}

/// <summary>
/// Saved under pd_intergration as JSON without Base64, so its readers deserialize the stored string
/// directly.
/// </summary>
public class Intergration {
    public string code;
    public int end_time;
}

public class NewGetCard {
    public List<int> newGetCardList;
}

/// <summary>
/// Profile, Adventure and LeaderBoard each extend a server response type with only a float time
/// field that starts at 0.
/// </summary>
public class Profile : Response_LeaderBoards_GetPlayerRankGameProfile {
    public float time = 0f;
}

public class Adventure : Response_Adventure_GetList {
    public float time = 0f;
}

public class LeaderBoard : Response_LeaderBoards_TopList {
    public float time = 0f;
}

public class MyUserData : MonoSingleton<MyUserData> {
    public Response_CheckIn srvData;
    public Response_Shop_Enter srvShop;
    public GameEndCondition srvMedal;
    /// <summary>
    /// Profiles keyed by a long id; the dictionary starts empty, never null.
    /// </summary>
    public Dictionary<long, Profile> srvDicProfile = new Dictionary<long, Profile>();
    public Adventure srvAdventure;
    public List<int> srvRoadmap;
    public LeaderBoard srvLeaderBoard_Bounty;
    public LeaderBoard srvLeaderBoard_League;
    public LeaderBoard srvLeaderBoard_KOWins;
    public LeaderBoard srvLeaderBoard_StraightWins;
    public LeaderBoard srvLeaderBoard_BossKill;

    public Font main_font;

    /// <summary>
    /// Each backing field is overwritten whenever its property is read or written, so it only holds
    /// the last value seen, never a value that differs from PlayerPrefs.
    /// </summary>
    string m_rpi_125;
    int m_deckid;
    int m_sortidx;
    int m_entershopdate;
    int m_bbupgrade;	//배틀모드 랭크업
    int m_clupgrade;	//캡틴팩 랭크업
    int m_wins;	//광고보여줄 횟수
    int m_checkAppPar;	//사전예약 확인 했는지
    DLL_Common.Enums.SystemLanguage m_language;
    int m_targetFrame;
    int m_dailycafedate;
    List<int> newGetCard;

    #region guid
    public void SetCredential(string _guid, CDType _type, bool _connected) {
        Credential _data = new Credential();
        _data.guid = _guid;
        _data.cdtype = _type;
        _data.connected = _connected;

        // The whole record is rewritten, so guid, type and connected flag are always saved
        // together.
        string content = JsonConvert.SerializeObject(_data);
        string base64Content = Base64Hepler.Encoding(content);

        PlayerPrefs.SetString("pd_guid", base64Content);
    }

    public string GetGUID() {
        // An empty pd_guid is treated as a first run. It turns on the BGM and SFX flags and
        // returns an empty string; callers must tell this apart from the null of the failure
        // branch.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("pd_guid", string.Empty))) {
            Debug.LogWarning("처음 만들어질때만 값이 없다.");
            PlayerPrefs.SetInt("BGM", 1);
            PlayerPrefs.SetInt("SFX", 1);
            return string.Empty;
        }

        // Any decode or parse failure wipes all stored keys, sends the game back to the title and
        // returns null.
        try {
            string base64Content = Base64Hepler.Decoding(PlayerPrefs.GetString("pd_guid", string.Empty));
            Credential _data = JsonConvert.DeserializeObject<Credential>(base64Content);
            return _data.guid;
        }
        catch {
            DeleteKey_All();
            MonoSingleton<GameManager>.instance.LoadTitle();
            Debug.LogWarning("이전버전의 포맷방식으로 다시 시작합니다.");
            return null;
        }
	}

    public CDType GetCDType() {
        // There is no empty check here, unlike GetGUID, so this and the next two methods expect a
        // saved credential to exist.
        string base64Content = Base64Hepler.Decoding(PlayerPrefs.GetString("pd_guid", string.Empty));
        Credential _data = JsonConvert.DeserializeObject<Credential>(base64Content);

        return _data.cdtype;
    }

    public bool GetCONNECTED() {
        string base64Content = Base64Hepler.Decoding(PlayerPrefs.GetString("pd_guid", string.Empty));
        Credential _data = JsonConvert.DeserializeObject<Credential>(base64Content);

        return _data.connected;
    }

    public void SetCONNECTED(bool _connected) {
        // Read-modify-write keeps the stored guid and type and changes only the connected flag.
        string base64Content = Base64Hepler.Decoding(PlayerPrefs.GetString("pd_guid", string.Empty));
        Credential _data = JsonConvert.DeserializeObject<Credential>(base64Content);

        _data.connected = _connected;

        base64Content = Base64Hepler.Encoding(JsonConvert.SerializeObject(_data));
        PlayerPrefs.SetString("pd_guid", base64Content);
    }
    #endregion
    #region guid_체험
    public void SetIntergration(string _code, int _endTime) {
        Intergration _data = new Intergration();
        _data.code = _code;
        _data.end_time = _endTime;

        // Despite the variable name, the JSON is stored as is.
        string base64Content = JsonConvert.SerializeObject(_data);

        PlayerPrefs.SetString("pd_intergration", base64Content);
    }

    public string GetIntergrationCode() {
        string base64Content = PlayerPrefs.GetString("pd_intergration", string.Empty);
        // No record yields an empty code here and an end time of 0 in GetIntergrationTime.
        if (string.IsNullOrEmpty(base64Content))
            return string.Empty;

        Intergration _data = JsonConvert.DeserializeObject<Intergration>(base64Content);
        return _data.code;
    }

    public int GetIntergrationTime() {
        string base64Content = PlayerPrefs.GetString("pd_intergration", string.Empty);
        if (string.IsNullOrEmpty(base64Content))
            return 0;

        Intergration _data = JsonConvert.DeserializeObject<Intergration>(base64Content);
        return _data.end_time;
    }

    public void RemoveIntergration() {
        // Writes an empty string rather than deleting the key, which is what the empty checks in
        // the two getters detect.
        PlayerPrefs.SetString("pd_intergration", string.Empty);
    }
    #endregion
    #region rpi
    public string rpi {
        set {
            // Stored under PD_RPI_125; the getter returns an empty string when nothing was saved.
            m_rpi_125 = value;
            PlayerPrefs.SetString("PD_RPI_125", m_rpi_125);
        }
        get {
            m_rpi_125 = PlayerPrefs.GetString("PD_RPI_125", string.Empty);
            return m_rpi_125;
        }
    }
    #endregion
    #region 팀별 스타일
    public int deckid {
        set {
            m_deckid = value;
            PlayerPrefs.SetInt("DeckID", m_deckid);
        }
        get {
            // The getter defaults to deck 1 when nothing is saved; sortidx below uses the GetInt
            // default of 0.
            m_deckid = PlayerPrefs.GetInt("DeckID", 1);
            return m_deckid;
        }
    }
    public int sortidx {
        set {
            m_sortidx = value;
            PlayerPrefs.SetInt("SortIDX", m_sortidx);
        }
        get {
            m_sortidx = PlayerPrefs.GetInt("SortIDX");
            return m_sortidx;
        }
    }
    #endregion
    #region 상점 데이터
    public int EnterShopDate {
        set {
            m_entershopdate = value;
            PlayerPrefs.SetInt("EnterShopDate", m_entershopdate);
        }
        get {
            m_entershopdate = PlayerPrefs.GetInt("EnterShopDate", 0);
            return m_entershopdate;
        }
    }
    #endregion
    #region 승급전 데이터
    public int bbupgrade {
        set {
            m_bbupgrade = value;
            PlayerPrefs.SetInt("bbUpgrade", m_bbupgrade);
        }
        get {
            m_bbupgrade = PlayerPrefs.GetInt("bbUpgrade", 0);
            return m_bbupgrade;
        }
    }

    public int clupgrade {
        set {
            m_clupgrade = value;
            PlayerPrefs.SetInt("clUpgrade", m_clupgrade);
        }
        get {
            m_clupgrade = PlayerPrefs.GetInt("clUpgrade", 0);
            return m_clupgrade;
        }
    }
    #endregion
    #region 보상형배너
    public int wins {
        set {
            m_wins = value;
            PlayerPrefs.SetInt("pd_wins", m_wins);
        }
        get {
            m_wins = PlayerPrefs.GetInt("pd_wins", 0);
            return m_wins;
        }
    }
    #endregion
    #region 사전예약
    public int checkAppPar {
        set {
            m_checkAppPar = value;
            PlayerPrefs.SetInt("PD_checkAppPar", m_checkAppPar);
        }
        get {
            m_checkAppPar = PlayerPrefs.GetInt("PD_checkAppPar", 0);
            return m_checkAppPar;
        }
    }
    #endregion
    #region 자동언어 선택
    public DLL_Common.Enums.SystemLanguage language {
        set {
            m_language = value;
            PlayerPrefs.SetInt("PD_Language", (int)m_language);
        }
        get {
            // With no saved value, Unity's system language is cast through int into the DLL_Common
            // enum, so the stored number is the same int in both enums.
            m_language = (DLL_Common.Enums.SystemLanguage)PlayerPrefs.GetInt("PD_Language", (int)Application.systemLanguage);
            return m_language;
        }
    }
    #endregion
    #region 프레임설정
    public int targetFrame {
        set {
            m_targetFrame = value;
            PlayerPrefs.SetInt("PD_TargetFrames", m_targetFrame);
        }
        get {
            // Defaults to 60 when unset, the same value DeleteKey_All writes.
            m_targetFrame = PlayerPrefs.GetInt("PD_TargetFrames", 60);
            return m_targetFrame;
        }
    }
    #endregion
    #region 일일카페 이벤트 데이터
    public int DailyCafeDate {
        set {
            m_dailycafedate = value;
            PlayerPrefs.SetInt("DailyCafeDate", m_dailycafedate);
        }
        get {
            m_dailycafedate = PlayerPrefs.GetInt("DailyCafeDate", 0);
            return m_dailycafedate;
        }
    }
    #endregion
    #region New card
    public void AddNewCard(int _card) {
        // The list is reloaded from PlayerPrefs on each call, so any edits to a list from
        // GetNewCardList are not seen here.
        newGetCard = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString("NewCardList", "[]"));
        // Duplicates are ignored without writing: with [5] saved, adding 5 leaves it as is, and
        // adding 7 saves [5,7].
        if (newGetCard.Contains(_card))
            return;
        else {
            newGetCard.Add(_card);

            string _json = JsonConvert.SerializeObject(newGetCard);
            PlayerPrefs.SetString("NewCardList", _json);
        }
    }
    public void RemoveCard(int _card) {
        newGetCard = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString("NewCardList", "[]"));
        // Removing a card that is not stored does nothing. Since AddNewCard never stores
        // duplicates, one Remove clears a card fully.
        if (!newGetCard.Contains(_card))
            return;
        else {
            newGetCard.Remove(_card);

            string _json = JsonConvert.SerializeObject(newGetCard);
            PlayerPrefs.SetString("NewCardList", _json);
        }
    }
    public List<int> GetNewCardList() {
        // A fresh list is parsed each time; changing it does not persist until AddNewCard or
        // RemoveCard writes.
        newGetCard = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString("NewCardList", "[]"));
        return newGetCard;
    }
    #endregion

    #region delete key
    //계정변경시 초기화
    public void DeleteKey_UserChange() {
        // Clears only the per-account keys: the new-card list, both upgrade flags and the
        // integration record. The credential, language, frame rate and other settings stay.
        PlayerPrefs.SetString("NewCardList", "[]");
        PlayerPrefs.SetInt("clUpgrade", 0);
        PlayerPrefs.SetInt("bbUpgrade", 0);
        PlayerPrefs.SetString("pd_intergration", string.Empty);
    }

    //모든 데이터 초기화
    public void DeleteKey_All() {
        // Keys are overwritten with defaults rather than deleted, and the defaults match the
        // getters' fallbacks (deck 1, 60 frames, system language).
        PlayerPrefs.SetString("pd_guid", string.Empty);
        PlayerPrefs.SetString("pd_intergration", string.Empty);
        PlayerPrefs.SetInt("DeckID", 1);
        PlayerPrefs.SetInt("SortIDX", 0);
        PlayerPrefs.SetInt("EnterShopDate", 0);
        PlayerPrefs.SetInt("clUpgrade", 0);
        PlayerPrefs.SetInt("bbUpgrade", 0);
        PlayerPrefs.SetInt("PD_Language", (int)Application.systemLanguage);
        PlayerPrefs.SetString("NewCardList", "[]");
        PlayerPrefs.SetInt("pd_Alarm", 1);//디폴트 on
        PlayerPrefs.SetInt("pd_wins", 0);
        PlayerPrefs.SetInt("PD_checkAppPar", 0);
        PlayerPrefs.SetString("PD_RPI", string.Empty);
        PlayerPrefs.SetInt("PD_TargetFrames", 60);
        PlayerPrefs.SetInt("DailyCafeDate", 0);
    }
    #endregion
}
