/*
 * Each enable restarts a single timer that hands the object to ObjectLoader.Unload after times
 * seconds; any pending timer is stopped first.
 */
using UnityEngine;
using System.Collections;

public class SelfPushController : MonoBehaviour {
    public float times;
	
 	void OnEnable()
	{
        StopAllCoroutines();
        StartCoroutine("AutoOff");
	}
	
	IEnumerator AutoOff()
	{
		yield return Util.GetWaitForSeconds(times);
        ObjectLoader.Instance.Unload(gameObject);
	}
}
