/*
 * Plays three Animator states on layer 0, each from time zero: blue_build until it ends, then
 * after one second red_upgrade, then three seconds later red_downgrade.
 */
using UnityEngine;
using System.Collections;

public class Test_Animator : MonoBehaviour
{
	private Animator anim;

    void Awake() {
		anim = gameObject.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {
		StartCoroutine("AnimTest");
    }

	IEnumerator AnimTest()
	{
		anim.Play("blue_build",0,0);
		//1.0초보다 크다면 무한루프를 빠져 나가라.
		while(anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f)
			yield return null;

		yield return Util.GetWaitForSeconds(1.0f);

		anim.Play("red_upgrade",0,0);
		yield return Util.GetWaitForSeconds(3.0f);
		anim.Play("red_downgrade", 0, 0);
    }
}
