using UnityEngine;

/// <summary>
/// Animator state behaviour. Entering the state opens the UI named m_uiName, and leaving it hides
/// that UI.
/// </summary>
public class UIStateMachineCtrl : StateMachineBehaviour
{
    public string m_uiName;

    /// <summary>
    /// Shows the named panel while this animator state is active and hides it on exit.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UIManager.Instance.Show(m_uiName);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UIManager.Instance.Hide(m_uiName);
    }
}
