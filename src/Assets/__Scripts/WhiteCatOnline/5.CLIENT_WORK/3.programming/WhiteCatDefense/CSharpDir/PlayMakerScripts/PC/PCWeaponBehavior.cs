/*
 * Turns the player weapon's trigger hits into damage, hit sounds, knockback, short game-speed
 * changes and hit effects. For an NPC body, OnTriggerEnter2D derives an attack name and sound
 * index from the current weapon clip and fills the EffectCommand registered under ViewEffect.
 * isAttack is true only around the by-name call that delivers damage to the NPC. m_ColliderList
 * allows one hit per collider per animation event and is cleared when an event fires or the clip
 * completes. Hits on bit balls in the effect layer only play a sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANVAREX;

public class EffectCommand : Command
{
	public Vector3 Pos;
	public float angle;
	public bool isAttack;
	public int SoundIndex;
	public bool isSkill;

	public List<Vector3> randPosList;

	private PCWeaponBehavior weapon;
	/// <summary>
	/// Holds 20 offsets with x in [-1,1] and y in [0,1]; the integer Random.Range(0, 20) in Excute
	/// picks indices 0 to 19.
	/// </summary>
	private int randCount = 20;

	public EffectCommand(PCWeaponBehavior _weapon)
	{
		weapon = _weapon;

		// The list exists only when DamageEffect lacks "none"; isSkill is set true only under the
		// same test, so Excute reads the list only when it exists.
		if(!weapon.m_SkillInfo.DamageEffect.Contains("none"))
		{
			randPosList = new List<Vector3>();

			float min = -1f;
			float max = 1f;

			for(int i = 0; i < randCount; i++)
			{
				randPosList.Add(new Vector3(UnityEngine.Random.Range(min , max) , UnityEngine.Random.Range(0f , max)));
			}
		}
	}

	/// <summary>
	/// Returns false and shows nothing outside the damage call, because isAttack is true only while
	/// that call runs.
	/// </summary>
	public override bool Excute ()
	{
		if(weapon == null || !isAttack)
		{
			return false;
		}

		// Skill hits scatter the effect by a random offset; the effect is then rotated about z by
		// angle.
		var hitEffect = Immortal<EffectManager>.instance.ShowEffect("PC_ATTACTEFFECT" , Pos + (isSkill ? randPosList[UnityEngine.Random.Range( 0 , randCount )] : Vector3.zero));

		hitEffect.transform.localEulerAngles = Vector3.forward * angle;

		weapon.PlaySound(SoundIndex);

		if(isSkill && weapon.m_SkillInfo.CameraShake)
		{
			Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll);
		}

		return true;
	}
}

public class PCWeaponBehavior : MonoBehaviour
{
	public static readonly string ViewEffect = "PCWeaponBehavior_ViewEffect";

	/// <summary>
	/// Critical multiplier; an attack of 101 gives 151.5, truncated to 151.
	/// </summary>
	const float CHRITICAL_X1_5 = 1.5f;

	public TransformationGameSpeed[] SpeedControlByAttack;
	public Vector2[] KnockBackValues;
	public Vector2 npcAirKnockBackValue;
	public Vector2 BackKnockBackValue;
	public AudioClip[] HitSound;
	public float[] attackAngle;

	private EffectCommand effectCommand;
	public float npcDamagedAfterStopTime;
	public float GETNpcDamagedAfterStopTime { get { return npcDamagedAfterStopTime; } }

	//*****    노티파이 이벤트 체크 변수  *****//
	protected List<Collider2D> m_ColliderList = new List<Collider2D>();
	/// <summary>
	/// Counts animation events since the clip started; completion resets it to 0.
	/// </summary>
	protected int m_iEventCount;

	private tk2dSpriteAnimator mWeaponAnimator;
	public tk2dSpriteAnimator GETWeaponAnimator
	{
		get
		{
			if(mWeaponAnimator == null)
			{

				mWeaponAnimator = GetComponent<tk2dSpriteAnimator>();

			}
			return mWeaponAnimator;
		}
	}

	private bool isSlowSwitch;
	private PCStatInfo m_PcStat;

	[HideInInspector]
	public SkillInfo m_SkillInfo;

	void Start()
	{

		Init();
	}

	protected virtual void Init()
	{
		m_SkillInfo = Singleton<DataManager>.instance.GetSkillInfo().Value;
		m_PcStat = Immortal<InGamePlayManager>.instance.GetPlayerInfo;

		effectCommand = new EffectCommand(this);
		Singleton<CommandManager>.instance.Add(ViewEffect,effectCommand);
	}

	void OnDestroy()
	{

		Singleton<CommandManager>.instance.Remove(ViewEffect);
	}

	private void SetAnimationisNULLEvent()
	{

		SetAnimationEvent(null);
	}

	/// <summary>
	/// Passing null makes GETWeaponAnimator fetch this object's animator again before the two
	/// handlers are attached to it.
	/// </summary>
	private void SetAnimationEvent(tk2dSpriteAnimator animator)
	{

		mWeaponAnimator = animator;

		GETWeaponAnimator.AnimationCompleted = WaeponAnimationCompleted;

		GETWeaponAnimator.AnimationEventTriggered = WaeponAnimationEventTriggered;

	}

	/// <summary>
	/// Each event opens a new hit window: clearing the list lets the same collider be hit again.
	/// </summary>
	protected virtual void WaeponAnimationEventTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		m_iEventCount++;
		m_ColliderList.Clear();
	}

	protected virtual void WaeponAnimationCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		m_iEventCount = 0;
		m_ColliderList.Clear();
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if(other == null)
		{
			return;
		}

		int otherLayer = other.gameObject.layer;
		string animationName = GETWeaponAnimator.CurrentClip.name;
		if(otherLayer == LayerNumber.NPCGEffectLayer)
		{
			if(other.GetComponent<BitBallBehavior>() == null)
			{
				return;
			}
			// Drops everything up to the first underscore and appends "Damaged", so "PC_Attack2"
			// becomes "Attack2Damaged"; with no underscore, idx is 0 and nothing is removed.
			int idx = animationName.IndexOf("_") + 1;
			animationName = animationName.Remove( 0, idx );
			animationName = animationName + "Damaged";
			var soundIndex = GetIndex(animationName);
			var index = 0;
			// GetIndex gives 0 or 1 for ground attacks 1 and 2 and 2 or more for the rest, so a
			// bit ball plays HitSound 0 or 1.
			if(soundIndex >= 2)
			{
				index = 1;
			}

			PlaySound(index);
		}
		else if(otherLayer == LayerNumber.NPCBodyLayer)
		{
			var parent = other.transform.parent;

			var npc = parent.GetComponent<EnemyBehavior>();
			if(npc == null)
			{
				return;
			}

			// Sorting happens before the duplicate check, so repeated contacts in one event still
			// re-sort.
			Immortal<TK2DHelper>.instance.AttackLayerSort(other.transform.gameObject , TK2DHelper.SortType.NPC_DAMAGED );

			if(ContainDictionary(other , animationName))
			{
				int soundIndex;
				// The critical bonus is applied before the skill multiplier, so they stack: 100
				// becomes 150 on a critical, then 300 with a DamageMultiply of 2.
				var damage = GetAttackDamage(parent);

				if(animationName.Contains("Skill"))
				{
					// A skill clip name containing "1" gets index 5; every other skill gets 6.
					soundIndex = animationName.Contains("1") ? 5 : 6;
					animationName = "SkillAttackDamaged";
					damage = (int)(damage * m_SkillInfo.DamageMultiply);

					if(!m_SkillInfo.DamageEffect.Contains("none"))
					{
						effectCommand.isSkill = true;
					}
				}
				else
				{
					int idx = animationName.IndexOf("_") + 1;
					animationName = animationName.Remove( 0, idx );
					animationName = animationName + "Damaged";
					soundIndex = GetIndex(animationName);
					effectCommand.isSkill = false;
				}

				// Indices 0 to 4 overwrite the 2 that a critical set in GetAttackDamage; for skill
				// indices 5 and 6, the earlier value, including that 2, stays.
				switch(soundIndex)
				{
					case 0:
					case 1:
					case 2:
						effectCommand.SoundIndex = soundIndex;
						break;

					case 3:
						effectCommand.SoundIndex = 1;
						break;

					case 4:
						effectCommand.SoundIndex = 2;
						break;
				}

				// A boss only records which of its colliders was hit and gets no knockback.
				var boss = parent.GetComponent<BossBehavior>();

				if(boss!=null)
				{
					boss.HitRegion = other.name;
				}
				else
				{
					AttackEvent(parent, animationName, soundIndex, npc);
				}
				
				effectCommand.Pos = other.transform.position;
				// An index outside attackAngle, such as 5 or 6 with a shorter array, gets a random
				// angle from 0 to 360.
				effectCommand.angle = attackAngle.Length <= soundIndex || soundIndex < 0 ? UnityEngine.Random.Range( 0f , 360f ) : attackAngle[soundIndex];
				
				effectCommand.isAttack = true;
				UtilManager.CallFunctionFromTarget(parent.gameObject , animationName , damage);
				effectCommand.isAttack = false;

				// Speed control is skipped while a slowdown is still active or the NPC is dead;
				// SpeedControlByAttack is indexed by soundIndex, up to 6.
				if(!isSlowSwitch && !npc.DieConfirm())
				{
					TimeControl( SpeedControlByAttack[ soundIndex ]);
				}
			}
		}
	}

	private int GetIndex(string animationName)
	{
		// "Jump" adds 3 and the first digit from 1 to 3 adds that digit minus 1, so
		// "Jump2AttackDamaged" gives 4 and "Attack3Damaged" gives 2; with no digit, only the base
		// remains.
		var addIndex = animationName.Contains("Jump") ? 3 : 0;
		for(int i = 1 ; i <= 3 ; i++)
		{
			if(animationName.Contains(i.ToString()))
			{
				addIndex += i - 1;
				break;
			}
		}
		return addIndex;
	}

	protected virtual int GetAttackDamage(Transform parent)
	{
		int damage = m_PcStat.GetAttack;
		
		// A critical also sends SetCritical to the NPC.
		if(MathHelper.GetProbability( 0 , 99 , m_PcStat.Critical ))
		{
			effectCommand.SoundIndex = 2;
			float temp = damage * CHRITICAL_X1_5;
			damage = (int)temp;
			UtilManager.CallFunctionFromTarget(parent.gameObject ,"SetCritical");

		}

		return damage;
	}

	public void PlaySound(int index)
	{
		Immortal<AudioManager>.instance.PlaySound(HitSound[index]);
	}

	protected virtual void AttackEvent(Transform parent, string animationName , int index , EnemyBehavior enemy)
	{
		// 넉백이 없는 경우에는 아무것도 처리하지 않습니다..
		if(enemy == null || enemy.isNotUseKnockBack) {	return;	}

		// KnockBackValues is read before any other check, so it must cover every index that
		// reaches here.
		Vector2 knockBackValue = KnockBackValues[index];

		// An NPC with PositionX below 0.5 gets BackKnockBackValue and skips the finisher and quest
		// steps.
		if(enemy.PositionX < 0.5f)
		{
			enemy.rigidbody2D.velocity = BackKnockBackValue;
			return;
		}

		if(enemy.isGrounded)
		{
			enemy.rigidbody2D.velocity = knockBackValue; 
		}
		else
		{
			enemy.rigidbody2D.velocity = npcAirKnockBackValue; 
		}

		// The "3" test comes first, so any clip name containing 3 takes the finisher branch.
		if(animationName.Contains("3"))
		{
			LastAttackEvent(parent, enemy);
		}

		else if(animationName.Contains("Jump1"))
		{
			Jump1AttackEvent(enemy);
		}

		else if(animationName.Contains("Jump2"))
		{
			Jump2AttackEvent(parent, animationName);
		}
	}

	protected virtual void LastAttackEvent(Transform parent, EnemyBehavior npc)
	{
		if(npc!=null)
		{
			// A rising NPC gets ACTION_LASTDAMAGED; a falling or level one gets ACTION_DAMAGED.
			if(npc.rigidbody2D.velocity.y > 0)
			{
				npc.Action( CharacterAction.ACTION_LASTDAMAGED ,null , null );
			}
			else
			{
				npc.Action( CharacterAction.ACTION_DAMAGED ,null , null );
			}
		}
	}

	protected virtual void Jump1AttackEvent(EnemyBehavior npc)
	{
		// Adds 1 to two fixed quest ids for each first-jump-attack hit.
		Singleton<QuestManager>.instance.GlobalQueckCheck (24000001, 1);
		Singleton<QuestManager>.instance.GlobalQueckCheck (24000014, 1);
	}

	protected virtual void Jump2AttackEvent(Transform parent, string AnimationName)
	{
		Singleton<QuestManager>.instance.GlobalQueckCheck (24000002, 1);
		Singleton<QuestManager>.instance.GlobalQueckCheck (24000015, 1);
	}

	/// <summary>
	/// Returns true only for the first contact of a collider since the last clear and records it;
	/// animationName is not used.
	/// </summary>
	protected virtual bool ContainDictionary(Collider2D parent , string animationName)
	{
		bool isCheck = m_ColliderList.Contains( parent );

		if( ! isCheck )
		{
			m_ColliderList.Add( parent );
		}

		return !isCheck;
	}

	private void TimeControl(TransformationGameSpeed speed)
	{
		isSlowSwitch = true;
		Immortal<CustomTimeManager>.instance.ControlGameSpeed(speed);
		// Invoke counts scaled time, so if the scale stays at 0.1, a holdingTime of 0.2 gives 0.02
		// scaled seconds, about 0.2 real seconds.
		Invoke("ResetSwitch" , speed.holdingTime * Time.timeScale);
	}

	private void ResetSwitch()
	{
		isSlowSwitch = false;
	}
}
