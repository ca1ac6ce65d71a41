/*
 * Fills one win-streak reward row: it writes the required win count into both of the row's visual
 * states and writes the bounty and gold-multiplier rewards into their labels. It then shows the
 * reached state only when the player's current streak has met that count.
 */
using UnityEngine;
using DLL_DataTables;

public class Controller_Frame_WinningStreak_slot : MonoBehaviour
{

    public void SetItem(DLL_DataTables.RankGames.RankGame_WinStreak_RewardInfo _item)
    {
        var dis_root = Util.FindChildRecursive(gameObject, "dis").transform;
        var common_root = Util.FindChildRecursive(gameObject, "Stamp_victory").transform;

        var dis_Label_wins_Num = Util.FindChildRecursive(dis_root, "Label_wins_Num").GetComponent<UILabel>();
        var common_Label_wins_Num = Util.FindChildRecursive(common_root, "Label_wins_Num").GetComponent<UILabel>();
        
        // Both roots get the same count because only one of them is visible at a time.
        dis_Label_wins_Num.text = _item.win_start.ToString();
        common_Label_wins_Num.text = _item.win_start.ToString();

        var Reward_Bounty = Util.FindChildRecursive(gameObject, "Reward_Bounty").transform;
        var Reward_LobbyGold = Util.FindChildRecursive(gameObject, "Reward_LobbyGold").transform;

        var Label_Reward_Bounty = Util.FindChildRecursive(Reward_Bounty, "Label_RewardNum").GetComponent<UILabel>();
        var Label_Reward_Gold = Util.FindChildRecursive(Reward_LobbyGold, "Label_RewardNum").GetComponent<UILabel>();

        Label_Reward_Bounty.text= "+" + _item.bonus_BTPT.ToString();
        // F1 keeps one decimal, so a multiple of 1.5 reads x1.5 and 2 reads x2.0.
        Label_Reward_Gold.text = "x" + _item.bonus_Gold_multiple.ToString("F1");


        // Reached when win_start is at most srt_cur: a 3-win row with srt_cur 5 shows
        // Stamp_victory, and with srt_cur 2 it shows dis.
        if (_item.win_start <= MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.srt_cur)
        {
            dis_root.gameObject.SetActive(false);
            common_root.gameObject.SetActive(true);
        }
        else
        {
            dis_root.gameObject.SetActive(true);
            common_root.gameObject.SetActive(false);
        }
    }
}
