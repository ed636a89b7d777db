/*
 * Clears the animator's hit flag as soon as a state using this behaviour is entered, so one hit
 * plays the animation once.
 */
using UnityEngine;

public class DroneHitAnim : StateMachineBehaviour {

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool("hit", false);
	}
}
