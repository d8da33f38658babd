/*
 * Keeps a tk2d camera at a fixed x while easing its height toward a rest point above the player's
 * start position, lifting by cameraJumpHeight while the player is above pcJumpMaxHeight. Shake
 * components are found or added lazily through getters. While the custom _CameraShake is shaking,
 * Update leaves the position alone and CameraShakeStart stops the generic shake instead of
 * starting a new one. Init registers the controller with InGamePlayManager and enables every shake
 * component. DetachCamera disables them and snaps to the rest point.
 */
using UnityEngine;
using LANVAREX;

public class CameraController : Immortal<CameraController> 
{
	/// <summary>
	/// These offsets are added to the player's start position to give the rest point; a start of
	/// (0,0) gives a rest point of (4.35, 3.75).
	/// </summary>
	public float targetFromRightPos = 4.35f;
	public float targetFromUpPos = 3.75f;

	private enum CameraZoom
	{
		ZOOM_UP,
		ZOOM_DOWN
	}

	/// <summary>
	/// A player y at or above this selects ZOOM_UP in Update.
	/// </summary>
	public float pcJumpMaxHeight = 2.8f;

	public float cameraJumpHeight = 0.35f;
	/// <summary>
	/// Maximum camera y change per second in CameraZoomControl.
	/// </summary>
	private float cameraMoveSpeed = 2.5f;
	/// <summary>
	/// The eased camera y. It starts at 0, so the camera climbs from y 0 at first: reaching 3.75 at
	/// 2.5 units per second takes 1.5 s.
	/// </summary>
	private float cameraTransValue;

	private ObjectShakeBase mCameraShake;
	/// <summary>
	/// The first read adds a new ObjectShakeBase without looking for one already on the object.
	/// </summary>
	private ObjectShakeBase GETCameraShake{
		get{
			if(mCameraShake == null)
				mCameraShake = gameObject.AddComponent<ObjectShakeBase>();
			return mCameraShake; 
		}
	}

	private RollingShake mRollingShake;
	private RollingShake GETRollingCameraShake{
		get{
			// Unity's bool conversion treats a destroyed component as missing, so it is fetched or
			// added again.
			if(! mRollingShake)
			{
				if(GetComponent<RollingShake>())
					mRollingShake = GetComponent<RollingShake>();
				else
					mRollingShake = gameObject.AddComponent<RollingShake>();
			}
			return mRollingShake;
		}
	}
	
	private VerticalShake mVerticalShake;
	private VerticalShake GETVerticalCameraShake{
		get{
			if(!mVerticalShake)
			{
				if(GetComponent<VerticalShake>())
				
					mVerticalShake = GetComponent<VerticalShake>();
				else
					mVerticalShake = gameObject.AddComponent<VerticalShake>();
			}
			return mVerticalShake;
		}
	}
	
	private HorizontalShake mHorizontalShake;
	private HorizontalShake GETHorizontalCameraShake{
		get{
			if(!mHorizontalShake)
			{
				if(GetComponent<HorizontalShake>())
				
					mHorizontalShake = GetComponent<HorizontalShake>();
				
				else
					mHorizontalShake = gameObject.AddComponent<HorizontalShake>();
			}
			return mHorizontalShake;
		}	
	}
	private tk2dCamera mCamera;
	public tk2dCamera TK2DCamera
	{
		get
		{
			if(mCamera == null)
			{	
				mCamera = GetComponent<tk2dCamera>();
			}
			return mCamera;
		}
	}

	private Transform mTarget;
	public Transform GETTarget
	{
		get
		{
			if(mTarget == null && Immortal<InGamePlayManager>.instance.GetPlayer)
			{
				mTarget = Immortal<InGamePlayManager>.instance.GetPlayer.transform;
			}

			return mTarget;
		}
	}

	private Vector3 mFinalCalcPos;

	public Vector3 GETFinalCalcPos
	{
		get
		{
			// Unity's overloaded equality makes a destroyed controller skip the recalculation and
			// return the last cached value.
			if(this != null)
			{
				// The start position (1,0) gives x 5.35 and y 3.75; z is kept from the camera so
				// the depth never changes.
				mFinalCalcPos = Vector3.right * (Immortal<InGamePlayManager>.instance.GETPlayerStartPos.x + targetFromRightPos )
								+ Vector3.up * (Immortal<InGamePlayManager>.instance.GETPlayerStartPos.y + targetFromUpPos) 
								+ Vector3.forward * this.transform.position.z;
			}
			return mFinalCalcPos;
		}
	}

	private _CameraShake mCameraCustomShake;
	
	public _CameraShake GETCameraCustomShake
	{
		get
		{
			if( mCameraCustomShake == null )
			{
				if( this.GetComponent<_CameraShake>() )
				{
					mCameraCustomShake = this.GetComponent<_CameraShake>();
				}
				
				else
				{
					mCameraCustomShake = this.gameObject.AddComponent<_CameraShake>();
				}
			}


			// This re-enables the component on every read. Update reads it every frame, so a
			// component disabled by CameraShakeOnOff(false) is enabled again on the next frame.
			if( this.mCameraCustomShake.enabled == false )
			{
				this.mCameraCustomShake.enabled = true;
			}

			return mCameraCustomShake;
		}
	
	}

	protected override void Init()
	{
		base.Init();
		Immortal<InGamePlayManager>.instance.SetCamara = this;
		AttachCamera();
	}

	/// <summary>
	/// Stops coroutines and disables the four shake components; CustomCameraEnd enables them again,
	/// so the two calls are meant to be paired.
	/// </summary>
	public void CustomCameraBegin()
	{	
		StopAllCoroutines();
		GETCameraShake.enabled = false;
		GETVerticalCameraShake.enabled = false;
		GETRollingCameraShake.enabled = false;
		GETHorizontalCameraShake.enabled = false;
	}
	
	public void CustomCameraEnd()
	{
		GETCameraShake.enabled = true;
		GETVerticalCameraShake.enabled = true;
		GETRollingCameraShake.enabled = true;
		GETHorizontalCameraShake.enabled = true;
		
	}


	public void CameraShakeStart(CameraShakeType shakeType, bool isLoop = false)
	{
		// While the custom shake runs, a request stops the generic shake at once and the requested
		// type is ignored.
		if( this.GETCameraCustomShake.IsShaking() )
		{
			GETCameraShake.StopShake(0f);
		}
		else
		{
			switch(shakeType)
			{
			    case CameraShakeType.Roll:
				GETCameraShake.StartShake(GETRollingCameraShake, isLoop);
				break;
		
			    case CameraShakeType.Vertical:
				GETCameraShake.StartShake(GETVerticalCameraShake, isLoop);
				break;
		
			    case CameraShakeType.Horizontal:
				GETCameraShake.StartShake(GETHorizontalCameraShake, isLoop);
				break;
		
			// Any other shake type falls back to the rolling shake.
			default:
				GETCameraShake.StartShake(GETRollingCameraShake, isLoop);
				break;
			}
		}

	}

	public void CameraShakeStop(float StopTime = 0.01f)
	{
		GETCameraShake.StopShake(StopTime);
	}

	public void AttachCamera()
	{
		CameraComponentManaged(true);
	}

	/// <summary>
	/// The shake is stopped before the components are disabled. Clearing mTarget makes GETTarget
	/// look up the player again on its next read.
	/// </summary>
	public void DetachCamera()
	{
		CameraShakeStop();

		StopAllCoroutines();

		CameraComponentManaged(false);
		mTarget = null;
		transform.position = GETFinalCalcPos;
	}

	private void CameraComponentManaged(bool isActive)
	{
		CameraShakeComponentManaged(isActive);
	}
	
	private void CameraShakeComponentManaged(bool isActive)
	{
		var cameraShake = GETCameraShake;
		GETHorizontalCameraShake.enabled = isActive;
		GETVerticalCameraShake.enabled = isActive;
		GETRollingCameraShake.enabled = isActive;
		cameraShake.enabled = isActive;
	}


	/// <summary>
	/// True hands shaking to _CameraShake and disables the other four; false does the reverse.
	/// Unlike the getter, this only logs an error when the component is missing and adds nothing.
	/// </summary>
	public void CameraShakeOnOff(bool isOnOff)
	{
		var scs = this.GetComponent<_CameraShake>();
		if( scs )
		{
			if(isOnOff)
			{
				CameraShakeComponentManaged(false);
				scs.enabled = true;
				scs.DoShake();
			}
			else
			{
				CameraShakeComponentManaged(true);
				scs.enabled = false;
				scs.DoCancelShake();
			}
		}
		else
			Debug.LogError("No Search CameraShake");
	}
	
	
	/// <summary>
	/// Scales the native pixel resolution by 0.01, so a width of 1280 gives 12.8; any other
	/// direction returns 0.
	/// </summary>
	public float GETLineLengthForResolution( CameraResolutionDir resolutionDir )
	{
		float nativeCalc = 0;

		switch( resolutionDir )
		{
			case CameraResolutionDir.Dir_X:
				nativeCalc = TK2DCamera.NativeResolution.x * 0.01f;
			break;
				
			case CameraResolutionDir.Dir_Y:
				nativeCalc = TK2DCamera.NativeResolution.y * 0.01f;
			break;
		}

		return nativeCalc;
	}

	/// <summary>
	/// Returns the rest-point coordinate plus half the scaled span. For a width of 1280 and rest x
	/// 4.35, this gives 4.35 + 6.4 = 10.75; any other direction gives 0.
	/// </summary>
	public float GETHalfLineLengthForResolution( CameraResolutionDir resolutionDir )
	{
		float rt = 0;
		switch( resolutionDir )
		{
			case CameraResolutionDir.Dir_X:
				{
					var length = TK2DCamera.NativeResolution.x * 0.01f;
					var half = length * 0.5f;
					rt = GETFinalCalcPos.x + half;
				}
			break;
			
			case CameraResolutionDir.Dir_Y:
				{
					var length = TK2DCamera.NativeResolution.y * 0.01f;
					var half = length * 0.5f;
					rt = GETFinalCalcPos.y + half;
				}
			break;
		}
		return rt;
	}

	//#############################################################################################
	//-------------------- 이하 Update 에서 Camera 제어 및 Shake 제어
	void Update()
	{
		// Zoom is skipped during a custom shake, so CameraZoomControl does not overwrite the
		// shaken position.
		if( ! GETCameraCustomShake.IsShaking() )
		{
			if( GETTarget && GETTarget.transform.position.y >= pcJumpMaxHeight )
			{
				CameraZoomControl(CameraZoom.ZOOM_UP);
			}

			else
			{
				CameraZoomControl(CameraZoom.ZOOM_DOWN);
			}
		}
	}

	private void CameraZoomControl( CameraZoom cameraZoom )
	{
		Vector3 pos = transform.position;
		
		// The target is the rest y, plus cameraJumpHeight for ZOOM_UP. Each frame moves at most
		// 2.5 × deltaTime, about 0.042 at 60 fps.
		cameraTransValue = Mathf.MoveTowards( cameraTransValue , GETFinalCalcPos.y + ( cameraZoom == CameraZoom.ZOOM_UP ? cameraJumpHeight : 0 ) , cameraMoveSpeed * Time.deltaTime );

		// x is targetFromRightPos alone, while GETFinalCalcPos adds the player's start x; the two
		// agree only when the start x is 0.
		Vector3 pos2 = Vector3.right * targetFromRightPos + 
						Vector3.up * cameraTransValue;
		
		pos2.z = pos.z;
		transform.position = pos2;
	}

}
