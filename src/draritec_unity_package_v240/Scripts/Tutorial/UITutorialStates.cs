/*
 * Drives the lobby tutorial one UI element at a time, with each class below being one step that
 * the tutorial state machine enters, stays in and leaves. In the usual pattern, OnEnter calls
 * SpriteParentSetting on the element the player must tap, and OnStay undoes it with
 * SpriteParentRevert and often RevertFinger before handing control back to the base class. The
 * states share no instance data; they read and write static references held by UITutorialStates,
 * above all lobbyTutorialPanel and the lobby, stage-select, gacha and result panels. Those
 * references must point at live panels before a step runs, so the steps depend on being entered in
 * the order the tutorial state manager defines. Some steps also persist tutorial progress flags
 * through DataManager, and the final infinity step writes stage data and advances the general UI
 * state machine.
 */
using System;
using UnityEngine;

/// <summary>
/// Both overrides only delegate to the base class, so this state adds no behaviour of its own.
/// </summary>
public class UITutorialRootState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}


#region Tutorial
public class UITutorialGameStartState : UITutorialStateBase
{

    /// <summary>
    /// Polling target for InvokeRepeating. It does nothing until lobbyTutorialPanel exists. On the
    /// first tick where it does, it highlights the stage-select start button, hides the
    /// touch-ground help text and cancels its own repetition, so the highlight is applied exactly
    /// once.
    /// </summary>
    private void StageStartButtonNullCheck()
    {
        if (UITutorialStates.lobbyTutorialPanel != null )
        {
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.stageSelectPanel.m_StartButton.gameObject);
            UITutorialStates.lobbyTutorialPanel.helpTextTouchGround.SetActive(false);
            CancelInvoke("StageStartButtonNullCheck");
        }
    }
    public override void OnEnter(Action callback)
    {
        // The tutorial panel may not exist yet when this step starts, so the highlight is retried
        // every 0.01 s after a 1 s delay instead of being applied here. InvokeRepeating and
        // CancelInvoke are MonoBehaviour methods called by name, so renaming
        // StageStartButtonNullCheck silently breaks this loop.
        InvokeRepeating("StageStartButtonNullCheck", 1.0f, 0.01f);

        base.OnEnter(callback);
    }


    public override void OnStay(Action callback)
    {
        // Unlike most steps, this dereferences lobbyTutorialPanel without a null check, so the
        // polling in OnEnter must have succeeded before OnStay runs. The tutorial panel is then
        // hidden because this step hands the player over to the stage select.
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.stageSelectPanel.m_StartButton.gameObject);
        Immortal<UIManager>.instance.HidePanel(UI_PANEL.TUTORIAL_PANEL);
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UILevelUpPopUpState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        // This step only clears the pointing finger left by the previous step and highlights
        // nothing.
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UILevelUpPopUpPanelState : UITutorialStateBase
{

    public override void OnEnter(Action callback)
    {
        // Here the base call comes before the highlight, so the base enter logic runs first; the
        // OK button of the character level-up panel is the highlighted target.
        base.OnEnter(callback);
        if (UITutorialStates.lobbyTutorialPanel != null )
        {
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyCharacterLvUpPanel.m_OkButton.gameObject);
        }
    }

    public override void OnStay(Action callback)
    {
        if (UITutorialStates.lobbyTutorialPanel != null )
        {
            // The OK button is destroyed rather than reverted, so it does not return to the
            // level-up panel after this step.
            UnityEngine.Object.Destroy(UITutorialStates.lobbyCharacterLvUpPanel.m_OkButton.gameObject);
            UITutorialStates.lobbyTutorialPanel.RevertFinger();
        }

        // The level-up tutorial flag is set to 1 whether or not the tutorial panel existed, so the
        // step counts as cleared either way.
        DataManager.instance.SetIntData(LANVAREX.TutorialKey.StartLobbyLevelUpClear, 1);
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}
public class UIGameStartState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // The target is the lobby start button reached through lobbyPanel.mLobbyInfo, which
            // must already be populated.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.startButton.gameObject);
        }
    }

    public override void OnStay(Action callback)
    {
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UILevelUpBtnState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.charLevelUpButton.gameObject);
        }
    }

    public override void OnStay(Action callback)
    {
        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // Reverts the same character level-up button that OnEnter highlighted, so the two
            // calls must keep naming the same object.
            UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyPanel.mLobbyInfo.charLevelUpButton.gameObject);
        }

        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UIGachaBtnState : UITutorialStateBase
{

    public override void OnEnter(Action callback)
    {
        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // The gacha shop entry is the first element of shopButtons, so that array needs at
            // least one entry.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
        }
        else
        {
            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
        }

        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        // The whole chain down to shopButtons[0] is null-checked before reverting, so the revert
        // is skipped if the lobby UI has gone away meanwhile.
        if (UITutorialStates.lobbyPanel != null && UITutorialStates.lobbyPanel.mLobbyInfo != null && UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0] != null)
        {
            UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
        }

        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UICardGachaClickState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        // The panel is resolved in three tiers: the existing static reference; the panel returned
        // by ShowPanel, cast and stored back into UITutorialStates; and, if ShowPanel returned
        // null, CreatePanel.
        if (UITutorialStates.lobbyTutorialPanel != null) 
        {

            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
        }
        else
        {
            UIPanelBase createPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);

            if (createPanel != null)
            {
                // The "as" cast yields null when the shown panel is not a UITutorial, and the next
                // line would then throw.
                UITutorialStates.lobbyTutorialPanel = createPanel as UITutorial;
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
            }
            else
            {
                Immortal<UIManager>.instance.CreatePanel(UI_PANEL.TUTORIAL_PANEL);
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
            }

        }
        // Runs on every path after the panel is resolved; UICardEquipState calls it with false.
        UITutorialStates.lobbyTutorialPanel.LabelPosSetting(true);
        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        // Reverts shopButtons[0], the element OnEnter highlighted, with no null checks, so the
        // lobby UI must still exist when this step is left.
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyPanel.mLobbyInfo.shopButtons[0].gameObject);
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UIInfinityGameRootState : UITutorialStateBase
{
    /// <summary>
    /// Both overrides only call the base class, so this state adds no behaviour of its own.
    /// </summary>
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }

}

public class UIInfinityGameStartState : UITutorialStateBase
{

    public override void OnEnter(Action callback)
    {
        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // The target is the infinity-mode entry on the stage-select panel.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.stageSelectPanel.m_infinity.gameObject);
        }
        else
        {
            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.stageSelectPanel.m_infinity.gameObject);
        }

        base.OnEnter(callback);

    }


    public override void OnStay(Action callback)
    {
        // Any leftover in-game tutorial object, found by name, is destroyed before leaving;
        // Destroy removes only the first object found with that name.
        if (GameObject.Find("InGameTutorialGo"))
        {
            Destroy(GameObject.Find("InGameTutorialGo"));
        }
        // This final step sets the game mode to Infinity and persists TutorialAllClear. It then
        // hides the tutorial panel and clears the shared panel references through AllPanelClear,
        // so later steps cannot use them.
        DataManager.instance.GETGameMode = LANVAREX.GameMode.Infinity;
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.stageSelectPanel.m_infinity.gameObject);
        DataManager.instance.SaveData(LANVAREX.TutorialKey.TutorialAllClear, 1);
        Immortal<UIManager>.instance.HidePanel(UI_PANEL.TUTORIAL_PANEL);

        UITutorialStates.AllPanelClear();

        // Chapter and stage are reset to 1 so that the saved stage values below are derived from
        // the first chapter.
        DataManager.instance.Chapter = 1;
        DataManager.instance.Stage = 1;

        int nClickStage = DataManager.instance.Chapter * LANVAREX.Common.ChapterDivision + DataManager.instance.Stage;
        // The value stored here is Chapter * ChapterDivision with no stage added. With Chapter 1
        // and, say, a ChapterDivision of 100, nClickStage is 100, and BeforePlayGame is saved as
        // 101.
        nClickStage = DataManager.instance.Chapter * LANVAREX.Common.ChapterDivision;
        UIStageSelectPanel.PopUpStringID = 13000037;
        DataManager.instance.SaveData(LANVAREX.DataKey.ClearStage, nClickStage);
        DataManager.instance.SaveData(LANVAREX.DataKey.BeforePlayGame, nClickStage + 1);
        DataManager.instance.SaveData(LANVAREX.DataKey.ClearStage, 1107); // Tutorial is Clear
        // Advances the general UIStateManager, not the tutorial state manager, and does so before
        // base.OnStay runs.
        Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }


}

public class UISkillConfirmState : UITutorialStateBase
{
    /// <summary>
    /// The panel looked up in OnEnter; both branches of SkillInfoDepthFix do nothing while it is
    /// null or not a UISkillInfoPanel.
    /// </summary>
    private UIPanelBase skillPanelBase;

    /// <summary>
    /// These three sprite transforms are moved out of the skill panel onto the tutorial panel. They
    /// are cached so the revert branch can move the same objects back.
    /// </summary>
    private Transform bg;
    private Transform infoBg;
    private Transform skillImage;

    private Transform skillInfo1;
    private Transform skillInfo2;
    private Transform skillName;

    /// <summary>
    /// Each widget's depth is saved before it is overwritten, so the revert branch can restore it;
    /// the saved values are only meaningful after a call with isRevert false.
    /// </summary>
    private int bgPreDepth;
    private int infoBgPreDepth;
    private int skillImagePreDepth;

    private int skillInfo1PreDepth;
    private int skillInfo2PreDepth;
    private int skillNamePreDepth;

    // 스킬창 튜토리얼용 배경 뎁스 조정 (스킬창이 있는 원본의 배경보다 튜토리얼 배경이 한단계 더 아래에 있었다)
    private void SkillInfoDepthFix(bool isRevert)
    {
        // The revert branch reuses the transforms and depths cached by the earlier call with
        // false. Calling it first would use null fields. The widgets are re-parented to the skill
        // panel's own root object, not to the Sprite or Label node they were taken from.
        if (isRevert)
        {
            if (skillPanelBase)
            {
                UISkillInfoPanel skillInfo = skillPanelBase as UISkillInfoPanel;

                if (skillInfo)
                {
                    // The Sprite node is looked up only as a guard here; the widgets themselves
                    // come from the cached fields.
                    UnityEngine.Transform skillInfoSprite = skillInfo.transform.FindChild("TweenScaleRoot").transform.FindChild("Sprite");

                    if (skillInfoSprite)
                    {
                        NGUITools.ParentAddChild(skillInfo.gameObject, bg.gameObject);
                        NGUITools.ParentAddChild(skillInfo.gameObject, infoBg.gameObject);
                        NGUITools.ParentAddChild(skillInfo.gameObject, skillImage.gameObject);

                        bg.GetComponent<UISprite>().depth = bgPreDepth;
                        infoBg.GetComponent<UISprite>().depth = infoBgPreDepth;
                        skillImage.GetComponent<UISprite>().depth = skillImagePreDepth;

                        // Each widget is switched off and on so its disable and enable handlers
                        // run again and it picks up its new parent and depth.
                        bg.gameObject.SetActive(false);
                        bg.gameObject.SetActive(true);

                        infoBg.gameObject.SetActive(false);
                        infoBg.gameObject.SetActive(true);

                        skillImage.gameObject.SetActive(false);
                        skillImage.gameObject.SetActive(true);
                    }

                    UnityEngine.Transform skillInfoLabel = skillInfo.transform.FindChild("TweenScaleRoot").transform.FindChild("Label");

                    if (skillInfoLabel)
                    {
                        NGUITools.ParentAddChild(skillInfo.gameObject, skillInfo1.gameObject);
                        NGUITools.ParentAddChild(skillInfo.gameObject, skillInfo2.gameObject);
                        NGUITools.ParentAddChild(skillInfo.gameObject, skillName.gameObject);

                        skillInfo1.GetComponent<UILabel>().depth = skillInfo1PreDepth;
                        skillInfo2.GetComponent<UILabel>().depth = skillInfo2PreDepth;
                        skillName.GetComponent<UILabel>().depth = skillNamePreDepth;

                        skillInfo1.gameObject.SetActive(false);
                        skillInfo1.gameObject.SetActive(true);

                        skillInfo2.gameObject.SetActive(false);
                        skillInfo2.gameObject.SetActive(true);

                        skillName.gameObject.SetActive(false);
                        skillName.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            // This branch lifts the skill panel's background, info background, image and three
            // labels onto the tutorial panel. That way they draw above the tutorial's dimmed
            // background.
            if (skillPanelBase)
            {
                UISkillInfoPanel skillInfo = skillPanelBase as UISkillInfoPanel;

                if (skillInfo)
                {
                    UnityEngine.Transform skillInfoSprite = skillInfo.transform.FindChild("TweenScaleRoot").transform.FindChild("Sprite");

                    if (skillInfoSprite)
                    {
                        // Children are found by fixed names under TweenScaleRoot/Sprite, so
                        // renaming them in the panel prefab stops them from being moved.
                        bg = skillInfoSprite.FindChild("BG");
                        infoBg = skillInfoSprite.FindChild("InfoBG");
                        skillImage = skillInfoSprite.FindChild("SkillImage");

                        bgPreDepth = bg.GetComponent<UISprite>().depth;
                        infoBgPreDepth = infoBg.GetComponent<UISprite>().depth;
                        skillImagePreDepth = skillImage.GetComponent<UISprite>().depth;

                        NGUITools.ParentAddChild(UITutorialStates.lobbyTutorialPanel.gameObject, bg.gameObject);
                        NGUITools.ParentAddChild(UITutorialStates.lobbyTutorialPanel.gameObject, infoBg.gameObject);
                        NGUITools.ParentAddChild(UITutorialStates.lobbyTutorialPanel.gameObject, skillImage.gameObject);

                        // Depths rise from 1002 to 1004 here and from 1005 to 1007 for the labels
                        // below. This keeps the original stacking: background, then info
                        // background, then image, with every label drawn above every sprite.
                        bg.GetComponent<UISprite>().depth = 1002;
                        infoBg.GetComponent<UISprite>().depth = 1003;
                        skillImage.GetComponent<UISprite>().depth = 1004;

                        bg.gameObject.SetActive(false);
                        bg.gameObject.SetActive(true);

                        infoBg.gameObject.SetActive(false);
                        infoBg.gameObject.SetActive(true);

                        skillImage.gameObject.SetActive(false);
                        skillImage.gameObject.SetActive(true);
                    }

                    UnityEngine.Transform skillInfoLabel = skillInfo.transform.FindChild("TweenScaleRoot").transform.FindChild("Label");

                    if (skillInfoLabel)
                    {
                        // The labels are found by fixed names under TweenScaleRoot/Label and
                        // handled the same way as the sprites.
                        skillInfo1 = skillInfoLabel.FindChild("SkillInfo1");
                        skillInfo2 = skillInfoLabel.FindChild("SkillInfo2");
                        skillName = skillInfoLabel.FindChild("SkillName");

                        skillInfo1PreDepth = skillInfo1.GetComponent<UILabel>().depth;
                        skillInfo2PreDepth = skillInfo2.GetComponent<UILabel>().depth;
                        skillNamePreDepth = skillName.GetComponent<UILabel>().depth;

                        NGUITools.ParentAddChild(UITutorialStates.lobbyTutorialPanel.gameObject, skillInfo1.gameObject);
                        NGUITools.ParentAddChild(UITutorialStates.lobbyTutorialPanel.gameObject, skillInfo2.gameObject);
                        NGUITools.ParentAddChild(UITutorialStates.lobbyTutorialPanel.gameObject, skillName.gameObject);

                        skillInfo1.GetComponent<UILabel>().depth = 1005;
                        skillInfo2.GetComponent<UILabel>().depth = 1006;
                        skillName.GetComponent<UILabel>().depth = 1007;

                        skillInfo1.gameObject.SetActive(false);
                        skillInfo1.gameObject.SetActive(true);

                        skillInfo2.gameObject.SetActive(false);
                        skillInfo2.gameObject.SetActive(true);

                        skillName.gameObject.SetActive(false);
                        skillName.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);

        // Cached for the whole step because SkillInfoDepthFix needs it both on entry and on stay;
        // OnLeave drops it.
        skillPanelBase = Immortal<UIManager>.instance.GetPanel(UI_PANEL.SKILLINFO_PANEL);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // Depths are lifted before the close button is highlighted; OnStay undoes these two
            // calls in the same order.
            SkillInfoDepthFix(false);
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbySkillInfoPanel.m_CloseButton.gameObject);
        }
    }

    public override void OnStay(Action callback)
    {
        if(UITutorialStates.lobbyTutorialPanel != null)
        {
            // Depths are restored while the skill panel still exists and before it is hidden.
            // After that, the moved widgets are back inside the panel that HidePanel closes.
            SkillInfoDepthFix(true);
            UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbySkillInfoPanel.m_CloseButton.gameObject);
            UITutorialStates.lobbyTutorialPanel.RevertFinger();
            Immortal<UIManager>.instance.HidePanel(UI_PANEL.SKILLINFO_PANEL);

        }

        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        // Drops the panel reference so a later entry looks the panel up again rather than reusing
        // an old one.
        if(skillPanelBase != null)
        {
            skillPanelBase = null;
        }

        base.OnLeave(callback);
    }
}

public class UITutorialGaChaRootState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UITutorialGaChaArmorWaitState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        // GetPanel's result is used without a null check, so the tutorial panel must already
        // exist.
        Immortal<UIManager>.instance.GetPanel(UI_PANEL.TUTORIAL_PANEL).gameObject.SetActive(true);
        // Requests the next tutorial step from inside OnEnter, before base.OnEnter runs, so this
        // state only re-shows the panel and passes control on.
        Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
        base.OnEnter(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UICardIconClickState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // The target is the third equip button, so equipButtons needs at least three entries.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[2].gameObject);
        }
        else
        {
            // This fallback shows the panel but does not store the return value; the next line
            // assumes lobbyTutorialPanel was set elsewhere.
            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[2].gameObject);
        }
    }

    public override void OnStay(Action callback)
    {
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[2].gameObject);
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UICardEquipState : UITutorialStateBase
{

    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // The target is the equip button of the equip-bar item that UITutorialStates has
            // already registered.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyEquipBarItem.EquipButton.gameObject);
        }
        else
        {
            
           Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);
           UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyEquipBarItem.EquipButton.gameObject);
        }
        // Runs after either branch, so lobbyTutorialPanel must be set by then.
        UITutorialStates.lobbyTutorialPanel.LabelPosSetting(false);
    }

    public override void OnStay(Action callback)
    {
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyEquipBarItem.EquipButton.gameObject); 
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UICardGachaState : UITutorialStateBase
{

    public override void OnEnter(Action callback)
    {
        // The gacha-card progress flag is saved as soon as the step is entered, before the player
        // taps anything.
        DataManager.instance.SaveData(LANVAREX.TutorialKey.EndLobbyGachaCardClear, 1);
        base.OnEnter(callback);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            ButtonColliderSetting();
            // ButtonColliderSetting runs before the highlight so the third pick button already
            // shows its changed sprite when highlighted.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyGachaPanel.m_PickButtons[2].gameObject);
        }
        else
        {
            UIPanelBase createPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);

            if (createPanel != null)
            {
                UITutorialStates.lobbyTutorialPanel = createPanel as UITutorial;
                ButtonColliderSetting();
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyGachaPanel.m_PickButtons[2].gameObject);
            }
            else
            {
                Immortal<UIManager>.instance.CreatePanel(UI_PANEL.TUTORIAL_PANEL);
                ButtonColliderSetting();
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyGachaPanel.m_PickButtons[2].gameObject);
            }
        }
    }

    /// <summary>
    /// Despite its name, this only sets the sprite name of the third pick button; it needs
    /// m_PickButtons to have at least three entries.
    /// </summary>
    private void ButtonColliderSetting()
    {
        UITutorialStates.lobbyGachaPanel.m_PickButtons[2].GetComponent<UISprite>().spriteName = "butten_nomal_ticket";
    }

    public override void OnStay(Action callback)
    {
        // Only the finger is reverted; this step never calls SpriteParentRevert on the pick button
        // it highlighted.
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnStay(callback);
    }


    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UITutorialGaChaCardWaitState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        // Re-activates the tutorial panel's GameObject, which may have been deactivated while the
        // gacha result played, then clears the pointing finger.
        Immortal<UIManager>.instance.GetPanel(UI_PANEL.TUTORIAL_PANEL).gameObject.SetActive(true);
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnEnter(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UICardGachaCloseState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            // m_CloseButton is passed directly, not through .gameObject, so the highlight and
            // revert calls receive it as the object to move.
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyCardResultPanel.m_CloseButton);
        }
        else
        {
            UIPanelBase createPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);

            if (createPanel != null)
            {
                UITutorialStates.lobbyTutorialPanel = createPanel as UITutorial;
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyCardResultPanel.m_CloseButton);
            }
            else
            {
                Immortal<UIManager>.instance.CreatePanel(UI_PANEL.TUTORIAL_PANEL);
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyCardResultPanel.m_CloseButton);
            }
        }
        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyCardResultPanel.m_CloseButton);
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UICloseClickState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        // Nothing is highlighted when no tutorial panel exists. When one exists but the armor
        // result's close button is missing or inactive, the panel is fetched again through
        // ShowPanel or CreatePanel before highlighting.
        if(UITutorialStates.lobbyTutorialPanel != null)
        {
            if (UITutorialStates.lobbyArmorResultPanel.m_CloseButton != null && UITutorialStates.lobbyArmorResultPanel.m_CloseButton.activeSelf)
            {
                UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyArmorResultPanel.m_CloseButton);
            }
            else
            {
                UIPanelBase createPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);

                if (createPanel != null)
                {
                    UITutorialStates.lobbyTutorialPanel = createPanel as UITutorial;
                    UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyArmorResultPanel.m_CloseButton);
                }
                else
                {
                    Immortal<UIManager>.instance.CreatePanel(UI_PANEL.TUTORIAL_PANEL);
                    UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyArmorResultPanel.m_CloseButton);
                }
            }
        }

        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        // Reverts the close button unconditionally, so the armor result panel must still be
        // registered in UITutorialStates when this step is left.
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyArmorResultPanel.m_CloseButton);
        UITutorialStates.lobbyTutorialPanel.RevertFinger();
        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

public class UIEndTutorialGameStartState : UITutorialStateBase
{
    public override void OnEnter(Action callback)
    {
        // The end-of-lobby-tutorial flag is set on entry with SetIntData, before the start button
        // is highlighted.
        DataManager.instance.SetIntData(LANVAREX.TutorialKey.EndLobbyTutorialClear, 1);

        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.startButton.gameObject);
        }
        else
        {
            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL);
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyPanel.mLobbyInfo.startButton.gameObject);
        }

        base.OnEnter(callback);
    }

    public override void OnStay(Action callback)
    {
        // Each link of the chain down to startButton is null-checked, so leaving after the lobby
        // has been torn down skips the revert.
        if (UITutorialStates.lobbyPanel != null && UITutorialStates.lobbyPanel.mLobbyInfo != null && UITutorialStates.lobbyPanel.mLobbyInfo.startButton != null )
        {
            UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyPanel.mLobbyInfo.startButton.gameObject);
        }

        base.OnStay(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}
#endregion
