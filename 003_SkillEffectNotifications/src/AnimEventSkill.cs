/*
 * Renames the Skill_Start and Skill_End animation events to OnAnimEventSkill_Start and
 * OnAnimEventSkill_End and sends them to every component on this GameObject, with no error if none
 * handles them.
 */
using UnityEngine;

public class AnimEventSkill : MonoBehaviour {

    public void Skill_Start()
    {
        gameObject.SendMessage("OnAnimEventSkill_Start", SendMessageOptions.DontRequireReceiver);
    }

    public void Skill_End()
    {
        gameObject.SendMessage("OnAnimEventSkill_End", SendMessageOptions.DontRequireReceiver);
    }
}
