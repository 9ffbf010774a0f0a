/*
 * Wires the three buttons of a top-left bar. Back hides the screen two levels up, return hides
 * every UI and opens the Lua main screen, and help shows a fixed info hint. Listeners are attached
 * in OnEnable and cleared in OnDisable, so Awake must have found the buttons first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

public class FullTopLeftUI : MonoBehaviour
{
    public Button m_btnBack;
    public Button m_btnReturn;
    public Button m_btnHelp;
    private void Awake()
    {
        // The three children must exist with these names and carry a Button, otherwise Find
        // returns null and Awake throws.
        m_btnBack = transform.Find("BtnBack").GetComponent<Button>();
        m_btnReturn = transform.Find("BtnReturn").GetComponent<Button>();
        m_btnHelp = transform.Find("BtnHelp").GetComponent<Button>();
    }

    private void OnEnable()
    {
        m_btnBack.onClick.AddListener(OnBtnBackClick);
        m_btnReturn.onClick.AddListener(OnBtnReturnClick);
        m_btnHelp.onClick.AddListener(OnBtnHelpClick);
    }

    private void OnDisable()
    {
        // RemoveAllListeners also drops any listener other code added to these buttons.
        m_btnBack.onClick.RemoveAllListeners();
        m_btnReturn.onClick.RemoveAllListeners();
        m_btnHelp.onClick.RemoveAllListeners();
    }

    public void OnBtnBackClick()
    {
        // The grandparent is taken as the screen root. A Lua screen is hidden through UIManager, a
        // plain UIBase hides itself, and if neither is found nothing happens.
        var luaUIBase = transform.parent.parent.GetComponent<LuaUIBase>();
        if (luaUIBase != null)
        {
            UIManager.Instance.LuaHide(luaUIBase);
        }
        else
        {
            var uiBase = transform.parent.parent.GetComponent<UIBase>();
            if (uiBase != null)
            {
                uiBase.Hide();
            }
        }
    }

    public void OnBtnReturnClick()
    {
        UIManager.Instance.HideAll();

        UIManager.Instance.LuaShow("Main/MainUI", "UI/Main/MainUI.lua");
    }

    public void OnBtnHelpClick()
    {
        Tips.Instance.SafeShowHint("没有功能说明", eHintType.Info);
    }
}
