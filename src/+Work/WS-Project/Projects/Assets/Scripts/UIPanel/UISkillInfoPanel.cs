/*
 * Shows one skill's sprite, name and info lines, filled from the data manager when the panel
 * initializes. Closing starts a coroutine on the UI manager and then destroys this object; the
 * coroutine waits for the panel clear before hiding the panel and unloading unused assets.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class UISkillInfoPanel : UIPanelBase {

	public UILabel m_SkillName;
	public UILabel[] m_SkillInfo;
	public UISprite m_SkillSprite;
	public GameObject m_CloseButton;
    public override void Awake_Init()
    {
        base.Awake_Init();
        UITutorialStates.lobbySkillInfoPanel = this;
    }
	public override void Init ()
	{
		base.Init ();
        UIEventListener.SetOnClickEvent(m_CloseButton,CloseEvent);
		// Value throws if GetSkillInfo returns null.
		SkillInfo? m_SkillData = Singleton<DataManager>.instance.GetSkillInfo();
		m_SkillSprite.spriteName = m_SkillData.Value.SpriteName;
		m_SkillSprite.MakePixelPerfect();
		m_SkillName.text = m_SkillData.Value.SkillName;
		// Runs once per label, so InfoText needs at least m_SkillInfo.Length entries.
		for(int i = 0 , loopCount = m_SkillInfo.Length; i < loopCount;i++)
		{
			m_SkillInfo[i].text = m_SkillData.Value.InfoText[i];
		}
	}
	
	protected override void PopupClose(GameObject go){}
	
	private void CloseEvent(GameObject go)
	{
		// Started on the UI manager, since Destroy on the next line would stop coroutines run by
		// this object.
		Immortal<UIManager>.instance.StartCoroutine(ClearSkillPanel());
		Destroy(gameObject);
	}
	
	IEnumerator ClearSkillPanel()
	{
		Immortal<UIManager>.instance.ClearPanel(gameObject,UI_PANEL.SKILLINFO_PANEL,false);
		while(!Immortal<UIManager>.instance.GETAsyncClearPanelState) yield return null;
		Immortal<UIManager>.instance.HidePanel(UI_PANEL.SKILLINFO_PANEL);
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	

}
