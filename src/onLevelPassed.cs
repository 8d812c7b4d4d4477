/*
 * When the animator leaves a state, builds the next level through LevelPassedFixed.x, then hides
 * the animated object.
 */
using UnityEngine;

public class onLevelPassed : StateMachineBehaviour {
		override public void OnStateExit(Animator animator,AnimatorStateInfo stateInfo,int layerIndex) {
        animator.gameObject.GetComponent<LevelPassedFixed>().x.RealLevelPassed();
        animator.gameObject.active=false;
    }
}
