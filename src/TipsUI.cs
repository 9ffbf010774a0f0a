/*
 * Hosts one unit pool per tip kind and shows tips that arrive in two ways. Broadcasts received
 * while enabled go straight to the matching pool. Items queued in Tips.SafeTipQue are drained in
 * Update. Each pool is built on first access under a node that Awake finds, and the unit returned
 * by GetAnyHide is refreshed with the data. On regaining focus after losing it, it also checks the
 * network connection.
 */
using UnityEngine;

public class TipsUI : UIBase
{
    public Transform m_NodeHintTf;
    UnitPool<TipHintUnit> m_HintPool;
    public UnitPool<TipHintUnit> vHintPool
    {
        get
        {
            if (m_HintPool == null)
            {
                // Awake assigns the node, so a pool built after Awake has NodeHint as its parent.
                m_HintPool = new UnitPool<TipHintUnit>(m_NodeHintTf);
            }
            return m_HintPool;
        }
    }

    public Transform m_NodeDialogTf;
    UnitPool<TipDialogUnit> m_DialogPool;
    public UnitPool<TipDialogUnit> vDailogPool
    {
        get
        {
            if (m_DialogPool == null)
            {
                m_DialogPool = new UnitPool<TipDialogUnit>(m_NodeDialogTf);
            }
            return m_DialogPool;
        }
    }

    public Transform m_NodeChoiceTf;
    UnitPool<TipChoiceUnit> m_ChoicePool;
    public UnitPool<TipChoiceUnit> vChoicePool
    {
        get
        {
            if (m_ChoicePool == null)
            {
                m_ChoicePool = new UnitPool<TipChoiceUnit>(m_NodeChoiceTf);
            }
            return m_ChoicePool;
        }
    }

    UnitPool<TipWaitUnit> m_WaitPool;
    public UnitPool<TipWaitUnit> vWaitPool
    {
        get
        {
            if( m_WaitPool == null)
            {
                // Wait units use the hint node, because there is no separate wait node.
                m_WaitPool = new UnitPool<TipWaitUnit>(m_NodeHintTf);
            }
            return m_WaitPool;
        }
    }

    /// <summary>
    /// isCheckWhenBack is set on losing focus and consumed on return. isShowOutGame is set by the
    /// first return. So the focus event at startup does nothing, and the leave log appears only
    /// from the second time away.
    /// </summary>
    private bool isShowOutGame;
    private bool isCheckWhenBack; // 消除 back to check network connect
    int m_lastFrame;    // 限制帧数

    private void Awake()
    {
        m_NodeHintTf = transform.Find("NodeHint");
        m_NodeDialogTf = transform.Find("NodeDialog");
        m_NodeChoiceTf = transform.Find("NodeChoice");
    }

    private void OnEnable()
    {
        Inform<TipData>.Listen(eInfomId.TipDialog, ShowDialog);
        Inform<TipData>.Listen(eInfomId.TipHint, ShowHint);
        Inform<TipData>.Listen(eInfomId.TipChoice, ShowChoice);
        Inform<TipData>.Listen(eInfomId.TipWait, ShowWait);
    }

    private void OnDisable()
    {
        Inform<TipData>.Cancel(eInfomId.TipDialog, ShowDialog);
        Inform<TipData>.Cancel(eInfomId.TipHint, ShowHint);
        Inform<TipData>.Cancel(eInfomId.TipChoice, ShowChoice);
        Inform<TipData>.Cancel(eInfomId.TipWait, ShowWait);
    }

    private void OnApplicationFocus(bool _focus)
    {
        if (_focus)
        {
            if (!isCheckWhenBack)
            {
                return;
            }
            isCheckWhenBack = false;

            isShowOutGame = true;
            // 返回游戏

            // 没有链接, 就重连
            if (!Game.Instance.GetNet().IsLoop())
            {
                return;
            }
            if (!Game.Instance.GetNet().IsConnected())
            {
                Game.Instance.GetNet().ShowReconnectTips();
            }
        }
        else
        {
            isCheckWhenBack = true;
            // 离开游戏
            if (!isShowOutGame)
            {
                return;
            }
            Debug.Log("请不要离开太久, 否则会中断服务器链接.");
        }
    }

    public void GameExit()
    {
        Application.Quit();
    }

    /// [2020-8-18] 限制显示频率
    private void Update()
    {
        // 限制每隔8帧显示一个
        if (m_lastFrame < 8)
        {
            m_lastFrame++;
            return;
        }

        m_lastFrame = 0;
        if (Tips.Instance.SafeTipQue.TryDequeue(out TipData data))
        {
            SwitchTipDataShow(data);
        }
    }

    /// <summary>
    /// 只显示1个Hint
    /// </summary>
    /// <param name="_Data"></param>
    public void SwitchTipDataShow(TipData _Data)
    {
        switch (_Data.m_type)
        {
            case eTipType.Hint:
                ShowHint(_Data);
                break;
            case eTipType.Dialog:
                ShowDialog(_Data);
                break;
            case eTipType.Choice:
                ShowChoice(_Data);
                break;
            case eTipType.Wait:
                ShowWait(_Data);
                break;
            default:
                // An unknown type is logged and the item is dropped.
                Debug.LogError("not switch (_Data.m_type). type:" + _Data.m_type.ToString());
                break;
        }
    }
    public void ShowDialog(TipData _Data)
    {
        vDailogPool.GetAnyHide().Refresh(_Data);
    }
    public void ShowHint(TipData _Data)
    {
        vHintPool.GetAnyHide().Refresh(_Data);
    }
    public void ShowChoice(TipData _Data)
    {
        vChoicePool.GetAnyHide().Refresh(_Data);
    }

    public void ShowWait(TipData _Data)
    {
        vWaitPool.GetAnyHide().Refresh(_Data);
    }
}
