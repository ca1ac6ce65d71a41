/*
 * Counts down a free box's remaining time on this label once a second, keeping the ad object
 * visible meanwhile; at zero it shows the available caption, reveals the open background, notifies
 * the lobby and hides the ad object. SetFreeBoxTimer stops any running countdown before starting a
 * new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour
{
    UILabel lbTime;
    public double end_time;
    public int remain;
    GameObject goAD;
    GameObject goOpen;

    void Awake()
    {
        lbTime = GetComponent<UILabel>();

        // The ad object is the parent's first child; the open background is found by name under
        // the same parent.
        goAD = transform.parent.GetChild(0).gameObject;
        goOpen = Util.FindChildRecursive(transform.parent, "QuestBg_Open").gameObject;
    }

    public void SetFreeBoxTimer(int _time)
    {
        StopAllCoroutines();
        StartCoroutine(FreeBoxTimer(_time));
    }

    IEnumerator FreeBoxTimer(int _time)
    {
        end_time = GameManager.GametimeSinceStartup + _time;

        goAD.SetActive(true);
        goOpen.SetActive(false);

        // Seeded from end_time so the loop body runs at least once when end_time is positive; the
        // real remaining time is computed inside.
        remain = (int)end_time;
        while (remain > 0)
        {
            remain = (int)(end_time - GameManager.GametimeSinceStartup);
            lbTime.text = Util.GetStringTimerUnit(remain);
            yield return Util.GetWaitForSeconds(1.0f);
        }

        lbTime.text = Util.GetCaption("chest_point_available");
        goOpen.SetActive(true);

        LobbyGUIManager.Instance.SetFreeBoxFullIdle();
        goAD.SetActive(false);

        yield return null;
    }
}
