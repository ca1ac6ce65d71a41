/*
 * Counts the label down from myGold to 900 over one second. PlayValue2 waits 1.5 seconds, then
 * moves the object along a curved local path to target and deactivates it. PlayValue rewrites the
 * label with myGold every frame.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class TestRewardAnimation2 : MonoBehaviour {
	Transform tran;
	UILabel label;
	public Transform target;
	public int myGold = 1050;
	public float myFloat = 1050.0f;


	void Awake() {
		tran = gameObject.transform;
		label = GetComponentInChildren<UILabel>();
	}

	void Start () {
		DOVirtual.Float(myGold, 900, 1.0f, OnFinished2).SetEase(Ease.InQuad);
	}

	void OnFinished() {
		gameObject.SetActive(false);
	}

	void OnFinished2(float _value) {
		// "00" pads to at least two digits and rounds, so 7.6 shows as 08.
		label.text = _value.ToString("00");
	}

	IEnumerator PlayValue2() {
		yield return Util.GetWaitForSeconds(1.5f);
		Vector3 start_pos = Util.GetPosLocal(tran);
		Vector3 dest_pos = Util.GetPosLocal(target);
		// The path passes two points at x 100, a quarter of the vertical gap either side of the
		// midpoint: y values of 0 and 400 give 100 and 300.
		Vector3 before_pos_m =  new Vector3(-400.0f, (start_pos.y + dest_pos.y) * 0.5f);

		Vector3 before_pos_1 = new Vector3(100.0f, before_pos_m.y - Mathf.Abs(dest_pos.y - start_pos.y) * 0.25f);
		Vector3 before_pos_2 = new Vector3(100.0f, before_pos_m.y + Mathf.Abs(dest_pos.y - start_pos.y) * 0.25f);


		tran
			.DOLocalPath(new Vector3[] { before_pos_1, before_pos_2, dest_pos }, 1.0f, PathType.CatmullRom, PathMode.Full3D, 10, null)
			.OnComplete(OnFinished);
	}

	IEnumerator PlayValue() {
		while(true) {
			label.text = myGold.ToString("00");
			yield return null;
		}
	}
}
