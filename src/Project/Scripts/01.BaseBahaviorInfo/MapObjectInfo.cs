using System;
using UnityEngine;


/// <summary>
/// Map object info.
/// </summary>
public class MapObjectInfo : MonoBehaviour
{
	/// <summary>
	/// 장애물에 데미지를 무시하는 태크.
	/// </summary>
	private const string notDamageBarricade = "NotDamageBarricade";
	
	
	/// <summary>
	/// 이동속도.
	/// </summary>
	public float moveSpeed;
	
	/// <summary>
	/// 사운드.
	/// </summary>
	public AudioClip Sound;
	
	/// <summary>
	/// The left chache.
	/// </summary>
	private Vector3 leftChache;
	
	/// <summary>
	/// The tran.
	/// </summary>
	private Transform m_Tran;
		
	/// <summary>
	/// The pool item.
	/// </summary>
	private PoolItem mPoolItem;
	
	/// <summary>
	/// 스프라이트.
	/// </summary>
	private tk2dSprite mSprite;
	
	/// <summary>
	/// The C_ no gravity.
	/// </summary>
	private static UnityEngine.Object m_NoGravity;

	/// <summary>
	/// The pc stat info.
	/// </summary>
	private PCStatInfo pcStatInfo;
	
	/// <summary>
	/// 자신의 트랜스폼.
	/// </summary>
	/// <value>The transform.</value>
	protected Transform transform
	{
		get
		{
			if(m_Tran == null)
			{
				m_Tran = base.transform;
			}
			return m_Tran;
		}
	}
	
	/// <summary>
	/// The position.
	/// </summary>
	/// <value>The position.</value>
	public Vector3 Position
	{
		set { transform.position = value; }
		get {return transform.position; }
	}
	
	/// <summary>
	/// PoolItem.
	/// </summary>
	/// <value>The poolitem.</value>
	protected PoolItem poolitem
	{
		set{mPoolItem = value;}
		
		get 
		{ 
			if(mPoolItem == null)
			{
				mPoolItem = GetComponent<PoolItem>();
			}
			return mPoolItem;
		}
	}
	
	/// <summary>
	/// 스프라이트.
	/// </summary>
	/// <value>The sprite.</value>
	public tk2dSprite Sprite
	{
		set{mSprite = value;}
		
		get 
		{ 
			if(mSprite == null)
			{
				mSprite = GetComponent<tk2dSprite>();
			}
			return mSprite;
		}
	}
	
	/// <summary>
	/// 중력이 없어지는 GameObject.
	/// </summary>
	/// <value>The C_ no gravity.</value>
	private UnityEngine.Object NoGravity
	{
		get
		{
			if(m_NoGravity == null)
			{
		        m_NoGravity = Immortal<ResourceManager>.instance.ResourcesLoad(string.Format("{0}NoGravity",LANVAREX.TK2DResourcesPath.MapPath));
		    }
		    return m_NoGravity;
		}
	}
	
	/// <summary>
	/// PCStat정보.
	/// </summary>
	/// <value>The GETP c_ stat info.</value>
	public PCStatInfo GETPCStatInfo
	{
		get
		{
			if(pcStatInfo == null)
			{
				pcStatInfo = Immortal<InGamePlayManager>.instance.GetPlayerInfo;
			}
 
			return pcStatInfo;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		AwakeInit();
	}

	/// <summary>
	/// Awake the init.
	/// </summary>
	public virtual void AwakeInit()
	{
		leftChache = Vector3.left;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Initialize();
	}
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public virtual void Initialize()
	{
		var objBody = Immortal<ResourceManager>.instance.LoadPrefap(NoGravity, gameObject);
		
		BoxCollider2D parentBoxCollider = GetComponent<BoxCollider2D>();
		if(parentBoxCollider)
		{
			var boxColliderclone = objBody.AddComponent<BoxCollider2D>();
			boxColliderclone.size = parentBoxCollider.size;
			boxColliderclone.center = parentBoxCollider.center;
		}
		else
		{
			var circleCollider = GetComponent<CircleCollider2D>();
			if(circleCollider)
			{
				var circleCollider2DClone = objBody.AddComponent<CircleCollider2D>();
				circleCollider2DClone.radius = circleCollider.radius;
				circleCollider2DClone.center = circleCollider.center;
			}
		}
	}
	
	/// <summary>
	/// Shows the object.
	/// </summary>
	public virtual void ShowObject()
	{
		gameObject.SetActive(true);
		rigidbody2D.isKinematic = false;
		transform.localEulerAngles = Vector3.zero;
	}
	
	/// <summary>
	/// Plaies the sound.
	/// </summary>
	protected void PlaySound()
	{
		Immortal<AudioManager>.instance.PlaySound(Sound, false);
	}
	
	/// <summary>
	/// Plaies the sound.
	/// </summary>
	/// <param name='sound'>Sound.</param>
	protected void PlaySound(AudioClip sound)
	{
		Immortal<AudioManager>.instance.PlaySound(sound, false);
	}
	
	/// <summary>
	/// Hides the object.
	/// </summary>
	protected virtual void HideObject(bool isPlaySound = false)
	{
		if(isPlaySound)
		{
			PlaySound();
		}
		
		gameObject.SetActive(false);
		
		if(poolitem != null)
		{
			poolitem.ActiveObject = false;
		}
	}
	
	/// <summary>
	/// Triggers the enter event body.
	/// </summary>
	/// <param name='go'>Go.</param>
	protected virtual void TriggerEnterEventBody(GameObject go)
	{
	}
	
	/// <summary>
	/// Triggers the enter event weapon.
	/// </summary>
	/// <param name='go'>Go.</param>
	protected virtual void TriggerEnterEventWeapon(GameObject go)
	{
	}
	
	/// <summary>
	/// Triggers the enter event effect.
	/// </summary>
	/// <param name='go'>Go.</param>
	protected virtual void TriggerEnterEventEffect(GameObject go)
	{
	}
	
	/// <summary>
	/// Triggers the enter event object.
	/// </summary>
	/// <param name='go'>Go.</param>
	protected virtual void TriggerEnterEventObject(GameObject go)
	{
	}
	
	/// <summary>
	/// Collision the event.
	/// </summary>
	protected virtual void CollisionEvent()
	{
	}
	
	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name='other'>Other.</param>
	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		if(other == null)
		{
			return ;
		}
		
		if(other.gameObject.tag.CompareTo(notDamageBarricade) == 0)
		{
			return ;
		}
		
		int layer = other.gameObject.layer;
		if(layer == LANVAREX.LayerNumber.PCBodyLayer
			|| (other.gameObject.name.CompareTo("BoxEvent") == 0 && this.gameObject.layer == LANVAREX.LayerNumber.BARRICADELayer))
		{
			TriggerEnterEventBody(other.gameObject);
		}
		else if(layer ==  LANVAREX.LayerNumber.PCWeapoLayer)
		{
			TriggerEnterEventWeapon(other.gameObject);
		}
		else if(layer == LANVAREX.LayerNumber.PCGEffectLayer 
			|| layer == LANVAREX.LayerNumber.CommonEffectLayer 
			|| layer == LANVAREX.LayerNumber.NPCGEffectLayer)
		{
			TriggerEnterEventEffect(other.gameObject);
		}
		else if(layer == LANVAREX.LayerNumber.DefaultLayer)
		{
			TriggerEnterEventObject(other.gameObject);
		}
	}
	
	/// <summary>
	/// Update.
	/// </summary>
	protected virtual void Update()
	{
		if(moveSpeed != 0)
		{
			if(Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
			{
				Position += leftChache * moveSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;
			}
			else if(GETPCStatInfo != null && GETPCStatInfo.IsDie)
			{
				Position += leftChache * moveSpeed * Time.deltaTime ;
			}
		}
	}
}
