/*
 * Builds named pools of tk2d effect objects and shows, moves and hides them during play. Init
 * makes two holder transforms under the manager, one with FlowScroll attached, then fills pools
 * chosen by game mode, chapter, stage and the selected character. Callers ask for an effect by
 * name or by object through ShowEffect, and every overload ends in ReturnShowEffect, which sets
 * sort order, position, scale, parent and animation callbacks. GetEffect and HideEffect scan a
 * name's pool list using each item's ActiveObject flag. Update runs InActiveObjectCheck every
 * frame, and OnDestroy destroys every child of the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class EffectManager : ObjectPoolBase<EffectManager> 
{
    Transform mMoveParent;
    Transform mNotMoveParent;

    /// <summary>
    /// Pool size for item effects. Only ItemEffectCreate uses it; the other pools in this class are
    /// created with 1.
    /// </summary>
    private int ItemDefaultPoolCount = 5;

    protected override void Init()
    {
        // Base setup runs first, and the StartPosX, EndPosX and defaultPoolCount values set here
        // replace whatever it left in them.
        base.Init();
        StartPosX = 13f;
        EndPosX = -15f;
        defaultPoolCount = 5;
		//상위에 켄버스를 두면 줌 인/아웃 시 사이즈가 변해서 항상 원래의 UI를 유지하지 못하는 문제로 인해 따로 만들어서 카메라 무빙에 영향받지 않게 수정
        mMoveParent = new GameObject("Move_Parent").transform;
		mMoveParent.parent = transform;
        // Only this holder gets FlowScroll, so the isMoveing flag in ReturnShowEffect decides
        // whether a shown effect sits under it.
        mMoveParent.gameObject.AddComponent<FlowScroll>();

        mNotMoveParent = new GameObject("Not_MoveParent").transform;
        mNotMoveParent.parent = transform;

        // The pool-building calls run in this order, and the super attack and character steps
        // follow each pool with ChangeKey calls.
        ItemEffectCreate();
        NPCEffectCreate();
        SuperAttackEffectCreate();
        CharacterEffectCreate();
    }

    void CharacterEffectCreate()
    {
        //이펙트 캐릭터 - PCCommon
        CreatePool(
            LANVAREX.TK2DResourcesPath.PCCommonEffectPath,
            1
            );

        // joun adds the blade pool, kuwan adds blade and Kuwanwoo, and jangbi adds blow and
        // JangBi. Any other value adds no character-specific pool.
        switch (Singleton<PlayerAccountManager>.instance.selectChar)
        {
            //이펙트 캐릭터 - 조운
            case LANVAREX.PlayerCharacterType.joun:

                CreatePool(
                LANVAREX.TK2DResourcesPath.PCBladeEffectPath,
                1
                );

                break;

            //이펙트 캐릭터 - 관우
            case LANVAREX.PlayerCharacterType.kuwan:
                //Blade
                CreatePool(
                LANVAREX.TK2DResourcesPath.PCBladeEffectPath,
                1
                );

                //Kuwanwoo
                CreatePool(
                LANVAREX.TK2DResourcesPath.PCKuwanwooEffectPath,
                1
                );

                break;

            //이펙트 캐릭터 - 장비
            case LANVAREX.PlayerCharacterType.jangbi:

                //Blow
                CreatePool(
               LANVAREX.TK2DResourcesPath.PCBlowEffectPath,
               1
               );

                //Jangbi
                CreatePool(
                LANVAREX.TK2DResourcesPath.PCJangBiEffectPath,
                1
                );
                break;

            default:
                break;
        }

        //이펙트 캐릭터 - Public
        CreatePool(
            LANVAREX.TK2DResourcesPath.PublicCommonEffectPath,
            1
            );

        //이펙트 캐릭터 - Horse
        CreatePool(
            LANVAREX.TK2DResourcesPath.PCHorseEffectPath,
            1
            );

        //이펙트 캐릭터 - 깃발 :: 스테이지 선택 좌,우,중 이펙트
        CreatePool(
            LANVAREX.TK2DResourcesPath.FlagEffectPath + "Public_Flag",
            1
            );

        // Runs after all the pools above exist. It passes the stat's charge-attack and attack
        // effect names to ChangeKey with fixed keys.
        LANVAREX.PCStat stat = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus;
        //강타 키
        ChangeKey(stat.ChargeAttackEffect, "PC_ChargeAttack");
        //공격 이펙트 키
        ChangeKey(stat.AttackEffect, "PC_ATTACTEFFECT");
    }

    void SuperAttackEffectCreate()
    {
        LANVAREX.EquipItemInfo itemInfo = null;
        // Chapter 0 outside Infinity mode reads item info fetched with 6000001 and 1. Every other
        // case takes the treasure slot from EquipItemManager. Both name and EffectName are read
        // below, so itemInfo has to be non-null here.
        if (Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity)
        {
            itemInfo = Singleton<DataManager>.instance.GetEquipItemInfo(
                6000001,
                1
                );

        }
        else
        {
            itemInfo = Singleton<EquipItemManager>.instance[(int)LANVAREX.equipitemType.Treasure];
        }

        CreatePool(
            LANVAREX.TK2DResourcesPath.SuperAttackEffectPath + itemInfo.name,
            1
            );

        ChangeKey(itemInfo.name, "SuperAttack");

        // The charge pool path ends in EffectName, while the pool above ends in name, so each gets
        // its own ChangeKey key.
        CreatePool(
          LANVAREX.TK2DResourcesPath.SuperAttackChargeEffectPath + itemInfo.EffectName,
          1
          );

        ChangeKey(itemInfo.EffectName, "PC_SuperAttack");
    }

    void NPCEffectCreate()
    {
        LANVAREX.GameMode mode = Singleton<DataManager>.instance.GETGameMode;
        // Infinity mode makes one object per stage key. For stage 3 with EffectName "X", the path
        // is NpcEffectPath + "Stage3/Special/X", passed with -1.
        if (mode == LANVAREX.GameMode.Infinity)
        {
            Dictionary<int, LANVAREX.InfinityPoolInfo> pool = Singleton<DataManager>.instance.InfinityPoolInfoDictionary;

            foreach (int stage in pool.Keys)
            {
                CreatePoolOneObject(
                         LANVAREX.TK2DResourcesPath.NpcEffectPath + "Stage" + stage + "/Special/" + pool[stage].EffectName,
                         -1
                         );
            }
        }
        else
        {
            //이펙트 Npc 스테이지 별
           CreatePool(
                LANVAREX.TK2DResourcesPath.NpcStageSpecialEffectPath,
                1
                );
        }
       
    }

    void ItemEffectCreate()
    {
		//이펙트 아이템 사용시
        CreatePool(
            LANVAREX.TK2DResourcesPath.ItemEffectPath,
            ItemDefaultPoolCount
            );
    }

	/// <summary>
	/// Init does not call this, so the lock-on pool exists only after another caller runs it.
	/// </summary>
	public void LockOnEffectCreate()
	{
		//락온 시 이펙트 :: 몬스터-보스 적용
		CreatePool(
		    LANVAREX.TK2DResourcesPath.PublicLockOnEffectPath,
		    1
		    );


	}

    public void BossEffectCreate()
    {
        StringBuilder path = new StringBuilder(LANVAREX.TK2DResourcesPath.NpcStageEffectPath);
        // Stage 7 appends "FinalBoss"; any other stage appends "MiddleBoss".
        path.Append(Singleton<DataManager>.instance.Stage == 7 ? "FinalBoss" : "MiddleBoss");

        CreatePool(
        path.ToString(),
        1
        );
    }

    //이펙트를 사용할 때 호출하자.
    public GameObject ShowEffect(GameObject effect, Vector3 positon, float scale = 1f, bool isMoveing = false, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger = null, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        // If the object has no PoolItem, item is null and ReturnShowEffect returns null.
        PoolItem item = effect.GetComponent<PoolItem>();

        return ReturnShowEffect(item, positon, scale, isMoveing, trigger, complete);
    }


    public GameObject ShowEffect(string EffectName, Vector3 positon, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        // This overload requires a trigger callback and fixes the scale at 1 with the effect not
        // moving.
        return ShowEffect(EffectName, positon, 1f, false, trigger, complete);
    }

    public GameObject ShowEffect(string EffectName, Vector3 positon, float scale = 1f, bool isMoveing = false,  System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> update = null , System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> last = null)
    {
        // Looks up the PoolItem by name through the base class. A null result makes the call
        // return null.
        PoolItem item = GetBreaksObject(EffectName);

        return ReturnShowEffect(item, positon, scale, isMoveing, update, last);
    }

    public EffectDamageBase ShowDamageEffect(string EffectName, Vector3 positon, float scale = 1f, bool isMoveing = false, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger = null, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        // Adds EffectDamageBase when it is missing, so a shown effect always comes back with one.
        // Returns null when the show failed.
        GameObject obj = ShowEffect(EffectName, positon, scale, isMoveing, trigger, complete);
        if(obj)
        {
            EffectDamageBase item = obj.GetComponent<EffectDamageBase>();
            if(item == null)
            {
                item = obj.AddComponent<EffectDamageBase>();
            }
            return item;
        }
        return null;
    }
    

    private GameObject ReturnShowEffect(PoolItem item, Vector3 positon, float scale, bool isMoveing, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete)
    {
        if (item == null)
        {
            return null;
        }

        GameObject targetEffect = item.gameObject;

        // Sort order is set before the item is activated and placed.
        EffectSortLayerSetting(ref targetEffect);

        ActiveObject(item, positon);

        item.transform.position = positon;

        // Uniform scale; for example, scale 2 gives a localScale of (2,2,2).
        item.transform.localScale = Vector3.one * scale;

        // Assigning Transform.parent keeps the world position, so the position set above stays
        // after the move between holders.
        item.transform.parent = isMoveing ? mMoveParent : mNotMoveParent;

        tk2dSpriteAnimator sprite = item.GetComponent<tk2dSpriteAnimator>();

        if (sprite != null)
        {
            sprite.Play();
            // Both callbacks are assigned on every show, so passing null clears handlers left from
            // an earlier use of this pooled object.
            sprite.AnimationEventTriggered = trigger;
            sprite.AnimationCompleted = complete;
        }

        EffectBase eBase = item.GetComponent<EffectBase>();

        if (eBase != null)
        {
            // EffectBase.ShowEffect runs last, after the transform and animation are set up.
            eBase.ShowEffect();
        }

        return item.gameObject;
    }

    public void UpdateEffectPosition(string effectName, Vector3 position)
    {
        // Uses the forced lookup, so a name whose items are all active still returns its first
        // item to move.
        GameObject effect = GetEffect(effectName,true);
        if(effect)
        {
            effect.transform.position = position;
        }
    }
    
	public GameObject GetEffect(string effectName , bool isforcibly = false)
	{
        // A name that fails UtilManager.StringNullCheck returns null, and so does an unknown name.
        if (UtilManager.StringNullCheck(effectName))
        {
            return null;
        }

		if (Pool.ContainsKey(effectName))
		{
			List<PoolItem> pool = Pool[effectName]; 

			int maxCount = pool.Count;
			for (int i = 0; i < maxCount; i++)
			{
				PoolItem obj = pool[i];
				// Returns the first item whose ActiveObject is false. For [active, inactive,
				// inactive] it returns index 1. If every item is active, it returns index 0 only
				// when isforcibly is true and the list is not empty; otherwise it returns null.
				if (obj.ActiveObject == false) 
				{
					return obj.gameObject;
				}
			}

			if(isforcibly && maxCount > 0)
			{
				return pool[0].gameObject;
			}
		}
		return null;
	}

    /// <summary>
    /// 한가지 이펙트만 보이게 하기
    /// isAll이 false 이고 key 포지션을 넘겼을 경우 현재 포지션에 있는 이펙트만 삭제 
    /// </summary>
    /// <param name="EffectName"></param>
    /// <param name="isAll"></param>
    public void HideEffect(string EffectName, bool isAll = true, Vector3 key = default(Vector3))
    {
        if (UtilManager.StringNullCheck(EffectName))
        {
            return;
        }

        if (Pool.ContainsKey(EffectName))
        {
            List<PoolItem> pool = Pool[EffectName];

            int maxCount = pool.Count;

            for (int i = 0; i < maxCount; i++)
            {
                // isAll turns off every item in the list, whether it was shown or not, and clears
                // its flag.
                if (isAll)
                {
                    pool[i].gameObject.SetActive(false);
                    pool[i].ActiveObject = false;
                }
                else
                {
                    PoolItem item = pool[i];
                    // Only active items at the key position count. Unity's Vector3 == treats very
                    // close positions as equal. Only the first match is hidden, then the method
                    // returns.
                    if (item.ActiveObject && item.transform.position == key)
                    {
                        item.gameObject.SetActive(false);
                        pool[i].ActiveObject = false;
                        return;
                    }
                }
            }
        }
    }

    void EffectSortLayerSetting(ref GameObject effect)
    {
        PCBehavior player = Immortal<InGamePlayManager>.instance.GetPlayer;
        // Does nothing unless the effect has a tk2dSprite and the player, its game object and its
        // weapon sprite all exist.
        if (effect && effect.GetComponent<tk2dSprite>() && player && player.gameObject && player.GETWeaponSprite )
        {
            int pcOrderSort = Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
            tk2dSprite sprite = effect.GetComponent<tk2dSprite>();
            GameObject boss = Immortal<InGamePlayManager>.instance.GETBoss;
            if(boss != null)
            {
                // The order stacks above the weapon. With weapon order 10 and boss sprite order
                // 20, the effect gets 31; with no boss it gets 10 + 1 + 100 = 111.
                sprite.SortingOrder = pcOrderSort + boss.GetComponent<tk2dSprite>().SortingOrder;
            }
            else
            {
                sprite.SortingOrder = pcOrderSort + 100;
            }
        }
    }

    private void Update()
    {
        // Called every frame through the base class.
        InActiveObjectCheck();
    }
   
    override protected void OnDestroy()
    {
        base.OnDestroy();

        if (transform != null && transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount and the child indexes
            // stay the same during this loop and every child, including both holders, is
            // destroyed.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i) != null)
                    GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
