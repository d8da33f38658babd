/*
 * Manages the pool of collectible items for the current chapter and stage. Init reads the stage,
 * creates the pool, builds the Force launch vectors and registers the fixed items laid out in a
 * per-stage prefab. GetItem spawns items at once; the controller-based methods hand spawning to
 * NPCItemController or BarricadeItemController and return null. AcquisitionItem applies a
 * picked-up item to the player's stats, score or money and shows an effect. In chapters 2, 4, 7
 * and 9 on stage 4, coin and gold items are activated without gravity and the inactive-object
 * check is skipped.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;

public class ItemManager : ObjectPoolBase<ItemManager>
{
    /// <summary>
    /// Prefix for pool keys, as in "Item_" followed by "SCoin".
    /// </summary>
    private const string Item = "Item_";

    private int currentChapter;
    private int currentStage;

    public Vector3[] Force;

    private StageInfo currentStageInfo;

    protected override void Init()
    {
        base.Init();
        currentChapter = Singleton<DataManager>.instance.Chapter;
        currentStage = Singleton<DataManager>.instance.Stage;
        // StageInfo is a struct, so this is a copy taken once at Init.
        currentStageInfo = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo;

        defaultPoolCount = 5;
        m_isForwardRemove = false;
        isParentMove = true;
        CreatePool(TK2DResourcesPath.ItemPath);
        // Launch velocities for spawned items; the spawners pick Force[0] to Force[3] at random,
        // for example (1, 8) for a steep throw up and to the right.
        Force = new Vector3[5];
        Force[0] = Vector3.one * 6;
        Force[1] = new Vector3(1, 8);
        Force[2] = new Vector3(2, 5);
        Force[3] = new Vector3(3, 3);
        Force[4] = new Vector3(4, 2);

        gameObject.AddComponent<FlowScroll>();
        FixedCreationItem();
    }

    private void FixedCreationItem()
    {
        // Read again from DataManager, hiding the fields of the same name.
        int currentChapter = Singleton<DataManager>.instance.Chapter;
        int currentStage = Singleton<DataManager>.instance.Stage;
        if (currentChapter > 0)
        {
            // The prefab path is built from chapter and stage; chapter 0 or below loads no fixed
            // items.
            var fixedItem = Immortal<ResourceManager>.instance.LoadPrefap(string.Format(TK2DResourcesPath.ItemInfoStagePath, currentChapter, currentStage));
            NGUITools.ParentAddChild(gameObject, fixedItem);

            if (fixedItem)
            {
                var parentX = fixedItem.transform.position.x;
                var itembag = fixedItem.transform;
                int c = itembag.childCount;
                for (int i = 0; i < c; i++)
                {
                    Transform child = itembag.GetChild(i);
                    // The child keeps its y, gets the prefab's world x added to its x, and has z
                    // set to 0: with the prefab at x = 10, a child at (3, 2, 1) moves to (13, 2,
                    // 0).
                    child.transform.localPosition = Vector3.right * (child.transform.localPosition.x + parentX) + Vector3.up * child.transform.localPosition.y;
                    // Each child becomes an active PoolItem, added to the active list and to the
                    // pool list under its own name, which is created the first time that name
                    // appears.
                    PoolItem item = child.gameObject.AddComponent<PoolItem>();
                    item.ActiveObject = true;
                    ActvieList.Add(item);
                    if (!Pool.ContainsKey(item.name))
                    {
                        Pool.Add(item.name, new List<PoolItem>());
                    }
                    Pool[item.name].Add(item);
                }
                GetCreatePosition(fixedItem.transform, true);
            }
        }
    }

    /// <summary>
    /// Zero gravity is applied only on stage 4 of chapters 2, 4, 7 and 9, and only to items whose
    /// names contain "Coin" or "Gold"; every item then goes through the base activation.
    /// </summary>
    public override void ActiveObject(PoolItem item, Vector3 key)
    {
        switch (currentChapter)
        {
            case 2:
            case 4:
            case 7:
            case 9:
                if(currentStage == 4)
                {
                    if(item.name.Contains("Coin") || item.name.Contains("Gold"))
                    {
                        if(item != null && item.rigidbody2D.gravityScale != 0)
                        {
                            item.rigidbody2D.gravityScale = 0;
                        }
                    }
                }
                break;
        }


        base.ActiveObject(item, key);
    }

    #region Get Item
    /// <summary>
    /// 박스에서 나오는 아이템 생성 (물리 연산용)
    /// </summary>
    /// <returns>The item from barricade.</returns>
    /// <param name="itemController">Item controller.</param>
    /// <param name="itemInfo">Item info.</param>
    /// <param name="go">Go.</param>
    /// <param name="pos">Position.</param>
    /// <param name="isRig">If set to <c>true</c> is rig.</param>
    public GameObject GetItemFromBarricade(BarricadeItemController itemController, InGameItemGetProbability itemInfo, GameObject go, Vector3 pos, bool isRig =  true)
    {
        // Defaults to SCoin; with no itemInfo nothing spawns and null is returned.
        string itemName = "SCoin";
        if(itemInfo != null)
        {
            // On crush-box bonus maps, ids 7000001 to 7000004 in miValue[1] spawn SCoin and any
            // other id uses mName. miValue[2] is the count in both branches, and the result is
            // null because spawning happens later in the controller's coroutine.
            if (currentStageInfo.MapType == StageSelectType.BONUS_MAP && currentStageInfo.BonusType == BonusSelectType.EVENT_CRUSH_BOX)
            {
                switch (itemInfo.miValue[1])
                {
                    case 7000001:
                    case 7000002:
                    case 7000003:
                    case 7000004:
                        itemName = "SCoin";
                        break;
                    default:
                        itemName = itemInfo.mName;
                        break;
                }

                return GetItemBarricade(itemController, string.Format("{0}{1}", Item, itemName), pos, isRig, itemInfo.miValue[2]);

            }
            else
            {
                return GetItemBarricade(itemController, string.Format("{0}{1}", Item, itemInfo.mName), pos, isRig, itemInfo.miValue[2]);
            }
        }  
        return null;
    }

    /// <summary>
    /// 몬스터 최초 생성시 아이템 생성
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="controller">Controller.</param>
    /// <param name="key">Key.</param>
    /// <param name="pos">Position.</param>
    /// <param name="isRig">If set to <c>true</c> is rig.</param>
    /// <param name="count">Count.</param>
    public GameObject GetItem(NPCItemController controller, string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        // Spawning is left to the controller, so this always returns null.
        controller.GetItemInfo(key, pos, isRig, count);
        return null;
    }


    /// <summary>
    /// 생성 하면서 날아가는 아이템
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="key">Key.</param>
    /// <param name="pos">Position.</param>
    /// <param name="isRig">If set to <c>true</c> is rig.</param>
    /// <param name="count">Count.</param>
    public GameObject GetItem(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        
        // A count of 1 returns the spawned object after the first pass; a larger count spawns
        // every item within this frame and returns null; 0 or less spawns nothing.
        for (int i = 0; i < count; i++)
        {
            
            PoolItem item = Immortal<ItemManager>.instance.GetBreaksObject(key);
            Immortal<ItemManager>.instance.ActiveObject(item, pos);
            item.transform.position = pos;
            if (isRig)
            {
                item.rigidbody2D.velocity = Immortal<ItemManager>.instance.Force[Random.Range(0, 4)];
            }
            item.rigidbody2D.gravityScale = 1f;

            item.GetComponent<MapObjectInfo>().ShowObject();

            // 그 자리에 생성
            if (count == 1)
                return item.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 박스에서 나오는  아이템 생성 (물리 연산용)
    /// </summary>
    /// <returns>The item barricade.</returns>
    /// <param name="controller">Controller.</param>
    /// <param name="key">Key.</param>
    /// <param name="pos">Position.</param>
    /// <param name="isRig">If set to <c>true</c> is rig.</param>
    /// <param name="count">Count.</param>
    public GameObject GetItemBarricade(BarricadeItemController controller, string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        controller.GetBoxItemInfo(key, pos, isRig, count);
        return null;
    }
    #endregion

    #region Acquisition Item
    /// <summary>
    /// Acquisitions the item.
    /// 아이템 획득
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="iValue">I value.</param>
    /// <param name="moreValue">More value.</param>
    public void AcquisitionItem(InGameItemType type, int iValue, Vector3 createEffectPos = default(Vector3), params object[] moreValue)
    {
        // Applies the effect for the given type. Money and score go through their additive
        // setters, so iValue is added. For IncreaseAttack, moreValue[0] must hold a boxed float,
        // since unboxing a boxed int as float throws; iValue is the duration in seconds.
        InGamePlayManager playManager = Immortal<InGamePlayManager>.instance;
        string strEvent;
        string createEffect = null;
        strEvent = null;
        bool attachParent = true;
        switch (type)
        {
            case InGameItemType.RecoveryHP: //HP 회복
                playManager.GetPlayerInfo.RecoveryHPInfo(iValue);
                strEvent = "SetString";
                createEffect = "HPEffect";
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000007, 1);
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000020, 1);
                break;
            case InGameItemType.RecoverySP: 
                playManager.GetPlayerInfo.RecoverySPInfo(iValue);
                strEvent = "SetString";
                createEffect = "SPEffect";
                break;
            case InGameItemType.IncreaseMoney: 
                playManager.Money = iValue;
                createEffect = "GoldEffect";

                Singleton<QuestManager>.instance.GlobalQueckCheck(24000006, iValue);
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000019, iValue);
                break;  
            case InGameItemType.IncreaseScore:  
                playManager.Score = iValue;
                attachParent = false;
                strEvent = "SetString";
                createEffect = "ScoreEffect";
                break;
            case InGameItemType.IncreaseAttack: 
                PCStatInfo pcinfo = playManager.GetPlayerInfo;
                pcinfo.m_fEquipIncreaseAttak = 0;
                pcinfo.m_fItemIncreaseAttak = (float)moreValue[0];
                strEvent = "SetTime";
                createEffect = "Red_Aura";

                // Cancelling first restarts the countdown, so a second pickup during the effect
                // extends it to iValue seconds from now.
                CancelInvoke("SetBaseValue");
                Invoke("SetBaseValue", iValue);
                break; 
        }

        // A createEffectPos equal to Vector3.zero, including the default, shows the effect at the
        // player's position.
        GameObject effectGo = Immortal<EffectManager>.instance.ShowEffect(createEffect, createEffectPos == Vector3.zero ? playManager.GetPlayer.Position : createEffectPos);
        // Only types that set strEvent send a message: SetString for HP, SP and score, SetTime for
        // attack. The score effect stays unparented, and the money effect gets neither a message
        // nor a parent.
        if (effectGo && !UtilManager.StringNullCheck(strEvent))
        {
            effectGo.SendMessage(strEvent, iValue, SendMessageOptions.DontRequireReceiver);
            if(attachParent)
                effectGo.transform.parent = playManager.GetPlayer.transform;
        }
    }
    #endregion

    /// <summary>
    /// On stage 4 of the chapters listed, the base inactive-object check does not run.
    /// </summary>
    protected override void InActiveObjectCheck()
    {
        switch (currentChapter)
        {
            case 2:
            case 4:
            case 7:
            case 9:
                if (currentStage == 4)
                {
                    return;
                }break;
        }
        
        base.InActiveObjectCheck();
    }

    /// <summary>
    /// Called by name through Invoke when the attack bonus duration ends, setting the item attack
    /// bonus back to 0.
    /// </summary>
    private void SetBaseValue()
    {
        Immortal<InGamePlayManager>.instance.GetPlayerInfo.m_fItemIncreaseAttak = 0;
    }
}
