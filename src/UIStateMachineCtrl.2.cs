using UnityEngine;

/// <summary>
/// Animator state behaviour. Entering the state opens the UI named m_uiName, and leaving it closes
/// that UI.
/// </summary>
public class UIStateMachineCtrl : StateMachineBehaviour
{
    public string m_uiName;

    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        UIManager.ShowUI(m_uiName);
    }

    override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        UIManager.CloseUI(m_uiName);
    }
}
