/*
 * Moves a projectile from a start transform toward a target transform at a fixed speed each frame.
 * It invokes a callback once it comes within 2 units. Init places it at the start, stores the
 * callback and starts the flight, and Update then runs until arrival.
 */
using System;
using Spine.Unity;
using UnityEngine;


public class EBulletCtrl : MonoBehaviour
{

    #region 字段
    public Transform m_tfFrom;//外部赋值
    public Transform m_tfTo;//外部赋值
        
    public int m_skillCid;//外部赋值，待选择特效-效果父子关系

    public string m_shooterTag;//外部赋值，创建者gameObject的Tag
    public int m_shooterOid;  //外部赋值，创建者ObjectId

    public string m_targetTag;

    public Action m_OnArrivedCall;//到达目标点后的回调

    //不在表里读取
    private float m_speedTurn =256;
    private float m_speedMove =256f;

    #endregion

    #region unity

    #region 初始化
    public void Init(Transform _tfFrom, Transform _tfTo, int _skillCid, string _targetTag, Action _OnArrivedCall,int _flySpeed)
    {
        m_tfFrom = _tfFrom;
        m_tfTo = _tfTo;
        m_skillCid = _skillCid;
        m_targetTag = _targetTag;

        transform.localPosition = m_tfFrom.localPosition;
        transform.localScale = m_tfFrom.localScale;

      

        this.m_OnArrivedCall = _OnArrivedCall;

        this.Fly(_flySpeed);
    }
    #endregion
    #region 飞行
    bool m_isFlying = false;//是否正在运行

    private void Fly(int _flySpeed)
    {
        //设置到轨道表速度
        this.m_speedMove = _flySpeed;
     
        m_isFlying = true;
    }

    void Update()
    {
        if (!m_isFlying)
        {
            return;
        }

        var _curPos = transform.position;
        // The target's position is read every frame, so a moving target is followed.
        var _targetPos = m_tfTo.position;
        var distance = Vector3.Distance(_curPos, _targetPos);
        // The flag is cleared before the callback, so arrival fires only once per flight.
        if (distance < 2)
        {
            m_isFlying = false;
            OnArrived();
            return;
        }

        //向前
        var _curSpeedMove = m_speedMove * Time.deltaTime;
        // Speed is in units per second: 256 at a 0.016 s frame moves about 4.1 units, and
        // MoveTowards never passes the target.
        var _ret = Vector3.MoveTowards(_curPos, _targetPos, _curSpeedMove);
        transform.position = _ret;
    }

    private void OnArrived()
    {
        if (m_OnArrivedCall != null)
        {
            m_OnArrivedCall.Invoke();
        }
    }
    #endregion

    #endregion
}
