/*
 * Tip data types. Each constructor sets m_type so that TipsUI can pick the matching pool, and each
 * type adds its own payload: a hint level, yes/no callbacks, or a wait limit in seconds.
 */
using System;
using UnityEngine;

public class DialogData : TipData
{
    public DialogData(string _str) : base(_str)
    {
        m_type = eTipType.Dialog;
    }
}
public class HintData : TipData
{
    private eHintType m_HintType;
    public eHintType p_HintType { get { return m_HintType; } }
    public HintData(string _str, eHintType _type=eHintType.Info) : base(_str)
    {
        m_type = eTipType.Hint;
        m_HintType = _type;
    }
}

public class ChoiceData : TipData
{
    public Action m_YesCall;
    public Action m_NoCall;

    public ChoiceData(string _str, Action _Call, Action _NoCall = null) : base(_str)
    {
        m_type = eTipType.Choice;
        // Adding to a null delegate just assigns it. A null _Call therefore leaves m_YesCall null,
        // and TipChoiceUnit logs a warning when yes is pressed.
        m_YesCall += _Call;
        if(_NoCall != null)
        {
            m_NoCall += _NoCall;
        }
    }
}
public class WaitData : TipData
{
    public float m_waitTimeMax;

    public WaitData(string _str, float _waitTimeMax = 15f) : base(_str)
    {
        m_type = eTipType.Wait;
        m_waitTimeMax = _waitTimeMax;
    }
}
