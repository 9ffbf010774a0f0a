/*
 * Single entry point for tips. The Show methods build the matching data and broadcast it right
 * away through Inform<TipData>, which an enabled TipsUI handles. The SafeShow methods only enqueue
 * the data in a concurrent queue that TipsUI.Update drains later. HideChoice broadcasts
 * TipChoiceClose to the open choice units.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

public class Tips
{
    public static readonly Tips Instance = new Tips();

    private ConcurrentQueue<TipData> m_SafeTipQue = new ConcurrentQueue<TipData>();
    /// <summary>
    /// Made with the instance and synchronized, since any thread may enqueue while the UI drains it.
    /// </summary>
    public ConcurrentQueue<TipData> SafeTipQue
    {
        get
        {
            if( m_SafeTipQue == null)
            {
                m_SafeTipQue = new ConcurrentQueue<TipData>();
            }

            return m_SafeTipQue;
        }
    }


    /// <param name="_text"></param>
    public void ShowDialog(string _text)
    {
        var data = new DialogData(_text);
        Inform<TipData>.Dispatch(eInfomId.TipDialog, data);
    }


    /// <param name="_text"></param>
    public void ShowHint(string _text, eHintType _type = eHintType.Info)
    {
        var data = new HintData(_text, _type);
        Inform<TipData>.Dispatch(eInfomId.TipHint, data);
    }

    /// <param name="_text"></param>
    /// <param name="_type"></param>
    public void ShowHint(string _text, int _type)
    {
        // The int is cast without a range check. An undefined level reaches TipHintUnit and leaves
        // the text colour unchanged.
        ShowHint(_text, (eHintType)_type);
    }

    public void ShowChoice(string _text, Action _Call, Action _NoCall = null)
    {
        var data = new ChoiceData(_text, _Call, _NoCall);
        Inform<TipData>.Dispatch(eInfomId.TipChoice, data);
    }

    /// <summary>
    /// The default limit lets the wait tip stay up for 15 seconds before it times out.
    /// </summary>
    public void ShowWait(string _text, float _waitTimeMax = 15f)
    {
        var data = new WaitData(_text,_waitTimeMax);
        Inform<TipData>.Dispatch(eInfomId.TipWait, data);

    }

    /// <summary>
    /// Nothing appears until TipsUI.Update dequeues the item, and it takes at most one item every
    /// nine frames.
    /// </summary>
    public void SafeShowDialog(string _text)
    {
        DialogData _data = new DialogData(_text);
        SafeTipQue.Enqueue(_data);
    }

    public void SafeShowHint(string _text, eHintType _type = eHintType.Info)
    {
        HintData _data = new HintData(_text, _type);
        SafeTipQue.Enqueue(_data);
    }
    public void SafeShowHint(string _text, int _type)
    {
        SafeShowHint(_text, (eHintType)_type);
    }
    public void SafeShowChoice(string _text, Action _Call, Action _NoCall = null)
    {
        ChoiceData _data = new ChoiceData(_text, _Call, _NoCall);
        SafeTipQue.Enqueue(_data);
    }
    public void SafeShowWait(string _text, float _waitTimeMax = 15f)
    {
        WaitData _data = new WaitData(_text, _waitTimeMax);
        SafeTipQue.Enqueue(_data);
    }

    public void HideChoice()
    {
        // Choice units close on this broadcast without running their yes or no callbacks.
        Inform.Dispatch(eInfomId.TipChoiceClose);
    }
}
