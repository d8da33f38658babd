/*
 * Runs a lock-on marker made of three pooled effects: lock-on, lock-out and lock-in. Reading any
 * of them creates all three the first time. A play call shows lock-out and lock-in and shrinks
 * lock-out's scale from 1.5 to 0.35. LockOnScaling then polls each frame until that scale is
 * reached, hides the pair and shows lock-on at lock-out's position. LockOnStop clears everything
 * after the living time. isLockOnActive and InGamePlayManager's GETIsLockOnPlaying mark a running
 * sequence, and LockOnEffectsAllDeActive resets both and stops the coroutines.
 */
using UnityEngine;
using System.Collections;

public class LockOnEffectInfo : Immortal<LockOnEffectInfo> 
{
    #region LockOn Effect

    TweenPosition m_TweenPositionLockOut;
    public TweenPosition GETTweenPositionLockOut
    {
        get
        {
            // Reading lockOut here may create all three effects before the component is fetched
            // and cached.
            if (m_TweenPositionLockOut == null && lockOut != null )
                m_TweenPositionLockOut = lockOut.GetComponent<TweenPosition>();
            return m_TweenPositionLockOut;
        }
    }

    TweenPosition m_TweenPositionLockIn;
    public TweenPosition GETTweenPositionLockIn
    {
        get
        {
            if (m_TweenPositionLockIn == null && lockIn != null )
                m_TweenPositionLockIn = lockIn.GetComponent<TweenPosition>();
            return m_TweenPositionLockIn;
        }
    }

    TweenScale m_TweenScaleLockOut;
    public TweenScale GETTweenScaleLockOut 
    {
        get
        {
            if (m_TweenScaleLockOut == null && lockOut != null )
                m_TweenScaleLockOut = lockOut.GetComponent<TweenScale>();
            return m_TweenScaleLockOut;
        }
    }

    /// <summary>
    /// Start and end x/y scale of lock-out; LockOnScaling treats reaching 0.35 as the end of the
    /// shrink.
    /// </summary>
    const float LOCKOUT_ACTIVE = 1.5f;
    const float LOCKOUT_DEACTIVE = 0.35f;

    private float lockOnLiveTime;
    private bool isLockOnActive = false;
    private LockOnEffectObject m_LockOnTarget;

    public const float LOCKON_BREAK_OUT_LINER_SECOND = 0.4f;

    GameObject mON;
    public GameObject lockOn
    {
        get {
            // CreatePoolLockOn fills mON, mOut and mIN together, so the first access to any of the
            // three getters builds all of them.
            if(mON == null) CreatePoolLockOn();
            return mON;
        }
        set { mON = value; }
    }

    GameObject mOut;
    public GameObject lockOut
    {
        get
        {
            if(mOut == null) CreatePoolLockOn();
            return mOut;
        }
        set { mOut = value; }
    }

    GameObject mIN;
    public GameObject lockIn
    {
        get
        {
            if(mIN == null) CreatePoolLockOn();
            return mIN;
        }
        set { mIN = value; }
    }

    #endregion

    protected override void AwakeInit()
    {
        // Set before base.AwakeInit so the base initialization sees the value.
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }
	
	private void CreatePoolLockOn()
    {
        Immortal<EffectManager>.instance.LockOnEffectCreate(); //Input LockOn CreateProcess
		mON = Immortal<EffectManager>.instance.ShowEffect("Public_LockOn", Vector3.zero);
        SetNoneActivePool(mON);
		mON.SetActive(false);
		
		mOut = Immortal<EffectManager>.instance.ShowEffect("Public_LockOut", Vector3.zero);
        SetNoneActivePool(mOut);
		// Only lock-out gets position and scale tweens, and lock-in gets only a position tween.
		// With ignoreTimeScale false they follow Time.timeScale.
		var tmpTween = mOut.AddComponent<TweenPosition>();
        tmpTween.ignoreTimeScale = false;
		var tmpTweeScale = mOut.AddComponent<TweenScale>();
        tmpTweeScale.ignoreTimeScale = false;
		mOut.SetActive(false);
		
		mIN = Immortal<EffectManager>.instance.ShowEffect("Public_LockIn", Vector3.zero);
        SetNoneActivePool(mIN);
		tmpTween = mIN.AddComponent<TweenPosition>();
        tmpTween.ignoreTimeScale = false;
		mIN.SetActive(false);
	}

    void SetNoneActivePool(GameObject go)
    {
        var poolItem = go.GetComponent<PoolItem>();
        if(poolItem)
        {
            poolItem.isNoneInActive = true;
        }
    }

	protected override void Init()
	{
		base.Init();
		lockOnLiveTime = 1.0f;
	}

    public void LockOnPlayTranslate(Vector3 beginPos, Vector3 endPos, float moveSetTime = 1.0f, float scaleSetTime = 1.0f, float livingTime = 1.0f)
    {
		// The playing flag is set even when a running sequence makes this call return early.
		Immortal<InGamePlayManager>.instance.GETIsLockOnPlaying = true;
        if (isLockOnActive)
            return;
        isLockOnActive = true;

        LockOutScaleInitialize();
		LockOnEffectsActive();
        lockOnLiveTime = livingTime;
        // Non-positive move and scale durations fall back to one second before they reach the
        // tweens.
        if (moveSetTime <= 0.0f)
            moveSetTime = 1.0f;
        if (scaleSetTime <= 0.0f)
            scaleSetTime = 1.0f;
        if (livingTime <= 0.0f)
            livingTime = 1.0f;
        // Both effects slide from beginPos to endPos while lock-out shrinks from (1.5, 1.5, 0) to
        // (0.35, 0.35, 0).
        NGUIHelper.SetTweenPosition(GETTweenPositionLockOut, beginPos, endPos, moveSetTime);
        NGUIHelper.SetTweenPosition(GETTweenPositionLockIn, beginPos, endPos, moveSetTime);
        NGUIHelper.SetTweenScale(GETTweenScaleLockOut, Vector3.right * LOCKOUT_ACTIVE + Vector3.up * LOCKOUT_ACTIVE, Vector3.right * LOCKOUT_DEACTIVE + Vector3.up * LOCKOUT_DEACTIVE, scaleSetTime );
		// It is started by name so that StopCoroutine("LockOnScaling") can stop it.
		StartCoroutine("LockOnScaling", lockOnLiveTime);
    }

	public void LockOnPlayTranslate(GameObject go, Vector3 beginPos, float scaleSetTime = 1.0f, float livingTime = 1.0f)
	{
		// An object that already carries LockOnEffectObject makes this call do nothing. Otherwise
		// the previous target's component is destroyed, so only one target holds one.
		if(!go.GetComponent<LockOnEffectObject>())
		{
			if (m_LockOnTarget != null) Destroy(m_LockOnTarget);
			m_LockOnTarget = go.AddComponent<LockOnEffectObject>();
			m_LockOnTarget.ReceiveLockOnOutIn(lockIn, lockOut);
		}
		else return;
		// This overload places both effects at beginPos without tweening their positions. It
		// neither checks isLockOnActive nor sets GETIsLockOnPlaying.
		LockOnShowPosSettting(ref beginPos);
		isLockOnActive = true;
		LockOutScaleInitialize();
		LockOnEffectsActive();
		lockOnLiveTime = livingTime;
        if (scaleSetTime <= 0.0f)
            scaleSetTime = 1.0f;
        if (livingTime <= 0.0f)
            livingTime = 1.0f;
		NGUIHelper.SetTweenScale(GETTweenScaleLockOut, Vector3.right * LOCKOUT_ACTIVE + Vector3.up * LOCKOUT_ACTIVE, Vector3.right * LOCKOUT_DEACTIVE + Vector3.up * LOCKOUT_DEACTIVE, scaleSetTime );
		StartCoroutine("LockOnScaling", lockOnLiveTime);
	}

    public bool LockOnActiveConfirm()
    {
        if (lockOn.gameObject.activeSelf)
            return true;
        return false;
    }

	public Vector3 LockOnActivePosition()
    {
        return lockOn.transform.position;
    }

    public void LockOnEffectsAllDeActive()
    {
		Immortal<InGamePlayManager>.instance.GETIsLockOnPlaying = false;
		isLockOnActive = false;
		ToDeActiveFromActive(lockOut);
		ToDeActiveFromActive(lockIn);
		ToDeActiveFromActive(lockOn);
		if (m_LockOnTarget != null)
		{
			Destroy(m_LockOnTarget);
			m_LockOnTarget = null;
		}
		// This also stops a pending LockOnStop, so an old timer cannot hide a later sequence.
		StopAllCoroutines();
    }
    #region LockOn

	void LockOutScaleInitialize()
	{
		// Without this reset, a scale left at 0.35 by an earlier run would end the next sequence
		// on its first polled frame.
		lockOut.transform.localScale = Vector3.right * LOCKOUT_ACTIVE + Vector3.up * LOCKOUT_ACTIVE;
	}

    void LockOnEffectsActive()
    {
        ToActiveFromDeActive(lockOut);
        ToActiveFromDeActive(lockIn);
    }

	void LockOnEffectsDeActive()
    {
        ToDeActiveFromActive(lockOut);
        ToDeActiveFromActive(lockIn);
    }

    void ToActiveFromDeActive(GameObject efffect)
    {
        efffect.SetActive(true);
    }

    void ToDeActiveFromActive(GameObject efffect)
    {
        efffect.SetActive(false);
    }

	void LockOnShowPosSettting(ref Vector3 showPos)
	{
        lockOut.transform.position = showPos;
        lockIn.transform.position = showPos;
	}

	/// <summary>
	/// Each pass waits one frame, checks the scale and, if it is not done, starts a fresh pass.
	/// With scaleSetTime 1 the swap comes about one second later.
	/// </summary>
	IEnumerator LockOnScaling(float lockOnLiveTime)
    {
        yield return null;
        if (lockOut.transform.localScale.x <= LOCKOUT_DEACTIVE)
        {
            lockOn.transform.position = lockOut.transform.position;
            ToActiveFromDeActive(lockOn);
			LockOnEffectsDeActive();
			StartCoroutine("LockOnStop", lockOnLiveTime);
			StopCoroutine("LockOnScaling");
        }
        else StartCoroutine("LockOnScaling", lockOnLiveTime);
    }

	IEnumerator LockOnStop(float waitTime)
	{
		// WaitForSeconds follows the time scale. Afterwards all three effects hide and the
		// target's LockOnEffectObject is destroyed.
		yield return new WaitForSeconds(waitTime);
		LockOnEffectsAllDeActive();
		Immortal<InGamePlayManager>.instance.GETIsLockOnPlaying = false;
		StopCoroutine("LockOnStop");
	}
    #endregion
}
