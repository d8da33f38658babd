/*
 * Advances the scripted tutorial when the player acts. TutorialStateAction fades the dimmed
 * background out and sets Time.timeScale to 1. It then either fades the help text out at once or,
 * when the current step has a stop time, schedules PCMultiDelayActions to spotlight the next
 * button and set the time scale to 0. isDelayBtnClick blocks re-entry while a delay is pending.
 */
using UnityEngine;

public class TutorialAction : Immortal<TutorialAction> 
{
    #region 필드
    /// <summary>
    /// True while a step is being handled or its delay is pending; it is cleared when the delay
    /// fires, when the step has no stop time, or when the boss is named DTank.
    /// </summary>
    public bool isDelayBtnClick = false;
    bool isChargeStateCheck = false;
    #endregion 필드

    #region Action
    public void TutorialStateAction()
    {
        if (Singleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity)
        {
            return;
        }
        if (Immortal<InGamePlayManager>.instance.GETBoss != null && Immortal<InGamePlayManager>.instance.GETBoss.name == "DTank")
        {
            isDelayBtnClick = false;
        }
        
        // Runs only in chapter 0, only when nothing is already pending, and never on steps 47, 53,
        // 54 or 55.
        if (Singleton<DataManager>.instance.Chapter == 0 && isDelayBtnClick == false &&
            Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 47 && Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 53 &&
            Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 54 && Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 55)
        {
            isDelayBtnClick = true;

            //튜토리얼 차지 동작
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 44)/*차지 액션버튼 관련*/
            {
                UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(false);
                UITutorialStates.gamePanel.jumpButton.GetComponent<UIButton>().UpdateColor(false, true);
                UITutorialStates.gamePanel.jumpButton.collider.enabled = false;
                UITutorialStates.gamePanel.skillButton.GetComponent<UIButton>().UpdateColor(false, true);
                UITutorialStates.gamePanel.skillButton.collider.enabled = false;
                
                isChargeStateCheck = true;
            }
            else
            {
                isChargeStateCheck = false;
            }

            //튜토리얼 텍스트 출력 절차 배경 출력 절차             
            if (Singleton<DataManager>.instance.GetNewTutorialInfo().ButtonRelease != string.Empty)
            {
                UITutorialStates.lobbyTutorialPanel.BackGroundFadeEvent(UITutorial.FadeType.OUT, false);
            }
            else
            {
                UITutorialStates.lobbyTutorialPanel.BackGroundFadeEvent(UITutorial.FadeType.OUT);
            }

            // Resuming time here also matters for the Invoke below, because its delay counts
            // scaled time and would never elapse at a time scale of 0.
            Time.timeScale = 1.0f;

            if (isChargeStateCheck)
            {
                return;
            }

            string checkTime = Singleton<DataManager>.instance.GetNewTutorialStopStateTimeNotCount();

            // With no stop time the step ends at once: the counters reset and, when ButtonRelease
            // is shorter than two characters, the current text fades from 1 to 0 over the step's
            // fadeOutTime.
            if (checkTime == string.Empty || checkTime == null)
            {
                isDelayBtnClick = false;

                Singleton<DataManager>.instance.GetNewTutorialStopStateTimeCountInit();
                Singleton<DataManager>.instance.GetNewTutorialStopBtnCountInit();
                
                if (UITutorialStates.lobbyTutorialPanel != null)
                {
                    if (Singleton<DataManager>.instance.GetNewTutorialInfo().ButtonRelease.Length < 2)
                    {
                        UITutorialStates.lobbyTutorialPanel.isHelpTextPlaying = false;

                        UITutorialStates.lobbyTutorialPanel.PlayTweenAlphaText(UITutorialStates.lobbyTutorialPanel.currentText,
                                                                               1.0f, 0.0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, "TweenAlphaTextFadeOutComplete");
                    }
                }
            }
            else
            {
                float checkDelayTime = System.Convert.ToSingle(Singleton<DataManager>.instance.GetNewTutorialStopStateTime());

                // The step's stop time is read as a delay in seconds.
                Invoke("PCMultiDelayActions", checkDelayTime);
            }
        }
    }

    #endregion Action

    void PCMultiDelayActions()
    {
        // Cancelling any other pending call keeps a repeated schedule from spotlighting the button
        // twice.
        CancelInvoke("PCMultiDelayActions");
        //light는 버튼 락도 포함 하겠음.
        isDelayBtnClick = false;
        
        UITutorialStates.lobbyTutorialPanel.ButtonSpotLight(Singleton<DataManager>.instance.GetNewTutorialStopBtnName());
        UITutorialStates.lobbyTutorialPanel.BackGroundFadeEvent(UITutorial.FadeType.IN);

        //여기서 state stop
        Time.timeScale = 0.0f;
    }
}
