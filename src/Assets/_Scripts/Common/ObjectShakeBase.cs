/*
 * Moves a GameObject in small timed offsets to shake it, then stops it and can put it back. Init
 * fills two shared offset lists and names the coroutine after the concrete subclass. StartShake
 * records the target and its position and starts that coroutine on the target, which writes each
 * step's offset into Delta. LateUpdate applies Delta, and StopShake ends the coroutines now or
 * after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectShakeBase : MonoBehaviour 
{
	public float[] shakeDeltaX;
	public float[] shakeDeltaY;
	public float shakeDelay = 0.02f;
	public float notRevertShakeScaling = 10.0f;
	public float revertShakeScaling = 1.0f;
	public bool isRevertBasePos;
	public bool isLoopShake;
	//强制停止的时间
	public float shakeTime;
	//抖动的偏移距离矢量
	Vector3 Delta = Vector3.zero;
	
	//X偏移相加的集合
	static List<float> ShakeDeltasX = null;
	/// <summary>
	/// The lists are static, so all instances share one X list and one Y list, made on first read;
	/// every Init clears and refills them.
	/// </summary>
	public List<float> GETShakeDeltasX{
		get{
			if(ShakeDeltasX == null){
				ShakeDeltasX = new List<float>();
			}
			return ShakeDeltasX;
		}
	}
	
	//Y偏移相加的集合
	static List<float> ShakeDeltasY = null;
	public List<float> GETShakeDeltasY{
		get{
			if(ShakeDeltasY == null){
				ShakeDeltasY = new List<float>();
			}
			return ShakeDeltasY;
		}
	}
	
	//相乘的抖动速度
	public float GETShakeMuliply{
		get{
			return notRevertShakeScaling;
		}
	}
	
	//获取震动时间
	public float GETShakeDelay{
		get{
			return shakeDelay;
		}
	}
	
	//设置震动时间
	public float SETShakeDelay{
		set{
			shakeDelay = value;
		}
	}
	
	protected Vector3 GETDelta
	{
		get{
			return Delta;
		}
	}
	
	protected float GETDeltaX
	{
		get
		{
			return Delta.x;
		}
		set
		{
			Delta.x = value;
		}
	}
	
	protected float GETDeltaY{
		get
		{
			return Delta.y;
		}
		set
		{
			Delta.y = value;
		}
	}

	//初始化类
	void Awake()
	{
		Init();
	}

	//Xand Y都存在，并添加数组
	void SetShakeDeltas(List<float> list, float[] array)
	{
        for (int size = array.Length, i = 0; i < size; i++) {
			list.Add (array [i]);
		}
	}
	
	//抖动变量的类型匹配
	string m_IEnumeratorName;
	protected virtual void Init()
	{
		// StartCoroutine by name needs a method named after the runtime type, so a RollingShake
		// instance runs RollingShakeRoutine.
		m_IEnumeratorName = string.Format("{0}Routine", GetType().Name);
		float[] deltasX = new float[]{0.0f,-0.009f,0.009f,0.0f,-0.009f,0.009f,0.0f,-0.009f,0.009f};
		float[] deltasY = new float[]{-0.005f,0.005f,0.0f,-0.005f,0.005f,0.0f,-0.005f,0.005f,0.0f};
		GETShakeDeltasX.Clear();
		SetShakeDeltas(GETShakeDeltasX, deltasX);
		
		GETShakeDeltasY.Clear();
		SetShakeDeltas(GETShakeDeltasY, deltasY);
	}
	
	ObjectShakeBase currentCameraShake;
	/// <summary>
	/// Static flag: while a shake runs, StartShake with a target returns at once on every instance
	/// until AllStopShake or the routine clears it.
	/// </summary>
	public static bool isShake;

	//抖动效果
	public void StartShake(ObjectShakeBase shakeType, bool isShakeLoop = false)
	{
		if (isShake)
			return;
		isShake = true;
		if (isShakeLoop && shakeTime >= 0.01f)
			StopShake(shakeTime);
		try
		{
			if (shakeType == null)
			{
				throw new System.NullReferenceException();
			}
			StartShakeConfirm(shakeType, isShakeLoop);
		}
		catch (System.NullReferenceException e)
		{
			Debug.LogError(e.Message);
			//摄像机抖动效果
			StartShakeConfirm(shakeType, isShakeLoop);
		}
	}

	//使用自生类型进行抖动效果
	public void StartShake(float shakeStopTime, bool isShakeLoop = false)
	{
		if (isShakeLoop && (shakeTime >= 0.01f || shakeStopTime >= 0.01f))
			StopShake(shakeStopTime);
		StartShakeConfirm(this, isShakeLoop);
		try
		{
			if (this == null)
			{
				throw new System.NullReferenceException();
			}
			StartShakeConfirm(this, isShakeLoop);
		}
		catch (System.NullReferenceException e)
		{
			Debug.LogError(e.Message);
			StartShakeConfirm(this, isShakeLoop);
		}
	}
	
	Vector3 m_basePosition;
	//开始促使抖动
	private void StartShakeConfirm(ObjectShakeBase shakeType, bool isShakeLoop)
	{
		currentCameraShake = shakeType;
		// ShakeStart runs before the position is read, but offsets move the transform only in
		// LateUpdate, so the recorded base is still the unshaken position.
		currentCameraShake.ShakeStart(isShakeLoop);
		m_basePosition = currentCameraShake.transform.position;
		shakeType.currentCameraShake = shakeType;
		shakeType.m_basePosition = m_basePosition;
	}

	//抖动开始下达
	protected virtual void ShakeStart(bool isShakeLoop)
	{
		isLoopShake = isShakeLoop;
		StartCoroutine(m_IEnumeratorName);
	}
	
	//结束抖动
	public virtual void StopShake(float time = 0.0f)
	{
		// A shakeTime of 0.01 or more overrides the argument; with shakeTime 0.5 and time 2 the
		// stop comes after 0.5 seconds, and with both below 0.01 it happens at once.
		if (shakeTime >= 0.01f)
			time = shakeTime;
		if (time >= 0.01f) {
			Invoke ("AllStopShake", time);
		} else {
			AllStopShake();
		}
	}

	//全部结束
	void AllStopShake()
	{
		isLoopShake = false;
		if (isRevertBasePos)
			(currentCameraShake != null ? currentCameraShake.transform : transform).position = m_basePosition;
		if (currentCameraShake != null) {
			currentCameraShake.StopAllCoroutines();
		} else {
			StopAllCoroutines();
		}
		isShake = false;
	}

	//重置晃动
	protected int ResetShake(int count, int i)
	{
		// Returning 0 at the last index makes the caller's i++ resume at 1: with count 9, i 8
		// becomes 0 then 1, so index 0 plays only on the first pass.
		if (i == count - 1)
			i = 0;
		return i;
	}

	#region PostProcess
	//每一帧的结束处理抖动调用
	protected virtual void LateUpdate()
	{
		DoLateUpdatePosition();
	}
	
	protected virtual void DoLateUpdatePosition()
	{
		// With isRevertBasePos the target is set to base plus the scaled offset, e.g. offset
		// (-0.09, 0.05) and scaling 1 give base + (-0.09, 0.05); otherwise the offset is added to
		// this object's position every frame, so the moves add up.
		if (GETDelta != Vector3.zero) {
			if (isRevertBasePos)
				currentCameraShake.transform.position = m_basePosition + GETDelta * revertShakeScaling;
			else
				transform.position += GETDelta;
		}
	}
	#endregion
}
