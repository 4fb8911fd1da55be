using UnityEngine;

/// <summary>
/// Animator state behaviour that hands over to UIGameOver once its state is left.
/// </summary>
public class NotifyGameOver : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("HI");
       // Needs a UIGameOver in the scene; with none, the call throws on a null reference.
       FindObjectOfType<UIGameOver>().GameOver();
    }
}
