/*
 * Changes Unity's global Time.timeScale in two independent ways. SetGameSpeed maps a GameSpeed
 * value to a fixed scale, and ControlGameSpeed holds that scale for a number of real seconds in a
 * coroutine before restoring 1. PlaySlowMotion runs a two-phase effect that Update advances each
 * frame: first a freeze at scale 0, then a slowed scale, then a reset to 1 followed by an optional
 * callback. All timing uses Time.realtimeSinceStartup, so waits still finish while the scale is 0
 * or tiny.
 */
using System;
using System.Collections;
using LANVAREX;
using UnityEngine;

[Serializable]
public class TransformationGameSpeed
{
    public LANVAREX.GameSpeed Speed;
    /// <summary>
    /// Counted in real seconds by EnumeratorControlGameSpeed, not in scaled game time.
    /// </summary>
    public float holdingTime;

    public TransformationGameSpeed(LANVAREX.GameSpeed _speed, float _holdingTime)
    {
        Speed = _speed;
        holdingTime = _holdingTime;
    }
}

//! 타임스케일 조절을 위한 매니져
public class CustomTimeManager : Immortal<CustomTimeManager>
{
    /// <summary>
    /// Invoked once the slow phase ends, after ResetSlowMotion has cleared the flags.
    /// </summary>
    private Action endFunc = null;
    private bool isSlowMotion;
    private float mStartTime = 0f;
    private float mSlowMotionTime = 0f;
    /// <summary>
    /// Freeze length in real seconds, measured from mStartStopTime.
    /// </summary>
    private float mStopMotionTime;
    private float mStartStopTime;
    private bool isStopMotion;
    private float mSlowMotionTimeScale;

    #region LifeCycle

    protected override void AwakeInit()
    {
        base.AwakeInit();
        isSlowMotion = false;
        endFunc = null;
        mStartTime = 0f;
        mSlowMotionTime = 0f;
    }

    protected override void Init()
    {
        base.Init();
    }

    #endregion

    #region Control

    //! 게임 스피드 조절
    public void SetGameSpeed(LANVAREX.GameSpeed speed)
    {
        
        // GameSpeed values not listed here leave the current timeScale unchanged.
        switch(speed)
        {
            // Each half step below X1 halves the scale: XM0_5 gives 0.5, XM1 gives 0.25, and so on
            // down to XM4, which gives 1/256.
            case LANVAREX.GameSpeed.XM4  :    Time.timeScale = 0.00390625f;   break;
            case LANVAREX.GameSpeed.XM3_5:    Time.timeScale = 0.0078125f;    break;
            case LANVAREX.GameSpeed.XM3  :    Time.timeScale = 0.015625f;     break;
            case LANVAREX.GameSpeed.XM2_5:    Time.timeScale = 0.03125f;      break;
            case LANVAREX.GameSpeed.XM2  :    Time.timeScale = 0.0625f;       break;
            case LANVAREX.GameSpeed.XM1_5:    Time.timeScale = 0.125f;        break;
            case LANVAREX.GameSpeed.XM1  :    Time.timeScale = 0.25f;         break;
            case LANVAREX.GameSpeed.XM0_5:    Time.timeScale = 0.5f;          break;
            case LANVAREX.GameSpeed.X0   :    Time.timeScale = 0f;            break;
            case LANVAREX.GameSpeed.X1   :    Time.timeScale = 1f;            break;
            case LANVAREX.GameSpeed.X1_5 :    Time.timeScale = 1.5f;          break;
            case LANVAREX.GameSpeed.X2   :    Time.timeScale = 2f;            break;
            case LANVAREX.GameSpeed.X2_5 :    Time.timeScale = 2.5f;          break;
            case LANVAREX.GameSpeed.X3   :    Time.timeScale = 3f;            break;
            case LANVAREX.GameSpeed.X3_5 :    Time.timeScale = 3.5f;          break;
            case LANVAREX.GameSpeed.X4   :    Time.timeScale = 4f;            break;
        }
    }

    public void ControlGameSpeed(TransformationGameSpeed info)
    {
        StartCoroutine(EnumeratorControlGameSpeed(info.
        Speed, info.holdingTime));
    }
    public void ControlGameSpeed(LANVAREX.GameSpeed targetSpeed, float holdingTime)
    {
        StartCoroutine(EnumeratorControlGameSpeed(targetSpeed, holdingTime));
    }

    /// <summary>
    /// Each call runs its own coroutine, so with overlapping calls the first to expire sets the
    /// scale back to X1 for all of them.
    /// </summary>
    private IEnumerator EnumeratorControlGameSpeed(LANVAREX.GameSpeed targetSpeed, float holdingTime)
    {
        SetGameSpeed(targetSpeed);
        
        // ! 홀딩 시간을 실제 시간 기준으로 대기하는 이유는
        // ! DOTween.Kill(); 이런식으로 중간에 애니메이션을 강제중지 시 
        // ! 타임스케일이 초기화가 안되는 현상이 발생함.
        // ! 이를 방지하기 위해서 실제 시간으로 대기함. 타임스케일과 무관하게 정확히 시간텀을 확보할 수 있기 때문에
        float endTime = Time.realtimeSinceStartup + holdingTime;
        while (Time.realtimeSinceStartup < endTime)
            yield return null;
        SetGameSpeed(LANVAREX.GameSpeed.X1);
    }

    //! 슬로우 모션 이펙트 실행
    public void PlaySlowMotion(float setStopMotionTime,float setSlowMotionTime = 3f, float setSlowMotionTimeScale = 0.5f, Action callBack = null)
    {
        // 만약 이미 진행중이면 빠져나간다.
        if(isStopMotion || isSlowMotion) return;

        // Calls made during either phase return early above, and their callback is dropped.
        endFunc = callBack;
        mStopMotionTime = setStopMotionTime;
        mStartStopTime = Time.realtimeSinceStartup;
        // The freeze begins immediately, and its end is tracked in real time because scaled time
        // does not advance at 0.
        Time.timeScale = 0;

        mSlowMotionTime = setSlowMotionTime;
        mSlowMotionTimeScale = setSlowMotionTimeScale;

        isStopMotion = true;
    }

    private void PlayStopMotionEvent()
    {
        // For example, with mStopMotionTime 0.2, the slow phase starts on the first frame at least
        // 0.2 real seconds after PlaySlowMotion.
        if(Time.realtimeSinceStartup - mStartStopTime >= mStopMotionTime)
        {
            isStopMotion = false;
            isSlowMotion = true;
            mStartTime = Time.realtimeSinceStartup;
            Time.timeScale = mSlowMotionTimeScale;
            // Checked at once, so a slow time of 0 or less ends the effect in the same frame.
            PlaySlowMotionEvent();
        }
    }

    //! 슬로우 모션 이펙트 실행
    private void PlaySlowMotionEvent()
    {
        if(Time.realtimeSinceStartup - mStartTime >= mSlowMotionTime)
        {
            // Reset runs before the callback, so the callback can start a new slow motion.
            ResetSlowMotion();
            if(endFunc != null)
            {
                endFunc();
            }
        }
    }

    //! 슬로우 모션 이펙트 리셋
    private void ResetSlowMotion()
    {
        isSlowMotion = false;
        isStopMotion = false;
        Time.timeScale = 1;

        mSlowMotionTimeScale = 1f;
        mStopMotionTime = 0f;
        mStartStopTime = 0f;
        mStartTime = 0f;
        mSlowMotionTime = 0f;
    }
    #endregion

    //! 메인 업데이트 함수
    private void Update()
    {
        // The freeze check runs first, so a phase change and its slow check can happen in one
        // frame.
        if (isStopMotion){PlayStopMotionEvent();}
        if (isSlowMotion){PlaySlowMotionEvent();}
    }
}
