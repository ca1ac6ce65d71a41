/*
 * Empty MonoBehaviour with no fields and empty Start and Update methods.
 */
using UnityEngine;

public class Controller_Popup_Adventure_Slot1 : MonoBehaviour
{
	public Controller_Popup_Adventure_Slot1()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
