/*
 * Base for effects that follow the player. While shown, it sets the player's damage switch and
 * snaps to the player's position on every Update. When isBase is true, ShowEffect restarts every
 * child UITweener and fades each direct child tk2dSprite from white over m_AlphaTime. HideEffect
 * clears the switch. With a cut-in treasure it then stops the super attack panel; otherwise it
 * runs the super attack command, which shows the registered skill.
 */
using UnityEngine;

public class Skill_EffectBase : EffectBase 
{

    #region "Property"
    public float m_AlphaTime = 1f;
    #endregion
    protected bool isBase = true;
    public override void ShowEffect()
    {
        base.ShowEffect();

        if (isBase)
        {
            UITweener[] tweens = GetComponentsInChildren<UITweener>();
            int count = tweens.Length;
            for (int i = 0; i < count; i++)
            {
                NGUIHelper.ResetUITween(tweens[i], true, false);
            }
            // A time of zero falls back to one second.
            if (m_AlphaTime == 0f)
                m_AlphaTime = 1f;
            Transform baseTransform = transform;

            count = baseTransform.childCount;
            for (int i = 0; i < count; i++)
            {
                tk2dSprite cacheSprite = baseTransform.GetChild(i).GetComponent<tk2dSprite>();
                cacheSprite.color = Color.white;
                TK2DHelper.SpriteSubAlpha(cacheSprite, m_AlphaTime);
            }
        }

        Immortal<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = true;
    }

    protected override void Update()
    {
        base.Update();
        Position = Immortal<InGamePlayManager>.instance.GetPlayer.transform.position;
	}

    public override void HideEffect()
    {
        base.HideEffect();
        Immortal<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false;

        // The treasure is chosen the same way as in Skill_Base.AwakeInit, but it is read again on
        // every hide.
        LANVAREX.EquipItemInfo tresureItem;    // 보물도 교체
        if (Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity)
        {
            tresureItem = Singleton<DataManager>.instance.GetEquipItemInfo(6000001,1);
        }
        else
        {
            tresureItem = Singleton<EquipItemManager>.instance[(int)LANVAREX.InGameItemType.Tresure];
        }

        //비틀림이슈 해결... 해당 Cutinsetting 씬에 접근 안하도록
        if (tresureItem.isCutin)
        {
            UIPanelBase panel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.SUPERATTACK_PANEL);
            if (panel != null)
            {
                panel.PanelEventStop();
            }
        }
        else
        {
            Singleton<CommandManager>.instance.Excute(LANVAREX.Common.PCSuperAttackCommandString);
        }
    }
}
