/*
 * Runs an endless scrolling stage: it loads one randomly chosen set of map and monster prefabs,
 * then cycles through them by a generated ten-wave pattern. Start builds the pattern, instantiates
 * the maps and monster groups, and works out each map's trigger point from its rightmost batched
 * sprite before summoning the first wave. Update watches the active maps; when one passes its
 * trigger point it loads the next map from the pattern and summons the matching monster group.
 * That group's stats are then scaled by a chapter number derived from the wave counter. The wave
 * counter and pattern list are shared, so map loading must happen before the summon that advances
 * the counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public sealed class InfinityManager : MonoBehaviour
{
    /// <summary>
    /// Maps and monster groups are indexed by the same pattern values, so both lists need an entry
    /// for every value the pattern can hold, in load order.
    /// </summary>
    private List<Transform> infinityMapList = new List<Transform>();
    private List<Transform> infinityMonsterList = new List<Transform>();
    /// <summary>
    /// Ten map indexes per cycle; the entry at currentWaveCount picks both the next map and its
    /// monster group.
    /// </summary>
    private List<int> infinityPatternIndex = new List<int>();
    /// <summary>
    /// Per-map trigger value, parallel to infinityMapList; a map starts the next wave when its x
    /// falls to the negative of this value.
    /// </summary>
    private List<float> mapEndPositionX = new List<float>();
    
    //맵 종료점 도달시 체크
    private bool isMapEndPointIn = false;
    
    /// <summary>
    /// preMapIndex is the map that started the current transition; nextMapIndex is the map MapLoad
    /// placed, and it also seeds the repeat check in PatternSet.
    /// </summary>
    private int preMapIndex;
    private int nextMapIndex;

    //현재 웨이브 카운트
    private int currentWaveCount;

    //현재 챕터 설정
    private int currentChapter;

    //몬스터 출생 기준거리
    private float maxBetweenDistance = 10f;

    //한번만 초기화 용 체크
    private bool isOnlyOnceInit = true;

    /// <summary>
    /// Drawn once in Start; it selects the resource folder for every map, background and monster
    /// prefab.
    /// </summary>
    private int selectProb;   

    //무한맵 인덱스
    public List<int> GETInfinityPatternIndex
    {
        get
        {
            if (infinityPatternIndex == null)
                infinityPatternIndex = new List<int>();

            return infinityPatternIndex;
        }
    }

    //무한맵 끝부분 포지션
    public List<float> GETInfinityMapEndPositionX
    {
        get
        {
            if (mapEndPositionX == null)
                mapEndPositionX = new List<float>();

            return mapEndPositionX;
        }
    }

    public int GETSelectProb
    {
        get { return selectProb; }
    }

    void Start()
    {
        selectProb = MathHelper.GetProbability( 1, 5 );
        string INFINITYMAP_INFO_PATH = LANVAREX.TK2DResourcesPath.InfinityMapPath + selectProb + "/MapInfo/";
        string INFINITYMAP_PATH = INFINITYMAP_INFO_PATH + "Field";
        string INFINITYMAP_BACK_PATH = INFINITYMAP_INFO_PATH + "BackGround/BackGround1";
        string INFNITYMON_PATH = INFINITYMAP_INFO_PATH + "Monster";

        //패턴 셋팅
        PatternSet();  
    

        //배경 로딩
        Immortal<ResourceManager>.instance.LoadPrefap( INFINITYMAP_BACK_PATH );

        //맵 환경 및 오브젝트 셋팅               
        ObjectSetting( INFINITYMAP_PATH, ref infinityMapList );
        
        //몬스터 셋팅
        ObjectSetting( INFNITYMON_PATH, ref infinityMonsterList );

        #region 맵 끝 위치 셋팅

        if (mapEndPositionX == null)
            mapEndPositionX = new List<float>();

        mapEndPositionX.Clear();

        for (int i = 0; i < infinityMapList.Count; i++)
        {
            List<float> endXPos = new List<float>();
            endXPos.Clear();

            if (infinityMapList[i] != null)
            {
                // Every map prefab needs a tk2dStaticSpriteBatcher; the x of its rightmost sprite
                // is taken as the map's end.
                tk2dBatchedSprite[] sprite = infinityMapList[i].GetComponent<tk2dStaticSpriteBatcher>().batchedSprites;

                for (int j = 0; j < sprite.Length; j++)
                {
                    endXPos.Add(sprite[j].position.x);
                }

                endXPos.Sort();

                // Sorted ascending, so the last entry is the maximum; for example, sprite x values
                // of 0, 12.5 and 40 give 40.
                GETInfinityMapEndPositionX.Add(endXPos[endXPos.Count - 1]);
            }
        }
        #endregion

        for (int i = 0; i < GETInfinityMapEndPositionX.Count; i++)
        {
            // Continuing the example, 40 - 10 gives 30, so that map triggers once its x reaches
            // -30.
            GETInfinityMapEndPositionX[i] -= maxBetweenDistance;
        }

        //기본세팅
        currentWaveCount = 0;

        // 몬스터 소환
        SummonFromChangeWave();

        //메모리 초기화
        GC.Collect();

        Resources.UnloadUnusedAssets();
    }
    private void ObjectSetting( string path, ref List<Transform> targetList )
    {
        UnityEngine.Object[] objs = Resources.LoadAll(path);

        if (targetList == null)
            targetList = new List<Transform>();

        targetList.Clear();

        for (int i = 0; i < objs.Length; i++)
        {
            GameObject map = Immortal<ResourceManager>.instance.LoadPrefap(objs[i] as GameObject);

            // Only objects whose name contains InfinityStage are tracked, in the order LoadAll
            // returns them, and that order defines the pattern indexes.
            if (map.name.Contains("InfinityStage"))
            {
                targetList.Add(map.transform);

                //always first is enable 
                if (!map.name.Contains("0"))
                {
                    // Only names containing the digit 0 stay active, so that map is the one on
                    // screen at the start.
                    map.gameObject.SetActive(false);
                }
            }
        }
    }

    private void PatternSet()
    {
        GETInfinityPatternIndex.Clear();

        int i = 0;
        int probNum = 0;
        // preNum starts from the last loaded map, so a new cycle does not open with the map
        // already showing.
        int preNum = nextMapIndex;

        // Only the first pattern starts with map 0, matching the map ObjectSetting left active;
        // later patterns are fully random.
        if (isOnlyOnceInit)
        {
            isOnlyOnceInit = false;
            i = 1;
            GETInfinityPatternIndex.Add(0);
        }

        for (; i < 10; i++)
        {
            probNum = MathHelper.GetProbability(1, 5);

            // A draw equal to the previous map is replaced. A 1 or 5 is redrawn from the middle
            // range, and anything else becomes 5 or 1 on a coin flip. For example, previous 3 and
            // draw 3 with NextChoice 70 give 5.
            if (probNum == preNum)
            {
                if (probNum == 1 || probNum == 5)
                {
                    probNum = MathHelper.GetProbability(2, 4);
                }
                else
                {
                    int NextChoice = MathHelper.GetProbability(0, 100);

                    if (NextChoice > 50)
                    {
                        probNum = 5;
                    }
                    else
                    {
                        probNum = 1;
                    }
                }
            }

            GETInfinityPatternIndex.Add(probNum);
            preNum = probNum;
        }
    }

    private void PatternCounterConfirm()
    {
        // Counts 0 to 9 against the ten-entry pattern; after index 9 is used it wraps to 0 and a
        // fresh pattern is generated.
        if (currentWaveCount >= 9)
        {
            currentWaveCount = 0;
            PatternSet();
        }
        else
        {
            currentWaveCount++;
        }
    }

    private Transform MapLoad()
    {
        nextMapIndex = GETInfinityPatternIndex[currentWaveCount];
        Transform map = infinityMapList[nextMapIndex];

        // Places the map at x = 10 + 5 = 15, keeping its y and zeroing z.
        map.position = (Vector3.right * (maxBetweenDistance + 5f)) + (Vector3.up * map.position.y);
        map.gameObject.SetActive(true);

        return map;
    }

    private Transform MonsterLoad()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();

        // Uses the same pattern entry that MapLoad read, because the counter only advances at the
        // end of SummonFromChangeWave.
        Transform target = infinityMonsterList[GETInfinityPatternIndex[currentWaveCount]];
        target.gameObject.SetActive(true);

        return target;
    }

    private void ActionFromChangeWave(bool isCounterAction = true)
    {
        if (isCounterAction)
        {
            MapLoad();
        }
    }

    private void SummonFromChangeWave()
    {
        if (currentChapter >= 10) { currentChapter = 10; }

        // Chapter is the wave index plus one, so it runs from 1 to 10.
        currentChapter = currentWaveCount + 1;

        Immortal<MonsterMananger>.instance.SummonMonster( MonsterLoad(), isClear: true);
        StartCoroutine("ChangeNpcStat",currentChapter);

        // Advanced last, so MapLoad and MonsterLoad both read the entry for this wave.
        PatternCounterConfirm();
    }

    IEnumerator ChangeNpcStat( int chapter )
    {
        // Waits for the end of the frame so the monsters added by SummonMonster are already
        // children; every child must carry NPCStatInfo.
        yield return new WaitForEndOfFrame();
        int i = 0;
        
        if (Immortal<MonsterMananger>.instance.transform)
        {
            while (i < Immortal<MonsterMananger>.instance.transform.childCount)
            {
                Immortal<MonsterMananger>.instance.transform.GetChild(i).gameObject.GetComponent<NPCStatInfo>().InfinityStatInit(chapter);
                i++;
            }
        }
    }

    void Update()
    {
        if (infinityMapList != null && infinityMapList.Count > 0)
        {
            for (int i = 0; i < infinityMapList.Count; i++)
            {
                if (infinityMapList[i].gameObject.activeSelf)
                {
                    // isMapEndPointIn blocks a second trigger while the previous transition is
                    // still running.
                    if (infinityMapList[i].transform.position.x <= -GETInfinityMapEndPositionX[i] && !isMapEndPointIn)
                    {
                        preMapIndex = i;
                        isMapEndPointIn = true;

                        //라운드 수치 증가
                        ++Immortal<InGamePlayManager>.instance.GETCurrentInfinityWaveCount;
                        
                        //UI
                        Immortal<UIManager>.instance.ShowPanel(UI_PANEL.WAVE_PANEL);

                        //맵 중복 로딩 방지
                        ActionFromChangeWave();

                        //라운드 몬스터 생성
                        SummonFromChangeWave();
                    }

                    if (isMapEndPointIn)
                    {
                        // The transition ends once the new map, placed at 15, has moved to -10, a
                        // 25-unit travel; only then is the old map hidden.
                        if (infinityMapList[nextMapIndex].transform.position.x <= -maxBetweenDistance)
                        {
                            isMapEndPointIn = false;
                            infinityMapList[preMapIndex].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    void Cheact()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Time.timeScale = 60;
            Immortal<InGamePlayManager>.instance.GetPlayer.rigidbody2D.isKinematic = true;
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            Immortal<CustomTimeManager>.instance.SetGameSpeed(LANVAREX.GameSpeed.X1);
            Immortal<InGamePlayManager>.instance.GetPlayer.rigidbody2D.isKinematic = false;
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            if (Immortal<InGamePlayManager>.instance.GetPlayerInfo)
            {
                Immortal<InGamePlayManager>.instance.GetPlayerInfo.RecoveryHPInfo(1000);
                Immortal<InGamePlayManager>.instance.GetPlayerInfo.RecoverySPInfo(1000);
            }
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            if (Immortal<MonsterMananger>.instance)
            {
                if (Immortal<MonsterMananger>.instance.gameObject.activeSelf)
                {
                    Immortal<MonsterMananger>.instance.gameObject.SetActive(false);
                }
                else
                {
                    Immortal<MonsterMananger>.instance.gameObject.SetActive(true);
                }
            }
        }
    }
}
