using UnityEngine;

public class LayerWeightSetter : StateMachineBehaviour
{
    public float LayerWeight = 1.0f;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Runs on entering the state, so the layer that holds this state gets the chosen weight.
        animator.SetLayerWeight(layerIndex, LayerWeight);
    }
}
