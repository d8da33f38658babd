/*
 * Runs the boss entrance in two stages and holds each stage back while the player is dead.
 * BossAppearanceEvent stores the boss, readies the aim event, stops music where the stage calls
 * for it, sets the InGamePlayManager state flags and sends BossAppearanceEvent to the boss. Update
 * then waits for the flow speed multiplier to drop to 0.01 or less. BossAppearedInEvent then tells
 * the boss it has arrived, idles the player and destroys this object. If the player is dead at
 * either stage, an InvokeRepeating poll every 0.01 seconds resumes that stage once the player is
 * alive.
 */
using UnityEngine;

public sealed class BossScene : MonoBehaviour
{
    private GameObject bossGo;
    /// <summary>
    /// Each flag turns true once its stage has run, and neither is cleared here. This keeps
    /// BossAppearanceEvent and BossAppearedInEvent from repeating their steps.
    /// </summary>
    private bool isBossAppearanceEventNotInAction;
    private bool isBossAppearedInEventNotInAction;
    /// <summary>
    /// Set once Update sees the stopped flow. WaitPlayerAppearedInEvent clears it again so Update
    /// can retry after the player revives.
    /// </summary>
    private bool isFlowStop;

    private void BossAppearanceEvent(GameObject boss)
    {
        bossGo = boss;

        // Runs only the first time and only while the player is alive. A dead player goes to the
        // else branch, which polls until the player revives.
        if (!isBossAppearanceEventNotInAction && !Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            isBossAppearanceEventNotInAction = true;                                              
            if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
            {
                Immortal<InGamePlayManager>.instance.GETAimEvent.InitEvent();
            }
        
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");

            if (bossGo)
            {
                Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);

                // Music rule: chapter 5 stage 4 and chapter 10 stage 4 keep the BGM, and any other
                // nonzero chapter stops it. Chapter 0 stops it only when the boss object is named
                // DTank.
                if(Singleton<DataManager>.instance.Chapter == 5 && Singleton<DataManager>.instance.Stage == 4)
                {

                }
                else if(Singleton<DataManager>.instance.Chapter == 10 && Singleton<DataManager>.instance.Stage == 4)
                {

                }                             
                else if(Singleton<DataManager>.instance.Chapter != 0)
                {
                    Immortal<AudioManager>.instance.StopBGM();
                }
                else
                {
                    if (bossGo.name == "DTank")
                    {
                        Immortal<AudioManager>.instance.StopBGM();
                    }
                }               

                Immortal<EffectManager>.instance.BossEffectCreate();                

                // Marks normal play as halted, the boss fight as not yet begun and the boss scene
                // as active. Update waits for GETIsBossSceneEvent to be true before it continues
                // the sequence.
                Immortal<InGamePlayManager>.instance.GETAllGameStateRun = false;
                Immortal<InGamePlayManager>.instance.GETIsBossGameStart = false;
                Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent = true;
                                                       
                UtilManager.CallFunctionFromTarget(bossGo, "BossAppearanceEvent");                              
                Immortal<MonsterMananger>.instance.SummonMonster();
            }
        }
        else
        {
            if (Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
            {              
                InvokeRepeating("WaitPlayerAppearanceEvent", 0.01f, 0.01f);
            }
        }
    }

    private void BossAppearedInEvent()
    {
        if (!isBossAppearedInEventNotInAction)
        {
            isBossAppearedInEventNotInAction = true;

            if (bossGo)                
            {
                UtilManager.CallFunctionFromTarget(bossGo, "BossAppearedInEvent");               
            }

            Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_IDLE);            
            // Destroying the whole object ends the sequence, so Update and the polling stop
            // running.
            GameObject.Destroy(this.gameObject);          
        }
    }

    void Update()
    {
        if(!isFlowStop)
        {            
            // 0.01 is the threshold for a stopped flow. The boss must still exist; if not, the
            // check repeats on the next frame.
            if (LANVAREX.FlowSpeed.flowSpeedMultiple <= 0.01f)
            {
                if (Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent)
                {
                    if (bossGo)
                    {
                        isFlowStop = true;

                        if (!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
                        {
                            BossAppearedInEvent();
                        }
                        else
                        {                            
                            InvokeRepeating("WaitPlayerAppearedInEvent", 0.01f, 0.01f);                            
                        }
                    }
                }
            }
        }
    }

    // 보스 등장 이벤트 시작후 플레이어 사망시 로직 다시 실행하게 하는 함수.
    private void WaitPlayerAppearanceEvent()
    {
        // Cancels its own polling first, so the steps run only once. Unlike BossAppearanceEvent,
        // it does not check isBossAppearanceEventNotInAction.
        if (!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            CancelInvoke("WaitPlayerAppearanceEvent");

            isBossAppearanceEventNotInAction = true;                        
            if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
            {                
                Immortal<InGamePlayManager>.instance.GETAimEvent.InitEvent();
            }

            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");

            if (bossGo)
            {
                Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);

                if (Singleton<DataManager>.instance.Chapter == 5 && Singleton<DataManager>.instance.Stage == 4)
                {

                }
                else if (Singleton<DataManager>.instance.Chapter == 10 && Singleton<DataManager>.instance.Stage == 4)
                {

                }
                else if (Singleton<DataManager>.instance.Chapter != 0)
                {
                    Immortal<AudioManager>.instance.StopBGM();
                }
                else
                {
                    if (bossGo.name == "DTank")
                    {
                        Immortal<AudioManager>.instance.StopBGM();
                    }
                }

                Immortal<EffectManager>.instance.BossEffectCreate();

                Immortal<InGamePlayManager>.instance.GETAllGameStateRun = false;
                Immortal<InGamePlayManager>.instance.GETIsBossGameStart = false;
                Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent = true;

                UtilManager.CallFunctionFromTarget(bossGo, "BossAppearanceEvent");               
                Immortal<MonsterMananger>.instance.SummonMonster();
            }
        }
    }

    private void WaitPlayerAppearedInEvent()
    {
        if (!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {            
            CancelInvoke("WaitPlayerAppearedInEvent");          

            // Clearing isFlowStop lets the next Update see the stopped flow again and call
            // BossAppearedInEvent now that the player is alive.
            isFlowStop = false;           
        }        
    }
}
