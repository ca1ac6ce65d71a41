/*
 * Defines empty Start and Update methods, so the component has no effect.
 */
using UnityEngine;

public class TestDll : MonoBehaviour
{

	void Start ()
    {
	
	}
	
	void Update ()
    {
	}
}
