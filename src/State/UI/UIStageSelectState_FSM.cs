/*
 * Loads the stage select scene, shows the tutorial panel when in tutorial, then the stage select
 * panel, and starts a collector that runs garbage collection and unloads unused assets every 5
 * seconds until leave.
 */
using UnityEngine;

using System.Collections;

public class UIStageSelectState : UIStateBase
{
    /// <summary>
    /// Set on leave and checked before and after each wait, so a collector started by a late load
    /// callback ends at once; it is reset on entry.
    /// </summary>
    private bool isStageSelectStateLeave = false;

    public UIStageSelectState()
    {
    }

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        isStageSelectStateLeave = false;
        Immortal<UtilManager>.instance.LoadLevel("StageSelectScene", delegate()
        {

            if (Immortal<InGamePlayManager>.instance.GETIsTutorial == true)
            {
                Immortal<UITutorialStateManager>.instance.Call();
                Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
            }

            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.STAGESELECT_PANEL, false, true);

            //idle 리소스 비우기
            StartCoroutine("StageSelectCollector");
        });
    }

    //idle 리소스 비우기
    IEnumerator StageSelectCollector()
    {
        if (isStageSelectStateLeave)
        {
            yield break;
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(5);
        if (isStageSelectStateLeave)
        {
            yield break;
        }
        // Restarting by name lets StopCoroutine in OnLeave stop the chain.
        StartCoroutine("StageSelectCollector");
    }

	public override void OnLeave(System.Action callback)
    {
		//idle 리소스 비우기(중지)
		isStageSelectStateLeave = true;
		StopCoroutine("StageSelectCollector");

        if (Immortal<InGamePlayManager>.instance.GETIsTutorial == true)
        {
            Immortal<UIManager>.instance.HidePanel(UI_PANEL.TUTORIAL_PANEL);
        }
        // Hidden synchronously; base.OnLeave follows without waiting.
        Immortal<UIManager>.instance.HidePanel(UI_PANEL.STAGESELECT_PANEL);
        
        base.OnLeave(callback);
    }
}
