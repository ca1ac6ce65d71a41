using System.Collections;
using DLL_Common.Enums;
using DLL_DataTables.UserAssets;
using UnityEngine;

/// <summary>
/// The two board dice of the move roll. Each player's move dice and option are set at match
/// start; a roll shows the two numbers the server sent, in the roller's dice, and calls back once
/// it has played.
/// </summary>
public class DiceManager : MonoBehaviour
{
    static DiceManager _instance;

    public static DiceManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(DiceManager)) as DiceManager;

                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "DiceManager";
                    _instance = obj.AddComponent(typeof(DiceManager)) as DiceManager;
                }
            }

            return _instance;
        }
    }

    public float rollTime = 1f;

    public MoveDiceDesc dice_Me;
    public MoveDiceDesc dice_You;
    public eDiceOpt opt_Me;
    public eDiceOpt opt_You;

    /// <summary>
    /// What the board shows: the last roll's dice, its two numbers (0 while hidden or rolling) and
    /// whether it was a double.
    /// </summary>
    public MoveDiceDesc dice_Shown;
    public int[] number = new int[2];
    public bool twinkle;

    public void SetDice_Me(int _idx, eDiceOpt _opt)
    {
        dice_Me = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _idx);
        opt_Me = _opt;
    }

    public void SetDice_You(int _idx, eDiceOpt _opt)
    {
        dice_You = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _idx);
        opt_You = _opt;
    }

    public void RollDice_Me(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        Roll(dice_Me, _dice1, _dice2, _bTwinkle, _dele);
    }

    public void RollDice_Other(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        Roll(dice_You, _dice1, _dice2, _bTwinkle, _dele);
    }

    /// <summary>
    /// Hides the dice and drops a roll still playing, without calling it back.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        number[0] = 0;
        number[1] = 0;
        twinkle = false;
    }

    void Roll(MoveDiceDesc _dice, int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        Reset();
        dice_Shown = _dice;
        StartCoroutine(Rolling(_dice1, _dice2, _bTwinkle, _dele));
    }

    IEnumerator Rolling(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        yield return new WaitForSeconds(rollTime);

        number[0] = _dice1;
        number[1] = _dice2;
        twinkle = _bTwinkle;

        if (_dele != null)
            _dele();
    }
}
