using UnityEngine;

public class MenuDisableAnimator : StateMachineBehaviour
{
    public ComputerController controller;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Turns off the whole Animator, so later states and parameters have no effect until it is
        // enabled again.
        animator.enabled = false;
    }
}
