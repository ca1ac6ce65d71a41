/*
 * Shows one reward slot on a roadmap track and lets the player claim it. SetRoadmapItem loads the
 * roadmap table row for the slot's index, shows its btpt threshold and draws one reward picture
 * chosen by reward type. It then calls UpdateItem, which works out a state from the server's
 * claimed list and the user's current btpt. That state picks the animation and which child of Bg
 * is lit. A click opens a gacha page and sends the take-reward request with bbid and index. Awake
 * must run before SetRoadmapItem, since it caches the component lookup, animator and Bg transform.
 */
using UnityEngine;
using DLL_DataTables.RoadMap;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using DLL_DataTables.Shop;
using DLL_Common;
using DLL_Common.Enums;
using DLL_DataTables;
using DLL_DataTables.Stage;

public class Controller_Popup_Battleboard_Loadmap_Item : MonoBehaviour
{

  /// <summary>
  /// Looks up child widgets by name; Awake calls InitComponent before any GetButton, GetLabel or
  /// GetGameObject call.
  /// </summary>
  private UtilComponent comp;
  private Animator anim;
  /// <summary>
  /// Roadmap table key for this slot. It stays 0 until SetRoadmapItem runs, and OnClickRoadItem
  /// ignores clicks while it is 0.
  /// </summary>
  private int index = 0;
  /// <summary>
  /// Only passed on to Request_RoadMap_TakeReward.
  /// </summary>
  private int bbid = 0;
  private RoadMapDesc item;

  private Transform trBg;
  /// <summary>
  /// 0 means no state, 1 not reached, 2 reachable, 3 already claimed. The value minus one is the Bg
  /// child index.
  /// </summary>
  private int cur_state = 0;

  void Awake()
  {
    comp = this.GetComponent<UtilComponent>();
    comp.InitComponent();

    anim = this.GetComponentInChildren<Animator>();

    EventDelegate ac = new EventDelegate(this, "OnClickRoadItem");
    comp.GetButton("Reward").onClick.Add(ac);
    // The first three children of Bg stand for states 1 to 3.
    trBg = comp.GetGameObject("Bg").transform;

    index = 0;

  }


  public void SetRoadmapItem(int _idx, int _bbid)
  {

    // Idle is set first, so it also holds when the index is missing and the method returns early.
    anim.Play("lobby_loadmap_reward_item_idle", 0, 0);

    index = _idx;
    bbid = _bbid;

    // A missing key returns before UpdateItem, so cur_state, the Bg children and item keep their
    // earlier values.
    if (!ConfigData.theRoadMapDataTable.dic_roadmap.ContainsKey(_idx))
    {
      return;
    }

    item = null;
    item = ConfigData.theRoadMapDataTable.dic_roadmap[_idx];

    comp.GetLabel("Label_Bounty").text = item.btpt.ToString();

    // Every reward visual is hidden before the switch, so a reused slot shows only the new one. A
    // reward type with no case leaves all of them hidden and the number labels unchanged.
    comp.GetGameObject("Sprite_Icon_Gold").SetActive(false);
    comp.GetGameObject("Sprite_Icon_Gem").SetActive(false);
    comp.GetGameObject("Sprite_Icon_Box1").SetActive(false);
    comp.GetGameObject("Character").SetActive(false);

    // For gold and gem, reward_v1 is the amount. For the other types it is an id, and reward_v2 is
    // the count.
    switch (item.reward_type)
    {

      case RewardType.GOLD:
        SetGold(item.reward_v1);
        break;

      case RewardType.GEM:
        SetGem(item.reward_v1);
        break;

      case RewardType.TCBOX:
        SetBox(item.reward_v1, item.reward_v2);
        break;

      case RewardType.CARD_CAPTAIN:
        SetCardCaptain(item.reward_v1, item.reward_v2);
        break;

      case RewardType.CARD_SHIP:
        SetCardShip(item.reward_v1, item.reward_v2);
        break;

      case RewardType.CARD_CREW:
        SetCardCrew(item.reward_v1, item.reward_v2);
        break;

      default:
        break;
    }

    UpdateItem();
  }

  private void SetGold(int _value)
  {
    comp.GetGameObject("Sprite_Icon_Gold").SetActive(true);
    // N0 adds group separators with no decimals, for example 12500 shows as 12,500 under an
    // English culture.
    comp.GetLabel("Label_Num").text = _value.ToString("N0");
    comp.GetLabel("Label_Num01").text = _value.ToString("N0");
  }

  private void SetGem(int _value)
  {
    comp.GetGameObject("Sprite_Icon_Gem").SetActive(true);
    comp.GetLabel("Label_Num").text = _value.ToString("N0");
    comp.GetLabel("Label_Num01").text = _value.ToString("N0");
  }

  private void SetBox(int _box, int _count)
  {
    comp.GetGameObject("Sprite_Icon_Box1").SetActive(true);
    comp.GetLabel("Label_Num").text = _count.ToString("N0");
    comp.GetLabel("Label_Num01").text = _count.ToString("N0");

    // The box's icon name is put on all three box sprites.
    TCBoxPrimeInfo _info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _box);
    comp.GetSprite("Sprite_Icon_Box1").spriteName = _info.icon;
    comp.GetSprite("Sprite_Icon_Box2").spriteName = _info.icon;
    comp.GetSprite("Sprite_Icon_Box3").spriteName = _info.icon;

  }

  private void SetCardCaptain(int _cidx, int _count)
  {
    comp.GetGameObject("Character").SetActive(true);
    comp.GetLabel("Label_Num").text = _count.ToString("N0");
    comp.GetLabel("Label_Num01").text = _count.ToString("N0");

    var _info = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _cidx);
    // Captain cards always get Frame_Efic and ship cards Frame_Normal; only crew cards pick a
    // frame by grade.
    comp.GetSprite("Sprite_character_Frame").spriteName = ConfigData.Frame_Efic;
    comp.GetSprite("Sprite_character_img").atlas = LobbyGUIManager.Instance.atlas_cap;
    comp.GetSprite("Sprite_character_img").spriteName = _info.icon;
  }

  private void SetCardShip(int _cidx, int _count)
  {
    comp.GetGameObject("Character").SetActive(true);
    comp.GetLabel("Label_Num").text = _count.ToString("N0");
    comp.GetLabel("Label_Num01").text = _count.ToString("N0");

    var _info = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == _cidx);
    comp.GetSprite("Sprite_character_Frame").spriteName = ConfigData.Frame_Normal;
    comp.GetSprite("Sprite_character_img").atlas = LobbyGUIManager.Instance.atlas_cap;
    comp.GetSprite("Sprite_character_img").spriteName = _info.icon;
  }

  private void SetCardCrew(int _cidx, int _count)
  {
    comp.GetGameObject("Character").SetActive(true);
    comp.GetLabel("Label_Num").text = _count.ToString("N0");
    comp.GetLabel("Label_Num01").text = _count.ToString("N0");

    var _info = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _cidx);
    string _framType = ConfigData.Frame_Normal;
    // Grades 1 to 4 map to Normal, Rare, Efic and Legend. Any other grade falls back to Normal.
    switch (_info.grade)
    {
      case 1: _framType = ConfigData.Frame_Normal; break;
      case 2: _framType = ConfigData.Frame_Rare; break;
      case 3: _framType = ConfigData.Frame_Efic; break;
      case 4: _framType = ConfigData.Frame_Legend; break;
      default: _framType = ConfigData.Frame_Normal; break;
    }

    comp.GetSprite("Sprite_character_Frame").spriteName = _framType;
    comp.GetSprite("Sprite_character_img").atlas = LobbyGUIManager.Instance.atlas_crew;
    comp.GetSprite("Sprite_character_img").spriteName = _info.icon;
  }

  public void UpdateItem()
  {

    // All three Bg children are hidden and the state reset, so only the new state's child ends up
    // shown.
    trBg.GetChild(0).gameObject.SetActive(false);
    trBg.GetChild(1).gameObject.SetActive(false);
    trBg.GetChild(2).gameObject.SetActive(false);
    cur_state = 0;

    // With no server roadmap list yet, the reward animation plays, cur_state stays 0 and no Bg
    // child is shown.
    if (MonoSingleton<MyUserData>.instance.srvRoadmap == null)
    {
      anim.Play("lobby_loadmap_item_reward", 0, 0);
      return;
    }

    // Claimed is checked first, so a claimed index is state 3 whatever its btpt.
    bool _iscomp = MonoSingleton<MyUserData>.instance.srvRoadmap.Contains(index);

    if (_iscomp)
    {
      cur_state = 3;
    }
    else
    {
      if (!ConfigData.theRoadMapDataTable.dic_roadmap.ContainsKey(index))
      {
        cur_state = 0;
      }
      else
      {
        RoadMapDesc _item = ConfigData.theRoadMapDataTable.dic_roadmap[index];

        // For a row btpt of 300, a user btpt of 250 gives state 1 and a user btpt of 300 gives
        // state 2, because reaching the value exactly counts.
        if (_item.btpt > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt)
        {
          cur_state = 1;
        }
        else
        {
          cur_state = 2;
        }
      }
    }

    // Only state 2 plays the reward animation.
    if (cur_state == 2)
    {
      anim.Play("lobby_loadmap_item_reward", 0, 0);
    }
    else
    {
      anim.Play("lobby_loadmap_reward_item_idle", 0, 0);
    }

    // For example, state 3 lights Bg child 2.
    if (cur_state > 0)
    {
      trBg.GetChild(cur_state - 1).gameObject.SetActive(true);
    }

  }

  private void OnClickRoadItem()
  {
    if (index == 0)
    {
      return;
    }

    if (cur_state == 3)
    {
      return;
    }

    // The threshold is checked again against the user's current btpt rather than relying on
    // cur_state. A slot left at state 0 still cannot be claimed below the threshold.
    RoadMapDesc _item = ConfigData.theRoadMapDataTable.dic_roadmap[index];

    if (_item.btpt > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt)
    {
      return;
    }

    if (item == null)
    {
      return;
    }

    // A box reward opens Popup_Gacha_Open with the box's box_open value. Any other type opens
    // Popup_Gacha. The server request follows the page opening.
    if (item.reward_type == RewardType.TCBOX)
    {
      TCBoxPrimeInfo _info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == item.reward_v1);

      PageManager.Instance.OpenPageParam<string>("Popup_Gacha_Open", _info.box_open);
    }
    else
    {
      PageManager.Instance.OpenPage("Popup_Gacha");
    }

    WebSocketStateLobby.Instance.Request_RoadMap_TakeReward(bbid, index);
  }

}
