/*
 * Destroys the animated object when it leaves this behaviour's state.
 */
using UnityEngine;

public class OutAnim : StateMachineBehaviour {
    
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
