/*
 * Spawns pooled NPC monsters and stages boss entrances. Init sets the pool's push start and end X,
 * and creates a BossScene object on boss maps and on the summon bonus map outside chapter 0. It
 * then fills the pool from per-stage name lists in infinity mode, or from a chapter/stage
 * monster-info file. While positions are read, SetSpecialInfo stores bomb settings per spawn
 * position, and ActiveObject restores them on spawn. Otherwise ActiveObject applies the stat given
 * to SetStat. SummonMonster switches rangeFinding to plain scrolling, and the BossMonsterSummon
 * overloads place a boss just past the screen and call BossAppearanceEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;


public class MonsterMananger : ObjectPoolBase<MonsterMananger>
{
    /// <summary>
    /// Holds the bomb settings read from a bomb-man or big-snowball prefab, so they can be put back
    /// onto whichever pooled object later spawns at that position.
    /// </summary>
    private class EnemyKeyInfo
    {
        public float bombManBombCountDistance;
        public float bombManTimer;

        public EnemyKeyInfo(float bombCountDistance , float bombTimer)
        {
            bombManBombCountDistance = bombCountDistance;
            bombManTimer = bombTimer;
        }
    }

    /// <summary> 시네머신 경석굴림 프리팹 </summary>
    private GameObject bossSceneEvent;
    /// <summary> 스테이지 보스 </summary>
    private GameObject boss;

    /// <summary>
    /// The key is the spawn position given to SetSpecialInfo, and ActiveObject must receive the
    /// identical Vector3 for the lookup to hit.
    /// </summary>
    private Dictionary<Vector3 , EnemyKeyInfo> npcSpecialTable;

    private NPCStat summonStat;

    /// <summary>
    /// Only SummonMonster sets this, and it is never cleared here, so rangeFinding stays in manual
    /// scrolling afterwards.
    /// </summary>
    private bool isSummon = false;

    /// <summary>
    /// Once SetStat has run, every NPC that is not in npcSpecialTable gets summonStat when it is
    /// activated.
    /// </summary>
    private bool isStat = false;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (bossSceneEvent != null)
        {
            Destroy(bossSceneEvent);
        }

        if(boss != null)
        {
            Destroy(boss);
        }

        if(npcSpecialTable != null)
        {
            npcSpecialTable.Clear();
        }

        GameObject obj = Groups.instance.GETNPCGroup;

        if(obj != null)
        {
            // Destroy is deferred to the end of the frame, so childCount and the child indices
            // stay stable while this loop walks them.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if(obj.transform.GetChild(i) != null)
                {
                    Destroy(obj.transform.GetChild(i).gameObject);
                }
            }
            Destroy(obj);
        }
    }

    /// <summary> 보스 시네머신 이벤트용 오브젝트를 생성한다 </summary>
    private void CreateBossScene()
    {
        bossSceneEvent = new GameObject("BossScene");
        bossSceneEvent.AddComponent<BossScene>();
    }

    protected override void Init()
    {
        base.Init();
        /// <summary> 오브젝트가 외부에 나가는경우가 생길수 있으니.. 살짝 미리생길고 없애보자</summary>
        /// 그래서 매니져의 푸쉬 시작x값과 효과 오브젝트의 사라지는 x값을 임의로 잡았음.
        StartPosX = 13.0f;
        EndPosX = -7.0f;

        StageInfo info = (StageInfo)Singleton<DataManager>.instance.CurrentStageInfo();

        // In chapter 0 no BossScene object is created, whatever the map type.
        if (Singleton<DataManager>.instance.Chapter != 0)
        {
            if(info.MapType == StageSelectType.BOSS_MAP)
            {
                CreateBossScene();
            }
            else if(info.MapType == StageSelectType.BONUS_MAP)
            {
                if(info.BonusType == BonusSelectType.EVENT_SUMMON_BITBALL)
                {
                    CreateBossScene();
                }
            }
        }

        DataManager data = Singleton<DataManager>.instance;

        // The escaped {{0}} survives the first Format as "{0}" and is filled with each monster
        // name by the second Format, e.g. key 2 and name "X" give "<NPC path>Stage2/X".
        if(data.GETGameMode == GameMode.Infinity)
        {
            Dictionary<int, InfinityPoolInfo> infinityMonster = data.InfinityPoolInfoDictionary;

            foreach(int key in infinityMonster.Keys)
            {
                string resourcePath = string.Format("{0}Stage{1}/{{0}}" , TK2DResourcesPath.CharacterNPCPath , key);
                List<string> poolInfo = infinityMonster[key].MonsterNameList;

                int maxCount = poolInfo.Count;

                for(int i = 0; i < maxCount; i++)
                {
                    CreatePoolOneObject(string.Format(resourcePath , poolInfo[i]));
                }
            }
        }
        else
        {
            // Chapter 0 pools only the Stage1 NPC folder and reads no position file.
            if (data.Chapter > 0)
            {
                NPCPoolCreate(data);
            }
            else
            {
                CreatePool(string.Format("{0}Stage1", TK2DResourcesPath.CharacterNPCPath));
            }
        }
    }

    private void NPCPoolCreate(DataManager manager)
    {
        // For example, Chapter 2 and Stage 5 give "Stage2_5_MonsterInfo".
        string stageFileName = string.Format("Stage{0}_{1}_MonsterInfo", manager.Chapter, manager.Stage);
        CreatePool(TK2DResourcesPath.CharacterNpcForStagesPath);
        GetCreatePosition(TK2DResourcesPath.MonstersInfoForStagesPath + stageFileName);
    }

    protected override bool GetCreatePosition(string path , GameObject group = null)
    {
        // The table is created by whichever of this method and SetSpecialInfo runs first.
        if (npcSpecialTable == null)
        {
            npcSpecialTable = new Dictionary<Vector3, EnemyKeyInfo>();
        }

        return base.GetCreatePosition(path, group);
    }

    /// <summary>
    /// Adds the parent's world X to each child's local X and drops local Z. For example, parent x =
    /// 10 and child (2, 1, 3) give (12, 1, 0).
    /// </summary>
    protected override GameObject GetParentOfObjects(GameObject go)
    {  
        GameObject parent = go;
        Transform childTransform = parent.transform;
        int max = childTransform.childCount;

        float objectPosX = childTransform.position.x;
        for(int i = 0; i < max; i++)
        {
            Transform temp = childTransform.GetChild(i);

            if(temp)
            {
                temp.transform.localPosition = (Vector3.right * (temp.transform.localPosition.x + objectPosX))
                + Vector3.up*temp.transform.localPosition.y;
            }
        }

        return base.GetParentOfObjects(parent);
    }

    protected override void SetSpecialInfo(GameObject child , Vector3 pos)
    {
        if (npcSpecialTable == null)
        {
            npcSpecialTable = new Dictionary<Vector3, EnemyKeyInfo>();
        }

        NPCBehavior nb = child.GetComponent<NPCBehavior>();

        if (nb)
        {
            if (nb.isBombMan || nb.isBigSnowBall)
            {
                // When several NPCs share a position, only the first one's values are kept.
                if (npcSpecialTable.ContainsKey(pos) == false)
                {
                    npcSpecialTable.Add(pos, new EnemyKeyInfo(nb.bombManBombCountDistance , nb.bombManTimer));
                }
            }
        }
    }

    public void SetStat(NPCStat stat)
    {
        summonStat = stat;
        isStat = true;
    }

    public void SummonMonster(Transform tran = null, bool isClear = false)
    {
        if(isClear)
        {
            ClearActiveList();
        }

        // Restarts the scroll distance from zero for the manual scrolling in rangeFinding.
        DistanceX = 0.0f;
        isSummon = true;

        if (tran)
        {
            GetCreatePosition(tran, false);
        }
    }

    /// <summary> 보스 소환 이벤트 </summary>
    public void BossMonsterSummon(GameObject bossParent)
    {
        // The boss must be the first child of bossParent.
        GameObject createBoss = bossParent.transform.GetChild(0).gameObject;
        InGamePlayManager.instance.SETBoss = createBoss;
        InGamePlayManager.instance.GETBoss.SetActive(true);

        GameObject parent = GameObject.Find("BossActive");

        // An existing "BossActive" object, found by name, is reused as the parent when there is
        // one.
        if (parent)
        {
            NGUITools.NotInstantiateAddChild(parent , createBoss);
        }
        else
        {
            parent = new GameObject("BossActive");
            NGUITools.NotInstantiateAddChild(parent, createBoss);
        }

		// With a camera X half-length of 6.4, the boss goes to x = 9.9, just past the right edge,
		// and 5 units above its current Y.
		float bossSummonPosX = InGamePlayManager.instance.GETCamera.GETHalfLineLengthForResolution (CameraResolutionDir.Dir_X) + 3.5f;
		createBoss.transform.position = Vector3.right * bossSummonPosX + Vector3.up * (createBoss.transform.position.y + 5.0f);

        // Any earlier BossScene is destroyed, and a new one is made to run this appearance.
        GameObject delObj = GameObject.Find("BossScene");

        if (delObj)
        {
            Destroy(delObj);
        }

        delObj = new GameObject("BossScene");
        delObj.AddComponent<BossScene>();
        UtilManager.CallFunctionFromTarget(delObj, "BossAppearanceEvent", createBoss);
    }

    /// <summary> 보스 소환 이벤트 </summary>
    public void BossMonsterSummon()
    {
        // During the tutorial no boss is summoned.
        if(InGamePlayManager.instance.GETIsTutorial == false)
        {
            /// boss 초기화
            string name = Singleton<DrariTecStatTable>.instance.GETBossName();
            bool isBitBall = false;

            // 이벤트 스테이지에 경우에는 비트볼 전용로드할수 있게.....
            if(InGamePlayManager.instance.GETCurrentStageInfo.MapType == StageSelectType.BONUS_MAP)
            {
                // The summon bonus map always loads the fixed prefab from the MBoss folder, and
                // BOSSCreate is skipped.
                if(InGamePlayManager.instance.GETCurrentStageInfo.BonusType == BonusSelectType.EVENT_SUMMON_BITBALL)
                {
                    name = "DongTak";

                    boss = ResourceManager.instance.LoadPrefap(TK2DResourcesPath.CharacterBossForStagesPath + "MBoss/" + name , null);
                    isBitBall = true;
                }
            }
           
            if (isBitBall == false)
            {
                boss = BOSSCreate(name);
            }
           
            InGamePlayManager.instance.SETBoss = boss;
            InGamePlayManager.instance.GETBoss.SetActive(true);

            // Unlike the other overload, this one always creates a new "BossActive" parent.
            GameObject parent = new GameObject("BossActive");
            NGUITools.NotInstantiateAddChild(parent, boss);

			float bossSummonPosX = InGamePlayManager.instance.GETCamera.GETHalfLineLengthForResolution (CameraResolutionDir.Dir_X) + 3.5f;
           boss.transform.position = Vector3.right * bossSummonPosX + Vector3.up * (boss.transform.position.y + 5.0f);
            
            /// Event 출력
            UtilManager.CallFunctionFromTarget(bossSceneEvent, "BossAppearanceEvent", boss);
        }
    }

    /// <summary> 스테이지에 맞는 보스를 불러낸다. </summary>
    private GameObject BOSSCreate(string bossName)
    {
        DataManager manager = Singleton<DataManager>.instance;
        // Only stages 3 and 7 load a boss, from MBoss and FBoss respectively. Every other stage
        // returns null.
        if (manager.Stage == 3 || manager.Stage == 7)
        {
            string key = string.Empty;
            switch(manager.Stage)
            {
                case 3 :
                    key = "MBoss";
                    break;
                case 7:
                    key = "FBoss";
                    break;
            }

            return ResourceManager.instance.LoadPrefap(TK2DResourcesPath.CharacterBossForStagesPath + key + "/" + bossName, null);
        }

        return null;
    }

    /// <summary> 몬스터가 소환된다면 출력 라인에있는 몬스터는 정지하고 나타난다. </summary>
    protected override void rangeFinding()
    {
        // While summoning, DistanceX only falls by the flow speed each frame, and the base range
        // logic is bypassed.
        if (isSummon)
        {
            DistanceX -= FlowSpeed.flowTranslateSpeed * Time.deltaTime * FlowSpeed.flowSpeedMultiple;
        }
        else
        {
            base.rangeFinding();
        }
    }

    public void HideAllMonster()
    {
        // Each item is deactivated but stays in ActvieList.
        for(int i = 0; i < ActvieList.Count; i++)
        {
            ActvieList[i].ActiveObject = false;            
        }
    }

    public override void ActiveObject(PoolItem item , Vector3 key)
    {
        if(item == null)
        {
            return;
        }

        base.ActiveObject(item, key);

        NPCBehavior nb = item.GetComponent<NPCBehavior>();

        if (nb)
        {

            /// 스폰될때 거대 눈day 변수
            nb.isBigSnowBall = false;
            /// 지금 생성되어야하는 몬스터가 특별한경우인가
            if(npcSpecialTable != null && npcSpecialTable.ContainsKey(key))
            {
                EnemyKeyInfo info = npcSpecialTable[key];

                nb.bombManBombCountDistance = info.bombManBombCountDistance;
                nb.bombManTimer = info.bombManTimer;

                /// 눈뭉치인경우는 항상 나오게
                nb.isBigSnowBall = true;
            }
            else if(isStat)
            {
                nb.GETStatInfo.SetStatsInfo(summonStat);
                nb.isSummonEvent = true;
            }

            // FirstSetting runs last so that it sees the values set above.
            nb.FirstSetting();
        }
    }
}
