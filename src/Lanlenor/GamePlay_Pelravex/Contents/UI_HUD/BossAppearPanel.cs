/*
 * Plays the boss-intro overlay. Init loads two boss atlases and names the boss sprites and the
 * name sprite from the boss name in DrariTecStatTable. ShowBossAppearPanel opens the panel and
 * stores a completion callback. SetFlashBossEffect swaps the second boss sprite to its flash image
 * and fades it, after which BossEffectEnd reveals the text group, and Update then plays the intro
 * sound once. StartBossNameEffect shakes the name sprite, waits a second, then replays the wall,
 * boss and text tweens to hide them. When the name sprite's alpha tween finishes,
 * WallDisApperComplete notifies the boss behaviour, runs the callback, unloads unused assets and
 * ends the panel.
 */
using UnityEngine;
using System.Collections;

public class UIBossAppearPanel : UIPanelBase
{
    #region 필드
    /// <summary>
    /// The wall tweens use BounceIn while the panel appears and are switched to Linear before they
    /// are replayed for the disappearance.
    /// </summary>
    public TweenPosition[]  m_tpWall;

    public Transform        m_tranBossParent;
    public Transform        m_tranTextParent;

    public UISprite         m_spriteBossName;
    public UISprite[]       m_BossSprite;
    public UISprite         blackTexture;

    /// <summary>
    /// SetBossEffectSprite swaps element 1 of m_BossSprite between these two atlases.
    /// </summary>
    UIAtlas                 bossSpriteAtlas;
    UIAtlas                 bossEffectSpriteAtlas;

    /// <summary>
    /// ShowBossAppearPanel sets this callback, and it runs once the disappearance finishes; it may
    /// stay null.
    /// </summary>
    System.Action           m_Action;

    string                  m_strBossName;


    /// <summary>
    /// Update sets this to true the first time it finds the text group active; nothing here resets
    /// it, so the sound plays once per component.
    /// </summary>
    bool isOnlyOnceInit = false;
    #endregion 필드

    #region Init
    public override void Init()
    {
        base.Init();

        //아틀라스 로드.
        bossEffectSpriteAtlas = Resources.Load(LANVAREX.NGUIResourcesPath.NGUIFinalBossAtlasPath + "BossEffectSprite_Atlas", typeof(UIAtlas)) as UIAtlas;
        bossSpriteAtlas = Resources.Load(LANVAREX.NGUIResourcesPath.NGUIFinalBossAtlasPath + "BossSprite_Atlas", typeof(UIAtlas)) as UIAtlas;
        
        // The prefix keeps a trailing underscore, so a boss name X yields the sprite names X_Name,
        // X_Sprite and X_EffectSprite.
        m_strBossName = string.Format("{0}_", Singleton<DrariTecStatTable>.instance.GETBossName());
        m_spriteBossName.spriteName = m_strBossName + "Name";
        
        // The loop touches exactly two entries, so m_BossSprite needs at least two elements; both
        // start on the normal sprite at their native pixel size.
        for(int i = 0; i < 2; i++)
        {
            m_BossSprite[i].spriteName = string.Format("{0}Sprite", m_strBossName);
            m_BossSprite[i].MakePixelPerfect();

            // For names containing JangGack, the sprite keeps its local x and its local y is set
            // to 85.
            if(m_strBossName.Contains("JangGack"))
            {
                m_BossSprite[i].transform.localPosition = Vector3.right * m_BossSprite[i].transform.localPosition.x + Vector3.up * 85.0f;
            }
        }
        
        WallMethodOption(UITweener.Method.BounceIn);
    }
    #endregion Init

    #region 외부 호출
    /// <summary>
    /// If ShowPanel returns nothing, the callback is discarded and never runs.
    /// </summary>
    public static void ShowBossAppearPanel(System.Action _action)
    {
        UIPanelBase p = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.BOSSAPPEAR_PANEL, false);
        if(p)
        {
            UIBossAppearPanel bossAppearPanel = p as UIBossAppearPanel;
            bossAppearPanel.m_Action = _action;
        }
    }

    #endregion 외부 호출

    #region 연출 동작

    /// <summary>
    /// Points m_BossSprite[1] at either the flash image or the normal one and returns it; the atlas
    /// and sprite name change together because NGUI looks the name up in the assigned atlas.
    /// </summary>
    UISprite SetBossEffectSprite(bool isFlash)
    {
        if (isFlash)
        {
            m_BossSprite[1].atlas = bossEffectSpriteAtlas;
            m_BossSprite[1].spriteName = m_strBossName + "EffectSprite";
        }
        else
        {
            m_BossSprite[1].atlas = bossSpriteAtlas;
            m_BossSprite[1].spriteName = m_strBossName + "Sprite";
        }

        m_BossSprite[1].MakePixelPerfect();

        return m_BossSprite[1];
    }

    /// <summary>
    /// Checks once per frame until the given alpha tween component is disabled, then shows the text
    /// group, which Update then detects to play the sound.
    /// </summary>
    IEnumerator BossEffectEnd(TweenAlpha twBoss)
    {
        while (true)
        {
            yield return null;     
            
            if (twBoss.enabled == false)
            {
                break;
            }
        }

        m_tranTextParent.gameObject.SetActive(true);
    }

    void WallMethodOption(UITweener.Method methodType)
    {
        int nCount = m_tpWall.Length;

        for (int i = 0; i < nCount; i++)
        {
            m_tpWall[i].method = methodType;
        }
    }

    IEnumerator BossNameShakeEvent()
    {
        // X and Y hold twelve per-frame offsets that are added to the name sprite's starting world
        // position.
        float[] X = new float[12]
        { 
            0.0f, -0.011f, 0.011f, 0.0f, -0.011f, 0.011f, 0.0f, -0.011f, 0.011f, 0.0f, -0.011f, 0.011f
        };
        float[] Y = new float[12]
        {
            -0.007f, 0.007f, 0.0f, -0.005f, 0.007f, 0.0f, -0.007f, 0.007f, 0.0f, -0.007f, 0.007f, 0.0f
        };

        int MaxReCount      = 2;

        int reCount         = 0;
        int MaxCount        = 12;
        int count           = 0;

        Transform textTran  = m_spriteBossName.transform;
        Vector3 basePos     = textTran.position;

        // Trace: in each pass count runs from 0 to 12, and index 12 wraps to entry 0, so a pass
        // shows 13 frames; after the second pass reCount reaches 2 and the loop exits, 26 frames
        // in all.
        while (reCount < MaxReCount)
        {
            textTran.position = basePos + Vector3.up * Y[count % MaxCount] + Vector3.right * X[count % MaxCount];

            yield return null;

            if (count++ == MaxCount)
            {
                if (MaxReCount == ++reCount)
                {
                    break;
                }
                count = 0;
            }
        }

        // Restoring the exact starting position ensures the jitter leaves no drift before the
        // one-second pause and the disappearance.
        textTran.position = basePos;

        yield return new WaitForSeconds(1.0f);

        DisApperStart();
    }

    void DisApperStart()
    {
        WallDisApper();
        BossSpriteDisApper();
        TextSpriteDisApper();
    }

    /// <summary>
    /// 액자 디스어피어
    /// </summary>
    void WallDisApper()
    {
        // Switching to Linear before the replay makes the walls leave without the bounce used on
        // entry.
        WallMethodOption(UITweener.Method.Linear);

        int nCount = m_tpWall.Length;

        for (int i = 0; i < nCount; i++)
        {
            NGUIHelper.ResetUITween(m_tpWall[i], false, true, 0.0f, true);
        }
    }

    /// <summary>
    /// 보스 디스어피어
    /// </summary>
    void BossSpriteDisApper()
    {
        // Puts the normal sprite back in case the flash image is still showing, and makes it fully
        // opaque before its tweens replay.
        UISprite bossSprite = SetBossEffectSprite(false);

        bossSprite.alpha    = 1.0f;
        
        int nCount = m_tranBossParent.childCount;

        for (int i = 0; i < nCount; i++)
        {
            Transform tranBossChild         = m_tranBossParent.GetChild(i);
            TweenAlpha tweenBossSpriteAlpha = tranBossChild.GetComponent<TweenAlpha>();
            TweenScale tweenScale           = tranBossChild.GetComponent<TweenScale>();

            // Only children that carry both a TweenAlpha and a TweenScale are replayed; any other
            // child is left as it is.
            if (tweenBossSpriteAlpha != null && tweenScale != null)
            {
                tweenBossSpriteAlpha.ResetToBeginning();
                NGUIHelper.ResetUITween(tweenBossSpriteAlpha, false, true, 0.0f, true);
                NGUIHelper.ResetUITween(tweenScale, false, true, 0.0f, true);
            }
        }
    }

    /// <summary>
    /// 텍스트 디스어피어
    /// </summary>
    void TextSpriteDisApper()
    {
        int nCount = m_tranTextParent.childCount;

        for (int i = 0; i < nCount; i++)
        {
            Transform tranTextChild         = m_tranTextParent.GetChild(i);
            TweenAlpha tweenTextSpriteAlpha = tranTextChild.GetComponent<TweenAlpha>();

            if (tweenTextSpriteAlpha != null)
            {               
                NGUIHelper.ResetUITween(tweenTextSpriteAlpha, false, true, 0.0f, true);
            }
        }
        // The name sprite must carry a TweenAlpha, because it is used without a null check; that
        // tween's finish drives the end of the whole sequence.
        TweenAlpha text = m_spriteBossName.GetComponent<TweenAlpha>();

        NGUIHelper.ResetUITween(text, false, true, 0.0f, true);
        // The callback is bound by method name, so WallDisApperComplete must keep this exact name.
        text.onFinished.Add(new EventDelegate(this, "WallDisApperComplete"));
    }

    void WallDisApperComplete()
    {
        this.blackTexture.gameObject.SetActive(false);

        // The boss behaviour is told the intro has ended before the caller's callback runs.
        Immortal<InGamePlayManager>.instance.GETBossBehavior.BossPanelEventComplete();
        
        if (m_Action != null)
        {
            m_Action();
        }

        // Garbage collection and asset unloading run after the callback and before
        // AnimationEndSuccess closes the panel.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        AnimationEndSuccess();
    }
    #endregion
    /// <summary>
    /// 보스 플래시 이펙트 출력
    /// </summary>
    public void SetFlashBossEffect()
    {
        UISprite spriteEffect = SetBossEffectSprite(true);
        if (spriteEffect != null)
        {
            TweenAlpha twSprite = spriteEffect.GetComponent<TweenAlpha>();
            if (twSprite != null)
            {
                // With the value and to both at 1, playing in reverse fades the flash image from
                // fully opaque toward the tween's from value; BossEffectEnd waits for that fade to
                // finish.
                twSprite.value = 1.0f;
                twSprite.to = 1.0f;
                twSprite.PlayReverse();
                StartCoroutine(BossEffectEnd(twSprite));
            }
        }
    }

    public void StartBossNameEffect()
    {
        StartCoroutine(BossNameShakeEvent());
    }

    void Update()
    {
        // The check uses activeSelf, so the sound follows the text group's own active flag, which
        // BossEffectEnd sets.
        if(m_tranTextParent!=null && m_tranTextParent.gameObject.activeSelf && isOnlyOnceInit == false)
        {
            isOnlyOnceInit = true;
            Immortal<AudioManager>.instance.PlaySound("BossApear", false);            
        }
    }
}
