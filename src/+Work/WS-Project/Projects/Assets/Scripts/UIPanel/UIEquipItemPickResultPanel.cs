/*
 * Reveal sequence for an equipment gacha result. SetInfo shakes a closed box, then swaps in its
 * open sprite and plays the light tween. ChangeView picks the item and fills in its name, stats,
 * texts and grade sprites; until the tutorial is cleared this is a fixed item, otherwise a gacha
 * roll offset by the quality flag. A background click shows the info directly for level-1 items,
 * or else starts a level-up sequence whose steps are partly chained by tween finish callbacks.
 * Close clears the panel, refreshes the lobby, destroys this panel and closes the pick panel.
 */
using UnityEngine;
using LANVAREX;

public class UIEquipItemPickResultPanel : UIPanelBase {

	//===전역변수===
	//1 배경
	public UISprite m_BGSprite;
	//2 3선 광
	public GameObject m_ThreeLight;
	//3 박스 스프라이트
	public UISprite m_BoxSprite;
	//4 빛
	public TweenScale m_LightObject;
	private TweenColor m_LightColor;
	//5 빛나는 애니매이션 및 EquipIconSprite
	public GameObject m_AnimationObject;
	public GameObject m_Animation2Object;
	//7 InfoAnimation
	public GameObject m_LevelUpObject;
	//8 InfoText
	public GameObject m_InfoObject;
	//9 Icon Sprite
	public UISprite m_EquipIcon;
	public UISprite m_EquipIcon2;
	public UISprite m_InfoEquipLv;
	//10 Item Grade Sprites
	public UISprite[] m_GradeTexts;
	//11 Item Name
	public UILabel m_ItemName;
	//12 Item Explanation1,2
	public UILabel m_ItemExplanation1;
	public UILabel m_ItemExplanation2;
	//13 Repick Button(장비)
	public GameObject m_RepickButton;
	//14 close Button
	public GameObject m_CloseButton;

	//17 힘 / 민첩 / 지능
	public UIEquipInfoNextInfo m_NextInfo;

    private EquipItemInfo m_ItemInfo;

	//18 상승Icon
	public UISprite m_LevelUpBaseIcon;
	public UISprite m_LevelUpAddIcon;
	//19 상승할 광
	public GameObject m_BlueSprite;
	//21 +상승시 애니매이션
	public GameObject m_CircleEffect;
	//22 상승시 Text
	public GameObject m_LevelUPText;
	//23 상승시 Icon Lv
	public UISprite m_UpAniLvSprite;

	/// <summary>
	/// Set only through setQuality, which the pick panel reaches by SendMessage; it must arrive
	/// before ChangeView reads it.
	/// </summary>
	private bool m_isQuality;

	//배경 박스 쉐이크
	public float m_fShakeIntervalTime = 0.1f;
	public float m_fShakeFullTime = 3.0f;

	/// <summary>
	/// Private, but still reachable because SendMessage looks methods up by name regardless of
	/// access.
	/// </summary>
	void setQuality(bool isQuality)
	{
		m_isQuality = isQuality;
	}

	public override void Init ()
	{
		base.Init ();
        UITutorialStates.lobbyArmorResultPanel = this;
		UIEventListener.SetOnClickEvent(m_CloseButton,CloseEvent);
		UIEventListener.SetOnClickEvent(m_RepickButton,RepickEvent);
		m_LightColor = m_LightObject.GetComponent<TweenColor>();
		SetInfo();
		Immortal<AudioManager>.instance.PlaySound("TakeCardSoundEffects",false);
	}
	
	protected override void PopupClose(GameObject go){}
	
	/// <summary>
	/// 박스 흔들고 열어제끼기
	/// </summary>
	public void SetInfo()
	{
		RollingShake shake = m_BoxSprite.gameObject.AddComponent<RollingShake>();
		shake.revertShakeScaling = 0.3f;
		shake.isRevertBasePos = true;
		shake.SETShakeDelay = m_fShakeIntervalTime;
		shake.StartShake(shake,true);
		// With the default values the shake stops at 3.0 s and the box opens at 3.1 s, so the
		// sprite swap always follows the stop.
		shake.Invoke("AllStopShake",m_fShakeFullTime);
		Invoke("ScaleAnimtaionStart",m_fShakeFullTime + .1f);
	}
	private void ScaleAnimtaionStart()
	{
		m_BoxSprite.spriteName = m_BoxSprite.spriteName.Replace("close","open");
		NGUIHelper.ResetUITween(m_LightObject,true,false,0.0f,true);
	}
	
	public void ChangeView()
	{
		m_Animation2Object.SetActive(true);
		if(Singleton<DataManager>.instance.GetIntData(TutorialKey.TutorialAllClear) == 0)
		{
			// Once the tutorial is cleared, the gacha id gets +2 when m_isQuality is set.
			m_ItemInfo = Singleton<DataManager>.instance.GetAddEquipItem(5000006);
		}
		else
		{
			m_ItemInfo = Singleton<DataManager>.instance.EquipGachaResult(14000001 + (m_isQuality?2:0));
		}
		//이전 아이템 스프라이트
		m_LevelUpBaseIcon.spriteName = m_LevelUpAddIcon.spriteName = m_EquipIcon2.spriteName = m_EquipIcon.spriteName= m_ItemInfo.iconName;
		m_ItemName.text = m_ItemInfo.ViewName;
        m_NextInfo.EquipInit((int)EquipItemInfoViewType.Gacha,m_ItemInfo);
		m_ItemExplanation1.text = string.Format("[8b7861]{0}",
		    NGUIHelper.StringListFormat<float>(
			Singleton<DataManager>.instance.GetText(m_ItemInfo.miValue[(int)EquipItemInfo.EquipItemInfoKey.Text2]),
		    m_ItemInfo.GetStringList(EquipItemInfo.EquipItemReferenceDictionary.ReferenceText2)));
		m_ItemExplanation2.text = string.Format("[8b7861]{0}",
		    NGUIHelper.StringListFormat<float>(
			Singleton<DataManager>.instance.GetText(m_ItemInfo.miValue[(int)EquipItemInfo.EquipItemInfoKey.Text3]),
		    m_ItemInfo.GetStringList(EquipItemInfo.EquipItemReferenceDictionary.ReferenceText3)));

		for(int i = 0,length = m_GradeTexts.Length; i < length;i++)
		{
			// For example, Grade "A" with three grade sprites gives grade_a1, grade_a2 and
			// grade_a3.
			m_GradeTexts[i].spriteName = string.Format("grade_{0}{1}",m_ItemInfo.Grade.ToLower(),(i+1));
		}
		// The click is wired only here, after m_ItemInfo is set, so WaitShowInfo depends on
		// ChangeView having run.
		Transform bgBlurTexture = m_BoxSprite.transform.parent.FindChild("BG");
		if(bgBlurTexture)
		{
			UIEventListener.SetOnClickEvent(bgBlurTexture.gameObject,WaitShowInfo);
		}
	}
	
	private void WaitShowInfo(GameObject go)
	{
		int level = m_ItemInfo.miValue[(int)EquipItemInfo.EquipItemInfoKey.EquipLevel];
		if(level == 1)
		{
			ShowInfo();
		}
		else
		{
			// The level sprite first shows the previous level (level 3 shows lvimg_2);
			// ActiveBlueSprite later switches it to EquipItemManager's level.
			m_UpAniLvSprite.spriteName = string.Format("lvimg_{0}",level-1);
			m_LevelUpObject.SetActive(true);
			m_BGSprite.spriteName = "gacha_bg";
			m_Animation2Object.SetActive(false);
			m_ThreeLight.SetActive(false);
			m_BoxSprite.gameObject.SetActive(false);
		}
	}
	public void ShowInfo()
	{
		// Runs twice. The first call registers itself on the color tween's finish and fades from
		// clear to black over 0.5 s. The callback call then finds the list non-empty, resets the
		// tween, shows the info and advances the tutorial. The callback stays registered, so any
		// later call takes the second branch at once.
		if(m_LightColor.onFinished.Count == 0)
		{
			m_LightColor.onFinished.Add(new EventDelegate(ShowInfo));
			NGUIHelper.SetTweenColor(m_LightColor,Color.clear,Color.black,.5f);
		}
		else
		{
			NGUIHelper.ResetUITween(m_LightColor,false,true,0.0f,true);
			EndInfo(null);
			Immortal<UITutorialStateManager>.instance.ActionEvent(global::UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
		}
	}
	
	void EndInfo(GameObject go)
	{
		m_InfoEquipLv.spriteName = string.Format("lvimg_{0}",EquipItemManager.GetEquipLevel(m_ItemInfo));
		m_AnimationObject.SetActive(false);
		m_Animation2Object.SetActive(false);
		m_LevelUpObject.SetActive(false);
		m_InfoObject.SetActive(true);
	}
	
	public void AddItemSpriteActive()
	{
		m_LevelUpAddIcon.gameObject.SetActive(true);
	}
	
	public void SetAddItemScaleTween()
	{
		TweenScale tween = m_LevelUpAddIcon.GetComponent<TweenScale>();
		// Duration 0 sends the add icon from its current scale to zero; old callbacks are cleared
		// so only ActiveBlueSprite runs on finish.
		NGUIHelper.SetTweenScale(tween,tween.value,Vector3.zero,0);
		tween.onFinished.Clear();
		tween.onFinished.Add(new EventDelegate(ActiveBlueSprite));
	}
	public void ActiveBlueSprite()
	{
		m_BlueSprite.SetActive(true);
		m_CircleEffect.SetActive(true);
		m_UpAniLvSprite.spriteName = string.Format("lvimg_{0}",EquipItemManager.GetEquipLevel(m_ItemInfo));
	}
	
	public void TweenPositionToCenter()
	{
		m_CircleEffect.SetActive(false);
		TweenPosition tweenPosition = m_LevelUpBaseIcon.GetComponent<TweenPosition>();
		NGUIHelper.ResetUITween(tweenPosition,true,true,0,true);
		TweenScale tween =m_LevelUpBaseIcon.GetComponent<TweenScale>();
		if(tween==null) tween = m_LevelUpBaseIcon.gameObject.AddComponent<TweenScale>();
		NGUIHelper.SetTweenScale(tween,tween.gameObject.transform.localScale
		                         ,Vector3.one*2.0f,0.50f);
		tweenPosition.onFinished.Add(new EventDelegate(LastLevelUPAnimationPlay));
	}
	public void LastLevelUPAnimationPlay()
	{
		m_LightObject.gameObject.SetActive(true);
		m_LevelUPText.SetActive(true);
		Transform BGBlurTexture = this.transform.FindChild("BlurTexture");
		if(BGBlurTexture)
		{
			UIEventListener.SetOnClickEvent(BGBlurTexture.gameObject,EndInfo);
		}
		Collider collider = m_BGSprite.collider;
		collider.enabled = false;
	}

	private void RepickEvent(GameObject go)
	{
		// Refreshes the lobby through its registered command, then destroys this panel. Repick
		// uses this alone, while Close also clears the panel and runs the pick panel's close
		// command.
		Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
		Destroy(gameObject);
	}
	
	private void CloseEvent(GameObject go)
	{
		Immortal<UIManager>.instance.ClearPanel(gameObject,UI_PANEL.EQUOPPICKRESULT_PANEL,true);
		RepickEvent(go);
		// Still runs after RepickEvent, because Unity's Destroy takes effect at the end of the
		// frame.
		Singleton<CommandManager>.instance.Excute(UIEquipItemPickPanel.CloseCommand);
	}
}
