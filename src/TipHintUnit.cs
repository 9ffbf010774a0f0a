/// changed on : 2020-07-25

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-line hint that is tinted by its hint level and hides itself after two seconds.
/// </summary>
public class TipHintUnit : TipUnit
{
    private RectTransform _rtfBg;
    private static Color _warnColor = new Color(0.91f, 0.8f, 0.43f);
    private static Color _errorColor = new Color(1f, 0.36f, 0.36f);
    /// <summary>
    /// Skips base.Awake because the text sits under spBg, not at txtText.
    /// </summary>
    public override void Awake()
    {
        this.m_txtText = transform.Find("spBg/txtText").GetComponent<Text>();
        _rtfBg = transform.Find("spBg").GetComponent<RectTransform>();
    }

    /// <param name="_Data"></param>
    public override void Refresh(TipData _Data)
    {
        base.Refresh(_Data);

        // The `as` cast yields null for data that is not HintData, and reading p_HintType then
        // throws. A level outside these three cases keeps the colour the reused text already had.
        switch ((_Data as HintData).p_HintType)
        {
            case eHintType.Info:
                this.m_txtText.color = Color.white;
                break;
            case eHintType.Warn:
                this.m_txtText.color = _warnColor;
                break;
            case eHintType.Error:
                this.m_txtText.color = _errorColor;
                break;
        }
        
        // Rebuilding the layout at once lets the background resize to the new text in the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rtfBg);
        // Each Refresh starts its own two-second timer. Deactivating the object stops its running
        // coroutines.
        StartCoroutine(AutoHide());
    }

    private IEnumerator AutoHide()
    {
        yield return new WaitForSeconds(2.0f);
        this.gameObject.SetActive(false);
    }
}
