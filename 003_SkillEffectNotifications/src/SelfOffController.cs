/*
 * Each enable restarts a single timer that deactivates the object after times seconds; any pending
 * timer is stopped first.
 */
using UnityEngine;
using System.Collections;

public class SelfOffController : MonoBehaviour {
    public float times;

 	void OnEnable()
	{
        StopAllCoroutines();
        StartCoroutine("AutoOff");
	}
	
	IEnumerator AutoOff()
	{
		yield return Util.GetWaitForSeconds(times);
        gameObject.SetActive(false);
	}
}
