using System.Collections;
using System.Collections.Generic;
using LANVAREX;
using UnityEngine;

/// <summary>
/// Base of every hero (PCBehavior), monster (NPCBehavior) and boss (BossBehavior).
/// Holds the character's state machine (one CharacterStateRoot component per state), the
/// tk2d sprite and animator, the stat component, the ground check and the life cycle:
/// Awake → Init + InitFsm, Start → LateInit, first time grounded → isGroundInit,
/// each frame → RunTimeEvent while the game runs, AllGameStopEvent while it stands still.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
	public global::FSM.FSM<CharacterAction, CharacterState, CharacterBehavior> FSM;

	protected List<CharacterState> playerStates = new List<CharacterState>();
	protected List<CharacterAction> playerActions = new List<CharacterAction>();

	/// <summary>Effect sound names (index = the animation event's eventInt for heroes).</summary>
	public string[] SoundList = new string[0];
	/// <summary>Voice names: [0] damaged, [1] dying.</summary>
	public string[] VoiceList = new string[0];

	protected bool isLiving = true;
	protected Vector3 m_GroundPos;
	protected Color mColor = Color.white;
	protected tk2dSprite mSprite;

	private tk2dSpriteAnimator mAnimator;
	private CharacterStatInfo mStatInfo;
	private DisplayDamaged mDisplayDamaged;
	private BoxCollider2D mBodyCollision;
	private Transform mGroundCheck;
	private bool isFsmStarted;
	private bool isGroundInitComplete;
	private HashSet<KeyValuePair<CharacterState, CharacterAction>> registeredEvents = new HashSet<KeyValuePair<CharacterState, CharacterAction>>();

	#region Properties

	public CharacterState GETCurrentState
	{
		get { return FSM.Current_State; }
	}

	public tk2dSpriteAnimator GETAnimator
	{
		get
		{
			if (mAnimator == null)
			{
				mAnimator = GetComponent<tk2dSpriteAnimator>();
			}
			return mAnimator;
		}
	}

	public tk2dSprite GETSprite
	{
		get
		{
			if (mSprite == null)
			{
				mSprite = GetComponent<tk2dSprite>();
			}
			return mSprite;
		}
	}

	public virtual Color GETColor
	{
		get { return mColor; }
		set
		{
			mColor = value;
			if (GETSprite)
			{
				GETSprite.color = value;
			}
		}
	}

	public CharacterStatInfo GETStatInfo
	{
		get
		{
			if (mStatInfo == null)
			{
				mStatInfo = GetComponent<CharacterStatInfo>();
			}
			return mStatInfo;
		}
	}

	public DisplayDamaged GetDisplayDamaged
	{
		get
		{
			if (mDisplayDamaged == null)
			{
				mDisplayDamaged = GetComponent<DisplayDamaged>();
			}
			return mDisplayDamaged;
		}
	}

	/// <summary>The body's box collider: on the child "Body" if there is one, else on the character.</summary>
	public BoxCollider2D BodyCollision
	{
		get
		{
			if (mBodyCollision == null)
			{
				Transform body = transform.FindChild("Body");
				mBodyCollision = body ? body.GetComponent<BoxCollider2D>() : null;
				if (mBodyCollision == null)
				{
					mBodyCollision = GetComponent<BoxCollider2D>();
				}
			}
			return mBodyCollision;
		}
	}

	public Vector3 Position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public float PositionX
	{
		get { return transform.position.x; }
		set
		{
			Vector3 pos = transform.position;
			pos.x = value;
			transform.position = pos;
		}
	}

	/// <summary>Where the feet are: the child "GroundCheck", else the bottom of the body collider.</summary>
	public Vector3 GroundPosition
	{
		get
		{
			if (mGroundCheck == null)
			{
				mGroundCheck = transform.FindChild("GroundCheck");
			}
			if (mGroundCheck)
			{
				return mGroundCheck.position;
			}
			BoxCollider2D body = BodyCollision;
			if (body)
			{
				Vector3 bodyPos = body.transform.position;
				float bottom = bodyPos.y + body.center.y - body.size.y * 0.5f;
				return new Vector3(bodyPos.x, bottom - 0.1f, bodyPos.z);
			}
			return Position;
		}
	}

	public Vector3 GETGroundPos
	{
		get { return m_GroundPos; }
	}

	public bool isGrounded
	{
		get { return GroundCheck(GroundPosition); }
	}

	private static int GroundLayerMask
	{
		get
		{
			return 1 << LayerNumber.FLOWGroupLayer | 1 << LayerNumber.BOSSFLOWGroupLayer1 | 1 << LayerNumber.BOSSFLOWGroupLayer2;
		}
	}

	#endregion

	#region Life cycle

	void Awake()
	{
		Init();
		InitFsm();
	}

	void Start()
	{
		LateInit();
	}

	protected virtual void Init()
	{
		mSprite = GetComponent<tk2dSprite>();
		if (mSprite)
		{
			mColor = mSprite.color;
		}
	}

	protected virtual void LateInit()
	{
	}

	/// <summary>Makes the state machine; subclasses add their states, then call RegisterState.</summary>
	protected virtual void InitFsm()
	{
		FSM = new global::FSM.FSM<CharacterAction, CharacterState, CharacterBehavior>(this);
	}

	/// <summary>Called once, the first time the character stands on the ground.</summary>
	protected virtual void isGroundInit()
	{
	}

	/// <summary>Stops what the character is doing (coroutines and pending invokes).</summary>
	protected virtual void Initialize()
	{
		StopAllCoroutines();
		CancelInvoke();
	}

	protected virtual void Update()
	{
		if (!isGroundInitComplete && isGrounded)
		{
			isGroundInitComplete = true;
			isGroundInit();
		}

		if (Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
		{
			RunTimeEvent();
		}
		else
		{
			AllGameStopEvent();
		}
	}

	protected virtual void RunTimeEvent()
	{
	}

	protected virtual void AllGameStopEvent()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	/// <summary>Lets go of everything the character holds before it is destroyed.</summary>
	public void AllObjectDestroy()
	{
		StopAllCoroutines();
		CancelInvoke();

		if (GETAnimator)
		{
			GETAnimator.AnimationCompleted = null;
			GETAnimator.AnimationEventTriggered = null;
		}

		CharacterStateRoot[] states = GetComponents<CharacterStateRoot>();
		for (int i = 0; i < states.Length; i++)
		{
			Destroy(states[i]);
		}
	}

	#endregion

	#region State machine

	/// <summary>Initialises a state component with its owner and its sound/voice, and returns it.</summary>
	protected CharacterStateRoot RootCharacterState(CharacterStateRoot state, string sound = null, string voice = null)
	{
		state.OnInitialize(this);
		state.stateSound = sound;
		state.stateVoice = voice;
		return state;
	}

	/// <summary>Each action leads to its state (same index) from every state of the character.</summary>
	protected void RegisterState(CharacterState[] states, CharacterAction[] actions)
	{
		int count = Mathf.Min(states.Length, actions.Length);
		for (int from = 0; from < states.Length; from++)
		{
			for (int i = 0; i < count; i++)
			{
				var key = new KeyValuePair<CharacterState, CharacterAction>(states[from], actions[i]);
				if (registeredEvents.Add(key))
				{
					FSM.RegistEvent(states[from], actions[i], states[i]);
				}
			}
		}
	}

	/// <summary>
	/// Hooks the animator's completion and event callbacks (null clears them), then moves the state
	/// machine by the action; the new state plays its clip. The first action enters its state directly.
	/// </summary>
	public virtual void Action(CharacterAction NewAction, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationComplete = null, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationTrigger = null)
	{
		if (!playerActions.Contains(NewAction)) return;
		tk2dSpriteAnimator animator = GETAnimator;
		if (animator)
		{
			animator.AnimationCompleted = animationComplete;
			animator.AnimationEventTriggered = animationTrigger;
		}

		if (isFsmStarted || FSM.Current_State != default(CharacterState))
		{
			isFsmStarted = true;
			FSM.ChangeState(NewAction);
			return;
		}

		int index = playerActions.IndexOf(NewAction);
		if (index >= 0 && index < playerStates.Count)
		{
			isFsmStarted = true;
			FSM.Enable(playerStates[index]);
		}
	}

	#endregion

	#region Damage / death

	public bool DieConfirm()
	{
		CharacterStatInfo stat = GETStatInfo;
		if (stat == null)
		{
			return !isLiving;
		}
		return stat.IsDie;
	}

	/// <summary>Lowers HP; true when hit and still alive, false when already dead or killed by this hit.</summary>
	protected virtual bool TakeDamaged(int damagedValue)
	{
		CharacterStatInfo stat = GETStatInfo;
		if (stat == null || DieConfirm())
		{
			return false;
		}

		stat.Damage(damagedValue);
		if (stat.IsDie)
		{
			DieEventStart();
			return false;
		}
		return true;
	}

	protected virtual void DieEventStart()
	{
		isLiving = false;
	}

	#endregion

	#region Ground

	/// <summary>True when ground lies on the line from the character to pos.</summary>
	protected bool GroundCheck(Vector3 pos)
	{
		return Physics2D.Linecast(Position, pos, GroundLayerMask);
	}

	/// <summary>Waits until the character stands on the ground, then invokes the method after the delay.</summary>
	protected void GroundCheckInvoke(string methodName, float delay)
	{
		StartCoroutine(GroundCheckInvokeRoutine(methodName, delay));
	}

	private IEnumerator GroundCheckInvokeRoutine(string methodName, float delay)
	{
		while (!isGrounded)
		{
			yield return null;
		}
		Invoke(methodName, delay);
	}

	#endregion
}
