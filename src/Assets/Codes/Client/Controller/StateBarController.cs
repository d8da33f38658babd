/*
 * Animates an HP or SP bar for the player or the boss. A slider shows the settled fill and a
 * second white sprite fill trails or leads it. Each frame Update compares the current stat with
 * the value seen on the previous frame. On a gain, the white fill jumps to the new ratio and the
 * slider climbs after it; on a loss, the slider drops at once and the white fill shrinks after it.
 * A boss bar starts empty, fills up and then starts the boss. Below 20% fill, a coroutine pulses
 * the main sprite's colour.
 */
using UnityEngine;
using System.Collections;

public class StateBarController : MonoBehaviour
{
	public enum BarType
	{
		HPBar = 0,
		SPBar = 1
	}

	public enum BarUserType
	{
		Boss = 0,
		Pc = 1
	}

	public BarType type;
	public BarUserType userType;

    public UILabel currentLable;
    public UILabel maxLabel;
	public UISprite mainSprite;
	public UISprite whiteSprite;
	GameObject thumb;

	UISlider mSlider;

	UISlider Slider
	{
		get
		{
			if( mSlider == null )
			{
				mSlider = GetComponent<UISlider>();
			}
			
			return mSlider;
		}

	}
	// Character stat info
	CharacterStatInfo m_info;
	/// <summary>
	/// Caches the stat source on first use. For a boss, the source is set only once a boss exists,
	/// so later calls keep retrying. Returns true when the HP path should be read rather than the
	/// player's mana.
	/// </summary>
	bool CharacterStatInfoGetting() 
	{
		if( m_info == null )
		{
			switch( userType )
			{
			case StateBarController.BarUserType.Pc:
				m_info = Immortal<InGamePlayManager>.instance.GetPlayerInfo;
				break;
			case StateBarController.BarUserType.Boss:
				if( Immortal<InGamePlayManager>.instance.GETBoss )
				{
					m_info = Immortal<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo;
				}
				break;
			}
		}

		return type == BarType.HPBar;
	}
	// Character stat value
	int GETCurrentValue // 현재 값
	{
		// HP comes from the cached stat info and SP from the player's mana. Returns 0 when the
		// source is missing.
		get
		{
			if( CharacterStatInfoGetting() )
			{
				if( m_info )
				{
					return m_info.GetHealth;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				if( Immortal<InGamePlayManager>.instance != null && Immortal<InGamePlayManager>.instance.GetPlayerInfo != null )
				{
					return (int)Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetMANA;
				}
				else
				{
					return 0;
				}
			}
		}
		// For HP bars the assigned value is ignored and SetBaseHealth is called instead; only the
		// mana path stores the value.
		set
		{
			if( CharacterStatInfoGetting() )
			{
				if( m_info )
				{
					m_info.SetBaseHealth();
				}
			}
			else
			{
				if( Immortal<InGamePlayManager>.instance != null && Immortal<InGamePlayManager>.instance.GetPlayerInfo != null )
				{
					Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetMANA = value;
				}
			}
		}
	}

	int GETMaxValue // 최대 값
	{
		get 
		{
			if( CharacterStatInfoGetting() )
			{
				if( m_info )
				{
					return m_info.GetMaxHealth;
				}
				else
				{
					return 0;
				}
			}
			else 
			{
				if( Immortal<InGamePlayManager>.instance != null && Immortal<InGamePlayManager>.instance.GetPlayerInfo != null )
				{
					return  (int)Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetMaxMana;
				}
				else
				{
					return 0;
				}
			}
		}
	}
	
	bool isMinusEvent;

	bool isQuestMinusHPEvent;

	bool isQuestMinus30HPEvent;

	/// <summary>
	/// Also shows the slider thumb, so the thumb is visible only while a loss is animating.
	/// </summary>
	bool isBarMinus
	{
		get
		{
			return isMinusEvent;
		}
		set
		{
			if( thumb )
			{
				thumb.SetActive( value );
			}
			isMinusEvent = value;
		}
	}
	
	bool isBarPlus;
	bool isWarning;

	float colorR = 1f;
	float colorGB = 1f;

	void Awake()
	{
		if( userType == BarUserType.Boss )
		{
			// Both layers start empty so that PlusEvent has room to fill the boss bar.
			whiteSprite.fillAmount = Slider.value = 0f;
			StartCoroutine( BossBarMoveEvent() );
		}
        else
        {
            InitStatusInfo();
        }
	}

	IEnumerator BossBarMoveEvent()
	{
		yield return new WaitForSeconds( 0.5f );

		PlusEvent();

		// PlusBarEvent clears isBarPlus once the slider has caught up to the white fill.
		while( isBarPlus )
		{
			yield return null;
		}

		InGamePlayManager manager = Immortal<InGamePlayManager>.instance;
		
		Immortal<AudioManager>.instance.StopSound("BossEnergy");
		UtilManager.CallFunctionFromTarget( manager.GETBoss, "BossGameStart" );
		if( manager.GetPlayer )
		{
			manager.GetPlayer.PlayRunAnimation();
		}

		InitStatusInfo();
	}

	void InitStatusInfo()
	{
		if( Slider.thumb )
		{
			thumb = Slider.thumb.gameObject;
			thumb.SetActive( false );
		}

		// For example, 150 of 200 sets both the slider and the white fill to 0.75, with no
		// animation.
		float a = (float)GETCurrentValue / (float)GETMaxValue;

		whiteSprite.fillAmount = Slider.value = a;
		
        if (currentLable)
        {
            currentLable.text = GETCurrentValue.ToString();
        }

        if (maxLabel)
        {
            maxLabel.text = string.Format("/ {0}", GETMaxValue);
        }
	}
	
	void MinusEvent()
	{
		// For example, going from 200 to 150 of 200 drops the slider to 0.75 while the white fill
		// stays at 1.0 and shrinks by 0.025 per frame.
		Slider.value = (float)GETCurrentValue / (float)GETMaxValue;
		isBarMinus = true;
		isBarPlus = false;
	}
	
	void PlusEvent()
	{
		// A full slider skips the animation, and the white fill is not updated either.
		if( Slider.value >= 1f )
		{
			return;
		}
		
		whiteSprite.fillAmount = (float)GETCurrentValue / (float)GETMaxValue;
		isBarPlus = true;
		isBarMinus = false;
	}
	
	
	
	void MinusBarEvent()
	{	
		if( whiteSprite.fillAmount > Slider.value )
		{
			whiteSprite.fillAmount -= 0.025f;
		}
		else if( whiteSprite.fillAmount <= Slider.value || whiteSprite.fillAmount <= 0 )
		{
			whiteSprite.fillAmount = Slider.value;
			isBarMinus = false;
		}
	}
	
	void PlusBarEvent()
	{
		if( Slider.value < whiteSprite.fillAmount )
		{
			Slider.value += 0.025f;
		}
		else if( Slider.value >= whiteSprite.fillAmount )
		{
			Slider.value = whiteSprite.fillAmount;
			isBarPlus = false;
		}
	}
	
	IEnumerator BarColorEvent()
	{
		bool isDecrease = true;
		
		// Red steps down by 0.1 and green and blue by 0.4 until red reaches 0.7, then they climb
		// back until red reaches 1, giving a red flash. It stops once the fill rises above 0.2 and
		// then clears isWarning so that Update can restart it.
		while( Slider.value <= 0.2f )
		{
			if( isDecrease )
			{
				colorR -= 0.1f;
				colorGB -= 0.4f;
				if( colorR <= 0.7f )
				{
					isDecrease = false;
				}
			}
			else
			{
				colorR += 0.1f;
				colorGB += 0.4f;
				if( colorR >= 1f )
				{
					isDecrease = true;
				}
			}
			mainSprite.color = new Color( colorR, colorGB, colorGB );
			yield return null;
		}

		isWarning = false;
		mainSprite.color = Color.white;
	}

	void Update()
    {
		if( type == BarType.HPBar && userType == BarUserType.Pc )
		{
			// Each quest check fires at most once for this component, at 50% and at 30% player HP.
			if( !isQuestMinusHPEvent && Slider.value <= 0.5f )
			{
				Singleton<QuestManager>.instance.GlobalQueckCheck( 24000008, 50 );
				isQuestMinusHPEvent = true;
			}
			if( !isQuestMinus30HPEvent && Slider.value <= 0.3f )
			{
				Singleton<QuestManager>.instance.GlobalQueckCheck( 24000021, 30 );
				isQuestMinus30HPEvent = true;
			}

		}
		if( Slider.value <= 0.2f )
		{
			if( !isWarning )
			{
				isWarning = true;
				// The isWarning flag keeps only one colour coroutine running at a time.
				StartCoroutine( BarColorEvent() );
			}
		}

		if( isBarMinus )
		{
			MinusBarEvent();
		}

		if( isBarPlus )
		{
			PlusBarEvent();
		}

		EventChecker();
	}

	int m_PreValue;
	void EventChecker()
	{
		// Clamps through the setter, so on HP bars this calls SetBaseHealth.
		if( GETCurrentValue >= GETMaxValue )
		{
			GETCurrentValue = GETMaxValue;
        }
        
		// m_PreValue starts at 0, so the first frame with a value of 200 gives an interval of +200
		// and a plus event.
		if( m_PreValue != GETCurrentValue )
		{
			EventStart( GETCurrentValue - m_PreValue );
			m_PreValue = GETCurrentValue;
		}
	}


	void EventStart( int interval )
	{
		if( currentLable )
		{
			currentLable.text = GETCurrentValue.ToString();
		}

		if( maxLabel )
		{
			maxLabel.text = string.Format( "/ {0}", GETMaxValue );
		}


		// A zero interval also takes the plus path.
		if( interval >= 0 )
		{
			PlusEvent();
		}
		else
		{
			MinusEvent();
		}
	}

}
