/*
 * Sets a captain portrait sprite when an animator state is entered, and can hide a skill icon
 * while that state runs. The horse, the sprite references and the base sprite name are looked up
 * on the first entry only and reused on later entries.
 */
using UnityEngine;
using DLL_Common;

public class EmotionController : StateMachineBehaviour {
	public string face_name = string.Empty;
    public bool buff_hide;

	HorseController horse;
	UISprite spCaptain;
	Transform trSkill;
	public string horse_name = string.Empty;
	
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// The base name is built from the horse's cap and side, e.g. cap 3 on the red side gives
		// captain_3_red.
		if(horse == null)
		{
			horse = animator.GetComponentInParent<HorseController>();
			spCaptain = Util.FindChildRecursive(animator.transform, "captain_main").GetComponent<UISprite>();
			trSkill = Util.FindChildRecursive(animator.transform, "Skill");
			string color = "blue";
			if(horse.red)
				color = "red";
				
			horse_name = "captain_" + horse.cap.ToString() + "_" + color;
		}
		
		// An idle face shows the base sprite; any other face restarts the idle state on layer 0
		// from its start and appends the face name, as in captain_3_red_<face_name>.
		if(face_name == "idle")
			spCaptain.spriteName = horse_name;
		else
		{
			animator.Play("idle", 0, 0.0f);
			spCaptain.spriteName = horse_name + "_" + face_name;
		}
        if(buff_hide) {
        UISprite spr = trSkill.GetComponentInChildren<UISprite>();
        if(spr != null) {
            spr.enabled = false;
        }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(buff_hide) {
        UISprite spr = trSkill.GetComponentInChildren<UISprite>();
        if(spr != null) {
            spr.enabled = true;
        }
        }
	}
}
