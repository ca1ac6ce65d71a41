/*
 * Plays the sound effect named by id once, at Start, but only if the object is active in the
 * hierarchy.
 */
using UnityEngine;

public class FXEffectSFXBattle : MonoBehaviour {
    public string id = string.Empty;


    private void Start( ) {
        if( gameObject.activeInHierarchy ) {
            SoundManager.Instance.PlayEffect_ID( id );
        }
    }
}
