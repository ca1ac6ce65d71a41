/*
 * Disables every BoxCollider on the object and its children, inactive ones included, at Start.
 */
using UnityEngine;

public class TestBoxColliderOff : MonoBehaviour
{
	void Start ()
	{
	    BoxCollider[] boxs = gameObject.GetComponentsInChildren<BoxCollider>(true);
	    foreach(var e in boxs)
	    {
            e.enabled = false;
	    }
	}
}
