using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;
using UnityEngine;

/// <summary>
/// A move die shown in the lobby, the card detail and the gacha pages: it wears a dice card's
/// mesh, material, texture and tail, and stands on the ground effect of its option.
/// </summary>
public class DiceController_Lobby : MonoBehaviour
{
    public string mesh;
    public string material;
    public string texture;
    public string tail;

    public GameObject goGround;

    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Unless skipped, the change is shown with the die's roll animation (none without art).
    /// </summary>
    public void SetDice(string _mesh, string _material, string _texture, string _tail, bool _skip = false)
    {
        mesh = _mesh;
        material = _material;
        texture = _texture;
        tail = _tail;

        if (!_skip && anim != null)
            anim.Play("roll", 0, 0f);
    }

    /// <summary>
    /// Wears the move dice of the current deck's first slot, on the ground effect of its first
    /// added option, or the plain ground when it has none.
    /// </summary>
    public void SetDice_Lobby()
    {
        DeckData.DiceSlot slot = MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.mdiceSlots[0];
        MoveDiceDesc desc = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == slot.dice_idx);
        SetDice(desc.dice_mesh, desc.dice_material, desc.dice_texture, desc.dice_tail, true);

        string effect = "FX_dice_ground_00";
        if (slot.ab.add_list.Count > 0)
        {
            effect = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == slot.ab.add_list[0].dice_opt).opt_effect;
        }
        SetEffect_Option(effect);
    }

    public void SetEffect_Option(string _effect)
    {
        RemoveGround();

        goGround = ObjectLoader.Instance.MakeGO(_effect);
        if (goGround != null)
            Util.AttachTransform(goGround, transform);
    }

    public void RemoveGround()
    {
        if (goGround != null)
            ObjectLoader.Instance.Unload(goGround);

        goGround = null;
    }
}
