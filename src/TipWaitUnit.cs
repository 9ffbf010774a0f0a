/*
 * Shows a wait tip with a rotating image while time accumulates. It closes on a TipWaitClose
 * broadcast, or when the time passes the data's m_waitTimeMax, in which case it also raises a
 * timeout dialog.
 */
using UnityEngine;
using UnityEngine.UI;
public class TipWaitUnit : TipUnit
{
    public Image m_spWait;
    public WaitData m_Data;

    public int m_speed = 20;
    public float m_waitTime = 0;

    public override void Awake()
    {
        base.Awake();
        m_spWait = transform.Find("spWait/imgRobot").GetComponent<Image>();
    }

    void OnEnable()
    {
        Inform.Listen(eInfomId.TipWaitClose, Close);
    }

    void OnDisable()
    {
        Inform.Cancel(eInfomId.TipWaitClose,Close);
    }

    public override void Refresh(TipData _Data)
    {
        base.Refresh(_Data);

        m_Data = _Data as WaitData;
    }

    private void Update()
    {
        m_waitTime += Time.deltaTime;

        // The negative angle turns the image at m_speed degrees per second. At 20 that is one full
        // turn every 18 seconds.
        m_spWait.transform.Rotate(Vector3.forward, - m_speed * Time.deltaTime);

        // 超时提示
        if (m_waitTime > m_Data.m_waitTimeMax)
        {
            Tips.Instance.ShowDialog("等待超时");
            Close();
        }
    }

    private void Close()
    {
        // The timer is cleared only here, so the next time the unit is used it starts from zero.
        m_waitTime = 0;
        this.gameObject.SetActive(false);
    }
}
