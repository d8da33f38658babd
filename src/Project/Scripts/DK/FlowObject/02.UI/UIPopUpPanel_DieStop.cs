/*
 * Runs the popup shown when the player dies, offering a continue, a level-max purchase and a
 * close. Awake_Init colors the explanation labels, wires all buttons to local handlers and fills
 * the score; SetData then picks the normal or level-max layout, writes the price texts, updates
 * the character animation and stores the caller's three callbacks. Each click handler runs its
 * stored callback, if any, then AnimationEndSuccess. In the level-max layouts a repeating
 * Time_Counter counts down and closes the popup itself at zero.
 */
using UnityEngine;

public class UIPopUpPanel_DieStop : UIPanelBase
{
	public enum PopUpType
	{
	  Normal = 0,
	  LevelMax = 1,
	  ContiueFree_Normal = 2,
	  ContiueFree_LevelMax = 3,     
	}
	public GameObject NormalObject;
	public GameObject LevelMaxObject;
	
	public UIButton Normal_ContiueButton;
	public UIButton Normal_LevelMaxButton;
	public UIButton Normal_CloseButton;
	
	public UILabel Normal_Count;
	public UILabel Normal_Attact;
	public UILabel Normal_Defense;	
	public UILabel Normal_Health;	
	
	public UIButton LevelMax_ContiueButton;	
	public UIButton LevelMax_CloseButton;	
	
	public UILabel LevelMax_Count;	
	
	public UISprite LevelMax_Timer;
	
	public UILabel[] Explanations;
	
	/// <summary>
	/// Set only by SetData; a click before SetData skips the callback but still runs
	/// AnimationEndSuccess.
	/// </summary>
	private UIEventListener.VoidDelegate RightEvent;
	private UIEventListener.VoidDelegate LeftEvent;
	private UIEventListener.VoidDelegate CloseEvent;
	
	public UISpriteAnimation[] Animation_Objects;
	public UISpriteAnimation m_AnimatorCharacterWeapon;

	public UISpriteAnimation m_AnimatorCharacter;
	
	public UILabel pay_lifes_normal;
	public UILabel free_lifes_normal;
	public UILabel pay_lifes_levelmax;
	public UILabel free_lifes_levelmax;
	
	private int _time_limit;
	
	/// <summary>
	/// Ticks left on the level-max countdown; _time_limit keeps the starting value so Time_Counter
	/// can restore it.
	/// </summary>
	public int time_limit = 9;

	public bool hide_color = true;

	public override void Awake_Init()
	{
		 base.Awake_Init();
		 // show_price true picks the first color for every explanation label, false the red one.
		 hide_color = Singleton<Platform>.instance.show_price;
		 if(hide_color)
		 {
				for(int i = 0; i < Explanations.Length; i++)
				{
					Explanations[i].color = new Color32(76, 67, 55, 255);
				}
		 }
		 else
		 {
			for(int i = 0; i < Explanations.Length; i++)
				{
					Explanations[i].color = new Color32(201, 0, 0, 255);
				}
		 }
		 
		 // Saved before any countdown so the start value survives Time_Counter's decrements.
		 _time_limit = time_limit;
		 var inGameManager = Immortal<InGamePlayManager>.instance;
		 
		 // 하나짜리 경우..
		
		 UIEventListener.Get(Normal_ContiueButton.gameObject).onClick = RightClickEvent;
		 UIEventListener.Get(Normal_LevelMaxButton.gameObject).onClick = LeftClickEvent;
		 UIEventListener.Get(Normal_CloseButton.gameObject).onClick = CloseClickEvent;
		 
		 Normal_Count.text = inGameManager.Score + string.Empty;
		 
		 Normal_Attact.text = "92";
		 Normal_Defense.text = "146";
		 Normal_Health.text = "108";
		 
		 // 두개짜리 경우.
		 UIEventListener.Get(LevelMax_ContiueButton.gameObject).onClick = RightClickEvent;
		 UIEventListener.Get(LevelMax_CloseButton.gameObject).onClick = CloseClickEvent;
		 
		 LevelMax_Count.text = inGameManager.Score + string.Empty;
	}
	
	protected override void PopupClose(GameObject go)
	{
		// The panel is destroyed except in the character-select and main-game UI states, where
		// this override leaves it alone.
		if(Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_CHARACTERSELECT && Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_MAINGAME)
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Needs at least four Animation_Objects (0 and 1 for the normal layout, 2 and 3 for level-max)
	/// and at least four Explanations, of which 0, 1 and 3 are written.
	/// </summary>
	public void SetData(PopUpType _type, UIEventListener.VoidDelegate _RightEvent, UIEventListener.VoidDelegate _LeftEvnet, UIEventListener.VoidDelegate _CloseEvnet, int contiue_type, float contiue_money, float levelmax_money)
	{
				// 노멀 부활.
				 switch(_type)
                 { 
                     case PopUpType.Normal:                          
                                                
                        NormalObject.SetActive(true);
                        LevelMaxObject.SetActive(false);
                        m_AnimatorCharacter = Animation_Objects[0];
                        m_AnimatorCharacterWeapon = Animation_Objects[1];

                        pay_lifes_normal.gameObject.SetActive(true);
                        free_lifes_normal.gameObject.SetActive(false);
                     	
                     	break;
             	
                     case PopUpType.LevelMax:
                     	
                     	NormalObject.SetActive(false);
                        LevelMaxObject.SetActive(true);
                        m_AnimatorCharacter = Animation_Objects[2];
                        m_AnimatorCharacterWeapon = Animation_Objects[3];
                        InvokeRepeating("Time_Counter", 0.4f, 1); // 0.4초 딜레이 후 1초 주기로 Time_Counter를 실행한다.
                        pay_lifes_levelmax.gameObject.SetActive(true);
                        free_lifes_levelmax.gameObject.SetActive(false);
                     	
                     	break;
                     	
                          // 노멀 부활.
                     case PopUpType.ContiueFree_Normal:                          
                                                
                        NormalObject.SetActive(true);
                        LevelMaxObject.SetActive(false);
                        m_AnimatorCharacter = Animation_Objects[0];
                        m_AnimatorCharacterWeapon = Animation_Objects[1];
                  
                        pay_lifes_normal.gameObject.SetActive(false);
                        free_lifes_normal.gameObject.SetActive(true);
                        free_lifes_normal.text = contiue_money + string.Empty;
                     	
                     	break;
             	
                     case PopUpType.ContiueFree_LevelMax:
                     	
                     	NormalObject.SetActive(false);
                        LevelMaxObject.SetActive(true);
                        m_AnimatorCharacter = Animation_Objects[2];
                        m_AnimatorCharacterWeapon = Animation_Objects[3];
                        InvokeRepeating("Time_Counter", 0.2f, 1);
                     	pay_lifes_levelmax.gameObject.SetActive(false);
                        free_lifes_levelmax.gameObject.SetActive(true);
                        free_lifes_levelmax.text = contiue_money + string.Empty;
                     	
                     	break;
				 }

				// Runs after the switch, so types 0 and 1 hide both paid-life labels whatever the
				// layout chose; type 2 keeps the switch's choice, and any other value leaves the
				// explanation texts untouched.
				if(contiue_type == 0)
				{
					Explanations[0].text = "免费继续";
					Explanations[1].text = "一键满级"+ levelmax_money + "元";
					Explanations[3].text = "本次复活免费";
					
					pay_lifes_normal.gameObject.SetActive(false);
                    pay_lifes_levelmax.gameObject.SetActive(false);
				}
				else if(contiue_type == 1)
				{
					Explanations[0].text = "继续" + contiue_money + "金币";
					Explanations[1].text = "一键满级" + levelmax_money +"元";
					Explanations[3].text = "本次复活花费" + contiue_money + "金币";

					pay_lifes_normal.gameObject.SetActive(false);
                    pay_lifes_levelmax.gameObject.SetActive(false);
				}
				else if(contiue_type == 2)
				{
					Explanations[0].text = "继续" + contiue_money + "元";
					Explanations[1].text ="一键满级" + levelmax_money +"元";
					Explanations[3].text = "信息费" + contiue_money + "元.收费成功后运营商会发送短信到您的收件箱";
				}

				// Must follow the switch, because it reads the animators the switch just picked.
				CharacterChangeRunAnimation();
				
				RightEvent = _RightEvent;
				LeftEvent = _LeftEvnet;
				CloseEvent = _CloseEvnet;
	}
	void RightClickEvent(GameObject go)
	{
		if(RightEvent != null)
		{
			RightEvent(go);
		}
		AnimationEndSuccess();
	}
	
	void LeftClickEvent(GameObject go)
	{
		if(LeftEvent != null)
		{
			LeftEvent(go);
		}
		AnimationEndSuccess();
	}
	
	void CloseClickEvent(GameObject go)
	{
		if(CloseEvent != null)
		{
			CloseEvent(go);
		}
		AnimationEndSuccess();
	}
	
		void Time_Counter()
	{
		// Starting from 9 with the first tick 0.4 s in, the sprite shows 8, 7, … 0, and the ninth
		// tick at 8.4 s cancels the repeat, restores the limit and closes.
		time_limit--;
		LevelMax_Timer.spriteName = time_limit + string.Empty;
		
		if(time_limit <= 0)
		{
			CancelInvoke("Time_Counter");
			time_limit = _time_limit;
			// The close callback receives null here instead of a button object.
			CloseClickEvent(null);
		}
	}
	
    public void CharacterChangeRunAnimation()
	{
		string charSpriteName = Singleton<PlayerAccountManager>.instance.SelectCharSpriteName;
		
		// Only reloads when the current prefix lacks the selected character's name; otherwise the
		// atlas and both prefixes stay as they are.
		if(!m_AnimatorCharacter.namePrefix.Contains(charSpriteName))
		{
			// The atlas path is the fixed folder, the character name and Character_Atlas joined
			// with no separator.
			UIAtlas atlas = Resources.Load(string.Format("{0}{1}Character_Atlas", "NGUIResources/ChangeAtlas/Character_Atlas/", charSpriteName), typeof(UIAtlas)) as UIAtlas;
			m_AnimatorCharacter.Sprite.atlas = atlas;
			m_AnimatorCharacterWeapon.Sprite.atlas = atlas;
			m_AnimatorCharacter.namePrefix = charSpriteName + "_Run";
			
			string weaposn_name = Singleton<EquipItemManager>.instance[0].name;
			WeaponChangeRunAnimation(weaposn_name);
		}
	}
	
	void WeaponChangeRunAnimation(string weapon_name)
	{
    	// Character name, weapon name and _Run are joined directly: Knight and Sword give
    	// KnightSword_Run beside the body's Knight_Run. Reset is called on both so they start over
    	// with the new names.
    	m_AnimatorCharacterWeapon.namePrefix = Singleton<PlayerAccountManager>.instance.SelectCharSpriteName + weapon_name+"_Run";
    	
    	m_AnimatorCharacter.Reset();
    	m_AnimatorCharacterWeapon.Reset();
	}
}
