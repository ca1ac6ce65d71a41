/*
 * Plays sound effects when animation events call it. Two methods play an effect ID passed in as
 * the event's string argument. The captain-start methods read each side's current captain ID from
 * GameGUIManager, play that captain's effect and then start that side's opening talk. The last
 * method starts the loading fade-out on the GameManager's loading Animator.
 */
using UnityEngine;

public class AnimEventSFX : MonoBehaviour {

    public void sfx_play(string _id)
    {
        // Both sfx methods make the same call; only the event name differs.
        SoundManager.Instance.PlayEffect_ID(_id, false);
    }

    public void sfx_play_clear(string _id)
    {
        SoundManager.Instance.PlayEffect_ID(_id, false);
    }

    public void sfx_play_captain_start_me()
    {
        // IDs 1001 to 1007 each pick their own effect ID, in order; any other ID plays nothing.
        switch (GameGUIManager.Instance.capID_Me)
        {
            case 1001:
                SoundManager.Instance.PlayEffect_ID("EF_1058", false, true);
                break;
            case 1002:
                SoundManager.Instance.PlayEffect_ID("EF_1059", false, true);
                break;
            case 1003:
                SoundManager.Instance.PlayEffect_ID("EF_1060", false, true);
                break;
            case 1004:
                SoundManager.Instance.PlayEffect_ID("EF_1061", false, true);
                break;
            case 1005:
                SoundManager.Instance.PlayEffect_ID("EF_1062", false, true);
                break;
            case 1006:
                SoundManager.Instance.PlayEffect_ID("EF_1063", false, true);
                break;
            case 1007:
                SoundManager.Instance.PlayEffect_ID("EF_1064", false, true);
                break;
            default:
                break;
        }

        // Runs after the switch whatever the captain ID, including IDs that played no sound.
        GameGUIManager.Instance.GameStartTalk_Me();
    }

    public void sfx_play_captain_start_you()
    {
        switch (GameGUIManager.Instance.capID_You)
        {
            case 1001:
                SoundManager.Instance.PlayEffect_ID("EF_1058", false, true);
                break;
            case 1002:
                SoundManager.Instance.PlayEffect_ID("EF_1059", false, true);
                break;
            case 1003:
                SoundManager.Instance.PlayEffect_ID("EF_1060", false, true);
                break;
            case 1004:
                SoundManager.Instance.PlayEffect_ID("EF_1061", false, true);
                break;
            case 1005:
                SoundManager.Instance.PlayEffect_ID("EF_1062", false, true);
                break;
            case 1006:
                SoundManager.Instance.PlayEffect_ID("EF_1063", false, true);
                break;
            case 1007:
                SoundManager.Instance.PlayEffect_ID("EF_1064", false, true);
                break;
            default:
                break;
        }

        GameGUIManager.Instance.GameStartTalk_You();
    }

    public void GameStartLoadingFadeOut()
    {
        // Plays the fade-out state from its start, on layer 0 at normalized time 0.
        MonoSingleton<GameManager>.instance.animLoading.Play("loading_disappear", 0, 0f);
    }
}
