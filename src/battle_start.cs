using UnityEngine;

public class battle_start : StateMachineBehaviour
{

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        // Starts the battle once the animator state this is attached to is exited.
        h.script._battle.battle_start();
    }

}
