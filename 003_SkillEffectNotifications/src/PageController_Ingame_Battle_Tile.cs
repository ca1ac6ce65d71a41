/*
 * Shows the fortress battle animation for one map tile and the attacking building on the correct
 * side. Awake creates four building instances, an attack and an attack-heal building under each of
 * the two building roots, and resets the "battle" animator to idle. Both SetPageData overloads
 * reduce their notice to a target uid and a tile index and pass them to SetDisplay. SetDisplay
 * picks the fort clip and building color from whether the target is the local user and from
 * red_my_color, then shows one building with a level-specific idle clip. Close resets the
 * animator, and OnCompleteAnimPage closes the page.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using SkillEffectNotifications = DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class PageController_Ingame_Battle_Tile : PageController {
    /// <summary>
    /// Animator on the "battle" child. Awake and Close put it back on "idle" at time 0, while
    /// SetDisplay and PlayPage start the fort clips on it.
    /// </summary>
    private Animator anim;

    /// <summary>
    /// These four objects are created in Awake rather than assigned in the inspector. Each
    /// tile-type block in SetDisplay activates exactly one of them and hides the other three.
    /// </summary>
    public GameObject goTileAttack_Me;
    public GameObject goTileAttackHeal_Me;
    public GameObject goTileAttack_You;
    public GameObject goTileAttackHeal_You;
    
    protected override void Awake()
    {
        base.Awake();

        Transform tileAttackRoot_Me = Util.FindChildRecursive(gameObject.transform, "Building_Root_me");
        Transform tileAttackRoot_Other = Util.FindChildRecursive(gameObject.transform, "Building_Root_other");

        goTileAttack_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
        Util.AttachTransform(goTileAttack_Me, tileAttackRoot_Me);

        goTileAttackHeal_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
        Util.AttachTransform(goTileAttackHeal_Me, tileAttackRoot_Me);

        goTileAttack_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
        Util.AttachTransform(goTileAttack_You, tileAttackRoot_Other);

        goTileAttackHeal_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
        Util.AttachTransform(goTileAttackHeal_You, tileAttackRoot_Other);

        // The clip starts at normalized time 0 so the page begins from the idle pose.
        anim = Util.FindChildRecursive(gameObject, "battle").GetComponent<Animator>();
        anim.Play("idle", 0, 0f);
    }

    /// <summary>
    /// Open only records the page count. The visible state comes from SetPageData and SetDisplay.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();
        // Replaying idle after base.Close leaves the animator in its neutral pose for the next
        // time the page opens.
        anim.Play("idle", 0, 0f);
    }


    private void SetPageData(Notice_FortressAttackInvader _notice) {
        SetDisplay(_notice.target.idx, _notice.fortress.tileidx);
    }

    /// <summary>
    /// The skill-notice overload uses who as the target uid and fortidx as the tile index.
    /// </summary>
    private void SetPageData(SkillEffectNotifications.SNotice_SEN_PopUpCannon _notice) {
        SetDisplay(_notice.who, _notice.fortidx);
    }

    /// <summary>
    /// _target is compared with the local user's uid. The two branches use mirrored colors and
    /// opposite building sets. In both branches the building's idle clip has the same color as the
    /// fort clip just played.
    /// </summary>
    private void SetDisplay(long _target, int _tileidx) {
        TileController tc = TileManager.Instance.GetTileController(_tileidx);
        // When no tile matches, the method logs and returns, and the animators and building
        // visibility stay unchanged.
        if (tc == null) {
            Util.Log("Can't Find Match TileController      tileidx : " + _tileidx, LogOption.Error, "FF0000");
            return;
        }

        string animName = string.Empty;
        // When the target is the local user, the fort clip is blue if red_my_color is set and red
        // otherwise. The building shown comes from the "_You" set under the other root.
        if (_target == MyUserData.instance.srvData.accPrimeIf.uid) {
            //공격
            if (GameGUIManager.Instance.red_my_color) {
                this.anim.Play("battle_fort_blue", 0, 0);
            } else {
                this.anim.Play("battle_fort_red", 0, 0);
            }

            // The three flag checks are not exclusive. Each block resets all four objects, so if
            // several flags are set, the last matching block (attackHeal, then attack, then heal)
            // decides what stays visible.
            if (tc.attackHealTile) {
                goTileAttack_Me.SetActive(false);
                goTileAttackHeal_Me.SetActive(false);
                goTileAttack_You.SetActive(false);
                goTileAttackHeal_You.SetActive(true);

                if (GameGUIManager.Instance.red_my_color) {
                    animName = "blue_idle_";
                } else {
                    animName = "red_idle_";
                }

                // Only level 2 gives the "02" suffix, and every other level uses "01". For
                // example, with red_my_color false and level 2, this branch plays "red_idle_02".
                if (tc.level == 2) {
                    animName += "02";
                } else {
                    animName += "01";
                }

                //Anim Play
                goTileAttackHeal_You.GetComponentInChildren<Animator>().Play(animName, 0, 0);
            }

            if (tc.attackTile) {
                goTileAttack_Me.SetActive(false);
                goTileAttackHeal_Me.SetActive(false);
                goTileAttack_You.SetActive(true);
                goTileAttackHeal_You.SetActive(false);

                if (GameGUIManager.Instance.red_my_color) {
                    animName = "blue_idle_";
                } else {
                    animName = "red_idle_";
                }

                if (tc.level == 2) {
                    animName += "02";
                } else {
                    animName += "01";
                }

                //Anim Play
                goTileAttack_You.GetComponentInChildren<Animator>().Play(animName, 0, 0);
            }

            // A heal tile shows the plain attack building with the same clip as an attack tile,
            // and also writes an error-level log line.
            if (tc.healTile) {
                //공격
                Util.Log("힐타일 임시공격 : ", LogOption.Error, "FF0000");
                goTileAttack_Me.SetActive(false);
                goTileAttackHeal_Me.SetActive(false);
                goTileAttack_You.SetActive(true);
                goTileAttackHeal_You.SetActive(false);

                if (GameGUIManager.Instance.red_my_color) {
                    animName = "blue_idle_";
                } else {
                    animName = "red_idle_";
                }

                if (tc.level == 2) {
                    animName += "02";
                } else {
                    animName += "01";
                }

                //Anim Play
                goTileAttack_You.GetComponentInChildren<Animator>().Play(animName, 0, 0);
            }
        } else {

            // When the target is someone else, the fort colors swap: red if red_my_color is set.
            // The building shown comes from the "_Me" set.
            if (GameGUIManager.Instance.red_my_color) {
                this.anim.Play("battle_fort_red", 0, 0);
            } else {
                this.anim.Play("battle_fort_blue", 0, 0);
            }
            
            if (tc.attackHealTile) {
                goTileAttack_Me.SetActive(false);
                goTileAttackHeal_Me.SetActive(true);
                goTileAttack_You.SetActive(false);
                goTileAttackHeal_You.SetActive(false);

                if (GameGUIManager.Instance.red_my_color) {
                    animName = "red_idle_";
                } else {
                    animName = "blue_idle_";
                }

                if (tc.level == 2) {
                    animName += "02";
                } else {
                    animName += "01";
                }

                //Anim Play
                goTileAttackHeal_Me.GetComponentInChildren<Animator>().Play(animName, 0, 0);
            }

            if (tc.attackTile) {
                goTileAttack_Me.SetActive(true);
                goTileAttackHeal_Me.SetActive(false);
                goTileAttack_You.SetActive(false);
                goTileAttackHeal_You.SetActive(false);

                if (GameGUIManager.Instance.red_my_color) {
                    animName = "red_idle_";
                } else {
                    animName = "blue_idle_";
                }

                if (tc.level == 2) {
                    animName += "02";
                } else {
                    animName += "01";
                }

                //Anim Play
                goTileAttack_Me.GetComponentInChildren<Animator>().Play(animName, 0, 0);
            }

            if (tc.healTile) {
                //공격
                Util.Log("힐타일 임시공격 : ", LogOption.Error, "FF0000");
                goTileAttack_Me.SetActive(true);
                goTileAttackHeal_Me.SetActive(false);
                goTileAttack_You.SetActive(false);
                goTileAttackHeal_You.SetActive(false);

                if (GameGUIManager.Instance.red_my_color) {
                    animName = "red_idle_";
                } else {
                    animName = "blue_idle_";
                }

                if (tc.level == 2) {
                    animName += "02";
                } else {
                    animName += "01";
                }

                //Anim Play
                goTileAttack_Me.GetComponentInChildren<Animator>().Play(animName, 0, 0);
            }
        }
    }

    /// <summary>
    /// PlayPage lets a caller choose the fort clip color directly. It leaves building visibility
    /// and clips as they are.
    /// </summary>
    public void PlayPage(bool _isRed) {
        
        if (_isRed) {
            this.anim.Play("battle_fort_red", 0, 0);
        } else {
            this.anim.Play("battle_fort_blue", 0, 0);
        }
    }

    /// <summary>
    /// Animation-complete callback. It ignores _name and closes this page by its GameObject name.
    /// </summary>
    void OnCompleteAnimPage(string _name) {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
