using UnityEngine;

/// <summary>
/// Upgrade page stub with no behaviour.
/// </summary>
public class PageController_Ingame_Land_Upgrade : MonoBehaviour
{
	public PageController_Ingame_Land_Upgrade()
	{	
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
