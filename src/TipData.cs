/*
 * Holds one tip's text and type; the constructor sets only the text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipData
{
    public eTipType m_type;
    public string m_text = string.Empty;
    public TipData(string _str)
    {
        m_text = _str;
    }
}
