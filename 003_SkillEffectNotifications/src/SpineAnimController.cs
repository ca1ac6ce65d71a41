using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// Spine 애니메이션 제어 컨트롤러
/// </summary>
public class SpineAnimController : MonoBehaviour
{
	private void Start()
	{
	}

	/// <summary>
	/// Event에서 호출할 이벤트 핸들러
	/// </summary>
	private void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// e.Data holds the event's shared setup data, so the logged name is the one defined in
		// Spine.
		Debug.Log(e.Data.Name);
	}
}
