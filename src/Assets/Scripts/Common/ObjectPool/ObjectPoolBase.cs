/*
 * Keeps a per-scene pool of prefab instances keyed by prefab name, plus a table of pending spawn
 * positions read from a layout prefab's children, and spawns and despawns pooled objects as they
 * come into and leave range. CreatePool or CreatePoolOneObject fill Pool, and GetCreatePosition
 * fills PosPool with position-to-name entries. While the game state runs, Update refreshes
 * DistanceX, lets ActiveObjectCheck activate at most one due position, and lets
 * InActiveObjectCheck hide at most one out-of-bounds item. Subclasses hook in through
 * SetSpecialInfo, GetParentOfObjects and the virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Object pool base.
/// Combinate Immortal and object pool. 
/// </summary>
public class ObjectPoolBase<T> : Immortal<T>
	where T : ObjectPoolBase<T>
{

	/// <summary>
	/// Chooses the range test in ActiveObjectCheck: false measures against DistanceX from
	/// BarricadeManager, true against this object's own x position.
	/// </summary>
	protected bool isParentMove;

	private Dictionary<string, List<PoolItem>> mPool;
	/// <summary>
	/// Keys are spawn positions and values are Pool names; an entry is removed once it has been
	/// spawned or found unusable.
	/// </summary>
	private Dictionary<Vector3, string> mPosPool;
	private List<PoolItem> mActvieList;

	/// <summary>
	/// Serves as the look-ahead distance for spawning and as the right-hand bound for forward
	/// removal.
	/// </summary>
	public float StartPosX = 20f;
	protected float DistanceX;
    protected float EndPosX = -3;
	/// <summary>
	/// Hides the inherited member and is cached in Init, so ActiveObjectCheck depends on Init
	/// having run before Update.
	/// </summary>
	private new Transform transform;

	protected int defaultPoolCount = 1;
	protected bool m_isForwardRemove = true;
	
	public Dictionary<string, List<PoolItem>> Pool
	{
		get
		{
			if (null == mPool)
			{
				mPool = new Dictionary<string, List<PoolItem>>();
			}
			return mPool;
		}
	}
	
	protected Dictionary<Vector3, string> PosPool
	{
		get
		{
			if (null == mPosPool)
			{
				mPosPool = new Dictionary<Vector3, string>();
			}
			return mPosPool;
		}
	}

	public int PosPoolCount
	{
		get 
		{ 
			return PosPool.Count;
		}
	}
	
	public List<PoolItem> ActvieList
	{
		get
		{
			if (null == mActvieList)
			{
				mActvieList = new List<PoolItem>();
			}
			return mActvieList;
		}
	}

	protected override void AwakeInit()
	{
		// Assigned before base.AwakeInit runs, so anything in the base call that reads it sees
		// false.
		isUseDontDestroyOption = false;
		base.AwakeInit();
	}

	protected override void Init()
	{
		base.Init();

		transform = base.transform;
	}

	#region DefaultPoolImpement
	/// <summary>
	/// 인스턴스 화해서 오브젝트풀 아이템을 생성
	/// </summary>
	/// <returns>The pool item.</returns>
	/// <param name="ob">Ob.</param>
	protected PoolItem CreatePoolItem(UnityEngine.Object ob)
	{
		GameObject poolObject = Immortal<ResourceManager>.instance.LoadPrefap(ob, this.gameObject, Vector3.zero, Vector3.zero);	
		
		// New instances start hidden, and a reused PoolItem is marked free so GetBreaksObject can
		// hand it out.
		poolObject.SetActive(false);

		PoolItem ponnnyTmp = poolObject.GetComponent<PoolItem>();
		
		if (ponnnyTmp)
		{
			ponnnyTmp.ActiveObject = false;
			return ponnnyTmp;
		}
		else 
		{
			return poolObject.AddComponent<PoolItem>();
		}
	}

	/// <summary>
	/// 경로의 모든 리소스로 오브젝트 풀을 생성한다.
	/// 씬마다 다른 오브젝트풀 생성 가능
	/// </summary>
	/// <param name="path">Path.</param>
	protected bool CreatePool(string path = null, int defaultCreateCount = -1)
	{
		// An empty path loads nothing, but true is still returned.
		if (UtilManager.StringNullCheck(path) == false)
		{
			UnityEngine.Object[] prefapList = Resources.LoadAll(path);

			for (int i = 0; i < prefapList.Length; ++i)
			{
				List<PoolItem> tItems = new List<PoolItem>();
				int count = GetCreateCount(defaultCreateCount);
				// A count of 0 skips the prefab entirely, so no key is registered for it.
				if ( count == 0)
				{
					continue;
				}
			
				for (int j = 0; j < count; ++j)
				{
					tItems.Add( CreatePoolItem(prefapList[i]) );
				}

				// Dictionary.Add throws if the name already exists, so loading the same path twice
				// fails at this point.
				Pool.Add(prefapList[i].name, tItems);
			}

			Resources.UnloadUnusedAssets ();
		}
		return true;
	}

	/// <summary>
	/// 경로의 리소스 하나로 오브젝트 풀을 생성한다.
	/// </summary>
	/// <returns><c>true</c>, if pool one object was created, <c>false</c> otherwise.</returns>
	/// <param name="path">Path.</param>
	protected bool CreatePoolOneObject(string path, int defaultCreateCount = -1)
	{
		if (UtilManager.StringNullCheck(path) == false)
		{
			UnityEngine.Object prefap = Resources.Load(path);
			if (prefap == null)
				return false;
			
			List<PoolItem> tItems = new List<PoolItem>();
			int count = GetCreateCount(defaultCreateCount);
			if ( count == 0)
			{
				// Unlike CreatePool, a count of 0 is reported as a failure here.
				return false;
			}

			for (int j = 0; j < count; ++j)
			{
				tItems.Add(CreatePoolItem(prefap));
			}
			
			Pool.Add(prefap.name, tItems);
			Resources.UnloadUnusedAssets();
		}
		
		return true;
	}

	/// <summary>
	/// 매개변수가 -1이면 기본 풀 개수, 아니면 매개변수의 개수
	/// </summary>
	/// <returns>The create count.</returns>
	/// <param name="defaultCreateCount">Default create count.</param>
	private int GetCreateCount(int defaultCreateCount)
	{
		// For example, -1 gives defaultPoolCount (1 by default) and 3 gives 3. A negative value
		// other than -1 makes the creation loops run zero times, which registers an empty list.
		return defaultCreateCount == -1 ? defaultPoolCount : defaultCreateCount;
	}
	#endregion //default

	#region object active

	public void AllAnimationStart()
	{
		for (int i = 0; i < this.ActvieList.Count; ++i)
		{
			tk2dSpriteAnimator comTmp = this.ActvieList[i].GetComponent<tk2dSpriteAnimator>();
			
			if (comTmp)
			{
				comTmp.Resume();
			}
		}
	}
	
	public void AllAnimationStop()
	{
		for (int i = 0; i < this.ActvieList.Count; ++i)
		{
			tk2dSpriteAnimator comTmp = this.ActvieList[i].GetComponent<tk2dSpriteAnimator>();
			
			if (comTmp)
			{
				comTmp.Pause();
			}
		}
	}
	#endregion

	#region Creator
	/// <summary>
	/// 프리팹 자식들의 좌표를 추출한다.
	/// </summary>
	/// <param name="path">prefab path</param>
	/// <param name="group">target group</param>
	protected virtual bool GetCreatePosition(string path, GameObject group = null)
	{
		if (group == null)
		{
			group = this.gameObject;
		}

		if (UtilManager.StringNullCheck(path))
		{
			return false;
		}

		GameObject tGameObject = Immortal<ResourceManager>.instance.LoadPrefap(path);
		if (tGameObject != null)
		{
			// The return value is discarded, so an override only takes effect through side
			// effects.
			GetParentOfObjects(tGameObject);
		}

		tGameObject = NGUITools.NotInstantiateAddChild(group, tGameObject, default(Vector3), 1f);
		
		if (tGameObject == null)
		{
			return false;
		}
		
		Transform target = tGameObject.transform;
		// Uses the default isDestory = true, so local positions are recorded and the layout object
		// is destroyed afterward.
		GetCreatePosition(target);

		return true;
	}
	
	protected virtual GameObject GetParentOfObjects(GameObject go)
	{
		return go;
	}
	
	protected void GetCreatePosition(Transform info, bool isDestory = true)
	{
		info.gameObject.SetActive(false);

		int iCount = info.childCount;
		
		for (int i = 0; i < iCount; ++i)
		{
			Transform ponnyInfoChild = info.GetChild(i);
			
			// For a child at local (5,0,0) under a layout at world (10,0,0), true stores (5,0,0)
			// and false stores (15,0,0).
			Vector3 vec = isDestory ? ponnyInfoChild.localPosition : ponnyInfoChild.position;
			
			// When two children share a position, the first child's name is kept and
			// SetSpecialInfo runs only for that child.
			if (PosPool.ContainsKey(vec) == false)
			{
				PosPool.Add(vec, ponnyInfoChild.name);

				SetSpecialInfo(ponnyInfoChild.gameObject, vec);
			}
		}
		
		if (isDestory)
		{
			Destroy(info.gameObject);
			GC.Collect();
		}
	}
	
	protected virtual void SetSpecialInfo(GameObject child, Vector3 pos)
	{

	}

	protected void ChangeKey(string targetKey, string replacedKey)
	{
		if (UtilManager.StringNullCheck(targetKey) || UtilManager.StringNullCheck(replacedKey))
		{
			return;
		}

		if (Pool.ContainsKey(targetKey))
		{
			List<PoolItem> items = Pool[targetKey];

			Pool.Remove(targetKey);

			// Dictionary.Add throws if replacedKey is already in use.
			Pool.Add(replacedKey, items);
		}
	}

	public virtual PoolItem GetBreaksObject(string name)
	{
		// On a miss, every loaded GameObject, including assets and inactive objects, is searched
		// for an exact name match. One item is built from the match and registered; if nothing
		// matches, null is returned.
		if (UtilManager.StringNullCheck(name) ||
			Pool.ContainsKey(name) == false ||
			Pool[name] == null)
		{
			PoolItem poolObject = null;
			List<PoolItem> items =  new List<PoolItem>();

			UnityEngine.Object[] gos = Resources.FindObjectsOfTypeAll(typeof(GameObject));
			UnityEngine.Object prefap = null;
			
			for (int i = 0, goCount = gos.Length; i < goCount; ++i)
			{
				if (gos[i].name.CompareTo(name) == 0)
				{
					prefap = gos[i];
					break;
				}
			}

			if (prefap != null)
			{
				poolObject = CreatePoolItem(prefap);

				items.Add(poolObject);
				Pool.Add(name, items);
			}

			return poolObject;
		}

		List<PoolItem> targetItems = Pool[name];
		
		for (int i = 0, targetCount = targetItems.Count; i < targetCount; ++i)
		{
			// The returned item is not marked busy here; ActiveObject does that.
			if(targetItems[i].ActiveObject == false)
			{
				return targetItems[i];
			}
		}

		// When every item is busy, the pool grows by cloning the first item, unless that item is
		// flagged isNoneInActive, in which case the first item is returned even though it is in
		// use.
		if (targetItems[0].isNoneInActive == false)
		{
			PoolItem poolItem = CreatePoolItem(targetItems[0].gameObject);
			
			targetItems.Add(poolItem);
			
			return poolItem;
		}

		return targetItems[0];
	}

	/// <summary>
	/// The key parameter is not used here and is left for overrides.
	/// </summary>
	public virtual void ActiveObject(PoolItem item, Vector3 key)
	{
		if (item != null && item.gameObject != null)
		{
			item.gameObject.SetActive(true);
			item.ActiveObject = true;

			ActvieList.Add(item);
		}
	}

	public virtual void DeActiveObject(PoolItem item)
	{
		if (item != null && item.gameObject != null)
		{
			item.gameObject.SetActive(false);
			item.ActiveObject = false;
			if (ActvieList.Contains(item))
			{
				ActvieList.Remove(item);
			}
		}
	}

	#endregion //creator

	#region object check
	protected virtual void ActiveObjectCheck()
	{
		// Example: with this object at x = -12, prevBGx is 12. A key at x = 30 is due because 12 +
		// 20 >= 30, and it is placed at 30 - 12 = 18.
		float prevBGx = -transform.position.x;
		
		foreach (Vector3 posKeys in PosPool.Keys)
		{
			// Example without parent movement: with DistanceX = -10, keys with x <= 30 are due,
			// and a key at x = 25 is placed at 15.
			if ((isParentMove == false && posKeys.x <= -DistanceX + StartPosX) ||
			    (isParentMove == true && prevBGx + StartPosX >=posKeys.x))
			{
				PoolItem poolItem = GetBreaksObject(PosPool[posKeys]);

				if (poolItem == null)
				{
					// A name with no prefab is dropped so it is not retried on every frame.
					PosPool.Remove(posKeys);
					// The loop has to stop after any change, because removing an entry invalidates
					// the foreach enumerator over PosPool.Keys.
					break;
				}
				
				Vector3 newPos = posKeys;
				
				if (isParentMove == true)
				{
					newPos.x -= prevBGx;
				}
				else 
				{	
					newPos.x += DistanceX;
				}
				// Spawned objects are flattened to z = 0 regardless of the recorded depth.
				newPos.z = 0f;

				
				poolItem.transform.position = newPos;

				ActiveObject(poolItem, posKeys);
				
				PosPool.Remove(posKeys);
				break;
			}
		}
	}

	/// <summary>
	/// Items are only hidden, not removed from Pool, so they stay reusable; passing true also
	/// discards any pending spawn positions.
	/// </summary>
	public void ClearActiveList(bool isPosPool = false)
	{
		for (int i = 0, tCount = ActvieList.Count; i < tCount; ++i)
		{
			PoolItem item = ActvieList[i];
			
			if (item)
			{
				item.ActiveObject = false;
				item.gameObject.SetActive(false);
			}
		}
		
		ActvieList.Clear();
		
		if (isPosPool)
		{
			PosPool.Clear();
		}
	}

	protected virtual void InActiveObjectCheck()
	{
		for (int i = 0; i < ActvieList.Count; ++i)
		{
			PoolItem tItem = ActvieList[i];

			if (tItem)
			{
				Vector3 childtPos = tItem.transform.position;

				if (tItem.isNoneInActive == false)
				{
					// Because && binds tighter than ||, m_isForwardRemove gates only the x >
					// StartPosX test; the left, vertical and inactive checks always apply. Items
					// flagged isNoneInActive are never removed here.
					if (m_isForwardRemove && childtPos.x > StartPosX ||
						childtPos.x < EndPosX || childtPos.y < -3f || tItem.ActiveObject == false || childtPos.y > 8.0f)
					{

						ActvieList.RemoveAt(i);
						
						tItem.gameObject.SetActive(false);
						tItem.ActiveObject = false;        
					
						// Stops after RemoveAt so the shifted list is not walked with a stale
						// index, which means at most one item is removed per frame.
						break;
					}
				}
			}
		}
	}

	protected virtual void Update()
	{
		// While the game state is not running, neither spawning nor removal happens.
		if(Immortal<InGamePlayManager>.instance.GETAllGameStateRun == false)
		{
			return;
		}

		if (PosPool != null && PosPool.Count != 0)
		{
			// DistanceX is only read in the non-parent-moving branch, so it is refreshed only for
			// that case.
			if (isParentMove == false)
			{
				rangeFinding();
			}	
			
			ActiveObjectCheck();
		}
		
		InActiveObjectCheck();
	}
	
	protected virtual void rangeFinding()
	{
		if (Immortal<BarricadeManager>.instance)
		{
			// If no BarricadeManager instance exists, DistanceX keeps its last value.
			DistanceX = Immortal<BarricadeManager>.instance.transform.position.x;
		}
	}
	#endregion //object check

	override protected void OnDestroy()
	{
		base.OnDestroy();

		// The backing fields are used so that no collections are created during teardown; clearing
		// drops references without destroying any GameObjects.
		if (mPool != null)
		{
			mPool.Clear();
		}

		if (mPosPool != null)
		{
			mPosPool.Clear();
		}

		if (mActvieList != null)
		{
			mActvieList.Clear();
		}
	}

}
