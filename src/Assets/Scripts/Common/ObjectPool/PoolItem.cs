/*
 * Caches this object's GameObject, Transform and Rigidbody2D by hiding the inherited properties,
 * so each is looked up on first access and then reused. ActiveObject and isNoneInActive are public
 * flags with no logic here.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour
{
	private GameObject mGameObject;
	private Transform mTran;
	private Rigidbody2D mRig2D;
	
	
	public bool ActiveObject;
	public bool isNoneInActive;
	public new GameObject gameObject
	{
		get
		{
			if (mGameObject == null) 
			{
				mGameObject = base.gameObject;
			}
			return mGameObject;
		}
	}
	
	public new Transform transform
	{
		get
		{
			if (mTran == null) 
			{
				mTran = base.transform;
			}
			return mTran;
		}
	}
	
	public new Rigidbody2D rigidbody2D
	{
		get
		{
			if (mRig2D == null) 
			{
				mRig2D = base.rigidbody2D;
			}
			return mRig2D;
		}
	}
	
	/// <summary>
	/// Only references whose getter was read at least once are cached, so only those are passed to
	/// Destroy.
	/// </summary>
	void OnDestroy()
	{
		if (mGameObject != null) Destroy(mGameObject);
		if (mTran != null) Destroy(mTran);
		if (mRig2D != null) Destroy(mRig2D);
	}
}
