using System.Collections;
using UnityEngine;

/// <summary>
/// One die of the battle popups (prefabs UI/Dice/dice_6 and dice_8). A roll plays the die's
/// animation onto the number the server sent and calls back once it has played.
/// </summary>
public class DiceController_Animator : MonoBehaviour
{
    public float rollTime = 1f;

    /// <summary>
    /// The face shown, 0 while hidden or rolling; isMe tells which side's colours it rolled in.
    /// </summary>
    public int number;
    public bool isMe;
    public bool twinkle;

    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    public void ShowDice()
    {
        gameObject.SetActive(true);
    }

    public void HideDice()
    {
        StopAllCoroutines();
        number = 0;
        gameObject.SetActive(false);
    }

    public void RollDice_Me(int _num, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        isMe = true;
        Roll(_num, _bTwinkle, _dele);
    }

    public void RollDice_You(int _num, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        isMe = false;
        Roll(_num, _bTwinkle, _dele);
    }

    void Roll(int _num, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        StopAllCoroutines();
        number = 0;
        twinkle = _bTwinkle;

        // Prefabs without art carry no Animator; the roll then only waits.
        if (anim != null)
            anim.Play("roll_" + _num, 0, 0f);

        StartCoroutine(Rolling(_num, _dele));
    }

    IEnumerator Rolling(int _num, DeleGenericNoParam _dele)
    {
        yield return new WaitForSeconds(rollTime);

        number = _num;
        if (_dele != null)
            _dele();
    }
}
