/*
 * Flies this object to a target in two eased tween legs. The first leg goes to a random bend point
 * near the start, and the second goes to the destination. When it arrives, it calls deleFinish and
 * destroys itself. Awake caches the transform, adds a DOTweenAnimation and takes a scale from the
 * UIRoot height. Start runs PlayAnimation only when target is set, and duration_2 carries the
 * second leg's time between the two tween callbacks.
 */
using UnityEngine;
using DG.Tweening;

public class TestRewardAnimation : MonoBehaviour {
	public DeleGenericNoParam deleFinish;
	public string sound_id = string.Empty;
	DOTweenAnimation do_anim;
	float fisrt_path_range = 200.0f;
	float fisrt_path_angle;
	float angle_size = 140.0f;
	public Transform target;
	public float fly_duration = 1.0f;
	Vector3[] movePath = new Vector3[3];

	float divY = 1.0f;

	Transform tran;

	void Awake() {
		UIRoot root = FindObjectOfType<UIRoot>();
		if(root) {
			// Turns UI pixel positions into world units: an activeHeight of 1080 gives divY of
			// about 0.00185, so a 200-pixel offset becomes about 0.37.
			divY = 2.0f / root.activeHeight;
		}
		do_anim = gameObject.AddComponent<DOTweenAnimation>();
		tran = gameObject.transform;
	}

	// Use this for initialization
	public void Start () {
		if(target == null) {
			return;
		}
		PlayAnimation(divY, Util.GetPosLocal(gameObject.transform), Util.GetPosLocal(target), fly_duration);
	}

	public void PlayAnimation(float divY, Vector3 start_pos, Vector3 dest_pos, float _duration) {
		Vector3 diff_pos = start_pos - dest_pos;
		fisrt_path_angle = Mathf.Atan2(diff_pos.y, diff_pos.x) * 180.0f / Mathf.PI;
		Quaternion qRot;
		qRot = new Quaternion ();
		qRot.eulerAngles = new Vector3 (0, UnityEngine.Random.Range (-20, 20), UnityEngine.Random.Range (-70, 70));
		this.transform.localRotation = qRot;

		//init value. .
		float angle_1 = UnityEngine.Random.Range(fisrt_path_angle - angle_size * 0.5f, fisrt_path_angle + angle_size * 0.5f);
		float fisrt_path_range_x = fisrt_path_range * Mathf.Cos(angle_1 * Mathf.PI / 180.0f);
		float fisrt_path_range_y = fisrt_path_range * Mathf.Sin(angle_1 * Mathf.PI / 180.0f);
		movePath[0] = start_pos + new Vector3(0.0f, 0.0f, -10.0f);
		movePath[1] = start_pos + new Vector3(fisrt_path_range_x, fisrt_path_range_y, -10.0f);
		movePath[2] = dest_pos + new Vector3(0.0f, 0.0f, -10.0f);

		for(int i = 0; i < movePath.Length; ++i) {
			movePath[i] = movePath[i] * divY;
		}

		float first_distance = Vector3.Distance(movePath[0], movePath[1]);
		float second_distance = Vector3.Distance(movePath[1], movePath[2]);
		float total_distnace = first_distance + second_distance;
		// Each leg gets time in proportion to its length: legs of 300 and 100 with a duration of 1
		// get 0.75 and 0.25.
		float first_duration_ratio = first_distance / total_distnace;
		float first_duration = _duration * first_duration_ratio;
		duration_2 = _duration - first_duration;

		do_anim.autoPlay = false;
		do_anim.autoKill = false;

		// The first leg runs for only 90% of its share, so the whole flight ends a little before
		// _duration.
		tran.DOMove(movePath[1], first_duration * 0.9f).SetEase(Ease.InQuad).OnComplete(OnFinished);
	}

	float duration_2;

	void OnFinished() {
		tran.DOMove(movePath[2], duration_2).SetEase(Ease.InQuad).OnComplete(OnFinished2);

	}

	void OnFinished2() {
		if(deleFinish != null) {
			deleFinish();
		}
		Destroy(gameObject);
	}

}
