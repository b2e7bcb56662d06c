/*
 * When the animator state it is attached to exits, it calls world.cookie_result_event.
 */
using UnityEngine;

public class dice_result : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        h.script._world.cookie_result_event();
    }
}
