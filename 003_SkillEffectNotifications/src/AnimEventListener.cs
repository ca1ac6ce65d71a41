/*
 * Relays animation event names as Unity messages. OnEvent re-sends a Spine event's name to this
 * GameObject, where the methods below catch known names and pass them on. Dice and lobby events go
 * to the assigned parent object, while HP, gold, skill and game-result events go to the
 * GameGUIManager singleton. Every relay uses DontRequireReceiver, so a message with no matching
 * method on its target is dropped without error.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class AnimEventListener : MonoBehaviour {
    SkeletonAnimation skeletonAnim;

    /// <summary>
    /// Target for the dice, lobby and gold-number relays; while it is null those relays do nothing.
    /// </summary>
    public GameObject parent;

	void Start () {
	}
    void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // The event's data name becomes the method name, so an event named "OnAnim_hp_up" reaches
        // the method of that name below.
        SendMessage(e.Data.Name, SendMessageOptions.DontRequireReceiver);
    }
    void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {

    }
    void OnEnd(Spine.AnimationState state, int trackIndex)
    {

    }

    void idle_end()
    {
    }

    void select_end()
    {
    }

    public void dice_disappear(string _name)
    {
        if (null == parent)
            return;

        // Passes the string argument on unchanged to the parent's method of the same name.
        parent.SendMessage("dice_disappear", _name, SendMessageOptions.DontRequireReceiver);
    }

    public void dice_damage(string _name)
    {
        if (null == parent)
            return;

        parent.SendMessage("dice_damage", _name, SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_hp_down()
    {
        // The GUI relays keep the message name unchanged, so the GameGUIManager method must carry
        // exactly this name.
        GameGUIManager.Instance.SendMessage("OnAnim_hp_down", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_hp_up()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_hp_up", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_gold_up_me()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_gold_up_me", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_gold_down_me()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_gold_down_me", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_gold_up_you()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_gold_up_you", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_gold_down_you()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_gold_down_you", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_hp_down_you()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_hp_down_you", SendMessageOptions.DontRequireReceiver);
    }

    public void OnAnim_hp_up_you()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_hp_up_you", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Does nothing: an event with this name is caught here and forwarded nowhere.
    /// </summary>
    public void OnAnim_Card_Drop_SFX()
    {
        
    }

    public void OnAnim_Legend_Skill_Use()
    {
        GameGUIManager.Instance.SendMessage("OnAnim_Legend_Skill_Use", SendMessageOptions.DontRequireReceiver);
    }

	public void OnAnim_GameResult_Throw_BOUNTY_GOLD()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Throw_BOUNTY_GOLD", SendMessageOptions.DontRequireReceiver);
	}
    
    public void OnAnim_GameResult_Throw_GOLD()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Throw_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_GameResult_Lable_BOUNTY()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Lable_BOUNTY", SendMessageOptions.DontRequireReceiver);
	}
	
    public void OnAnim_GameResult_Lable_GOLD()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Lable_GOLD", SendMessageOptions.DontRequireReceiver);
	}

    public void lobby_dice_ground()
    {
        if (null == parent)
            return;

        parent.SendMessage("lobby_dice_ground", SendMessageOptions.DontRequireReceiver);
    }

    public void gamegold_up_num()
    {
        if(null == parent)
            return;
        
        // This is the only relay that renames its message: gamegold_up_num arrives at the parent
        // as OnAnim_Gamegold_Up_Num.
        parent.SendMessage("OnAnim_Gamegold_Up_Num", SendMessageOptions.DontRequireReceiver);
    }
}
