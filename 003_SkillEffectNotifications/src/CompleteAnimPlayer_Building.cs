using UnityEngine;
using DLL_Common;

/// <summary>
/// Finishes building removal once the state has played through one time.
/// </summary>
public class CompleteAnimPlayer_Building : StateMachineBehaviour {
    BuildingController bc;

    bool once;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Looked up on every entry; a missing BuildingController means nothing is called.
        bc = animator.GetComponentInParent<BuildingController>();

        once = true;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(!once) {
            return;
        }

        // Fires once per entry, when normalizedTime first passes 1.
        if(stateInfo.normalizedTime > 1) {
            if(bc != null) {
                bc.CompleteDestroyBuild(); 
            }
            
            once = false;
        }
    }
}
