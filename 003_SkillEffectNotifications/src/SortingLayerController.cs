/*
 * Defines empty Start and Update methods, so the component has no effect.
 */
using UnityEngine;

public class SortingLayerController : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}
}
