/*
 * Shows the boss warning banner. ShowWarningPanel opens the panel and sets how long it stays and
 * an optional callback. Init starts the intro, which shows the text, plays the warning sound after
 * 0.35 s and schedules PanelEventStop after the hide time. Stopping plays the text, sprites and
 * lights in reverse with one-shot tweens and sets m_isLastAnimation. After that flag is set,
 * AnimationEndSuccess runs the callback, stops the sound and calls the base; before it, it
 * restarts the ping-pong sprite animation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 보스 출몰 화면 스크립트 입니다.
/// </summary>
public class UIWarningPanel : UIPanelBase
{
    [UnityEngine.HideInInspector]
    public float m_fHideWaitTime = 3f;

    public TweenScale m_tsTextParent;
    public UISprite[] m_spriteWarningText;
    public TweenAlpha[] m_taLight;

    private bool m_isLastAnimation = false;
    public System.Action m_Action;

    public static void ShowWarningPanel(float setTime, System.Action _action)
    {
        UIPanelBase uiPanelBase = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.WARNING_PANEL, false, false);
        if (uiPanelBase)
        {
            UIWarningPanel Temp_WarningPanel = uiPanelBase as UIWarningPanel;
            Temp_WarningPanel.m_fHideWaitTime = setTime;
            Temp_WarningPanel.m_Action = _action;
        }
    }

    public override void Init()
    {
        base.Init();
        PanelEventStart();
    }

    public override void PanelEventStart()
    {
        base.PanelEventStart();
        StartCoroutine(TextAppearEvent());
    }

    public override void PanelEventStop()
    {
        base.PanelEventStop();
        StartCoroutine(SetEndEvent());
    }

    private IEnumerator TextAppearEvent()
    {
        // Yields once before m_fHideWaitTime is read below, so a value set right after ShowPanel
        // returns is still picked up.
        yield return new WaitForSeconds(0f);
        StartCoroutine("TextAppearEventSound");
        m_tsTextParent.gameObject.SetActive(true);
        // Starts the outro once the hide time has passed.
        Invoke("PanelEventStop", m_fHideWaitTime);
    }

    private IEnumerator TextAppearEventSound()
    {
        yield return new WaitForSeconds(0.35f);
        Immortal<AudioManager>.instance.PlaySound("BossWarning", true);

    }

    private IEnumerator SetEndEvent()
    {
        SetAnimation(m_tsTextParent, false);
        // Yielding an object that is not a yield instruction makes Unity wait one frame before the
        // loops below run.
        yield return m_tsTextParent;

        int textCount = m_spriteWarningText.Length;
        for (int i = 0; i < textCount; i++)
        {
            UISpriteAnimation spriteAni = m_spriteWarningText[i].GetComponent<UISpriteAnimation>();
            if (spriteAni != null)
            {
                spriteAni.enabled = false;
                spriteAni.style = UISpriteAnimation.Style.Basic;
                spriteAni.Sprite.spriteName = "warning_glow";
            }

            TweenPosition tp = m_spriteWarningText[i].GetComponent<TweenPosition>();

            SetAnimation(tp, false);
        }

        int lightCount = m_taLight.Length;
        for (int i = 0; i < lightCount; i++)
        {
            SetAnimation(m_taLight[i], false);
        }
        m_isLastAnimation = true;

    }

    public override void AnimationEndSuccess()
    {
        if (m_isLastAnimation == false)
        {
            // Uses index 1, so at least two warning sprites are needed and the second one must
            // carry a UISpriteAnimation.
            UISpriteAnimation spriteAni = m_spriteWarningText[1].GetComponent<UISpriteAnimation>();
            spriteAni.enabled = true;
            spriteAni.style = UISpriteAnimation.Style.PingPong;

            m_tsTextParent.enabled = true;
            return;
        }

        // The callback is optional and runs only once the last animation ends.
        if (m_Action != null)
        {
            m_Action();
        }

        Immortal<AudioManager>.instance.StopSound("BossWarning");
        base.AnimationEndSuccess(); // 부모 함수 호출
    }

    private void SetAnimation(UITweener tweener, bool playforward)
    {
        // Once style plays the tween a single time, and playforward false runs it backwards.
        tweener.style = UITweener.Style.Once;
        tweener.Play(playforward);
    }
}
