/*
 * Builds the battle map for the current chapter and stage, then handles the switch from the
 * scrolling field to the boss backgrounds. Init loads the background, the field, its flow layer
 * and two boss maps, and parents them under a fresh MapGroup. It also works out the x position at
 * which the boss phase begins. Update watches the field until it passes that point, then sets
 * isBossSceneStart, spawns the death line and starts either the boss event or the public flag
 * event; after that it leapfrogs the two boss maps. BossMapEvent sets isEventMapState and
 * PublicMapEvent sets publicMapEventState, and either flag stops BossMapEvent from running again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;
////////////////////////////////////////////////////////////
//전투시 각종 맵을 관리하는 컴포넌트입니다.              //
////////////////////////////////////////////////////////////

public class MapManager : Immortal<MapManager>
{
    /// <summary>
    /// Once true, Update stops watching the field and only moves boss maps; Init sets it back to
    /// false.
    /// </summary>
    bool isBossSceneStart = false;                          //보스 모드(보스 몬스터 출현전) 체크 스위치
    /// <summary>
    /// Counts boss map swaps; it keeps growing and is reduced with % 2 wherever it picks a map.
    /// </summary>
    int bossMapIndex = 0;                                   //배경 필드(보스 출현 이벤트용) 갱신 인데스(0,1만 출력되므로 0,1 사이의 값만 변경 가능Object)

    GameObject filedFlow;                                   //맵들의 프리뷰 데이터.
    GameObject field;                                       //기본 필드.
    Transform fieldTransform;                               //기본 필드의 트렌스폼.
    /// <summary>
    /// Field width as an x-only vector taken from the renderer bounds, used to place a boss map at
    /// the field's right edge.
    /// </summary>
    Vector3 fieldBounds;                                    //기본 필드의 이동 거리 정보.
    /// <summary>
    /// Largest batched sprite x minus bossMapShowPos; the boss phase starts once the field x is at
    /// or below its negative.
    /// </summary>
    float fieldOfEndXPos;                                   //필드가 이동했을때의 끝left 위치(보스 몬스터 출현으로 배경 필드를 교체하기 위한 정보).

    GameObject[] bossMapInfo = new GameObject[2];           //보스 배경(보스 출현 이벤트용).
    Transform[] bossMapTransform = new Transform[2];        //보스 배경의 트렌스폼.
    Vector3[] bossFieldsBounds = new Vector3[2];            //보스 배경의 이동 거리 정보.
    /// <summary>
    /// Per-map x thresholds; when the watched boss map's x drops to its entry, Update moves that
    /// map ahead of the other one.
    /// </summary>
    float[] bossMapPos = new float[2];                      //보스 배경(right => left)의 끝값 위치.
    float bossMapShowPos = 15.0f;                           //보스 배경 출현위치 지정.

    public float colorEventTime = 0.1f;                     //보스 메세지 Alpha Update Event의 대기 시간.

    public bool publicMapEventState = false;                //임시 맵의 사용 여부 체크 스위치.
    PCBehavior pcBehavior = null;                           //현재 게임에서 사용 중인 PC의 Behabior정보.

    //Monster Event Map Release check.
    GameObject npcDeathLine = null;                         //Monster의 death line(버프 몬스터 시간 초과시 탈출을 하기 위한 그 경계선을 표현).
    bool isEventMapState = false;                           //이벤트 맵(버프, 폭탄, 빗볼 출현) 교체 원형 state check.
    /// <summary>
    /// Write-only; lets other code set or clear the flag that gates the death line in Update and
    /// the whole of BossMapEvent.
    /// </summary>
    public bool GETEventMapState { set { isEventMapState = value; } }
    //

    //Final Boss Event 전용
    tk2dSprite finalBossTextureAlphaEvent = null;
    /// <summary>
    /// Shared by both alpha coroutines, so each direction continues from the value where the
    /// previous one stopped.
    /// </summary>
    float currentAlphaValue = 0.0f;

    /// <summary>
    /// Raises alpha by 0.01 every colorEventTime until the sprite reaches 0.35, then hands over to
    /// AlphaDownEvent; starting from 0 that is about 35 steps, around 3.5 s with the default 0.1 s
    /// wait.
    /// </summary>
    IEnumerator AlphaUpEvent(tk2dSprite finalBossTexture)
    {
        while (finalBossTexture.color.a < 0.35f)
        {
            yield return new WaitForSeconds(colorEventTime);

            currentAlphaValue += 0.01f;
            finalBossTexture.color = new Color(1.0f, 1.0f, 1.0f, currentAlphaValue);
        }

        // Started by name so FinalBossAlphaEventEnd can stop it with StopCoroutine(string), which
        // only stops coroutines started through the string overload.
        StartCoroutine("AlphaDownEvent", finalBossTexture);
    }

    /// <summary>
    /// Mirrors AlphaUpEvent, stepping down to 0.1 and then restarting the rise, so the overlay
    /// pulses between about 0.1 and 0.35 until it is stopped.
    /// </summary>
    IEnumerator AlphaDownEvent(tk2dSprite finalBossTexture)
    {
        while (finalBossTexture.color.a > 0.1f)
        {
            yield return new WaitForSeconds(colorEventTime);

            currentAlphaValue -= 0.01f;
            finalBossTexture.color = new Color(1.0f, 1.0f, 1.0f, currentAlphaValue);
        }

        StartCoroutine("AlphaUpEvent", finalBossTexture);
    }

    /// <summary>
    /// Stops whichever of the two alternating coroutines is running and hides the overlay; if no
    /// overlay was loaded, only the stops happen.
    /// </summary>
    public void FinalBossAlphaEventEnd()
    {
        StopCoroutine("AlphaUpEvent");
        StopCoroutine("AlphaDownEvent");

        if (finalBossTextureAlphaEvent != null && finalBossTextureAlphaEvent.gameObject != null)
        {
            finalBossTextureAlphaEvent.gameObject.SetActive(false);
        }
    }
    //



    //인게임 액션 (AS를 위한 Functions).
    IEnumerator GetPlayerInfoCorotine()                                                     //현재 진행중인 게임의 pc의 정보를 받아 옵니다.
    {
        // Polls once per frame until the play manager has a player; until then pcBehavior stays
        // null, and Update checks for that.
        while (Immortal<InGamePlayManager>.instance.GetPlayer == null)
        {
            yield return null;
        }

        pcBehavior = Immortal<InGamePlayManager>.instance.GetPlayer;
    }

    /// <summary>
    /// The field is placed and activated only if it exists and is inactive, which is the state Init
    /// leaves the chapter 0 _2 field in; it is returned either way and may be null.
    /// </summary>
    public GameObject TutorialChargeEventEnd(Vector3 showPos)                                   //Tutorial의 BG을 활성화 시킴.
    {
        if (field != null && !field.activeSelf)
        {
            field.transform.position = showPos;
            field.SetActive(true);
        }

        return field;
    }

    public void TutorialFreeWarEventEnd()                                                   //Tutorial의 BossBG을 활성화 시킴.
    {
        if (bossMapInfo[0] != null)
        {
            // Puts boss map 0 directly to the right of the field by adding the field width to the
            // field position.
            bossMapInfo[0].transform.position = fieldTransform.position + fieldBounds;
            bossMapInfo[0].SetActive(true);
        }
    }
    //


    //Init.
    protected override void AwakeInit()
    {
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }

    /// <summary>
    /// Restarts a one-second delay before BossMapEvent, so several calls within that second lead to
    /// a single event.
    /// </summary>
    public void DongTakBonusStage()
    {
        if (IsInvoking("DongTakBonusMapEvent"))
        {
            CancelInvoke("DongTakBonusMapEvent");
        }

        Invoke("DongTakBonusMapEvent", 1.0f);
    }

    void DongTakBonusMapEvent()
    {
        BossMapEvent();
    }

    protected override void Init()
    {
        base.Init();

        publicMapEventState = false;
        // The player lookup runs as a coroutine, so pcBehavior is filled in on a later frame.
        StartCoroutine(GetPlayerInfoCorotine());
        isBossSceneStart = false;

        //Stage의 중심이 될 GameObjcet생성 및 적용.
        if (GameObject.Find("MapGroup"))
        {
            // Any MapGroup left from an earlier run is destroyed, so this stage's maps go under a
            // new group.
            Destroy(GameObject.Find("MapGroup"));
        }
        GameObject mapGroup = new GameObject("MapGroup");
        mapGroup.transform.position = Vector3.zero;
        // Only the group keeps a FlowScroll; the field, flow and boss prefabs have their own
        // FlowScroll removed after loading.
        mapGroup.AddComponent<FlowScroll>();
        DataManager DM = Singleton<DataManager>.instance;

        //Stage Event를 위한 BackGround or FlowScrollLoad.
        int chapter = DM.Chapter;
        int stage = DM.Stage;
        // For chapter 2, stage 3 this gives Stage2_3.
        string stageName = "Stage" + chapter + "_" + stage;

        // Chapters 5 and 10, stages 4 to 7, get the pulsing red overlay at sorting order -3,
        // starting fully transparent.
        if (chapter == 5 || chapter == 10)
        {
            switch (stage)
            {
                case 4:
                case 5:
                case 6:
                case 7:
                    finalBossTextureAlphaEvent = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + "RedColorTexture", null, Vector3.zero, Vector3.zero).GetComponent<tk2dSprite>();
                    finalBossTextureAlphaEvent.SortingOrder = -3;
                    finalBossTextureAlphaEvent.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    StartCoroutine("AlphaUpEvent", finalBossTextureAlphaEvent);
                    break;
            }
        }

        // Stages below 4 use background 1, and all other stages use background 2.
        int backGroundIndex = 1;
        if (stage < 4)
        {
            backGroundIndex = 1;
        }
        else
        {
            backGroundIndex = 2;
        }
        Immortal<ResourceManager>.instance.LoadPrefap(string.Format(LANVAREX.TK2DResourcesPath.BackGorundInfoForStagesPath, backGroundIndex.ToString()), null, Vector3.zero, Vector3.zero);
        
        //FlowScroll.LoadData()에서 사용 됨.
        string fieldsInfoForStageFullpath = LANVAREX.TK2DResourcesPath.FieldsInfoForStagesPath + stageName + "_" + "FieldInfo";

        // Chapter 0 picks a field variant by the intro tutorial flag: _2 when it is cleared,
        // loaded hidden until TutorialChargeEventEnd shows it, otherwise _1.
        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 1)
            {
                field = Immortal<ResourceManager>.instance.LoadPrefap(fieldsInfoForStageFullpath + "_2", null, Vector3.zero, Vector3.zero);
                field.SetActive(false);
            }
            else
            {
                field = Immortal<ResourceManager>.instance.LoadPrefap(fieldsInfoForStageFullpath + "_1", null, Vector3.zero, Vector3.zero);
            }
        }
        else
        {
            field = Immortal<ResourceManager>.instance.LoadPrefap(fieldsInfoForStageFullpath, null, Vector3.zero, Vector3.zero);
        }

        if (field)
        {
            fieldTransform = field.transform;
            fieldBounds = Vector3.right * fieldTransform.renderer.bounds.size.x;
            field.transform.parent = mapGroup.transform;

            FlowScroll tempFlowScroll = field.GetComponent<FlowScroll>();
            if (tempFlowScroll)
            {
                Destroy(tempFlowScroll);
            }
        }

        // The flow layer path is the field path with every Field replaced by FieldFlow, so
        // Stage1_2_FieldInfo becomes Stage1_2_FieldFlowInfo.
        filedFlow = Immortal<ResourceManager>.instance.LoadPrefap(fieldsInfoForStageFullpath.Replace("Field", "FieldFlow"), null, Vector3.zero, Vector3.zero);

        if (filedFlow)
        {
            filedFlow.transform.parent = mapGroup.transform;

            FlowScroll tempFlowScroll = filedFlow.GetComponent<FlowScroll>();
            if (tempFlowScroll)
            {
                Destroy(tempFlowScroll);
            }
        }

        // Needs a loaded field that carries a tk2dStaticSpriteBatcher.
        List<float> tempPositionBuffer = MapBatchedSpritesPositionGet(field.GetComponent<tk2dStaticSpriteBatcher>().batchedSprites);
        // The list is sorted, so the last entry is the rightmost sprite; if it is at 100,
        // fieldOfEndXPos is 85 and the boss phase begins when the field x reaches -85.
        fieldOfEndXPos = tempPositionBuffer[tempPositionBuffer.Count - 1] - bossMapShowPos;
        tempPositionBuffer.Clear();

        // The boss maps are loaded as the boss name followed by _1 and _2 under the boss field
        // path.
        string bossMapStageFullPath = LANVAREX.TK2DResourcesPath.BossFieldsInfoForStagesPath + Singleton<DrariTecStatTable>.instance.GETBossName() + "_";
        for (int i = 0; i < bossMapInfo.Length; i++)
        {
            bossMapInfo[i] = Immortal<ResourceManager>.instance.LoadPrefap(bossMapStageFullPath + (i + 1).ToString(), null, Vector3.zero, Vector3.zero);

            if (bossMapInfo[i])
            {
                bossMapTransform[i] = bossMapInfo[i].transform;
                bossFieldsBounds[i] = Vector3.right * bossMapTransform[i].renderer.bounds.size.x;
                bossMapTransform[i].parent = mapGroup.transform;

                FlowScroll tempFlowScroll = bossMapTransform[i].GetComponent<FlowScroll>();
                if (tempFlowScroll)
                {
                    Destroy(tempFlowScroll);
                }
            }
        }

        // Both thresholds come from map 0's width; a width of 40 gives -10 and -70.
        bossMapPos[0] = -bossFieldsBounds[0].x + 30.0f;
        bossMapPos[1] = -bossFieldsBounds[0].x - 30.0f;

        // Every boss map starts hidden, and map 0 is then shown or kept hidden below.
        for (int i = 0; i < bossMapInfo.Length; i++)
        {
            bossMapInfo[i].SetActive(false);
        }

        // Map 0 is shown in the tutorial before the intro is cleared and hidden after it. It is
        // also hidden in chapter 0 Infinity mode, and shown in every other case.
        if (Immortal<InGamePlayManager>.instance.GETIsTutorial)
        {
            if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 0)
            {
                bossMapInfo[0].SetActive(true);
            }
            else
            {
                bossMapInfo[0].SetActive(false);
            }
        }
        else
        {
            if (Singleton<DataManager>.instance.Chapter == 0)
            {
                if (Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
                {
                    bossMapInfo[0].SetActive(false);
                }
                else
                {
                    bossMapInfo[0].SetActive(true);
                }
            }
            else
            {
                bossMapInfo[0].SetActive(true);
            }
        }

        // Map 0 starts at the field's right edge even while it is hidden.
        bossMapTransform[0].position = fieldTransform.position + fieldBounds;
    }

    void Update()
    {
        //BossEvent DeathLine Translate
        if (npcDeathLine)
        {
            // The death line drifts left at six times the flow speed, scaled by frame time.
            npcDeathLine.transform.position += Vector3.left * (6.0f * FlowSpeed.flowTranslateSpeed * Time.deltaTime);
        }
        //

        if (!isBossSceneStart)
        {
            // While the player is dead, the field check is skipped for this frame.
            if (pcBehavior && pcBehavior.DieConfirm())
            {
                return;
            }

            if (field != null && field.activeSelf)
            {
                Vector3 currentMapPosition = fieldTransform.position;
                if (currentMapPosition.x <= -fieldOfEndXPos)
                {
                    isBossSceneStart = true;
                    // Skills are blocked from this point, and the boss flag keeps this branch to
                    // once per Init.
                    Immortal<InGamePlayManager>.instance.GETIsPreventTheUseOfSkill = true;

                    // Chapter 0 only switches to boss map scrolling here, with no death line or
                    // event.
                    if (Singleton<DataManager>.instance.Chapter != 0)
                    {
                        if (!isEventMapState)
                        {
                            DeathLineCreate();                              //Event용 DeathLine의 Size결정 및 x:10, y:0 위치에 생성.
                            DeathLineActiveState(true);                     //DeathLine의 Active State change.

                            LANVAREX.StageInfo? currentStageInfo = Singleton<DataManager>.instance.CurrentStageInfo();

                            // Boss maps fade out the sound and hand BossMapEvent to that call as a
                            // delegate. Monster and bonus maps show the public flag unless the
                            // bonus is the bitball summon, which gets no event here.
                            switch (currentStageInfo.Value.MapType)
                            {
                                case LANVAREX.StageSelectType.BOSS_MAP:
                                    Immortal<AudioManager>.instance.StopSoundFadeOut(
                                    delegate()
                                    {
                                        BossMapEvent();
                                    });
                                    break;

                                case LANVAREX.StageSelectType.MONSTER_MAP:
                                case LANVAREX.StageSelectType.BONUS_MAP:
                                    if (currentStageInfo.Value.BonusType != LANVAREX.BonusSelectType.EVENT_SUMMON_BITBALL)
                                    {
                                        PublicMapEvent();
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // bossMapIndex % 2 picks the boss map being watched.
            Vector3 bossMapPosition = bossMapTransform[bossMapIndex % 2].position;

            if (bossMapPosition.x <= bossMapPos[bossMapIndex % 2])
            {
                // From the second swap on, the field and its flow layer are hidden if still
                // active, and threshold 0 takes threshold 1, so both maps then use minus map 0's
                // width minus 30.
                if (bossMapIndex != 0)
                {
                    if (field.activeSelf)
                    {
                        field.SetActive(false);

                        if (filedFlow)
                        {
                            filedFlow.SetActive(false);
                        }
                    }

                    bossMapPos[0] = bossMapPos[1];
                }

                // The left index is read before the increment and the right ones after it, so map
                // i%2 is moved to the right edge of map (i+1)%2. With i = 0, map 0 goes to map 1's
                // x plus map 1's width, and map 1 is then shown.
                bossMapTransform[bossMapIndex++ % 2].position = bossMapTransform[bossMapIndex % 2].position + bossFieldsBounds[bossMapIndex % 2];
                bossMapInfo[(bossMapIndex % 2)].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Collects the batched sprites' x positions sorted ascending, so Init can take the last one as
    /// the rightmost.
    /// </summary>
    List<float> MapBatchedSpritesPositionGet(tk2dBatchedSprite[] batchedSprites)
    {
        List<float> tempPositionBuffer = new List<float>();
        for (int i = 0; i < batchedSprites.Length; i++)
        {
            tempPositionBuffer.Add(batchedSprites[i].position.x);
        }

        tempPositionBuffer.Sort();
        return tempPositionBuffer;
    }


    #region Event_Event_Event
    //>Event
    void DeathLineCreate()
    {
        // Tutorial runs get no death line, and DeathLineActiveState does nothing there either.
        if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
        {
            // A new object is made on each call and replaces the stored reference.
            npcDeathLine = new GameObject("DeathLine");
            npcDeathLine.transform.position = Vector3.right * 10.0f;
            npcDeathLine.layer = LayerNumber.PCWeapoLayer;
            npcDeathLine.SetActive(true);

            if (!npcDeathLine.GetComponent<NPCDeathLine>())
            {
                npcDeathLine.AddComponent<NPCDeathLine>();
            }
            if (!npcDeathLine.GetComponent<BoxCollider2D>())
            {
                npcDeathLine.AddComponent<BoxCollider2D>();
            }

            BoxCollider2D boxCollider2D = npcDeathLine.GetComponent<BoxCollider2D>();
            if (boxCollider2D)
            {
                // A 10 by 100 trigger offset 10 to the right of the object, so at creation it
                // covers x 15 to 25 and y -50 to 50.
                boxCollider2D.size = new Vector2(10.0f, 100.0f);
                boxCollider2D.isTrigger = true;
                boxCollider2D.center = Vector3.right * 10.0f;
            }
        }
    }

    /// <summary>
    /// Activation happens at once; deactivation is deferred by 30 s and replaces any hide already
    /// pending.
    /// </summary>
    void DeathLineActiveState(bool isActive)
    {
        if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
        {
            if (npcDeathLine)
            {
                if (isActive)
                {
                    npcDeathLine.SetActive(true);
                }
                else
                {
                    if (IsInvoking("DeathLineHide"))
                    {
                        CancelInvoke("DeathLineHide");
                    }

                    Invoke("DeathLineHide", 30.0f);
                }
            }
        }
    }

    void DeathLineHide()
    {
        if (npcDeathLine)
        {
            npcDeathLine.SetActive(false);
        }
    }

    /// <summary>
    /// Runs at most once because it sets isEventMapState, and it is skipped entirely after
    /// PublicMapEvent has set publicMapEventState.
    /// </summary>
    void BossMapEvent()
    {
        if (!isEventMapState && !publicMapEventState)
        {
            isEventMapState = true;

            // Starts the 30 s countdown to hiding the death line.
            DeathLineActiveState(false);
            if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
            {
                Immortal<MonsterMananger>.instance.HideAllMonster();
            }

            if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
            {
                LANVAREX.StageInfo currentStageInfo = Singleton<DataManager>.instance.CurrentStageInfo().Value;
                switch (currentStageInfo.MapType)
                {
                    case LANVAREX.StageSelectType.BOSS_MAP:
                        Immortal<MonsterMananger>.instance.BossMonsterSummon();
                        break;

                    case LANVAREX.StageSelectType.MONSTER_MAP:
                    case LANVAREX.StageSelectType.BONUS_MAP:
                        // The bitball check reads the stage info from InGamePlayManager, while the
                        // map type comes from DataManager.
                        if (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType == LANVAREX.BonusSelectType.EVENT_SUMMON_BITBALL)
                        {
                            Immortal<MonsterMananger>.instance.BossMonsterSummon();
                        }
                        break;
                }
            }
        }
    }


    //1회용.
    void PublicMapEvent()             //Public Notice용 Image Use Stage._Ver1.0(Group 임시 생성).
    {
        // Only outside the tutorial; it sets publicMapEventState, which stops any later
        // BossMapEvent.
        if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
        {
            publicMapEventState = true;

            //Pc의 공격 제한을 해제(공격중에 필드가 교체 되면 Pc가 지정 위치에 제대로 돌아가지 못함).
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");

            // Magnitude of boss map 0's local y, staying 0 when that y is 0.
            float bonusMapFieldHorsePosY = 0.0f;

            //이벤트 상황에 생성되는 맵 Texture의 y(이동) 좌표 판정.
            if (bossMapInfo[0].transform.localPosition.y > 0.0f)
            {
                bonusMapFieldHorsePosY = bossMapInfo[0].transform.localPosition.y;
            }
            else if (bossMapInfo[0].transform.localPosition.y < 0.0f)
            {
                bonusMapFieldHorsePosY = -bossMapInfo[0].transform.localPosition.y;
            }

            //'말'을 타고 벌어들이는 Bonus의 경우에 말을 타고 있을때의 이동 좌표를 대입.
            float pcOriginalPosY = 0.0f;
            // Horse coin bonuses use the mounted player height, and all others use the player's
            // original height.
            if (Singleton<DataManager>.instance.CurrentStageInfo().Value.BonusType == BonusSelectType.EVENT_HORSE_COIN)
            {
                pcOriginalPosY = pcBehavior.GETBonusMapHorsePos.y;
            }
            else
            {
                pcOriginalPosY = pcBehavior.GETPCOriginalPos.y;
            }

            //Event Texture를 입력한 택스트에 맞게 출력 및 테스트 진행.
            GameObject effectObject = Immortal<ResourceManager>.instance.LoadPrefap(string.Format("{0}{1}", LANVAREX.TK2DResourcesPath.FlagEffectPath, "Public_Flag"), bossMapInfo[0], Vector3.right * 20.0f + Vector3.up * (pcOriginalPosY - bonusMapFieldHorsePosY), Vector3.zero);
            // The local position is set again, keeping the loaded x, with y equal to the player
            // height minus that magnitude and z 0. For a player y of -2 and a map y of 3, the flag
            // sits at y -5 in map 0's space.
            effectObject.transform.localPosition = Vector3.right * effectObject.transform.localPosition.x + Vector3.up * (pcOriginalPosY - bonusMapFieldHorsePosY);
            //

            //이벤트가 종료되었을때의 Null 체크는 사용하지 않음(오브젝트 삭제를 통해 자동 폐기 시킴).
            //Pc(Player)의 공격 부활은 이벤트 종료시점에서 처리한다.
        }
    }
    #endregion
    #region</>
    //
    protected override void OnDestroy()
    {
        // Destroys the maps, overlay, death line and cached references it holds; each one is
        // null-checked except the entries of bossMapTransform.
        base.OnDestroy();

        if (bossMapInfo != null)
        {
            for (int i = 0; i < bossMapInfo.Length; i++)
            {
                if (bossMapInfo[i] != null)
                {
                    Destroy(bossMapInfo[i]);
                }
            }
        }

        if (bossMapTransform != null)
        {
            for (int i = 0; i < bossMapTransform.Length; i++)
            {
                Destroy(bossMapTransform[i]);
            }
        }

        if (filedFlow != null)
        {
            Destroy(filedFlow);
        }
        if (field != null)
        {
            Destroy(field);
        }
        if (fieldTransform != null)
        {
            Destroy(fieldTransform);
        }
        if (pcBehavior != null)
        {
            Destroy(pcBehavior);
        }
        if (npcDeathLine != null)
        {
            Destroy(npcDeathLine);
        }
        if (finalBossTextureAlphaEvent != null)
        {
            Destroy(finalBossTextureAlphaEvent);
        }
    }
    #endregion
}
