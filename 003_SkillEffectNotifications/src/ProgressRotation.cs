/*
 * Turns this object around Z in step with the parent slider, e.g. a value of 0.25 gives 90
 * degrees.
 */
using UnityEngine;
using DLL_Common;

public class ProgressRotation : MonoBehaviour {
	public UISlider slider;

	Transform tran;

	void Awake()
	{
		slider = GetComponentInParent<UISlider>();
		tran = this.gameObject.transform;
	}

	public void ProgressValueChange()
	{
		tran.localEulerAngles = new Vector3(0, 0, 360 * slider.value);
	}
}
