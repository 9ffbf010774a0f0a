/*
 * Drives one tab toggle of a tab page. Awake joins it to the nearest ToggleGroup above it and
 * finds its two labels, and InitUI gives it an index, its page and a caption. Whenever the toggle
 * turns on, it reports that index to the page's OnTabSelect. Off events are ignored, since turning
 * one toggle in a group on also turns the previous one off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UITab，同级的，放在UITabPage下，与脚本UITabPage，搭配使用。为单独的prefab
/// 注意：注册 ToggleGroup.RegisterToggle .
/// </summary>
public class UITab : MonoBehaviour
{
    public ToggleGroup tglGroup = null;
    public Toggle tglSelf = null;
    public Text txtSelect = null;
    public Text txtUnSelect = null;
    private int mIdx = 0;
    private UITabPage mTabPage = null;
    void Awake()
    {
        // The group is looked up from the parents, so the tab must be placed under an object that
        // carries a ToggleGroup.
        tglGroup = transform.GetComponentInParent<ToggleGroup>();
        tglSelf = transform.GetComponent<Toggle>();
        tglSelf.group = tglGroup;
        txtSelect = transform.Find("ImgSelect/txtSelect").GetComponent<Text>();
        txtUnSelect = transform.Find("ImgUnSelect/txtUnSelect").GetComponent<Text>();
    }
    private void OnEnable()
    {
        tglSelf.onValueChanged.AddListener(OnTglSelfValueChanged);
    }
    void OnDisable()
    {
        // Only its own listener goes; those added by others (the tab's script) stay.
        tglSelf.onValueChanged.RemoveListener(OnTglSelfValueChanged);
    }
    public void InitUI(int _idx, UITabPage _tabPage, string _text, bool _isOn)
    {
        mIdx = _idx;
        // Index and page are set before isOn, so a change event raised by setting it already has
        // both.
        mTabPage = _tabPage;
        txtSelect.text = _text;
        txtUnSelect.text = _text;
        tglSelf.isOn = _isOn;
    }
    public void OnTglSelfValueChanged(bool _isOn)
    {
        Debug.Log("OnTglSelfValueChanged, _isOn:" + _isOn.ToString() + ", self.isOn:" + tglSelf.isOn.ToString() + " idx:" + mIdx);
        if (!_isOn) { return; }
        if (mTabPage == null) { Debug.LogWarning("tabPage == null. _isOn:" + _isOn.ToString()); return; }
        mTabPage.OnTabSelect(mIdx);
    }
    public void SetIsOn(bool _isOn)
    {
        // With the toggle enabled, turning it on here switches the other tabs off and reaches
        // OnTabSelect through the listener.
        this.tglSelf.isOn = _isOn;
    }
}
