using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 보상카드를 보여주는 이펙트 초기화 및 조정 .
/// </summary>
public class UICardResultPanel : UIPanelBase
{
    public GameObject m_AniParent;
    //맨처음 나오는 카드 스프라이트 및 카드 뒷면 스프라이트
    public UISprite m_CardSprite;
    public UISprite m_CardBackSprite;

    //카드 사이즈 설정을 위해 받아옴
    private float m_fSpriteWidth;
    private float m_fSpritelHeight;

    //카드 쉐이크 이펙트 스크립트
    private RollingShake m_shake;

    //카드 사이즈 줄이는 작업을 위해서 패널을 받아옴
    public UIPanel m_splinterPanel;
    //파쇄 이펙트
    public GameObject m_m_splinterSprite;

    //스케일 줄이기 설정을 위해 기존 패널 사이즈 받아둠
    private float m_PanelBaseWidth;
    private float m_PanelBaseHight;

    //scale down 처리 시간
    public float m_splinterAnimtionTime;
    private float m_splinterTimer;

    //맨처음 나오는 白色 빛
    public GameObject m_LightObject;

    // 빛 회전 이미지 중앙 배치해서 해줌
    public GameObject m_LightRotateObject;

    //조각난 조각들 모아둔 부모 오브젝트 -> 뿌수는 이펙트 처리
    public GameObject m_PieceParnet;

    #region LevelUp
    public GameObject m_LevelUPParent;

    //BaseCard -> 레벨업 이후 카드 / 이펙트 후 AddCard -앞에 나왔던 카드
    public UISprite m_BaseCardSprite;
    public UISprite m_AddCardSprite;


    //카드 들어올때 파란 빛
    public GameObject m_BlueSprite;

    //파란 빛 들어온후 사라짐. (레벨업 시 들어옴)
    public GameObject m_CircleEffect;

    // 레벨업 연출 후 이펙트 빛 예쁜거
    public GameObject m_LightSprite;
    //레벨업 텍스트 및 이펙트
    public GameObject m_LevelUPText;

    //레벨업interface lvimg_1
    public UISprite m_UpAniLvSprite;
    #endregion LevelUp Parent

    #region CardResult
    //레벨업Idle완료 이후 카드 결과창 보여주기
    public GameObject m_ResultParent;

    //결과 중앙 카드 스프라이트
    public UISprite m_ResultCardSprite;
    //등급 별 스프라이트 별 3개 바뀜.
    public UISprite[] m_GradeTexts;

    //결과 레벨 스프라이트
    public UISprite m_InfoLvSprite;

    //이름
    public UILabel m_ItemName;

    //설명
    public UILabel m_ItemExplanation1;
    public UILabel m_ItemExplanation2;

    //또 버튼
    public GameObject m_RepickButton;
    //확인 버튼
    public GameObject m_CloseButton;

    //카드 능력치
    public UIEquipInfoNextInfo m_Info1;
    public UIEquipInfoNextInfo m_Info2;

    //받아온 카드의 정보
    private EquipItemInfo m_Cardinfo;
    #endregion end CardResult Parent

    public GameObject m_BGSprite;


    public float m_shakePeriod = 0.02f;

    private bool m_isQuality;

    //이펙트 처리 관련
    private bool m_isSplinterAnimation = true;

    public float m_PriceForce = 10f;

    private void setQuality(bool isQuality)
    {
        m_isQuality = isQuality;
    }

    protected override void PopupClose(GameObject go)
    {

    }

    public override void Awake_Init()
    {
        base.Awake_Init();
        UITutorialStates.lobbyCardResultPanel = this;
    }

    public override void Init()
    {

        base.Init();

        #region Scale down setting
        //카드 사이즈 줄일때, 사이즈 셋팅해주기 위해서 가져옴
        m_fSpriteWidth = m_CardBackSprite.width;
        m_fSpritelHeight = m_CardBackSprite.height;

        Vector4 temp = m_splinterPanel.baseClipRegion;
        m_PanelBaseWidth = temp.z;
        m_PanelBaseHight = temp.w;
        #endregion

        //카드 셋팅
        SetCardInfo();

        UIEventListener.SetOnClickEvent(m_CloseButton, CloseEvent);
        UIEventListener.SetOnClickEvent(m_RepickButton, RepickEvent);

        //카드 쉐이크 처리
        m_shake = m_AniParent.AddComponent<RollingShake>();

        m_shake.revertShakeScaling = 0.3f;

        m_shake.isRevertBasePos = true;

        m_shake.SETShakeDelay = m_shakePeriod;

        m_shake.StartShake(m_shake, true);

        Immortal<AudioManager>.instance.PlaySound("TakeCardSoundEffects", false);
    }

    private void SetPanelSize(float factor)
    {
        float invFactor = 1f - factor;

        Vector4 temp = m_splinterPanel.baseClipRegion;

        temp.z = m_PanelBaseWidth * invFactor + m_fSpriteWidth * factor;
        temp.w = m_PanelBaseHight * invFactor + m_fSpritelHeight * factor;

        m_splinterPanel.baseClipRegion = temp;
    }

    private void SetCardInfo()
    {
        //일단 가인으로 다 통일
        if (Singleton<DataManager>.instance.GetIntData(TutorialKey.TutorialAllClear) == 0)
            m_Cardinfo = Singleton<DataManager>.instance.GetAddEquipItem(6000012);
        else
            m_Cardinfo = Singleton<DataManager>.instance.EquipGachaResult(14000002 + (m_isQuality ? 2 : 0));

        string path = string.Format("{0}{1}Card_Atlas", NGUIResourcesPath.NGUICardAtlasPath, m_Cardinfo.Grade);

        UIAtlas atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;

        if (atlas == null)
        {
            CloseEvent(null);
            return;
        }

        m_CardSprite.atlas = m_ResultCardSprite.atlas = m_AddCardSprite.atlas = m_BaseCardSprite.atlas = atlas;
        m_CardSprite.spriteName = m_ResultCardSprite.spriteName = m_AddCardSprite.spriteName = m_BaseCardSprite.spriteName = m_Cardinfo.iconName;

        m_CardSprite.MakePixelPerfect();

        int level = m_Cardinfo.miValue[(int)EquipItemInfo.EquipItemDictionary.iLevelExp];


        m_UpAniLvSprite.spriteName = string.Format("lvimg_{0}", level - 1);
        m_InfoLvSprite.spriteName = string.Format("lvimg_{0}", EquipItemManager.GetEquipLevel(m_Cardinfo));

        m_ItemName.text = m_Cardinfo.ViewName;

        m_Info1.EquipInit(21, m_Cardinfo);
        m_Info2.EquipInit(22, m_Cardinfo);

        m_ItemExplanation1.text = string.Format("[8b7861]{0}", NGUIHelper.StringListFormat<float>(Singleton<DataManager>.instance.GetText(m_Cardinfo.miValue[(int)EquipItemInfo.EquipItemDictionary.Text2]), m_Cardinfo.GetStringList(EquipItemInfo.EquipItemReferenceDictionary.ReferenceText2)));
        m_ItemExplanation2.text = string.Format("[8b7861]{0}", NGUIHelper.StringListFormat<float>(Singleton<DataManager>.instance.GetText(m_Cardinfo.miValue[(int)EquipItemInfo.EquipItemDictionary.Text3]), m_Cardinfo.GetStringList(EquipItemInfo.EquipItemReferenceDictionary.ReferenceText3)));

        int length = m_GradeTexts.Length;
        for (int i = 0; i < length; i++)
        {
            m_GradeTexts[i].spriteName = string.Format("grade_{0}{1}", m_Cardinfo.Grade.ToLower(), i + 1);
        }

    }

    private void Update()
    {
        if (m_isSplinterAnimation == true)
        {
            m_splinterTimer += Time.deltaTime;

            SetPanelSize(m_splinterTimer / m_splinterAnimtionTime);

            if (m_splinterAnimtionTime <= m_splinterTimer)
            {
                m_isSplinterAnimation = false;

                Explode();

                Vector4 temp = m_splinterPanel.baseClipRegion;

                temp.z = 1136f;
                temp.w = 640f;

                m_splinterPanel.baseClipRegion = temp;

                m_m_splinterSprite.SetActive(false);

                m_shake.StopShake(0);
            }
        }

    }


    private void Explode()
    {
        Rigidbody[] objects = m_PieceParnet.GetComponentsInChildren<Rigidbody>();

        int objectsCount = objects.Length;

        Vector3 cardCenterPos = transform.position;


        for (int i = 0; i < objectsCount; i++)
        {
            objects[i].AddExplosionForce(m_PriceForce, cardCenterPos, 0);
        }

        //뒷면 스프라이트 흰색으로 바꾸고 뒤집어준 조각들 회전 및 백색 빛
        m_CardBackSprite.spriteName = "card_white";
        NGUIHelper.ResetUITween(m_CardBackSprite.GetComponent<UITweener>(), true, false, 0, true);

        m_LightRotateObject.SetActive(true);

        m_GradeTexts[0].cachedTransform.parent.gameObject.SetActive(true);

        m_LightObject.SetActive(false);
    }

    /// <summary>
    /// 레벨업 에니매이션 끝나고 난 후 부를 카드 결과 함수
    /// </summary>
    public void ShowInfo()
    {
        Transform BlurTexture = transform.FindChild("BlurTexture");

        if (BlurTexture)
        {
            UIEventListener.SetOnClickEvent(BlurTexture.gameObject, WaitShowInfo);
        }
    }

    private void WaitShowInfo(GameObject go)
    {
        m_AniParent.SetActive(false);

        int level = m_Cardinfo.miValue[(int)EquipItemInfo.EquipItemDictionary.iLevelExp];

        if (level == 1)
        {
            m_ResultParent.SetActive(true);
            m_BGSprite.SetActive(false);

            Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
        }
        else
        {
            m_LevelUPParent.SetActive(true);
        }
        UIEventListener.SetOnClickEvent(go, null);
    }

    #region 레벨업 에니매이션 주요 메소드
    /// <summary>
    /// 들어오는 에니매이션 끝나고 난 후,
    /// </summary>
    public void AddCardSpriteActive()
    {
        m_AddCardSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// 들어온 AddCard sprite줄여줌
    /// nextmethod ActiveBlueSprite
    /// </summary>
    public void SetAddCardScaleTween()
    {
        TweenScale TW = m_AddCardSprite.GetComponent<TweenScale>();
        NGUIHelper.SetTweenScale(TW, TW.value, Vector3.zero);

        TW.onFinished.Clear();
        TW.onFinished.Add(new EventDelegate(ActiveBlueSprite));
    }

    /// <summary>
    /// 박 파란색 이펙트 활성화.
    /// </summary>
    public void ActiveBlueSprite()
    {
        m_BlueSprite.SetActive(true);
        m_CircleEffect.SetActive(true);

        m_UpAniLvSprite.spriteName = string.Format("lvimg_{0}", EquipItemManager.GetEquipLevel(m_Cardinfo));
    }

    /// <summary>
    /// BaseCard Center로 이동. -> Dispear AddCard phase
    /// </summary>
    public void TweenPositionToCenter()
    {
        m_CircleEffect.SetActive(false);
        //본래 카드 위치 Scaling Tween Forwarding으로 활성화
        TweenPosition TW = m_BaseCardSprite.GetComponent<TweenPosition>();
        NGUIHelper.ResetUITween(TW, true, false, 0, true);

        TweenScale TS = m_BaseCardSprite.GetComponent<TweenScale>();
        if (TS == null)
        {
            TS = m_BaseCardSprite.gameObject.AddComponent<TweenScale>();
        }

        NGUIHelper.SetTweenScale(TS, TS.gameObject.transform.localScale, Vector3.one, 0.5f);

        TW.onFinished.Add(new EventDelegate(LastLevelUPAnimationPlay));
    }

    /// <summary>
    /// Tween to center작업 이후 콜 됨 대충 처리
    /// </summary>
    public void LastLevelUPAnimationPlay()
    {
        m_LightSprite.SetActive(true);
        m_LevelUPText.SetActive(true);

        Transform BlurTexture = transform.FindChild("BlurTexture");

        if (BlurTexture)
        {
            UIEventListener.SetOnClickEvent(BlurTexture.gameObject, ShowInfo);
        }
    }

    /// <summary>
    /// 클릭 이벤트로 가능(임시)
    /// </summary>
    /// <param name="go"></param>
    private void ShowInfo(GameObject go)
    {
        m_ResultParent.SetActive(true);

        m_BGSprite.SetActive(false);

        m_LevelUPParent.SetActive(false);
    }
    #endregion

    #region 또뽑기, 확인
    private void RepickEvent(GameObject go)
    {
        Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
        Destroy(gameObject);
    }

    /// <summary>
    /// 종료 시 필요한 조치
    /// ClearPanel Method 사용.
    /// </summary>
    /// <param name="go"></param>
    private void CloseEvent(GameObject go)
    {

        StartCoroutine("ClearCardResultPanel", go);

    }

    private IEnumerator ClearCardResultPanel(GameObject go)
    {
        Immortal<UIManager>.instance.ClearPanel(gameObject, UI_PANEL.CARDPICKRESUTL_PANEL, true);

        while (Immortal<UIManager>.instance.GETAsyncClearPanelState)
        {
            yield return null;
        }

        RepickEvent(go);

        Singleton<CommandManager>.instance.Excute(UIEquipItemPickPanel.CloseCommand);
    }

    #endregion 
}
