/*
 * Builds and runs the lobby screen. Awake creates the deck, lobby and shop pages side by side in a
 * grid, plus a shared header and menu bar, then fills them from the user's server data and binds
 * button handlers by method name. The lobby_state flag is set while the lobby page is built and
 * selects the normal lobby or the guide (tutorial) variant; most later public methods return early
 * outside the normal state. Start plays the entry animations, opens any forced popups and
 * refreshes the badge dots. Page changes move a spring panel and keep the menu toggles in sync.
 * Chest progress, medals, ad timers, a queue of mini notices and the Escape-to-quit prompt are
 * handled by showing and hiding named child objects.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

using DLL_DataTables.Tutorial;

using DLL_Common.UserAssets;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Enums;

public class LobbyGUIManager : MonoBehaviour
{
    #region - singleton -
    /// <summary>
    /// Cached instance, resolved lazily by the Instance getter.
    /// </summary>
    static private LobbyGUIManager _instance;
    static public LobbyGUIManager Instance
    {
        get
        {
            // Comparing a UnityEngine.Object with false uses Unity's bool conversion, so a
            // destroyed instance counts as missing and is looked up again.
            if( false == _instance )
            {
                _instance = FindObjectOfType( typeof( LobbyGUIManager ) ) as LobbyGUIManager;
                if( false == _instance )
                {
                    // When the scene holds no LobbyGUIManager, a bare GameObject is created to
                    // host one, so Instance never returns null.
                    GameObject goNew = new GameObject();
                    goNew.name = "LobbyGUIManager";
                    _instance = goNew.AddComponent( typeof( LobbyGUIManager ) ) as LobbyGUIManager;
                }
            }
            
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Reused by OnCenterPage to build toggle names such as "Toggle_Shop" without allocating a new
    /// builder on every page change.
    /// </summary>
    private StringBuilder sb;

    /// <summary>
    /// Spring on the main scroll panel. Setting its target and enabling it slides the pages. Start
    /// fills it lazily from the first child of "MainPanel".
    /// </summary>
    private SpringPanel spring;
    private SpringPanel spring_shop;

    /// <summary>
    /// The "UIGrid" transform that parents the deck, lobby and shop pages. Its UIGrid cellWidth
    /// sets the page spacing.
    /// </summary>
    private Transform trBase;
    private Transform trCamera;
    
    private Transform tran;
    private Transform trMain;
    
    public Transform trCommon;
    public Transform trMedalStart;
    /// <summary>
    /// Inverse of this object's x scale, computed in Start; for example, a scale of 0.5 gives 2.
    /// </summary>
    public float ratio = 1f;

    public UIAtlas atlas_cap;
    public UIAtlas atlas_crew;

    /// <summary>
    /// Centering component on the page grid. Its currentIndex is 0 for deck, 1 for lobby and 2 for
    /// shop, matching the page positions set in Awake.
    /// </summary>
    private UICenterOnChildStep centerComp;
    
    public DeckController deck;
    public ShopController shop;

    private GameObject goCommon;
    private GameObject goDeck;
    private GameObject goLobby;
    private GameObject goShop;

    public Transform trLobby;
    
    private UILabel lbGold;
    private UILabel lbGem;
    
    private FCPlayer fcPlayer;
    private Timer timer;

    public Transform trFront;

    public RoadmapContrller roadmap;
    public Tutorial_Controller tutorial;


    /// <summary>
    /// True while tutorial step 4 is not done. The first arrival on the deck page, by button or by
    /// swipe, plays the deck tutorial once and then clears this flag.
    /// </summary>
    private bool deck_tuto;
    
    public Animator anim_lobby;
    private Animator anim_guide_lobby;
    private Animator anim_common;

    private UIButton btStart;
    private UIButton btLobby;
    private UIButton btShop;
    private UIButton btDeck;

    private UIToggle tgStart;
    private UIToggle tgLobby;
    private UIToggle tgShop;
    private UIToggle tgDeck;

    public enum LobbyState
    {
        normal,
        guide,
    }
    /// <summary>
    /// Set by SetNormalLobby or SetGuideLobby. Many public methods return early unless it is
    /// normal, because they look up normal-lobby children inside goLobby.
    /// </summary>
    public LobbyState lobby_state = LobbyState.normal;


    /// <summary>
    /// Callback for the quit confirmation popup opened on Escape, created once in Awake.
    /// </summary>
    private DeleGenericOneParam<int> dele_endgame;

    private UIGrid gridBase;

    /// <summary>
    /// Set by PlaySwapLobby so that OnCompleteLobbyAppear skips the daily community-page launch
    /// during the guide-to-lobby transition.
    /// </summary>
    private bool SwapTiming = false;
    /// <summary>
    /// Becomes true in OnCompleteLobbyAppear. Until then FixedUpdate shows no mini notices.
    /// </summary>
    private bool completeAppear = false;

    void Awake()
    {
        // The delegate and builder are created before any lookup so that later methods can rely on
        // them.
        dele_endgame = new DeleGenericOneParam<int>( ApplicationEnd );
        sb = new StringBuilder();

        // Tutorial_Controller is added from code, so it exists on this object whichever lobby
        // variant is built.
        tutorial = gameObject.AddComponent<Tutorial_Controller>();

        tran = gameObject.transform;
        trFront = Util.FindChildRecursive( tran, "FrontPanel" );

        // The pages are parented under this grid and placed one cellWidth apart below.
        trBase = Util.FindChildRecursive( tran, "UIGrid" );
        trCamera = Util.FindChildRecursive( tran, "Camera" );
        gridBase = trBase.GetComponent<UIGrid>();

        atlas_cap = Resources.Load( "Captain_Ship_Thumnail0", typeof( UIAtlas ) ) as UIAtlas;
        atlas_crew = Resources.Load( "Crew00_Thumnail0", typeof( UIAtlas ) ) as UIAtlas;
        
        // The deck and shop pages are created for both lobby variants; only the lobby page prefab
        // differs.
        goDeck = ObjectLoader.Instance.MakeGO( "UI/Lobby/Deck" );
        goShop = ObjectLoader.Instance.MakeGO( "UI/Lobby/Shop" );

        #region - 로비 -
        // A null guide_list selects the normal lobby. CompleteGuideRewardTutorial sets it to null
        // once the guide reward is taken.
        bool selectLobby = false;
        if( MonoSingleton<MyUserData>.instance.srvData.guide_list == null )
        {
            selectLobby = true;
        }
        else
        {
            // step ends as the guide_step of the last entry that is not both done and taken. For
            // entries {1: done and taken, 2: done, 3: not done}, step becomes 3. If every entry is
            // done and taken, step stays 0 and the normal lobby is chosen.
            int step = 0;
            foreach( GuideModeInfo tuto in MonoSingleton<MyUserData>.instance.srvData.guide_list )
            {
                if( true == tuto.bDone && true == tuto.bTake )
                {
                    continue;
                }
                else
                {
                    step = tuto.guide_step;
                }
            }

            if( 0 < step )
            {
                selectLobby = false;
            }
            else
            {
                selectLobby = true;
            }

            // 강제로 /튜토닫기
            if( false == selectLobby )
            {
                // A pending guide step still ends with the normal lobby. SetGuideSkip opens the
                // tutorial popup, and completing that popup sends the guide-skip request.
                selectLobby = true;

                SetGuideSkip();
            }
        }


        // The chosen prefab becomes goLobby. Later lookups such as "Label_ID" or "Container_Equip"
        // search inside it.
        if( true == selectLobby )
        {
            goLobby = ObjectLoader.Instance.MakeGO( "UI/Lobby/Lobby" );
        }
        else
        {
            goLobby = ObjectLoader.Instance.MakeGO( "UI/Lobby/Tutorial_Recruit" );
        }
        #endregion
        
        // These names matter: OnCenterPage builds "Toggle_" plus the centred page's name, and
        // ShowLobbyUI looks up "Lobby" under trMain.
        goDeck.name = "Deck";
        goLobby.name = "Lobby";
        goShop.name = "Shop";

        Util.AttachTransform( goDeck, trBase );
        Util.AttachTransform( goLobby, trBase );
        Util.AttachTransform( goShop, trBase );
        
        // Deck sits one cell left, lobby at the centre and shop one cell right. With cellWidth 720
        // the pages are at -720, 0 and 720, and the spring targets use the opposite sign to bring
        // a page to the centre.
        goDeck.transform.localPosition = new Vector3( -gridBase.cellWidth, 0f, 0f );
        goLobby.transform.localPosition = new Vector3( 0f, 0f, 0f );
        goShop.transform.localPosition = new Vector3( gridBase.cellWidth, 0f, 0f );

        trLobby = goLobby.transform;

        spring_shop = Util.FindChildRecursive( goShop, "ScrollViewGoogs" ).GetComponent<SpringPanel>();



        if( true == selectLobby )
        {
            SetNormalLobby();
        }
        else
        {
            SetGuideLobby();
        }

        #region - 공통 -
        // The captain model is placed under goLobby's "Captain_Dummy". This only needs goLobby, so
        // it can run before goCommon exists.
        UpdateCaptainLobby();
        
        // The shared header and menu bar hangs under the camera's first child rather than the page
        // grid, so it stays in place while the pages slide.
        goCommon = ObjectLoader.Instance.MakeGO( "UI/Lobby/Lobby_Common" );
        Util.AttachTransform( goCommon, trCamera.GetChild( 0 ) );
        goCommon.name = "Lobby_Common";

        trCommon = goCommon.transform;

        // The common animator is reset to the start of "idle". Later, OnCompleteLobbyAppear plays
        // the medal throw on layer 2 and SetNiticeMini plays notices on layer 1.
        anim_common = goCommon.GetComponentInChildren<Animator>();
        anim_common.Play( "idle", 0, 0f );

        trMedalStart = Util.FindChildRecursive( Util.FindChildRecursive( trCommon, "Start" ), "Background" );

        // The mini-notice banner object, filled by SetNiticeMini.
        goMiniNotice = Util.FindChildRecursive( goCommon, "Adventure_notice" );
        #endregion

        trMain = Util.FindChildRecursive( tran, "MainPanel" );

        lbGold = Util.FindChildRecursive( goCommon, "Label_LobbyGold_Num" ).GetComponent<UILabel>();
        lbGem = Util.FindChildRecursive( goCommon, "Label_Gem_Num" ).GetComponent<UILabel>();

        // The four menu toggles. Their UIButtons get click handlers and their UIToggles are set
        // when pages change.
        btStart = Util.FindChildRecursive( trCommon, "Toggle_Start" ).GetComponent<UIButton>();
        btLobby = Util.FindChildRecursive( trCommon, "Toggle_Lobby" ).GetComponent<UIButton>();
        btShop = Util.FindChildRecursive( trCommon, "Toggle_Shop" ).GetComponent<UIButton>();
        btDeck = Util.FindChildRecursive( trCommon, "Toggle_Deck" ).GetComponent<UIButton>();

        tgStart = btStart.GetComponent<UIToggle>();
        tgLobby = btLobby.GetComponent<UIToggle>();
        tgShop = btShop.GetComponent<UIToggle>();
        tgDeck = btDeck.GetComponent<UIToggle>();


        // Handlers already on the menu buttons are removed first, so each click only reaches the
        // handler added for the current lobby_state.
        btStart.onClick.Clear();
        btDeck.onClick.Clear();
        btLobby.onClick.Clear();
        btShop.onClick.Clear();

        if( LobbyState.normal == lobby_state )
        {
            SetNormalLobbyCommon();
        }
        else
        {
            SetGuideLobbyCommon();
        }

        // The option button is wired in both states, which is why it is bound here and not in the
        // state-specific setup.
        EventDelegate ed;
        ed = new EventDelegate( this, "OnClickOption" );
        Util.FindChildRecursive( goCommon, "Button_Option" ).GetComponent<UIButton>().onClick.Add( ed );

        // SetDisplay runs after the deck page is built and parented, and before UpdateItem in
        // Start refreshes its totals.
        deck = goDeck.GetComponent<DeckController>();
        deck.SetDisplay();

        shop = goShop.GetComponent<ShopController>();
        
        // FCPlayer provides the currency and medal effect coroutines that the Get* methods and
        // OnCompleteLobbyAppear start on this object.
        fcPlayer = gameObject.AddComponent<FCPlayer>();

        // With DontRequireReceiver, these scroll setup messages raise no error when nothing
        // handles them.
        trMain.GetChild( 0 ).BroadcastMessage( "InitScrollView", SendMessageOptions.DontRequireReceiver );
        trMain.SendMessage( "InitScrollState", SendMessageOptions.DontRequireReceiver );
    }



    /// <summary>
    /// Fills the normal lobby page with profile, league, battleboard, point change, dice model,
    /// chest and ad buttons, roadmap and banner anchor, and binds each button. PlaySwapLobby runs
    /// it again on a freshly created lobby page.
    /// </summary>
    private void SetNormalLobby()
    {
        lobby_state = LobbyState.normal;

        anim_lobby = goLobby.GetComponent<Animator>();

        // Page swiping is enabled here; SetGuideLobby disables the same scroll view.
        Util.FindChildRecursive( gameObject, "MainPanel" ).transform.GetChild( 0 ).GetComponent<UIScrollView>().enabled = true;


        #region - 프로필 -
        Util.FindChildRecursive( goLobby, "Label_ID" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive( goLobby, "Label_Bounty_Num" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt.ToString();



        // When the league grade is not in the table, the league icon is hidden and the plain
        // picture background is shown instead.
        var league = ConfigData.theLeagueTable.league_grade.Find( p => p.grade == MonoSingleton<MyUserData>.instance.srvData.leagueSummary.lg_grade );
        if( null != league )
        {
            Util.FindChildRecursive( goLobby, "Sprite_Icon_League" ).SetActive( true);
            Util.FindChildRecursive( goLobby, "Sprite_MyPicBg" ).SetActive( false );
            Util.FindChildRecursive( goLobby, "Sprite_Icon_League" ).GetComponent<UISprite>().spriteName = league.icon;
        }
        else
        {   
            Util.FindChildRecursive( goLobby, "Sprite_Icon_League" ).SetActive( false );
            Util.FindChildRecursive( goLobby, "Sprite_MyPicBg" ).SetActive( true );

        }

        Util.FindChildRecursive( goLobby, "Label_Bounty_Num" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt.ToString();
        // A battleboard id equal to ConfigData.LEAGUE shows the league caption with an empty
        // number. Any other id shows the battleboard caption followed by the id itself.
        if( ConfigData.LEAGUE == MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid )
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Battleboard" ), "Label_Leaderboard" ).GetComponent<UILabel>().text = Util.GetCaption( "bb_n2_099" );
            Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Battleboard" ), "Label_Leaderboard_Num" ).GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Battleboard" ), "Label_Leaderboard" ).GetComponent<UILabel>().text = Util.GetCaption( "caption_battleboard" );
            Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Battleboard" ), "Label_Leaderboard_Num" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid.ToString();
        }

        // All mask children are hidden first, so exactly one is active after the lookup below.
        Transform tgMask = Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Battleboard" ), "Mask_other_captain" ).transform;
        int nCnt = tgMask.childCount;
        for( int i = 0 ; i < nCnt; i++ )
        {
            tgMask.GetChild( i ).gameObject.SetActive( false );
        }

        // The child index is bbid - 1, clamped to the child count. For example, bbid 7 with 5 mask
        // children shows child index 4.
        int bbid = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
        if( bbid > nCnt )
        {
            bbid = nCnt;
        }
        tgMask.GetChild( bbid - 1 ).gameObject.SetActive( true );

        // One indicator is shown by the sign of btpt_chg: "Point_-" for 0, "Point_Down" for a
        // negative change and "Point_Up" for a positive one. The down indicator's label is also
        // named "Label_UpNum".
        GameObject goPoint_N = Util.FindChildRecursive( goLobby, "Point_-" );
        GameObject goPoint_D = Util.FindChildRecursive( goLobby, "Point_Down" );
        GameObject goPoint_Up = Util.FindChildRecursive( goLobby, "Point_Up" );
        goPoint_N.SetActive( false );
        goPoint_D.SetActive( false );
        goPoint_Up.SetActive( false );
        if( 0 == MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg )
        {
            goPoint_N.SetActive( true );
            Util.FindChildRecursive( goPoint_N, "Label_-Num" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
        }
        if( 0 > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg )
        {
            goPoint_D.SetActive( true );
            Util.FindChildRecursive( goPoint_D, "Label_UpNum" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
        }
        if( 0 < MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg )
        {
            goPoint_Up.SetActive( true );
            Util.FindChildRecursive( goPoint_Up, "Label_UpNum" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
        }
        Util.FindChildRecursive( goLobby, "Label_VictoryNum" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.srt_cur.ToString();
        #endregion

        #region - 우주선 애니메이션 -
        // A new dice prefab is created on each call. UpdateCaptainLobby later parents it to the
        // dice anchor of the current captain slot.
        goLobbyDice = ObjectLoader.Instance.MakeGO( "UI/Lobby/Lobby_Dice_Reroll" );
        cpLobbyDice = goLobbyDice.GetComponentInChildren<DiceController_Lobby>( true );
        goDiceBack = Util.FindChildRecursive( goLobbyDice, "Sprite_DiceBg" );
        goDiceModel = Util.FindChildRecursive( goLobbyDice, "Dice_Model" );

        // EventDelegate resolves handlers by method-name string, so renaming a handler means
        // updating these strings too.
        EventDelegate ed = new EventDelegate( this, "OnClickLobbyDice" );
        Util.FindChildRecursive( goLobbyDice, "Lobby_Dice_Reroll" ).GetComponentInChildren<UIButton>( true ).onClick.Add( ed );

        ed = new EventDelegate( this, "OnClickBattleboard" );
        Util.FindChildRecursive( goLobby, "Button_Battleboard" ).GetComponent<UIButton>().onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickProfile" );
        Util.FindChildRecursive( goLobby, "Button_Me" ).GetComponent<UIButton>().onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickAdventure" );
        Util.FindChildRecursive( goLobby, "Button_Adventure" ).GetComponent<UIButton>().onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickLeaderboard" );
        Util.FindChildRecursive( goLobby, "Button_Leaderboard" ).GetComponent<UIButton>().onClick.Add( ed );
        #endregion

        #region - 무료 상자 -
        // This Timer drives the free-chest countdown label. SetFree_Box feeds it, and
        // Get_FreeChestTime and OnClickReward_FreeChest read its remain value.
        timer = Util.FindChildRecursive( goLobby, "Label_Time" ).AddComponent<Timer>();
        // This must follow the lobby_state assignment above, because SetFreeChestAD returns early
        // unless the state is normal.
        SetFreeChestAD();


        ed = new EventDelegate( this, "OnClickReward_KO" );
        Util.FindChildRecursive( goLobby, "Button_Ko" ).GetComponent<UIButton>().onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickReward_SlayerBoss" );
        Util.FindChildRecursive( goLobby, "Button_Boss" ).GetComponent<UIButton>().onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickReward_Combo" );
        Util.FindChildRecursive( goLobby, "Button_Combo" ).GetComponent<UIButton>().onClick.Add( ed );

        ed = new EventDelegate( this, "OnClick_Forum" );
        Util.FindChildRecursive( goLobby, "Button_Forum" ).GetComponent<UIButton>().onClick.Add( ed );

        // Creates the free-gem ad slider, which Update_AD and Handle_Response_ViewAd_Take use
        // later.
        SetFreeGemAD();
        ed = new EventDelegate( this, "OnClickReward_DailyCheck" );
        Util.FindChildRecursive( goLobby, "Button_Daily" ).GetComponent<UIButton>().onClick.Add( ed );
        #endregion

        #region - 튜토리얼 -
        GameObject goRoadmap = Util.FindChildRecursive( goLobby, "Button_Roadmap" );
        ed = new EventDelegate( this, "OnClickRoadmap" );
        goRoadmap.GetComponent<UIButton>().onClick.Add( ed );

        // The roadmap controller is attached to the button's object and initialised straight away.
        roadmap = goRoadmap.AddComponent<RoadmapContrller>();
        roadmap.Init();
        #endregion


        #region - Banner Dummy -
        // Only the normal lobby sets this anchor. In the guide state it stays null and
        // SetMiniBanner returns immediately.
        trDummyBanner = Util.FindChildRecursive( goLobby, "Dummy_Lobby_Banner" ).transform;
        #endregion
    }

    /// <summary>
    /// Sets up the guide (tutorial) lobby page: swiping off, crew slots locked or marked as
    /// collected by guide progress, and the skip button wired.
    /// </summary>
    private void SetGuideLobby()
    {
        lobby_state = LobbyState.guide;

        anim_guide_lobby = goLobby.GetComponentInChildren<Animator>( true );

        // Disabling the main scroll view stops the player from swiping to the deck or shop pages
        // during the guide.
        Util.FindChildRecursive( gameObject, "MainPanel" ).transform.GetChild( 0 ).GetComponent<UIScrollView>().enabled = false;

        #region - 튜토리얼 -
        // Children 2 to 6 of the first child of "Container_Equip" are the crew slots for guide
        // steps 1 to 5.
        Transform equipInfo = Util.FindChildRecursive( goLobby.transform, "Container_Equip" ).GetChild( 0 );

        GameObject goCrew = equipInfo.GetChild( 2 ).gameObject;
        GameObject goCrew1 = equipInfo.GetChild( 3 ).gameObject;
        GameObject goCrew2 = equipInfo.GetChild( 4 ).gameObject;
        GameObject goCrew3 = equipInfo.GetChild( 5 ).gameObject;
        GameObject goCrew4 = equipInfo.GetChild( 6 ).gameObject;

        // Every slot is locked first, so only the steps marked done below show as collected.
        SetTutoCrewLock( goCrew );
        SetTutoCrewLock( goCrew1 );
        SetTutoCrewLock( goCrew2 );
        SetTutoCrewLock( goCrew3 );
        SetTutoCrewLock( goCrew4 );


        // Each done entry marks its slot as collected. Steps outside 1 to 5 fall to default and
        // change nothing.
        foreach( GuideModeInfo tuto in MonoSingleton<MyUserData>.instance.srvData.guide_list )
        {
            if( true == tuto.bDone )
            {
                switch( tuto.guide_step )
                {
                case 1:
                    SetTutoCrewGetted( goCrew );
                    break;
                case 2:
                    SetTutoCrewGetted( goCrew1 );
                    break;
                case 3:
                    SetTutoCrewGetted( goCrew2 );
                    break;
                case 4:
                    SetTutoCrewGetted( goCrew3 );
                    break;
                case 5:
                    SetTutoCrewGetted( goCrew4 );
                    break;

                default:
                    break;
                }

            }
        }

        EventDelegate ed = new EventDelegate( this, "OnClickGuideSkip" );
        Util.FindChildRecursive( goLobby, "Button_Skip" ).GetComponent<UIButton>().onClick.Add( ed );
        #endregion

    }

    /// <summary>
    /// Binds the normal header handlers: page toggles, currency and league shop shortcuts,
    /// page-centre callback, mailbox and mini notice. It also undoes the guide locks. PlaySwapLobby
    /// calls it again after clearing only btStart, since the guide setup added no other handlers to
    /// these buttons.
    /// </summary>
    private void SetNormalLobbyCommon()
    {
        EventDelegate ed;

        ed = new EventDelegate( this, "OnClickStart" );
        btStart.onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickDeck" );
        btDeck.onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickLobby" );
        btLobby.onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickShop" );
        btShop.onClick.Add( ed );


        ed = new EventDelegate( this, "OnClickShop_Gold" );
        Util.FindChildRecursive( trCommon, "Button_LobbyGold" ).GetComponent<UIButton>().onClick.Add( ed );
        ed = new EventDelegate( this, "OnClickShop_Gem" );
        Util.FindChildRecursive( trCommon, "Button_Gem" ).GetComponent<UIButton>().onClick.Add( ed );
        Util.FindChildRecursive( trCommon, "Button_League" ).GetComponent<UIButton>().onClick.Add( new EventDelegate( this, "OnClickShop_League" ) );

        centerComp = Util.FindChildRecursive( trMain, "UIGrid" ).GetComponent<UICenterOnChildStep>();
        // onCenter is assigned rather than added, so repeated setup calls do not stack callbacks.
        centerComp.onCenter = OnCenterPage;




        #region - 우편함 -
        ed = new EventDelegate( this, "OnClickMailbox" );
        Util.FindChildRecursive( goCommon, "Button_Message" ).GetComponent<UIButton>().onClick.Add( ed );
        #endregion


        #region - 미니 알림 -
        ed = new EventDelegate( this, "OnClickMiniNoti" );
        Util.FindChildRecursive( goCommon, "Adventure_notice_button" ).GetComponent<UIButton>().onClick.Add( ed );
        #endregion

        // Turns back on the deck and shop colliders that SetGuideLobbyCommon disables.
        btDeck.GetComponent<BoxCollider>().enabled = true;
        btShop.GetComponent<BoxCollider>().enabled = true;

        Util.FindChildRecursive( goCommon, "Tutorial_Lock" ).SetActive( false );

    }

    /// <summary>
    /// Guide header setup. Only Start is wired, the deck and shop buttons lose their colliders so
    /// taps do nothing, and the tutorial lock overlay is shown.
    /// </summary>
    private void SetGuideLobbyCommon()
    {
        EventDelegate ed;

        ed = new EventDelegate( this, "OnClickStart_Guide" );
        btStart.onClick.Add( ed );

        btDeck.GetComponent<BoxCollider>().enabled = false;
        btShop.GetComponent<BoxCollider>().enabled = false;

        Util.FindChildRecursive( goCommon, "Tutorial_Lock" ).SetActive( true );
    }

    /// <summary>
    /// Locked look: empty character sprite, with no category or glow effects.
    /// </summary>
    private void SetTutoCrewLock( GameObject _crew )
    {
        Util.FindChildRecursive( _crew, "Sprite_Character_Empty" ).SetActive( true );
        Util.FindChildRecursive( _crew, "Sprite_Category_Red" ).SetActive( false );
        Util.FindChildRecursive( _crew, "FX_tutorial_btn_glow" ).SetActive( false );
        Util.FindChildRecursive( _crew, "FX_deck_card_change" ).SetActive( false );
    }

    /// <summary>
    /// Collected look: category sprite instead of the empty sprite, with the effects off.
    /// </summary>
    private void SetTutoCrewGetted( GameObject _crew )
    {
        Util.FindChildRecursive( _crew, "Sprite_Character_Empty" ).SetActive( false );
        Util.FindChildRecursive( _crew, "Sprite_Category_Red" ).SetActive( true );
        Util.FindChildRecursive( _crew, "FX_tutorial_btn_glow" ).SetActive( false );
        Util.FindChildRecursive( _crew, "FX_deck_card_change" ).SetActive( false );
    }

    /// <summary>
    /// Highlights the crew slot of the current guide step and fills the speech bubble from the
    /// guide dialogue table. The step is the first entry not done, in list order. This differs from
    /// Awake, which takes the last unfinished entry. With no unfinished entry, step is 0: no slot
    /// is highlighted, the captions come from empty keys and no animation plays.
    /// </summary>
    private void SetTutoCrewCurrent()
    {
        GameObject goUseCrew = null;
        int step = 0;
        foreach( GuideModeInfo tuto in MonoSingleton<MyUserData>.instance.srvData.guide_list )
        {
            if( false == tuto.bDone )
            {
                step = tuto.guide_step;
                break;
            }
        }

        Transform equipInfo = Util.FindChildRecursive( goLobby.transform, "Container_Equip" ).GetChild( 0 );
        // Steps 1 to 5 map to equip children step + 1, the same mapping SetGuideLobby uses.
        switch( step )
        {
        case 1:
            goUseCrew = equipInfo.GetChild( 2 ).gameObject;
            break;

        case 2:
            goUseCrew = equipInfo.GetChild( 3 ).gameObject;
            break;

        case 3:
            goUseCrew = equipInfo.GetChild(4).gameObject;
            break;

        case 4:
            goUseCrew = equipInfo.GetChild(5).gameObject;
            break;

        case 5:
            goUseCrew = equipInfo.GetChild(6).gameObject;
            break;

        default:
            break;
        }

        // The current slot looks collected and additionally turns on its glow and card-change
        // effects.
        if( null != goUseCrew )
        {
            Util.FindChildRecursive( goUseCrew, "Sprite_Character_Empty" ).SetActive( false );
            Util.FindChildRecursive( goUseCrew, "Sprite_Category_Red" ).SetActive( true );
            Util.FindChildRecursive( goUseCrew, "FX_tutorial_btn_glow" ).SetActive( true );
            Util.FindChildRecursive( goUseCrew, "FX_deck_card_change" ).SetActive( true );
        }

        #region - 말풍선 -
        string str_caption = string.Empty;
        string str_name = string.Empty;
        string str_description = string.Empty;
        string icon = string.Empty;

        // For this step in the "lobby" scene, dialogue orders 1 to 4 give the caption key, title
        // key, description key and icon name. A missing order leaves that value empty.
        DLL_DataTables.Guide.GuideDialogueDesc dlg1 = ConfigData.theGuideDataTable.dialogue_list.Find( p => p.guide_step == step && p.scene == "lobby" && p.order == 1 );
        DLL_DataTables.Guide.GuideDialogueDesc dlg2 = ConfigData.theGuideDataTable.dialogue_list.Find( p => p.guide_step == step && p.scene == "lobby" && p.order == 2 );
        DLL_DataTables.Guide.GuideDialogueDesc dlg3 = ConfigData.theGuideDataTable.dialogue_list.Find( p => p.guide_step == step && p.scene == "lobby" && p.order == 3 );
        DLL_DataTables.Guide.GuideDialogueDesc dlg4 = ConfigData.theGuideDataTable.dialogue_list.Find( p => p.guide_step == step && p.scene == "lobby" && p.order == 4 );

        if( null != dlg1 )
        {
            str_caption = dlg1.dialogue;
        }
        if( null != dlg2 )
        {
            str_name = dlg2.dialogue;
        }
        if( null != dlg3 )
        {
            str_description = dlg3.dialogue;
        }
        if( null != dlg4 )
        {
            icon = dlg4.dialogue;
        }

        // The dialogue values are caption keys and are resolved through Util.GetCaption before
        // display.
        Util.FindChildRecursive( goLobby, "Label_Guide_Lili_Description" ).GetComponent<UILabel>().text = Util.GetCaption( str_caption );
        Util.FindChildRecursive( goLobby, "Label_Title_Guide" ).GetComponent<UILabel>().text = Util.GetCaption( str_name );
        Util.FindChildRecursive( goLobby, "Label_Description_Guide" ).GetComponent<UILabel>().text = Util.GetCaption( str_description );

        // The icon name "TCBox" shows the box sprite. Any other value is used as the sprite name
        // of the guide character.
        if( true == icon.Equals("TCBox") )
        {
            Util.FindChildRecursive( goLobby, "Sprite_Box" ).SetActive( true );
            Util.FindChildRecursive( goLobby, "Sprite_Frame_Guide" ).SetActive( false );
            Util.FindChildRecursive( goLobby, "Sprite_Character_Guide" ).SetActive( false );
        }
        else
        {
            Util.FindChildRecursive( goLobby, "Sprite_Box" ).SetActive( false );
            Util.FindChildRecursive( goLobby, "Sprite_Frame_Guide" ).SetActive( true );
            Util.FindChildRecursive( goLobby, "Sprite_Character_Guide" ).SetActive( true );
            Util.FindChildRecursive( goLobby, "Sprite_Character_Guide" ).GetComponent<UISprite>().spriteName = icon;
        }

        #endregion

        #region - 연출 -
        // Plays on animator layer 2 and restarts from time 0.
        if (0 < step)
        {
            anim_guide_lobby.Play("tutorial_recruit_guide_appear", 2, 0f);
        }
        #endregion
    }

    /// <summary>
    /// Finds the same current step as SetTutoCrewCurrent and, when there is one, plays the
    /// next-crew animation on layer 1.
    /// </summary>
    private void SetTutoCrewNext()
    {
        int step = 0;
        foreach (GuideModeInfo tuto in MonoSingleton<MyUserData>.instance.srvData.guide_list)
        {
            if (false == tuto.bDone)
            {
                step = tuto.guide_step;
                break;
            }
        }

        #region - 연출 -
        if (0 < step)
        {
            anim_guide_lobby.Play("tutorial_recruit_next_crew_appear", 1, 0f);
        }
        #endregion
    }

    /// <summary>
    /// For a subtree added at runtime, sends the *_Add messages so its items join the main panel's
    /// drag and scroll state. Receivers are optional.
    /// </summary>
    public void RefreshDrag( GameObject _root )
    {
        _root.BroadcastMessage( "InitScrollView_Add", _root,SendMessageOptions.DontRequireReceiver );
        trMain.GetChild( 0 ).SendMessage( "InitScrollView_Add", _root, SendMessageOptions.DontRequireReceiver );
        trMain.SendMessage( "InitScrollState_Add", _root, SendMessageOptions.DontRequireReceiver );
    }
    



    // Use this for initialization
    void Start()
    {
        // Sets the nickname attribute on FabricManager and logs a custom event named with the
        // current battleboard id, for example "Players_Battleboard_3".
        MonoSingleton<FabricManager>.instance.SetAttributes( "nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick );
        MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Players_Battleboard_" + MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid); 

        ratio = 1f / transform.localScale.x;

        // spring is found here rather than in Awake, and only if it is still unset.
        if( null == spring )
        {
            spring = Util.FindChildRecursive( gameObject, "MainPanel" ).transform.GetChild( 0 ).GetComponent<SpringPanel>();
        }

        // Both flags are reset before the intro coroutine. PlaySwapLobby and OnCompleteLobbyAppear
        // change them later.
        SwapTiming = false;
        completeAppear = false;
        if( LobbyState.normal == lobby_state )
        {
            // The coroutines are started by name so that StopCoroutine("ShowTutoLobbyUI") in
            // PlaySwapLobby can stop the guide intro.
            StartCoroutine( "ShowLobbyUI" );
        }
        else
        {
            StartCoroutine( "ShowTutoLobbyUI" );
        }

        // Refreshes the currency labels, chest bars, shop lists and deck totals, then loads the
        // free-box countdown.
        UpdateItem();
        SetFree_Box();
        

        SoundManager.Instance.BGMOn_Name( "BGM_1" );
        SoundManager.Instance.PlayEffectAmbient( "EF_210" );


        #region - 강제팝업 - 
        // clupgrade 1 opens the league start popup, and any larger value opens the league-up
        // popup. bbupgrade is checked only when there is no clupgrade.
        if( 0 < MonoSingleton<MyUserData>.instance.clupgrade )
        {
            if( 1 == MonoSingleton<MyUserData>.instance.clupgrade )
            {
                PageManager.Instance.OpenPage( "Popup_LeagueStart", string.Empty );
            }
            else
            {
                PageManager.Instance.OpenPage( "Popup_League_Up", string.Empty );
            }
        }
        else if( 0 < MonoSingleton<MyUserData>.instance.bbupgrade )
        {
            PageManager.Instance.OpenPage( "Popup_Battleboard_Up", string.Empty );
        }
        #endregion


        #region - 튜토리얼 데크 - 
        deck_tuto = false;
        // deck_tuto is true only when tutorial step 4 exists and is not done.
        TutorialInfo tutoDeck = MonoSingleton<MyUserData>.instance.srvData.tuto_list.Find( p => p.tuto_step == 4 );
        if( null != tutoDeck )
        {
            if(false == tutoDeck.bDone )
            {
                deck_tuto = true;
            }
        }
        
        #region - Status -
        // guideStep is the first guide entry that is done but whose reward is not taken. A null
        // guide_list leaves it at 0.
        int guideStep = 0;
        if( null != MonoSingleton<MyUserData>.instance.srvData.guide_list )
        {
            foreach( DLL_Common.UserAssets.GuideModeInfo tuto in MonoSingleton<MyUserData>.instance.srvData.guide_list )
            {
                if( true == tuto.bDone && false == tuto.bTake )
                {
                    guideStep = tuto.guide_step;
                    break;
                }
            }
        }

        // The tutorial popup with tuto_step 3 is opened. Its completion calls
        // CompleteGuideRewardTutorial, which requests the reward and clears guide_list.
        if( 0 < guideStep )
        {
            DLL_DataTables.Tutorial.TutorialPopUp tutoGuide = ConfigData.theTutoTable.popup_list.Find( p => p.tuto_step == 3 );
            PageManager.Instance.OpenPageParam<DLL_DataTables.Tutorial.TutorialPopUp>( "Popup_Tutorial", tutoGuide, CompleteGuideRewardTutorial );
        }

        else
        {
            // Activation is requested only when no guide reward popup is pending and the player
            // arrived from the title screen.
            if( true == MonoSingleton<GameManager>.instance.FromTitle)
            {
                ActivateedLobby();
            }
        }
        #endregion


        #endregion


        #region - 배너 -
        SetMiniBanner();
        #endregion


        UpdateMail_Dot();
        UpdateShop_Dot();
        
        #region - 앱 평점 -
        CheckAppPar();
        #endregion 

        #region - 배틀 보드 -
        UpdateDiceLobby();
        #endregion
    }

    /// <summary>
    /// The lobby dice prefab and its parts. They stay null in the guide state, and UpdateDiceLobby
    /// and UpdateDiceLobby_Position check for that.
    /// </summary>
    private GameObject goLobbyDice;
    private GameObject goDiceBack;
    private GameObject goDiceModel;
    private DiceController_Lobby cpLobbyDice;
    
    /// <summary>
    /// Timer label inside the current mini banner. SetMiniBanner sets it and BannerTimer updates
    /// it.
    /// </summary>
    private UILabel lbBannerTimer;
    private Transform trDummyBanner;

    /// <summary>
    /// Replaces the banner shown under trDummyBanner with the one described in srvData.banner. With
    /// no banner data, the anchor is just emptied.
    /// </summary>
    public void SetMiniBanner()
    {
        #region - empty -
        if( null == trDummyBanner )
        {
            return;
        }

        int nCnt = trDummyBanner.childCount;
        if( 0 < nCnt )
        {
            // Children are removed from the last index down. Each is detached before Destroy,
            // because Destroy takes effect at the end of the frame and the child would otherwise
            // still count under trDummyBanner.
            for( int i = nCnt; i > 0; i-- )
            {
                Transform banner = trDummyBanner.GetChild( i - 1 );
                banner.parent = null;
                Destroy( banner.gameObject );
            }
        }
        #endregion
        if( null != MonoSingleton<MyUserData>.instance.srvData.banner )
        {
            // The banner is loaded from the bundle and prefab named in the server data. A failed
            // load stops here, with no timer or click handler set.
            GameObject miniBanner = ObjectLoader.Instance.MakeGO( MonoSingleton<MyUserData>.instance.srvData.banner.bundle, MonoSingleton<MyUserData>.instance.srvData.banner.prefab );
            if( null == miniBanner )
            {
                return;
            }

            Util.AttachTransform( miniBanner, trDummyBanner );

            GameObject goTimer = Util.FindChildRecursive( miniBanner, "Label_Time" );
            if( null != goTimer )
            {
                lbBannerTimer = goTimer.GetComponent<UILabel>();
                // An expiring banner gets a countdown from remainsec. StopCoroutine runs first so
                // that repeated calls do not leave two coroutines writing to the same label.
                if( true == MonoSingleton<MyUserData>.instance.srvData.banner.isExpire )
                {
                    StopCoroutine( "BannerTimer" );
                    StartCoroutine( "BannerTimer", MonoSingleton<MyUserData>.instance.srvData.banner.remainsec );
                }
                else
                {
                    if( null != lbBannerTimer )
                    {
                        lbBannerTimer.text = Util.GetCaption( "caption_pack_time_one" );
                    }
                }
            }

            // A click handler is added only when the banner root carries a UIButton.
            UIButton btn = miniBanner.GetComponent<UIButton>();
            if( null != btn )
            {
                EventDelegate ed = new EventDelegate( this, "OnClickMiniBanner" );
                btn.onClick.Add( ed );
            }
        }
    }

    /// <summary>
    /// Counts down to endTime = start + _time, rewriting the label about once a second. nTime is
    /// recomputed before each display, so the label follows the game clock even if frames are late.
    /// </summary>
    private IEnumerator BannerTimer( int _time )
    {
        if( null == lbBannerTimer )
        {
            yield break;
        }

        int endTime = GameManager.GametimeSinceStartup + _time;
        int nTime = endTime - GameManager.GametimeSinceStartup;

        while( 0 < nTime )
        {
            nTime = endTime - GameManager.GametimeSinceStartup;
            lbBannerTimer.text = Util.GetStringTimerUnit_Day( nTime );
            yield return Util.GetWaitForSeconds( 1f );
        }

        yield return null;
    }

    /// <summary>
    /// Opens the package tab, slides to the shop page exactly as OnClickShop does, sends the
    /// shop-enter request, then jumps to the package section.
    /// </summary>
    private void OnClickMiniBanner()
    {
        shop.OnClickPackage();
        centerComp.currentIndex = 2;

        spring.target = new Vector3( -gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
        WebSocketStateLobby.Instance.Request_Shop_Enter();
        shop.OnClickPackage_GO();
    }

    /// <summary>
    /// Only the normal lobby sends the activated-lobby request.
    /// </summary>
    public void ActivateedLobby()
    {
        if( LobbyState.normal == lobby_state )
        {
            WebSocketStateLobby.Instance.Request_ActivatedLobby();
        }
    }

    /// <summary>
    /// Skipped once checkAppPar reaches 2. Otherwise the rating prompt opens when the win count
    /// equals any of the six configured thresholds, so it fires only on those exact counts.
    /// </summary>
    private void CheckAppPar()
    {
        if (2 <= MonoSingleton<MyUserData>.instance.checkAppPar)
            return;
        #region - 앱 평점 -
        if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_1)
        {
            SDKManager.Instance.AppRate();
        }

        else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_2)
        {
            SDKManager.Instance.AppRate();
        }

        else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_3)
        {
            SDKManager.Instance.AppRate();
        }

        else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_4)
        {
            SDKManager.Instance.AppRate();
        }

        else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_5)
        {
            SDKManager.Instance.AppRate();
        }

        else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_6)
        {
            SDKManager.Instance.AppRate();
        }
        #endregion
    }

    private int SortHistoryDay(DLL_Common.Protocol.Lobby.Response_CheckIn.DailyScoreNode a, DLL_Common.Protocol.Lobby.Response_CheckIn.DailyScoreNode b)
    {
        if (a.daycode == b.daycode)
            return 0;
        if (a.daycode < b.daycode)
            return -1;
        if (a.daycode > b.daycode)
            return 1;

        return 0;
    }

    /// <summary>
    /// Requests the recruit-crew reward and sets guide_list to null, so later checks such as the
    /// one in Awake treat the guide as finished.
    /// </summary>
    private void CompleteGuideRewardTutorial()
    {
        WebSocketStateLobby.Instance.Request_GuideMode_TakeReward( (int)DLL_Common.Enums.GuideModeType.guide_mode_recruit_crew_2 );
        MonoSingleton<MyUserData>.instance.srvData.guide_list = null;
    }

    /// <summary>
    /// Waits 0.3 s, starts the lobby and header appear animations, then hides the global loading
    /// overlay.
    /// </summary>
    private IEnumerator ShowLobbyUI()
    {
        yield return Util.GetWaitForSeconds( 0.3f );
        Util.FindChildRecursive( trMain, "Lobby" ).GetComponent<Animator>().Play( "appear", 0, 0f );
        trCommon.GetComponent<Animator>().Play( "appear", 0, 0f );
        
        MonoSingleton<GameManager>.instance.goLoading.SetActive( false );
    }

    private IEnumerator ShowLobbyUI_Skip()
    {
        yield return Util.GetWaitForSeconds( 0.3f );
        Util.FindChildRecursive( trMain, "Lobby" ).GetComponent<Animator>().Play( "appear", 0, 0f );
        trCommon.GetComponent<Animator>().Play( "appear", 0, 0f );

        MonoSingleton<GameManager>.instance.goLoading.SetActive( false );
        yield return Util.GetWaitForSeconds( 1f );
    }

    /// <summary>
    /// Guide intro timeline: after 0.3 s the guide and header appear animations start and loading
    /// is hidden; after another 0.8 s the current crew is highlighted; after another 3 s the
    /// next-crew animation plays.
    /// </summary>
    private IEnumerator ShowTutoLobbyUI()
    {
        yield return Util.GetWaitForSeconds( 0.3f );
        anim_guide_lobby.Play( "tutorial_recruit_ui_appear", 0, 0f );
        trCommon.GetComponent<Animator>().Play( "loby_common_ui_guide_appear", 0, 0f );

        MonoSingleton<GameManager>.instance.goLoading.SetActive( false );
        yield return Util.GetWaitForSeconds( 0.8f );
        SetTutoCrewCurrent();
        yield return Util.GetWaitForSeconds( 3f );
        SetTutoCrewNext();
    }

    public void EnterShopMakeList()
    {
        shop.EnterShopMakeList();
    }

    public void UpdateShopList_FromInGame()
    {
        shop.EnterShopMakeList();
        shop.UpdateShopList();
    }

    #region - update에서 보정해 주자. -
    /// <summary>
    /// Reapplies every server-backed value: currency labels, each bonus chest bar, the shop daily
    /// card and package lists, and the deck's totals.
    /// </summary>
    public void UpdateItem()
    {
        #region - 골드 / 젬 -
        SetGold();
        SetGem();
        #endregion

        #region - Reward BOX -
        foreach( var chest in ConfigData.theBonusChestsDataTable.gpChest_List )
        {
            SetReward_Box( chest.chidx );
        }
        #endregion

        #region - Update BOX - 
        RefreshShopDailyCard();
        RefreshShopPackage();
        #endregion

        #region - 덱 - 
        // deckid is 1-based, so the selected deck is passed as index deckid - 1.
        deck.Refresh_HP_Gold_Total( MonoSingleton<MyUserData>.instance.deckid - 1 );
        #endregion
    }
    #endregion

    /// <summary>
    /// Only the normal lobby has "Label_ID", so the guide state returns without changes.
    /// </summary>
    public void SetNickName()
    {
        if(LobbyState.normal != lobby_state)
        {
            return;
        }

        Util.FindChildRecursive( goLobby, "Label_ID" ).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
    }

    public void RefreshShopPackage()
    {
        shop.RefreshPackage();
    }

    /// <summary>
    /// A refreshed daily card can change the new-card state, so the deck badge is recomputed as
    /// well.
    /// </summary>
    public void RefreshShopDailyCard()
    {
        shop.RefreshDailyCard();
        UpdateNewCard_Dot();
    }

    public void RefreshShopDailyCard_Price()
    {
        shop.RefreshDailyCard_Price();
    }

    #region - DICE -
    /// <summary>
    /// Same as RefreshShopDailyCard, for the dice card list.
    /// </summary>
    public void RefreshShopDiceCard()
    {
        shop.RefreshDiceCard();
        UpdateNewCard_Dot();
    }
    /// <summary>
    /// cpLobbyDice is null in the guide state, so this does nothing there.
    /// </summary>
    public void UpdateDiceLobby()
    {
        if( null != cpLobbyDice )
        {
            cpLobbyDice.SetDice_Lobby();
        }
    }
    /// <summary>
    /// Reparents the lobby dice under the given anchor, and only in the normal state once the dice
    /// exists.
    /// </summary>
    public void UpdateDiceLobby_Position(Transform _diceDummy)
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        if(null ==goLobbyDice)
        {
            return;
        }

        Util.AttachTransform( goLobbyDice, _diceDummy );
    }
    #endregion

    #region - Captain -
    /// <summary>
    /// Shows the captain of the selected deck. It creates the captain model, removes the models
    /// attached to each captain slot, then attaches the new one to the slot named by the card id.
    /// The lobby dice moves to that slot's first child.
    /// </summary>
    public void UpdateCaptainLobby()
    {
        long sid = MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.captainSlots[0].card_sid;
        int iid = Util.GetCardID_SID( RewardType.CARD_CAPTAIN, sid );

        GameObject goCapt = ObjectLoader.Instance.MakeGO( "UI/Ingame/Unit/Captain/Spine/Captain_" + iid );
        
        Transform captDummy = Util.FindChildRecursive( goLobby.transform, "Captain_Dummy" );
        if( null == captDummy )
        {
            return;
        }

        Transform equipCapt = Util.FindChildRecursive( captDummy, iid.ToString() );
        // nCnt is the number of captain cards in the table. The code expects "Captain_Dummy" to
        // have one slot child per captain card, plus a fallback child at index nCnt.
        int nCnt = ConfigData.theCaptainCardDataTable.card_list.Count;

        // 모두 끄기 //
        for( int i = 0; i < nCnt; i++ )
        {
            // In each slot, child 0 is the dice anchor. A second child is a captain model from an
            // earlier call and is unloaded.
            if( captDummy.GetChild( i ).childCount > 1 )
            {
                ObjectLoader.Instance.Unload( captDummy.GetChild( i ).GetChild( 1 ).gameObject );
            }
        }


        // With no slot named after the card id, the model goes under the dummy itself and the dice
        // uses the fallback child at index nCnt.
        if( null == equipCapt )
        {
            Util.AttachTransform( goCapt, captDummy );

            UpdateDiceLobby_Position( captDummy.GetChild( nCnt ) );
        }
        else
        {
            Util.AttachTransform( goCapt, equipCapt );

            UpdateDiceLobby_Position( equipCapt.GetChild( 0 ) );
        }

        // Starts the model's idle animation through AnimController.
        goCapt.GetComponent<AnimController>().InitAnim( "idle", true, 2, true );
    }
    #endregion

    #region - New -
    /// <summary>
    /// New cards take priority on the deck badge. The upgrade count is shown only when there are no
    /// new cards and the count is above 0.
    /// </summary>
    public void UpdateNewCard_Dot()
    {
        #region - 닷 -
        if( 0 < MonoSingleton<MyUserData>.instance.GetNewCardList().Count )
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Deck" ), "Sprite_New" ).SetActive( true );
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Deck" ), "Label_Upgrade_Count" ).SetActive( false );
        }
        else
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Deck" ), "Sprite_New" ).SetActive( false );
            
            int nCount = deck.GetUpgradeCardCount();
            if( 0 < nCount )
            {
                Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Deck" ), "Label_Upgrade_Count" ).SetActive( true );
                Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Deck" ), "Label_Upgrade_Count" ).GetComponent<UILabel>().text = nCount.ToString();
            }
            else
            {
                Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Deck" ), "Label_Upgrade_Count" ).SetActive( false );
            }
            
        }
        #endregion
    }

    /// <summary>
    /// A count above 0 shows the new mark on the adventure button. Only the normal lobby has that
    /// button.
    /// </summary>
    public void UpdateAdventure_Dot( int _count )
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        if( 0 < _count )
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Adventure" ), "Sprite_New" ).SetActive( true );
        }
        else
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Adventure" ), "Sprite_New" ).SetActive( false );
        }
    }

    /// <summary>
    /// Driven by the server's new-mail count. The overload below takes a count from the caller
    /// instead, and ShowMail_Dot forces the mark on.
    /// </summary>
    public void UpdateMail_Dot()
    {
        if( 0 < MonoSingleton<MyUserData>.instance.srvData.Mail_NewCount)
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Button_Message" ), "Sprite_New" ).SetActive( true );
        }
        else
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Button_Message" ), "Sprite_New" ).SetActive( false );
        }
    }

    public void ShowMail_Dot()
    {
        Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Button_Message" ), "Sprite_New" ).SetActive( true );
    }

    public void UpdateMail_Dot(int _count)
    {
        if( 0 < _count )
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Button_Message" ), "Sprite_New" ).SetActive( true );
        }
        else
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Button_Message" ), "Sprite_New" ).SetActive( false );
        }
    }

    /// <summary>
    /// The shop badge appears whenever the stored EnterShopDate differs from today's key, month*100
    /// + day; for example, 5 December gives 1205. The guide state returns early.
    /// </summary>
    public void UpdateShop_Dot()
    {
        if( LobbyState.guide == lobby_state )
        {
            return;
        }
        // 입장일수//
        int enterDate = MonoSingleton<MyUserData>.instance.srvData.srvTime.Month * 100 + MonoSingleton<MyUserData>.instance.srvData.srvTime.Day;

        if( MonoSingleton<MyUserData>.instance.EnterShopDate != enterDate )
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Shop" ), "Sprite_New" ).SetActive( true );
        }
        else
        {
            Util.FindChildRecursive( Util.FindChildRecursive( goCommon, "Shop" ), "Sprite_New" ).SetActive( false );
        }
    }
    #endregion

    #region - Card 발표데이터로  갱신기능 -
    /// <summary>
    /// Each UpdateCard overload forwards a changed card of its type to the deck controller.
    /// </summary>
    public void UpdateCard( CaptainCardItem _card )
    {
        deck.UpdateCard( _card );
    }

    public void UpdateCard( ShipCardItem _card  )
    {
        deck.UpdateCard( _card );
    }

    public void UpdateCard( DiceItem _card )
    {
        deck.UpdateCard( _card );
    }

    public void UpdateCard( CrewCardItem _card )
    {
        deck.UpdateCard( _card );
    }
    #endregion

    #region - 연출에 의한 세팅 값 -
    /// <summary>
    /// "N0" formats with group separators and no decimals under the current culture; for example,
    /// 1234567 becomes "1,234,567".
    /// </summary>
    public void SetGem()
    {
        lbGem.text = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency.ToString( "N0" );
    }

    public void SetGold()
    {
        lbGold.text = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency.ToString( "N0" );
    }

    #region - 기능 -
    /// <summary>
    /// These setters write a given value rather than the stored currency, so animated counters can
    /// show intermediate amounts. The WithSound variants also play a tick sound.
    /// </summary>
    public void SetDisplayGold_WithSound( long _value )
    {
        lbGold.text = _value.ToString( "N0" );
        SoundManager.Instance.PlayEffect_ID( "EF_76", false, false );
    }
    public void SetDisplayGold( long _value )
    {
        lbGold.text = _value.ToString( "N0" );
    }
    #endregion

    public void SetDisplayGem_WithSound( long _value )
    {
        lbGem.text = _value.ToString( "N0" );
        SoundManager.Instance.PlayEffect_ID( "EF_77", false, false );
    }
    public void SetDisplayGem( long _value )
    {
        lbGem.text = _value.ToString( "N0" );
    }

    // 게임안 보상 갱신 //
    public void SetDisplayIngameGold( long _value )
    {
        // Writes to the deck page's total gold label rather than the header.
        deck.lbTotalGOLD.text = _value.ToString( "N0" );
        SoundManager.Instance.PlayEffect_ID( "EF_77", false, false );
    }
    #endregion
    
    #region - 연출 - 


    // gold, gem play //
    public void GetGameGoldPlay( Transform _tr, int _count )
    {
        // Each effect enumerator comes from FCPlayer but runs as a coroutine on this object, so it
        // stops if this object is disabled or destroyed.
        StartCoroutine( fcPlayer.GetGameGoldEffectPlay( _tr, _count ) );
    }

    public void GetGoldPlay_Shop( long _sicode )
    {
        StartCoroutine( fcPlayer.GetGoldEffectPlay_Shop( _sicode ) );
    }

    public void GetGemPlay_Shop( long _sicode )
    {
        StartCoroutine( fcPlayer.GetGemEffectPlay_Shop( _sicode ) );
    }

    public void GetGoldPlay( Transform _tr, int _count )
    {
        StartCoroutine( fcPlayer.GetGoldEffectPlay( _tr, _count ) );
    }

    public void GetGoldPlay( Vector3 _pos, int _count )
    {
        StartCoroutine( fcPlayer.GetGoldEffectPlay( _pos, _count ) );
    }

    public void GetGemPlay( Transform _tr, int _count )
    {
        StartCoroutine( fcPlayer.GetGemEffectPlay( _tr, _count ) );
    }

    // label play //
    public void GetGold( int _gold )
    {
        // The label plays are called directly rather than started as coroutines.
        fcPlayer.GetGoldLabelPlay( _gold );
    }

    public void GetGem( long _gem )
    {
        fcPlayer.GetGemLabelPlay( _gem );
    }

    public void GetGameGold( int _gamegold )
    {
        fcPlayer.GetGameGoldLabelPlay( _gamegold );
    }
    #endregion

    private void OnClickWins()
    {
        PageManager.Instance.OpenPage( "Popup_WinningStreak", string.Empty );
    }
    
    #region - speech -
    /// <summary>
    /// Marks the lobby as shown, which lets FixedUpdate start mini notices. It then runs the
    /// once-a-day community page and the medal effects.
    /// </summary>
    private void OnCompleteLobbyAppear()
    {
        completeAppear = true;

        if( false == SwapTiming )
        {
            // The day key is month*100 + day; for example, 7 March gives 307. The page opens at
            // most once per key and only in the normal lobby, and DailyCafeDate records the key.
            int enterDate = MonoSingleton<MyUserData>.instance.srvData.srvTime.Month * 100 + MonoSingleton<MyUserData>.instance.srvData.srvTime.Day;

            if( enterDate != MonoSingleton<MyUserData>.instance.DailyCafeDate && LobbyState.normal == lobby_state )
            {
                MonoSingleton<NaverCafeManager>.instance.ExecuteHome();

                MonoSingleton<MyUserData>.instance.DailyCafeDate = enterDate;
            }
        }

        if( null == MonoSingleton<MyUserData>.instance.srvMedal )
        {
            return;
        }

        // If any medal count is positive, the throw animation plays once on layer 2 of the common
        // animator. Each positive count then starts its own flying-medal effect.
        if( 0 < MonoSingleton<MyUserData>.instance.srvMedal.ko || 0 < MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals || 0 < MonoSingleton<MyUserData>.instance.srvMedal.combo )
        {
            anim_common.Play( "lobby_start_btn_throw", 2, 0f );

        }
        if(0< MonoSingleton<MyUserData>.instance.srvMedal.ko)StartCoroutine( fcPlayer.GetKOEffectPlay() );
        if(0< MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals)StartCoroutine( fcPlayer.GetBossEffectPlay() );
        if(0< MonoSingleton<MyUserData>.instance.srvMedal.combo)StartCoroutine( fcPlayer.GetComboEffectPlay() );
    }
    #endregion

    
    private void OnClick_Forum()
    {
        MonoSingleton<NaverCafeManager>.instance.ExecuteHome();
    }

    #region - Sdk Ad test -
    private void TestAd( bool _value )
    {
        Debug.Log( "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" );
        Debug.Log( _value );
    }
    
    #endregion













    
    #region - 무료 광고 -

    /// <summary>
    /// Ad sliders created by SetFreeGemAD and SetFreeChestAD, and only in the normal state.
    /// </summary>
    private Timer_Slider timer_slider;
    private Timer_Slider timer_ad_chest;

    #region - Update -
    /// <summary>
    /// Reloads both sliders from the server's ad list. An ad type missing from the list leaves its
    /// slider unchanged.
    /// </summary>
    public void Update_AD()
    {
        ViewAdInfo vg_gem = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find( p => p.type == ViewAdType.FreeGem );
        if(null != vg_gem)
        {
            timer_slider.SetTimer( vg_gem.type, vg_gem.remaincnt, vg_gem.remainsec, vg_gem.maxsec, vg_gem.timesec );
        }


        ViewAdInfo vg_treasure_x2 = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find( p => p.type == ViewAdType.OpenChestFree );
        if( null != vg_treasure_x2 )
        {
            timer_ad_chest.SetTimer( vg_treasure_x2.type, vg_treasure_x2.remaincnt, vg_treasure_x2.remainsec, vg_treasure_x2.maxsec, vg_treasure_x2.timesec );
        }
    }
    #endregion

     
    #region - Gem -
    /// <summary>
    /// Adds a Timer_Slider to the free-gem button and binds it to "OnClick_FreeGemAD" and
    /// "Label_Free". When the list has no FreeGem entry, only the list size is logged.
    /// </summary>
    private void SetFreeGemAD()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        timer_slider = Util.FindChildRecursive( goLobby, "Button_Free" ).AddComponent<Timer_Slider>();
        timer_slider.Init( string.Empty, "OnClick_FreeGemAD", string.Empty, "Label_Free" );

        ViewAdInfo vg_gem = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find( p => p.type == ViewAdType.FreeGem );
        if( null != vg_gem )
        {
            timer_slider.SetTimer( vg_gem.type, vg_gem.remaincnt, vg_gem.remainsec, vg_gem.maxsec, vg_gem.timesec );
        }
        else
        {
            Debug.Log( MonoSingleton<MyUserData>.instance.srvData.viewad_list.Count );
        }
    }

    /// <summary>
    /// Only the gem slider is told about the ad response, whatever the ad type.
    /// </summary>
    public void Handle_Response_ViewAd_Take( ViewAdType _type )
    {
        timer_slider.Handle_Response_ViewAd_Take( _type );
    }
    #endregion

    #region - Chest -
    /// <summary>
    /// Adds a Timer_Slider to the free-chest button, bound to "OnClick_FreeChest" and the "Progress
    /// Bar_AD" object, and sets it from the OpenChestFree entry.
    /// </summary>
    private void SetFreeChestAD()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        timer_ad_chest = Util.FindChildRecursive( goLobby, "Button_Freechest" ).AddComponent<Timer_Slider>();
        timer_ad_chest.Init( string.Empty, "OnClick_FreeChest", "Progress Bar_AD", string.Empty );

        ViewAdInfo vg_treasure_x2 = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find( p => p.type == ViewAdType.OpenChestFree );
        if( null != vg_treasure_x2 )
        {
            timer_ad_chest.SetTimer( vg_treasure_x2.type, vg_treasure_x2.remaincnt, vg_treasure_x2.remainsec, vg_treasure_x2.maxsec, vg_treasure_x2.timesec );
        }
    }
    #endregion
    #endregion

    #region - daily -
    private void OnClickReward_DailyCheck()
    {
        WebSocketStateLobby.Instance.Request_Attendance_GetList();
    }
    #endregion

    #region - INGAME ready -
    public void OnClickCardUse( int _index )
    {
        deck.CardUseClick( _index );
    }

    public void RefreshDeck()
    {
        deck.Refresh_Deck();
    }
    #endregion

    #region - from Ingame -
    /// <summary>
    /// Returns the free-chest countdown's remaining value, which Start sets through SetFree_Box.
    /// </summary>
    public long Get_FreeChestTime()
    {
        return timer.remain;
    }

    /// <summary>
    /// Does nothing while the free chest list is empty. A finished countdown opens the gacha popup
    /// for FREE, whose completion plays the free-chest refresh animation. Otherwise a common popup
    /// is filled with result code 35 and shown.
    /// </summary>
    public void OnClickReward_FreeChest()
    {
        if( 1 > MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list.Count )
        {
            return;
        }

        if( 0 >= timer.remain )
        {
            DeleGenericOneParam<int> dele_done = new DeleGenericOneParam<int>( Complete_RewardFreeChest );
            PageManager.Instance.OpenPageParamDele<FreeBonusChestType, int>( "Popup_Gacha_Open", FreeBonusChestType.FREE, dele_done );
        }
        else
        {
            CommonErrorResponse commonResponse = new CommonErrorResponse();
            commonResponse.reqn = 0;
            commonResponse.emsg = null;
            commonResponse.rt = 35;
            PageManager.Instance.OpenPageParam<CommonErrorResponse>( "Popup_Common0", commonResponse );
        }
    }

    /// <summary>
    /// With the network check passing, chest index 1 is compared with its required points. For
    /// example, cnt 7 against needpoint 10 opens the info popup. Once the points are reached, the
    /// gacha popup opens and the KO box icon is hidden until Complete_RewardChest or
    /// Error_RewardChest shows it again.
    /// </summary>
    private void OnClickReward_KO()
    {
        if( false == MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck() )
        {
            return;
        }

        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == 1 );
        DLL_DataTables.Rewards.BonusChests_RewardDesc bc = ConfigData.theBonusChestsDataTable.getRewardDesc( chest.chidx, chest.bbid, chest.tcbox_idx );
        
        if ( chest.cnt < bc.needpoint )
        {
            PageManager.Instance.OpenPageParam<GamePointBonusChestType>( "Popup_Box", GamePointBonusChestType.KO );
        }
        else
        {
            DeleGenericOneParam<GamePointBonusChestType> dele_done = new DeleGenericOneParam<GamePointBonusChestType>( Complete_RewardChest );
            PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>( "Popup_Gacha_Open", GamePointBonusChestType.KO, dele_done );

            HideBox_KO();
        }
    }

    /// <summary>
    /// Same flow as the KO chest, using chest index 2 and the BOSS type.
    /// </summary>
    private void OnClickReward_SlayerBoss()
    {
        if( false == MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck() )
        {
            return;
        }

        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == 2 );
        DLL_DataTables.Rewards.BonusChests_RewardDesc bc = ConfigData.theBonusChestsDataTable.getRewardDesc( chest.chidx, chest.bbid, chest.tcbox_idx );

        if( chest.cnt < bc.needpoint )
        {
            PageManager.Instance.OpenPageParam<GamePointBonusChestType>( "Popup_Box", GamePointBonusChestType.BOSS );
        }
        else
        {
            DeleGenericOneParam<GamePointBonusChestType> dele_done = new DeleGenericOneParam<GamePointBonusChestType>( Complete_RewardChest );
            PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>( "Popup_Gacha_Open", GamePointBonusChestType.BOSS, dele_done );

            HideBox_BOSS();
        }
    }

    /// <summary>
    /// Same flow as the KO chest, using chest index 3 and the COMBO type.
    /// </summary>
    private void OnClickReward_Combo()
    {
        if( false == MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck() )
        {
            return;
        }


        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == 3 );
        DLL_DataTables.Rewards.BonusChests_RewardDesc bc = ConfigData.theBonusChestsDataTable.getRewardDesc( chest.chidx, chest.bbid, chest.tcbox_idx );

        if( chest.cnt < bc.needpoint )
        {
            PageManager.Instance.OpenPageParam<GamePointBonusChestType>( "Popup_Box", GamePointBonusChestType.COMBO );
        }
        else
        {
            DeleGenericOneParam<GamePointBonusChestType> dele_done = new DeleGenericOneParam<GamePointBonusChestType>( Complete_RewardChest );
            PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>( "Popup_Gacha_Open", GamePointBonusChestType.COMBO, dele_done );

            HideBox_COMBO();
        }
    }

    /// <summary>
    /// Plays the free-chest refresh on animator layer 1.
    /// </summary>
    private void Complete_RewardFreeChest( int _a )
    {
        anim_lobby.Play( "loby_chest_free_reflesh", 1, 0f );
    }

    // get data 냐 아니리 error냐 판단을 위해서 //
    public void Complete_RewardChest( GamePointBonusChestType _type )
    {
        // Each chest type plays its refresh on its own animator layer: combo 2, KO 3, boss 4. The
        // same mapping is used in SetReward_Box. All three box icons are then shown again, undoing
        // the HideBox_* calls.
        if(LobbyState.normal != lobby_state)
        {
            return;
        }

        switch ( _type )
        {
        case GamePointBonusChestType.COMBO:
            anim_lobby.Play( "loby_chest_combo_reflesh", 2, 0f );
            break;

        case GamePointBonusChestType.KO:
            anim_lobby.Play( "loby_chest_ko_reflesh", 3, 0f );
            break;

        case GamePointBonusChestType.BOSS:
            anim_lobby.Play( "loby_chest_boss_reflesh", 4, 0f );
            break;

        default:
            break;
        }

        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Ko" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = true;
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Boss" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = true;
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Combo" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = true;
    }

    /// <summary>
    /// On a failed reward, only the three hidden box icons are restored, with no animation.
    /// </summary>
    public void Error_RewardChest()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Ko" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = true;
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Boss" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = true;
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Combo" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = true;
    }

    /// <summary>
    /// Each HideBox_* method hides one chest's box icon while its gacha popup is open.
    /// </summary>
    public void HideBox_KO()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Ko" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = false;
    }

    public void HideBox_BOSS()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Boss" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = false;
    }

    public void HideBox_COMBO()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }
        Util.FindChildRecursive( Util.FindChildRecursive( goLobby, "Button_Combo" ), "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().enabled = false;
    }

    /// <summary>
    /// Loads the countdown from the first free chest. Nothing changes when the list is empty or the
    /// lobby is in the guide state.
    /// </summary>
    public void SetFree_Box()
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        if( 1 > MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list.Count )
        {
            return;
        }

        timer.SetFreeBoxTimer( MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list[0].RemainTime );
    }

    public void SetReward_Box_All()
    {
        foreach( var chest in ConfigData.theBonusChestsDataTable.gpChest_List )
        {
            SetReward_Box( chest.chidx );
        }
    }

    public void SetFreeBoxFullIdle()
    {
        anim_lobby.Play("open_able_idle", 1 , 0f );
    }

    /// <summary>
    /// Draws one bonus chest button, where chidx 1 is KO, 2 is boss and 3 is combo. Medals already
    /// earned but not yet shown are subtracted, so the bar can fill later through the
    /// SetDisplayMedal_* calls. For example, cnt 8, ko 3 and needpoint 10 give 5/10 and a bar value
    /// of 0.5.
    /// </summary>
    public void SetReward_Box( int _chidx )
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        int showMedalCount = 0;
        if( null != MonoSingleton<MyUserData>.instance.srvMedal )
        {
            if( _chidx == 1 )
            {
                showMedalCount = MonoSingleton<MyUserData>.instance.srvMedal.ko;
            }
            if( _chidx == 2 )
            {
                showMedalCount = MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals;
            }
            if( _chidx == 3 )
            {
                showMedalCount = MonoSingleton<MyUserData>.instance.srvMedal.combo;
            }
        }
        
        
        #region - 메뉴얼 세팅 -
        GameObject goSetter = null;

        if( 1 == _chidx )
        {
            goSetter = Util.FindChildRecursive( goLobby, "Button_Ko" );
        }

        if( 2 == _chidx )
        {
            goSetter = Util.FindChildRecursive( goLobby, "Button_Boss" );
        }

        if( 3 == _chidx )
        {
            goSetter = Util.FindChildRecursive( goLobby, "Button_Combo" );
        }



        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == _chidx );
        var bc = ConfigData.theBonusChestsDataTable.getRewardDesc( _chidx, chest.bbid ,chest.tcbox_idx );
        
        int chestMedal = chest.cnt - showMedalCount;
        int needMedal = bc.needpoint;

        // The division runs first, and a count or requirement below 1 then forces the value to 0.
        // This also replaces the infinite or NaN result of dividing by a needpoint of 0.
        float val = (float)chestMedal / (float)needMedal;
        if(chestMedal<1 || needMedal<1)
        {
            val = 0f;
        }

        UIProgressBar bar = Util.FindChildRecursive( goSetter , "Progress Bar").GetComponent<UIProgressBar>();
        bar.value = val;

        // A full bar plays the open-able idle animation on that chest's layer, shows child 3 of
        // the bar, and replaces the count text with the available caption.
        if( 1f <= val )
        {
            if( _chidx == 1 )
            {
                anim_lobby.Play( "open_able_idle", 3, 0f );
            }
            if( _chidx == 2 )
            {
                anim_lobby.Play( "open_able_idle", 4, 0f );
            }
            if( _chidx == 3 )
            {
                anim_lobby.Play( "open_able_idle", 2, 0f );
            }

            bar.transform.GetChild( 3 ).gameObject.SetActive( true );
            Util.FindChildRecursive( goSetter, "Label_Quest_Num" ).GetComponent<UILabel>().text = Util.GetCaption( "chest_point_available" );
        }
        else
        {
            bar.transform.GetChild( 3 ).gameObject.SetActive( false );
            Util.FindChildRecursive( goSetter, "Label_Quest_Num" ).GetComponent<UILabel>().text = chestMedal.ToString() + "/" + needMedal.ToString();
        }

        // The box icon comes from the drop-container table entry matching the chest's tcbox_idx.
        // When there is no match, the current sprite is kept.
        DLL_DataTables.DropContainers.TCBoxPrimeInfo iconTCBox = ConfigData.theTCBoxDataTable.tcbox_list.Find( p => p.tcbox_idx == chest.tcbox_idx );
        if( null != iconTCBox )
        {
            Util.FindChildRecursive( goSetter, "Sprite_Icon_Rewardbox0" ).GetComponent<UISprite>().spriteName = iconTCBox.icon;
        }
        #endregion
    }

    #region - Medal -
    /// <summary>
    /// Redraws the KO bar with an intermediate medal value while effects play. Here value is the
    /// whole count, not a difference. For example, 6.6 with needpoint 10 gives 0.66 and the text
    /// "7/10", because ToString("0") rounds.
    /// </summary>
    public void SetDisplayMedal_KO( float value )
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        GameObject goSetter = Util.FindChildRecursive( goLobby, "Button_Ko" );
        
        #region - 재정비 -
        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == 1 );
        var bc = ConfigData.theBonusChestsDataTable.getRewardDesc( 1, chest.bbid ,chest.tcbox_idx );

        int needMedal = bc.needpoint;

        float val =  (float)value / (float)needMedal;


        #endregion
        
        #region - 메뉴얼 세팅 -
        UIProgressBar bar = Util.FindChildRecursive( goSetter, "Progress Bar" ).GetComponent<UIProgressBar>();
        bar.value = val;

        if(1f <= val)
        {
            anim_lobby.Play( "open_able_idle", 3, 0f );
            bar.transform.GetChild( 3 ).gameObject.SetActive( true );
            bar.transform.GetChild( 0 ).GetComponent<UILabel>().text = Util.GetCaption( "chest_point_available" );
        }
        else
        {
            bar.transform.GetChild( 3 ).gameObject.SetActive( false );
            bar.transform.GetChild( 0 ).GetComponent<UILabel>().text = value.ToString( "0" ) + "/" + needMedal.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Same as SetDisplayMedal_KO, for chest index 2 on animator layer 4.
    /// </summary>
    public void SetDisplayMedal_BOSS( float value )
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        GameObject goSetter = Util.FindChildRecursive( goLobby, "Button_Boss" );

        #region - 재정비 -
        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == 2 );
        var bc = ConfigData.theBonusChestsDataTable.getRewardDesc( 2, chest.bbid ,chest.tcbox_idx );

        int needMedal = bc.needpoint;

        float val = (float)value / (float)needMedal;
        #endregion      

        #region - 메뉴얼 세팅 -
        UIProgressBar bar = Util.FindChildRecursive( goSetter, "Progress Bar" ).GetComponent<UIProgressBar>();
        bar.value = val;

        if( 1f <= val )
        {
            anim_lobby.Play( "open_able_idle", 4, 0f );

            bar.transform.GetChild( 3 ).gameObject.SetActive( true );
            bar.transform.GetChild( 0 ).GetComponent<UILabel>().text = Util.GetCaption( "chest_point_available" );

        }
        else
        {
            bar.transform.GetChild( 3 ).gameObject.SetActive( false );
            bar.transform.GetChild( 0 ).GetComponent<UILabel>().text = value.ToString( "0" ) + "/" + needMedal.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Same as SetDisplayMedal_KO, for chest index 3 on animator layer 2.
    /// </summary>
    public void SetDisplayMedal_COMBO( float value )
    {
        if( LobbyState.normal != lobby_state )
        {
            return;
        }

        GameObject goSetter = Util.FindChildRecursive( goLobby, "Button_Combo" );

        #region - 재정비 -
        GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p => p.chidx == 3 );
        var bc = ConfigData.theBonusChestsDataTable.getRewardDesc( 3, chest.bbid ,chest.tcbox_idx );

        int needMedal = bc.needpoint;

        float val = (float)value / (float)needMedal;
        #endregion

        #region - 메뉴얼 세팅 -
        UIProgressBar bar = Util.FindChildRecursive( goSetter, "Progress Bar" ).GetComponent<UIProgressBar>();
        bar.value = val;

        if( 1f <= val )
        {
            anim_lobby.Play( "open_able_idle", 2, 0f );

            bar.transform.GetChild( 3 ).gameObject.SetActive( true );
            bar.transform.GetChild( 0 ).GetComponent<UILabel>().text = Util.GetCaption( "chest_point_available" );

        }
        else
        {
            bar.transform.GetChild( 3 ).gameObject.SetActive( false );
            bar.transform.GetChild( 0 ).GetComponent<UILabel>().text = value.ToString( "0" ) + "/" + needMedal.ToString();
        }
        #endregion
    }

    #region - 액션 -
    public void SetDisplayIngameGold( float value )
    {
    }
    #endregion

    #endregion
    #endregion

    #region - gui의 비본능적인 로직코드 -
    private void OnClickGolds()
    {
    }

    private void OnClickGems()
    {
    }

    private void OnClickRums()
    {
        LobbyManager.Instance.ShopFreeRums();
    }

    /// <summary>
    /// These menu handlers forward to LobbyManager, which opens the matching screen.
    /// </summary>
    private void OnClickOption()
    {
        LobbyManager.Instance.Option();
    }

    private void OnClickMailbox()
    {
        LobbyManager.Instance.Mailbox();
    }

    private void OnClickAdventure()
    {
        LobbyManager.Instance.Adventure();
    }

    private void OnClickLeaderboard()
    {
        LobbyManager.Instance.Leaderboard();
    }

    private void OnClickProfile()
    {
        LobbyManager.Instance.Profile();
    }

    #region - 튜토리얼 -
    private void OnClickRoadmap()
    {
        PageManager.Instance.OpenPage( "Popup_Battleboard_Loadmap" ,string.Empty);
    }
    #endregion

    private void OnClickBattleboard()
    {
        LobbyManager.Instance.Battleboard();
    }

    /// <summary>
    /// Opens the detail popup for the dice in the selected deck's first dice slot (deckid is
    /// 1-based). The lobby dice background and model are hidden while it is open.
    /// </summary>
    private void OnClickLobbyDice()
    {
        // 창을 연다 //
        int iid = MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.mdiceSlots[0].dice_idx;
        PageManager.Instance.OpenPage( "Popup_Character_Detail", iid.ToString() );

        goDiceBack.SetActive( false );
        goDiceModel.SetActive( false );
    }
    /// <summary>
    /// Restores the dice objects hidden by OnClickLobbyDice.
    /// </summary>
    public void ShowLobbyDice()
    {
        goDiceBack.SetActive( true );
        goDiceModel.SetActive( true );
    }


    /// <summary>
    /// Both start handlers pass 1, the only value that makes Result_Start join a game.
    /// </summary>
    private void OnClickStart()
    {
        Result_Start( 1 );
    }

    private void OnClickStart_Guide()
    {
        Result_Start( 1 );
    }

    private void OnClickGuideSkip()
    {
        PageManager.Instance.OpenPage( "Tutorial_Skip_Popup",string.Empty );
    }

    /// <summary>
    /// Opens the same tutorial popup (tuto_step 3) used in Start. Here its completion requests a
    /// guide skip rather than the reward.
    /// </summary>
    public void SetGuideSkip()
    {
        DLL_DataTables.Tutorial.TutorialPopUp tutoGuide = ConfigData.theTutoTable.popup_list.Find( p => p.tuto_step == 3 );
        PageManager.Instance.OpenPageParam<DLL_DataTables.Tutorial.TutorialPopUp>( "Popup_Tutorial", tutoGuide, CompleteGuideSkipTutorial );
    }

    private void CompleteGuideSkipTutorial()
    {
        WebSocketStateLobby.Instance.Request_GuideMode_Skip();
    }

    // 튜토리얼 이후 전이연출 //

    public void PlaySwapLobby()
    {
        // Replaces the guide lobby page with the normal one in place and rebuilds all normal-state
        // wiring. SwapTiming stops OnCompleteLobbyAppear from launching the daily community page
        // during this transition.
        SwapTiming = true;

        tutorial.SetStop(); //튜토리얼 항상 켜져있음 때문에 원천봉쇄 //

        

        // The guide intro coroutine is stopped before goLobby is destroyed, because its later
        // steps touch the guide page and its animator.
        StopCoroutine( "ShowTutoLobbyUI" );
        // Destroy only takes effect at the end of the frame, so the page is deactivated first to
        // hide it at once.
        goLobby.SetActive( false );
        Destroy( goLobby );
        goLobby = null;
        goLobby = ObjectLoader.Instance.MakeGO( "UI/Lobby/Lobby" );
        goLobby.name = "Lobby";
        Util.AttachTransform( goLobby, trBase );

        goLobby.transform.localPosition = new Vector3( 0f, 0f, 0f );
        trLobby = null;
        trLobby = goLobby.transform;

        // The shop page is detached and attached again under the grid, then placed back one cell
        // to the right.
        goShop.transform.parent = null;
        



        Util.AttachTransform( goShop, trBase );
        goShop.transform.localPosition = new Vector3( gridBase.cellWidth, 0f, 0f );

        goShop.GetComponent<SetResolution>().Reset();


        // SetNormalLobby runs before UpdateCaptainLobby, which needs the dice object that
        // SetNormalLobby creates. btStart is cleared before SetNormalLobbyCommon so the guide
        // start handler is not left alongside the normal one.
        SetNormalLobby();
        UpdateCaptainLobby();
        btStart.onClick.Clear();
        SetNormalLobbyCommon();

        SetMiniBanner();
        UpdateMail_Dot();
        UpdateShop_Dot();

        #region - 앱 평점 -
        CheckAppPar();
        #endregion 

        #region - 배틀 보드 -
        UpdateDiceLobby();
        #endregion

        UpdateItem();
        SetFree_Box();


        UIWidget reso = Util.FindChildRecursive( trCommon, "Resolution" ).GetComponent<UIWidget>();
        reso.enabled = false;

        // The regular intro runs, so OnCompleteLobbyAppear can then enable mini notices.
        StartCoroutine( "ShowLobbyUI" );
    }
        #endregion

    #region - start -
    /// <summary>
    /// A positive value plays the start sound and joins a game; 0 or less does nothing.
    /// </summary>
    private void Result_Start( int _value )
    {
        if( 0 < _value )
        {
            SoundManager.Instance.PlayEffect_ID( "EF_103", false, false );
            LobbyManager.Instance.JoinIngame();
        }
    }

    #endregion

    #region - shop -
    /// <summary>
    /// Turns on the shop toggle, marks index 2 as centred and slides the panel by -cellWidth to
    /// centre the shop page, then sends the shop-enter request.
    /// </summary>
    private void OnClickShop()
    {
        tgShop.Set(true,true);
        centerComp.currentIndex = 2;

        spring.target = new Vector3( -gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
        WebSocketStateLobby.Instance.Request_Shop_Enter();
    }

    /// <summary>
    /// Same navigation as OnClickShop, with the goods tab opened before the move and a jump to the
    /// gold section after the request.
    /// </summary>
    private void OnClickShop_Gold()
    {
        tgShop.Set(true,true);
        shop.OnClickGoogs();
        centerComp.currentIndex = 2;

        spring.target = new Vector3( -gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
        WebSocketStateLobby.Instance.Request_Shop_Enter();
        shop.OnClickGOLD_GO();
    }

    /// <summary>
    /// Same as OnClickShop_Gold, ending in the gem section.
    /// </summary>
    public void OnClickShop_Gem()
    {
        tgShop.Set(true,true);
        shop.OnClickGoogs();
        centerComp.currentIndex = 2;

        spring.target = new Vector3( -gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
        WebSocketStateLobby.Instance.Request_Shop_Enter();
        shop.OnClickGEM_GO();
    }

    /// <summary>
    /// Same navigation, using the league tab and league section.
    /// </summary>
    public void OnClickShop_League()
    {
        tgShop.Set(true, true );
        shop.OnClickLeague();
        centerComp.currentIndex = 2;

        spring.target = new Vector3( -gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
        WebSocketStateLobby.Instance.Request_Shop_Enter();
        shop.OnClickLEAGUE_GO();
    }

    #region - DICE -
    /// <summary>
    /// Same navigation, using the goods tab and dice section.
    /// </summary>
    public void OnClickShop_Dice()
    {
        tgShop.Set(true,true);
        shop.OnClickGoogs();
        centerComp.currentIndex = 2;

        spring.target = new Vector3( -gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
        WebSocketStateLobby.Instance.Request_Shop_Enter();
        shop.OnClickDICE_GO();
    }
    #endregion
    #endregion
    #region - lobby -
    /// <summary>
    /// Centres the lobby page: index 1, spring target at 0.
    /// </summary>
    private void OnClickLobby()
    {
        tgLobby.Set(true,true);
        centerComp.currentIndex = 1;

        spring.target = new Vector3( 0f, 0f, 0f );
        spring.enabled = true;
    }
    #endregion
    #region - deck -
    /// <summary>
    /// Centres the deck page (index 0, target +cellWidth) and plays the pending deck tutorial once.
    /// </summary>
    private void OnClickDeck()
    {
        tgDeck.Set(true,true);
        centerComp.currentIndex = 0;

        spring.target = new Vector3( gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;

        if( true == deck_tuto )
        {
            tutorial.PlayDeckTutorial();
            deck_tuto = false;
        }
    }
    #endregion
    #region - center -
    /// <summary>
    /// Called when a page settles at the centre, including after a swipe. It finds the menu toggle
    /// named "Toggle_" plus the page name. Because the toggle is still off when the page was just
    /// reached, the shop request and switch sound fire only on a real change of page.
    /// </summary>
    public void OnCenterPage( GameObject go )
    {
        if( null == go )
        {
            return;
        }

        // Clears the shared builder before reuse.
        sb.Remove( 0, sb.Length );
        sb.Append( "Toggle_" );
        sb.Append( go.name );

        UIToggle tg = Util.FindChildRecursive( trCommon, sb.ToString() ).GetComponent<UIToggle>();


        if(go.name.Equals("Shop"))
        {
            if( false == tg.value )
            {
                WebSocketStateLobby.Instance.Request_Shop_Enter();
            }
        }
        // The deck tutorial runs on the first arrival at the deck page, by either route, and then
        // the flag is cleared.
        if( true == deck_tuto )
        {
            if( go.name.Equals( "Deck" ) )
            {
                tutorial.PlayDeckTutorial();
                deck_tuto = false;
            }
        }
        if( false == tg.value )
        {
            SoundManager.Instance.PlayEffect_ID( "EF_47", false, false );
        }
        // The toggle is turned on last, after its old value has decided the request and the sound.
        tg.Set( true, true );
    }

    /// <summary>
    /// Moves to the deck page the same way OnClickDeck does, without changing the toggle and
    /// without the tutorial check.
    /// </summary>
    public void DeckTutoPage()
    {
        centerComp.currentIndex = 0;
        spring.target = new Vector3( gridBase.cellWidth, 0f, 0f );
        spring.enabled = true;
    }
    #endregion

    #region - 미니 알림 -
    /// <summary>
    /// One queued mini-notice entry. FIND shows the normal background and COMPLETE the completed
    /// one.
    /// </summary>
    public class NoticeMini
    {
        public enum NoticeType
        {
            FIND,
            COMPLETE,
        }

        public NoticeType type;
        public string title;
        public string desc;
    }
    /// <summary>
    /// Notices wait here until FixedUpdate shows them one at a time.
    /// </summary>
    private Queue<NoticeMini> qNoticeMini = new Queue<NoticeMini>();

    private GameObject goMiniNotice;

    private enum NoticeMiniState
    {
        play,
        complete
    }
    /// <summary>
    /// play while a notice animation runs; complete when the next one may start.
    /// </summary>
    private NoticeMiniState state_mini = NoticeMiniState.complete;
    
    /// <summary>
    /// Only enqueues the notice; FixedUpdate shows it later.
    /// </summary>
    public void SetNoticeBottom( NoticeMini.NoticeType _type, string _title, string _desc )
    {
        NoticeMini noti = new NoticeMini();
        noti.type = _type;
        noti.title = _title;
        noti.desc = _desc;

        qNoticeMini.Enqueue( noti );
    }

    /// <summary>
    /// Takes the next notice, fills the title and description, switches the background by type, and
    /// plays the notice animation on layer 1 of the common animator.
    /// </summary>
    void SetNiticeMini()
    {
        state_mini = NoticeMiniState.play;

        NoticeMini noti = qNoticeMini.Dequeue();
        Util.FindChildRecursive( goMiniNotice, "Label_Title00" ).GetComponent<UILabel>().text = noti.title;
        Util.FindChildRecursive( goMiniNotice, "Label_Title01" ).GetComponent<UILabel>().text = noti.desc;
        if( NoticeMini.NoticeType.FIND == noti.type )
        {
            Util.FindChildRecursive( goMiniNotice, "Sprite_Acventure_Bg" ).SetActive( true );
            Util.FindChildRecursive( goMiniNotice, "Sprite_Acventure_Bg_Complete" ).SetActive( false );
        }
        else
        {
            Util.FindChildRecursive( goMiniNotice, "Sprite_Acventure_Bg" ).SetActive( false );
            Util.FindChildRecursive( goMiniNotice, "Sprite_Acventure_Bg_Complete" ).SetActive( true );
        }

        goCommon.GetComponentInChildren<Animator>().Play( "lobby_achievement_notice", 1, 0f );
    }

    /// <summary>
    /// Starts at most one notice per step, and only after the lobby has appeared and the previous
    /// notice has finished.
    /// </summary>
    void FixedUpdate()
    {
        if( false == completeAppear )
        {
            return;
        }
        #region - 미니 알림 -
        if( 0 < qNoticeMini.Count && NoticeMiniState.complete == state_mini )
        {
            SetNiticeMini();
        }
        #endregion
    }


#endregion

    /// <summary>
    /// Escape closes the current popup if one is open. Otherwise, outside the deck tutorial, it
    /// opens a quit confirmation whose buttons and title are set right after opening.
    /// </summary>
    void Update()
    {
        if( Input.GetKeyUp( KeyCode.Escape ) )
        {
            if(null != PageManager.Instance.GetCurrentPageGameObject())
            {
                PageManager.Instance.ClosePage( PageManager.Instance.GetCurrentPageName() );
                return;
            }
            
            // 튜토리얼 중일때는 두번실행됨으로 True면 리턴
            if(true == tutorial.deckTutorial)
            {
                return;
            }
            // The answer goes to ApplicationEnd through dele_endgame.
            PageManager.Instance.OpenPageParamDele<string, int>( "Popup_Common0", Util.GetCaption( "caption_all_221" ), dele_endgame );
            PageManager.Instance.GetPageGameObject( "Popup_Common0" ).GetComponent<PageController_Lobby_Popup_Common0>().SetButton( Util.GetCaption( "common_popup_btn01" ), Util.GetCaption( "common_popup_btn02" ) );
            PageManager.Instance.GetPageGameObject( "Popup_Common0" ).SendMessage( "SetTitle", Util.GetCaption( "caption_all_220" ), SendMessageOptions.DontRequireReceiver );
        }
    }

    /// <summary>
    /// An answer below 1 only logs the cancel. Otherwise memory and unused assets are released and
    /// the current process is killed.
    /// </summary>
    void ApplicationEnd( int _ok )
    {
        if( 1 > _ok )
        {
            Debug.Log( "게임종료 취소." );
            return;
        }
        else
        {
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }

    /// <summary>
    /// Releases the gate set by SetNiticeMini so FixedUpdate can show the next queued notice. The
    /// queue advances only after this runs.
    /// </summary>
    void OnCompleteNoticeMini()
    {
        state_mini = NoticeMiniState.complete;
    }

    /// <summary>
    /// The mini notice button opens the adventure popup.
    /// </summary>
    private void OnClickMiniNoti()
    {
        PageManager.Instance.OpenPage( "Popup_Adventure", string.Empty );
    }
}
