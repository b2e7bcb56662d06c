/*
 * When the animator state it is attached to exits while world time is on, it clears
 * chr_attackstop.
 */
using UnityEngine;

public class attack_endevent : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (h.script._world.time_onoff)
        {
            h.script._world.chr_attackstop = 0;
        }
    }
}
