/*
 * Accumulates scaled time from successive time samples and maps it to a phase over a window that
 * begins at _fStartEpoch and lasts _fLifeScope. Init sets the window, speed and looping. Reset
 * zeroes the accumulated time.
 */
using UnityEngine;

[System.Serializable]
public class TimeCounter
{

    public float _fSpeedUpRatio = 1.0f;

    protected float _fLastEpoch = 0;
    protected float _fElapse = 0;

    public float _fStartEpoch;
    public float _fLifeScope;   // 1/5, (2-1)/5
    public bool _bLoop;
    protected int _iLoopNum;

    /// <param name="fSpeedUpRatio">
    /// speedup for epoch, default is:1
    /// 设置为4, 就是加速4倍
    /// </param>
    public void Init(float fStart, float fLifeScope, float fSpeedUpRatio, bool bLoop)
    {
        _fStartEpoch = fStart;
        _fLifeScope = fLifeScope;
        _fSpeedUpRatio = fSpeedUpRatio;
        _bLoop = bLoop;
    }

    /// changed on : 2020-07-29
    /// <summary>
    /// 方便逻辑层, timer本身只会自增, 需要timer归0时调用这个方法
    /// </summary>
    public void Reset()
    {
        _fLastEpoch = _fElapse = 0;
    }

    /// <returns>0:undefined -1:die >0:alive</returns>
    public float ComputePhase(float fCurrent)
    {
        // The time since the previous sample is multiplied by _fSpeedUpRatio. After a Reset the
        // previous sample is 0, so passing an absolute clock counts everything since time 0.
        // Example: a start of 1, a scope of 5 and elapsed 3.5 give phase 0.5.
        _fElapse += (fCurrent - _fLastEpoch) * _fSpeedUpRatio;
        _fLastEpoch = fCurrent;

        var fPhase = (_fElapse - _fStartEpoch) / _fLifeScope;
        if (fPhase < 0)
        {
            return -1;
        }

        // A phase of exactly 1 is returned as is. Above 1 it wraps when looping: elapsed 8.5 gives
        // 1.5, the floor 1 is stored, and 0.5 is returned. A non-looping counter returns -1
        // instead, which is the same value returned before the start.
        if (fPhase > 1)
        {
            if (_bLoop)
            {
                _iLoopNum = Mathf.FloorToInt(fPhase);
                fPhase -= _iLoopNum;    // 1.5 - 1 = 0.5
            }
            else
            {
                return -1;
            }
        }

        return fPhase;
    }
}
