/*
 * Tracks the super attack's cooldown and exposes it through two CommandManager commands: one
 * starts the cooldown and one reports availability. Awake registers them and picks the cooldown
 * time, and OnDestroy removes them. Starting clears availability, and a WaitForSeconds coroutine
 * restores it. Update drains the gray fill sprite only while the player is alive, and resets the
 * cooldown once after a resurrection.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

internal class SuperAttackCooldownCommand : Command
{
	UISuperAttackButton mButton;
	public SuperAttackCooldownCommand( UISuperAttackButton button )
	{
		mButton = button;
	}
	
	public override bool Excute()
	{
		// Unlike the skill button's command, this does not check availability, so it restarts the
		// cooldown whenever the button exists.
		if( mButton == null ){ return false; }
		mButton.CoolDownEventStart();
		return true;
	}
}

internal class SuperAttackCoolDownCheckCommand : Command
{
	UISuperAttackButton mButton;
	public SuperAttackCoolDownCheckCommand( UISuperAttackButton button )
	{
		mButton = button;
	}
	
	public override bool Excute()
	{
		if(mButton == null ){ return false; }
		return mButton.IsAvailable();
	}
}

public class UISuperAttackButton : MonoBehaviour 
{
	public static string mStringActiveAttack = "UISuperAttackButton_Attack";
	public static string mStringAvailable = "UISuperAttackButton_Available";

	public UISprite mGraySprite;

	float mfCoolDownTime = 60f;

	bool mIsAvailable = true;
    
    bool isOnlyOnceCoolTimeInit = false;
	
	void Awake()
	{
		CommandManager mgr = Singleton<CommandManager>.instance;
		mgr.Add( mStringActiveAttack, new SuperAttackCooldownCommand( this ) );
		mgr.Add( mStringAvailable, new SuperAttackCoolDownCheckCommand( this ) );

        int chapter = Singleton<DataManager>.instance.Chapter;
        // Above chapter 0 the cooldown comes from an equip item value, and chapter 0 uses 1
        // second, so both branches replace the 60 default.
        if( chapter > 0 )
        {
		    mfCoolDownTime = Singleton<EquipItemManager>.instance[2].miValue[8];
        }
        else
        {
            mfCoolDownTime = 1f;
        }

	}
    
    void Update()
    {
        if( Immortal<InGamePlayManager>.instance.GetPlayer != null && Immortal<InGamePlayManager>.instance.GetPlayer.GETStatInfo.health > 0 )
        {
            // isOnlyOnceCoolTimeInit allows one reset per alive period. It is cleared whenever the
            // player is missing or at zero health, so the first alive frame with a resurrection
            // count above 0 clears the fill and restores availability.
            if (Immortal<InGamePlayManager>.instance.GETResullectionCounter > 0 && !isOnlyOnceCoolTimeInit)
            {
                isOnlyOnceCoolTimeInit = true;
                InitializeCoolTime();
            }
		    if( mGraySprite.fillAmount > 0 )
		    {
			    float deltaTime = Time.deltaTime;
			    // Removes 1/cooldown of the fill per second, which matches the WaitForSeconds
			    // delay.
			    float cooltime = (1f / mfCoolDownTime) * deltaTime;
			    mGraySprite.fillAmount -= cooltime;
		    }
        }
        else
        {
            isOnlyOnceCoolTimeInit = false;
        }
    }

	public void CoolDownEventStart()
	{
		mIsAvailable = false;
		StartCoroutine( WaitingCoolTime() );
		mGraySprite.fillAmount = 1;
	}

	IEnumerator WaitingCoolTime()
	{
		yield return new WaitForSeconds( mfCoolDownTime );

		mIsAvailable = true;
	}

	void InitializeCoolTime()
	{
		mGraySprite.fillAmount = 0;
		mIsAvailable = true;
	}

	public bool IsAvailable()
	{
		return mIsAvailable;
	}

	void OnDestroy()
	{
		CommandManager mgr = Singleton<CommandManager>.instance;
		mgr.Remove( mStringActiveAttack );
		mgr.Remove( mStringAvailable );
	}
}
