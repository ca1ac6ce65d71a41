/*
 * Base for one-shot notice actors: a subclass parses and plays its notice, then
 * CompleteSUBNotification calls the optional completion delegate and destroys this actor's
 * GameObject.
 */
using DLL_Common;
using DLL_DataTables;
using UnityEngine;

public class SActor : MonoBehaviour {
	protected DeleGenericNoParam DeleComplete;

	public void SetCompleteDelegate ( DeleGenericNoParam _dele )
	{
		DeleComplete = _dele;
	}

	public virtual void SetSUBNotice ( ref string _notice ) {}

	protected virtual void PlaySUBActor() {}

    protected virtual void Start_Skill() { }

	protected void CompleteSUBNotification()
	{
        if (DeleComplete == null)
            Debug.LogWarning("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

        if (DeleComplete != null)
			DeleComplete();

		Destroy( gameObject );
	}
}
