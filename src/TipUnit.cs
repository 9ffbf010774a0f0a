/// changed on : 2020-07-25

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for the tip units: Awake finds the Text child txtText, and Refresh copies the data's text
/// into it. Subclasses override both to add their own parts.
/// </summary>
public class TipUnit:MonoBehaviour
{
    public Text m_txtText;

    public virtual void Awake()
    {
        m_txtText = transform.Find("txtText").GetComponent<Text>();
    }

    /// <param name="_Data"></param>
    public virtual void Refresh(TipData _Data)
    {
        m_txtText.text = _Data.m_text;
    }
}
