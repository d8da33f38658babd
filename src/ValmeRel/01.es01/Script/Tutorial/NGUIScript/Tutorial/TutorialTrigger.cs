/*
 * Pauses the tutorial when the player's body enters this 2D trigger. It resets the stop counters,
 * dims the background, spotlights the next button, stops the in-game tutorial coroutines, sets the
 * time scale to 0 and disables itself.
 */
using UnityEngine;
using LANVAREX;

public class TutorialTrigger : MonoBehaviour 
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
        {
            return;
        }

        if(other.gameObject.layer == LayerNumber.PCBodyLayer)
        {
            TriggerEvent();
        }
    }

    void TriggerEvent()
    {
        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            Singleton<DataManager>.instance.GetNewTutorialStopStateTimeCountInit();
            Singleton<DataManager>.instance.GetNewTutorialStopBtnCountInit();

            string btnString = Singleton<DataManager>.instance.GetNewTutorialStopBtnNotCount();

            UITutorialStates.lobbyTutorialPanel.BackGroundFadeEvent(UITutorial.FadeType.IN);

            UITutorialStates.lobbyTutorialPanel.ButtonSpotLight(btnString);

            // When the boss is named DTank, the tutorial text is not advanced and the touch seal
            // is left as it is.
            if (Immortal<InGamePlayManager>.instance.GETBoss != null && Immortal<InGamePlayManager>.instance.GETBoss.name == "DTank")
            {
            }
            else
            {
                UITutorialStates.lobbyTutorialPanel.NextText();
                UITutorialStates.lobbyTutorialPanel.ManualTouchSealOff();
            }

            Immortal<InGameTutorialStates>.instance.StopAllCoroutines();
        }

        // Time freezes even when no tutorial panel is registered; moving the object away and
        // deactivating it keeps the trigger from firing again.
        Time.timeScale = 0.0f;
        transform.position = Vector3.right * 50.0f + Vector3.up * 50.0f;
        this.gameObject.SetActive(false);
    }

    void Update()
    {
    }
}
