/*
 * Pools barricade prefabs for the current chapter and lays them out for the current stage. Init
 * chooses the pools and loads placement data unless the game mode is Infinity. SetSpecialInfo
 * stores box behaviour values keyed by spawn position, and ActiveObject reads them back with the
 * same key when a pooled item is shown, so the values must be stored before activation.
 * SummonBarricade clears those values and resets the offset before building a new layout from a
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarricadeManager : ObjectPoolBase<BarricadeManager>
{
    private Dictionary<Vector3, BarricadeKeyInfo> _BarricadeKeyInfoList;

    Dictionary<Vector3, BarricadeKeyInfo> BarricadeKeyInfoList
    {
        get
        {
            if (_BarricadeKeyInfoList == null)
                _BarricadeKeyInfoList = new Dictionary<Vector3, BarricadeKeyInfo>();

            return _BarricadeKeyInfoList;
        }
    }

    protected override void Init()
    {
        base.Init();

        StartPosX = 13.5f;
        isParentMove = true;
        m_isForwardRemove = false;

        DataManager dMgr = Singleton<DataManager>.instance;

        int chapter = dMgr.Chapter;

        // In Infinity mode the layout settings above still apply, but no pools are created and no
        // stage placement is loaded.
        if (dMgr.GETGameMode == LANVAREX.GameMode.Infinity)
            return;

        CreatePoolItem(chapter);

        Placementinfo(dMgr, chapter);
    }

    private void CreatePoolItem(int chapter)
    {
        // Chapters 4, 5, 9 and 10 use the DongTak set and every other chapter uses the common set.
        // Each chapter also gets its own stage set, so chapter 3 formats StageBarricadePath with
        // 3.
        switch (chapter)
        {
            case 4:
            case 5:
            case 9:
            case 10:
                CreatePool(LANVAREX.TK2DResourcesPath.DongTakBarricadePath, -1);
                break;
            default:
                CreatePool(LANVAREX.TK2DResourcesPath.CommonBarricadePath, -1);
                break;
        }
        CreatePool(string.Format(LANVAREX.TK2DResourcesPath.StageBarricadePath, chapter), -1);
    }

    private void Placementinfo(DataManager manager, int chapter)
    {
        // Chapter 0 or below places nothing. With chapter 3 and stage 2 the name is
        // Stage3_2_BarricadeInfo. The resource ending in 2 goes to GetCreatePosition, and the one
        // ending in 1 is loaded as a prefab.
        if (chapter > 0)
        {
            string resourcesName = string.Format("Stage{0}_{1}_BarricadeInfo", chapter, manager.Stage);
            GetCreatePosition(LANVAREX.TK2DResourcesPath.BarricadesInfoForStagesPath + resourcesName + "2",null);
            var go = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BarricadesInfoForStagesPath + resourcesName + "1");

            NGUITools.ParentAddChild(gameObject, go);

            if (go != null)
            {
                Transform tg = go.transform;
                int cnt = tg.childCount;
                for (int i = 0; i < cnt; i++)
                {
                    Transform child = tg.GetChild(i);
                    if (child)
                    {
                        BarricadeBaseInfo bInfo = child.GetComponent<BarricadeBaseInfo>();
                        // Children that have BarricadeBaseInfo get a PoolItem and go straight into
                        // the active list as active, without passing through the pool.
                        if (bInfo)
                        {
                            PoolItem item = bInfo.gameObject.AddComponent<PoolItem>();
                            item.ActiveObject = true;
                            ActvieList.Add(item);
                        }
                    }
                }
            }
        }
    }

    protected override GameObject GetParentOfObjects(GameObject go)
    {
        GameObject target = go as GameObject;
        Transform tg = target.transform;
        int cnt = tg.childCount;
        float distX = tg.position.x;
        for (int i = 0; i < cnt; i++)
        {
            Transform child = tg.GetChild(i);
            if (child)
            {
                // Adds the parent's world x to each child's local x, keeps y and sets z to 0, so a
                // parent at x 10 turns a child at (2, 1, 5) into (12, 1, 0).
                child.transform.localPosition = (Vector3.right * (child.transform.localPosition.x + distX)) + (Vector3.up * child.transform.localPosition.y);
            }
        }
        return base.GetParentOfObjects(target);
    }

    protected override void SetSpecialInfo(GameObject child, Vector3 pos)
    {
        BarricadeBoxBehaviorInfo behavier = child.GetComponent<BarricadeBoxBehaviorInfo>();

        if ( behavier != null)
        {
            // Dictionary.Add throws on an existing key, so two boxes at the same position before
            // the next clear fail.
            BarricadeKeyInfoList.Add(pos, new BarricadeKeyInfo(behavier.moveSpeed, behavier.ItemDrop, behavier.isHorse));
        }
    }

    public void SummonBarricade(Transform tran, bool isClear = false)
    {
        // Cleared first so values from an earlier layout are not applied to new items at matching
        // positions.
        BarricadeKeyInfoList.Clear();
        if (isClear)
        {
            ClearActiveList();
        }

        // Init sets isParentMove to true, so the container returns to the origin; otherwise
        // DistanceX is reset.
        if (isParentMove) 
        {
            transform.position = Vector3.zero;
        }
        else
        {
            DistanceX = 0;
        }

        if (tran)
        {
            GetCreatePosition(tran, false);
        }
    }

    public override void ActiveObject(PoolItem item, Vector3 key)
    {
        base.ActiveObject(item, key);
        BarricadeBoxBehaviorInfo behavier = item.GetComponent<BarricadeBoxBehaviorInfo>();
        if (behavier != null)
        {
            if (BarricadeKeyInfoList != null)
            {
                // Stored values are applied, and ShowObject called, only when SetSpecialInfo
                // recorded this key; items without a box behaviour are shown through
                // MapObjectInfo.
                if (BarricadeKeyInfoList.ContainsKey(key))
                {
                    BarricadeKeyInfo info = BarricadeKeyInfoList[key];
                    behavier.moveSpeed = info.MoveSpeed;
                    behavier.ItemDrop = info.ItemDrop;
                    behavier.isHorse = info.isHorse;
                    behavier.ShowObject();
                }
            }
        }
        else
        {
            var mapobject = item.GetComponent<MapObjectInfo>();
            mapobject.ShowObject();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_BarricadeKeyInfoList != null)
        {
            _BarricadeKeyInfoList.Clear();
        }
        if (transform != null && transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if(transform.GetChild(i) != null)
                    Destroy(transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Holds a box's move speed, item drop and horse flag until the box at that position is
    /// activated.
    /// </summary>
    private class BarricadeKeyInfo
    {
        public float MoveSpeed;
        public bool ItemDrop;
        public bool isHorse;
        public BarricadeKeyInfo(float speed, bool drop, bool _horse)
        {
            MoveSpeed = speed;
            ItemDrop = drop;
            isHorse = _horse;
        }
    }
}
