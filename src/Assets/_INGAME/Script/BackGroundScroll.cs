/*
 * Scrolls a background layer left each frame by ScrollSpeed × deltaTime × the shared flow
 * multiplier. Pieces that pass a left threshold are recycled by moving them right by
 * ScrollCreateRightOffset. Non-regular mode checks each child against the left edge. The other
 * mode counts how many ScrollLeftOffset widths the root has travelled and recycles sprites
 * round-robin. Init runs from the base Start and collects tk2d sprites. It can also start
 * alternating alpha fades, a mist on/off cycle or a repeating blink. With isDongTakMkBgDeactive
 * set, passing pieces are hidden instead of recycled once the boss game has started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundScroll : BackGroundScrollBase 
{
    public enum ScrollingType
    {
        Scrolling_Sprite,
        Scrolling_TiledSprite
    }

    public ScrollingType scrollingType = ScrollingType.Scrolling_TiledSprite;
	//백그라운드 이동속도
	public float ScrollSpeed ;
	
	//백그라운드 순환 간격
	public float ScrollCreateRightOffset ;
	
	//백그라운드 시작 위치
	public float ScrollLeftOffset ;

	public bool isAlphaEvent ;
	public bool isFromBottomToTopAlpha ;
    public bool m_isNonRegularIntervals;

    //연출을 위한 시간
    public float m_AlphaEventTIme = 1.0f;
    public float waitAlphaEventBegin = 2.0f;
    public float waitAlphaEventEnd = 2.0f;
    public bool isNotUseBackGroundScroll;
    public bool isDongTakMkBgDeactive;
    public bool isNonRegularSame;
    public bool isBlinkEvent;
    private List<Transform> m_childTransList;
    private tk2dBaseSprite[] m_2dSprites;
    private int m_iSpriteCount;
    public bool isHideEvent = false;
    List<GameObject> mistList = new List<GameObject>();
    int m_iChildCount;
    int m_iCount;
    /// <summary>
    /// Hides the inherited transform property; Init assigns it to cache the root transform.
    /// </summary>
    new Transform transform;

    void SelectSpriteInit()
    {
        switch (this.scrollingType)
        {
            case ScrollingType.Scrolling_TiledSprite:
                m_2dSprites = GetComponentsInChildren<tk2dTiledSprite>();
                break;
            case ScrollingType.Scrolling_Sprite:
                m_2dSprites = GetComponentsInChildren<tk2dSprite>();
                break;
        }

        // The sprite array is a snapshot taken once, so sprites added under the object later are
        // not scrolled, faded or recycled.
        m_iSpriteCount = m_2dSprites.Length;
    }

    protected override void Init()
    {
        base.Init();

        // 스테이지 선택 시 스크롤 느리게
		if(Immortal<UIManager>.instance.curPanel == UI_PANEL.STAGESELECT_PANEL)
		{
			// Cuts the speed to a tenth (for example 5 becomes 0.5), which matches the
			// stage-select slowdown in BackGroundAnimation.
			ScrollSpeed *= 0.1f;
		}

        if(isNotUseBackGroundScroll)
        {
            StartCoroutine(PositionSetFromNotScroll());
        }

        transform = base.transform;

        Rigidbody2D rigid = gameObject.AddComponent<Rigidbody2D>();
        // A kinematic body is not moved by gravity or forces, so only the direct position changes
        // in Update move the layer.
        rigid.isKinematic = true;

        SelectSpriteInit();

        if (isAlphaEvent)
        {
            // Bottom-to-top starts opaque and fades out; otherwise the sprites start transparent
            // and fade in. Each fade passes the other fade's name, so the two can alternate.
            if (isFromBottomToTopAlpha == true)
            {
                SetFirstAlphaValue(1.0f);
                AlphaFadeOut();
            }
            else
            {
                SetFirstAlphaValue(0.0f);
                AlphaFadeIn();
            }
        }

        if(m_isNonRegularIntervals)
        {
            // Takes a one-time list of the direct children; children added or reordered later are
            // not tracked.
            m_childTransList = new List<Transform>();

            m_iChildCount = transform.childCount;

            for(int i = 0; i < m_iChildCount; i++)
            {
                m_childTransList.Add(transform.GetChild(i));
            }
        }

        if(isHideEvent)
        {
            HideEvent();
        }
        
        if(isBlinkEvent)
        {
            StartCoroutine(BlinkEvent());
        }
    }

    IEnumerator PositionSetFromNotScroll()
    {
        // Waits one frame at a time until both the camera and the player exist. It then offsets
        // the layer by the camera's computed x position.
        while(Immortal<InGamePlayManager>.instance.GETCamera == null || Immortal<InGamePlayManager>.instance.GetPlayer == null)
           yield return null;

        transform.localPosition += Vector3.right * Immortal<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos.x;
    }

    void HideEvent()
    {
        // Acts only on the GameObject with this exact name; any other object ignores isHideEvent.
        if (gameObject.name == "Stage5_BackGround_Layer1")
        {
            int iCount = transform.childCount;
            for (int i = 0; i < iCount; i++)
            {
                mistList.Add(transform.GetChild(i).gameObject);
            }
            // DeactiveGo and ActiveGo schedule each other with the same waitAlphaEventBegin delay,
            // for example 2 s hidden and then 2 s shown, repeating. Each one cancels its own
            // pending invoke first, so duplicate invokes do not pile up.
            Invoke("DeactiveGo", waitAlphaEventBegin);
        }
    }

    void ActiveDeactive(bool isActiveDeactive)
    {
        for (int i = 0; i < mistList.Count; i++)
        {
            mistList[i].gameObject.SetActive(isActiveDeactive);
        }
    }

    void DeactiveGo()
    {
        CancelInvoke("DeactiveGo");
        ActiveDeactive(false);
        Invoke("ActiveGo", waitAlphaEventBegin);
    }

    void ActiveGo()
    {
        CancelInvoke("ActiveGo");
        ActiveDeactive(true);
        Invoke("DeactiveGo", waitAlphaEventBegin);
    }

    /// <summary>
    /// The pattern is on for 0.35 s, off for 0.5 s, then three flickers of about 0.02 s. It
    /// restarts itself by name as a new coroutine instead of looping, and the waits use scaled game
    /// time.
    /// </summary>
    IEnumerator BlinkEvent()
    {
        BlinkObjectOnOff(true);

        yield return new WaitForSeconds(0.35f);

        BlinkObjectOnOff(false);

        yield return new WaitForSeconds(0.5f);

        BlinkObjectOnOff(true);

        yield return new WaitForSeconds(0.025f);

        BlinkObjectOnOff(false);

        yield return new WaitForSeconds(0.02f);

        BlinkObjectOnOff(true);

        yield return new WaitForSeconds(0.025f);

        BlinkObjectOnOff(false);

        yield return new WaitForSeconds(0.015f);

        StartCoroutine("BlinkEvent");
    }

    void BlinkObjectOnOff(bool isOnOff)
    {
        bool _isOnOff = isOnOff;
        for(int i = 0; i < m_2dSprites.Length; i++)
        {
            // Toggles the sprites' whole GameObjects, not just their renderers.
            m_2dSprites[i].gameObject.SetActive(_isOnOff);
        }
    }

    void SetFirstAlphaValue(float alpha)
    {
        // Uses white with only the alpha changed, which replaces any tint the sprites had.
        Color alphaSetColor = Color.white;
        alphaSetColor.a = alpha;

        for(int i = 0; i < m_iSpriteCount; i++)
        {
            m_2dSprites[i].color = alphaSetColor;
        }
    }

    void AlphaFadeIn()
    {
        for (int i = 0; i < m_iSpriteCount; i++)
        {
            //첫번째 만 호출해서 처리 하도록 셋팅
            TK2DHelper.SpriteAddAlpha(m_2dSprites[i], m_AlphaEventTIme, i == 0 ? "AlphaFadeOut" : null, true);
        }
    }

    void AlphaFadeOut()
    {
        for (int i = 0; i < m_iSpriteCount; i++)
        {
            //첫번째 만 호출해서 처리 하도록 셋팅
            TK2DHelper.SpriteSubAlpha(m_2dSprites[i], m_AlphaEventTIme, i == 0 ? "AlphaFadeIn" : null, true);
        }
    }

    //최종 보스맵만 작동하는 특이케이스 처리
    bool FinalBossBackGroundCheck()
    {
        // Returns isDongTakMkBgDeactive; true makes Update hide passed pieces after the boss game
        // starts instead of recycling them.
        return isDongTakMkBgDeactive;
    }

	protected override void Update ()
    {
        base.Update();

        if(isNotUseBackGroundScroll)
            return;

        if(m_isNonRegularIntervals)
        {
            for(int i = 0; i < m_iChildCount; i++)
            {
                // Adds the child's local x to the root's local x. For example, with
                // ScrollLeftOffset 10, a child at 3 and the root at -14 give -11, which is below
                // -10, so the child is moved right.
                if(m_childTransList[i].localPosition.x + transform.localPosition.x < - ScrollLeftOffset)
                {
                    if(FinalBossBackGroundCheck())
                    {
                        if(Immortal<InGamePlayManager>.instance.GETIsBossGameStart)
                        {
                            m_childTransList[i].gameObject.SetActive(false);
                            // Removing inside the forward loop shifts the later entries down, so
                            // the next child is checked on the following frame; decrementing the
                            // count keeps the loop bound valid.
                            m_childTransList.RemoveAt(i);
                            m_iChildCount--;
                        }
                        else
                        {
                            m_childTransList[i].localPosition += Vector3.right * ScrollCreateRightOffset;
                        }
                    }
                    else
                    {
                        m_childTransList[i].localPosition += Vector3.right * ScrollCreateRightOffset;
                    }
                }
            }
        }
        else
        {
            // Counting mode recycles at most one sprite per frame. With ScrollLeftOffset 10,
            // sprite 0 moves once the root passes -10 and sprite 1 once it passes -20, wrapping
            // through the array by modulo.
            if(- transform.localPosition.x / ScrollLeftOffset > m_iCount + 1)
            {
                if(FinalBossBackGroundCheck())
                {
                    if(Immortal<InGamePlayManager>.instance.GETIsBossGameStart)
                    {
                        m_2dSprites[m_iCount % m_iSpriteCount].gameObject.SetActive(false);
                        m_iCount++;
                    }
                    else
                    {
                        m_2dSprites[m_iCount % m_iSpriteCount].transform.localPosition += Vector3.right * ScrollCreateRightOffset;
                        m_iCount++;
                    }
                }
                else
                {
                    m_2dSprites[m_iCount % m_iSpriteCount].transform.localPosition += Vector3.right * ScrollCreateRightOffset ;
                    m_iCount++;
                }
            }
        }

        // The movement runs in both recycling modes and stops when the flow multiplier reaches 0.
        transform.localPosition += Vector3.left * ScrollSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;
    }
}
