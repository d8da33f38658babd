/*
 * Exposes a skill button's cooldown through two commands registered with CommandManager under
 * fixed string keys: one starts the cooldown, the other reports availability. Starting clears
 * availability, and a WaitForSeconds coroutine restores it. Separately, Update drains the inactive
 * fill sprite over the same cooldown time. Awake registers the commands and OnDestroy removes
 * them.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

internal class SKillAttackCooldownCommand : Command
{
	UISkillAttackButton mButton;
	public SKillAttackCooldownCommand( UISkillAttackButton button )
	{
		mButton = button;
	}
	
	public override bool Excute()
	{
		// Returns false without starting anything when the button is gone or still cooling down.
		if( mButton == null || !mButton.mIsAvailable ){ return false; }
		mButton.CoolDownEventStart();
		return true;
	}
}

internal class SkillAttackCoolDownCheckCommand : Command
{
	UISkillAttackButton mButton;
	public SkillAttackCoolDownCheckCommand( UISkillAttackButton button )
	{
		mButton = button;
	}
	
	public override bool Excute()
	{
		if(mButton == null ){ return false; }
		return mButton.IsAvailable();
	}
}

public class UISkillAttackButton : MonoBehaviour {
	public static string mStringActiveAttack = "UISkillAttackButton_Attack";
	public static string mStringAvailable = "UISkillAttackButton_Available";

	public UISprite m_InActiveSprite;

	float mfCoolDownTime = 0;

	public bool mIsAvailable = true;
    
    
    // Use this for initialization
    void Awake () 
    {
		CommandManager mgr = Singleton<CommandManager>.instance;
		mgr.Add( mStringActiveAttack, new SKillAttackCooldownCommand( this ) );
		mgr.Add( mStringAvailable, new SkillAttackCoolDownCheckCommand( this ) );

		LANVAREX.SkillInfo skillInfo = Singleton<DataManager>.instance.GetSkillInfo().Value;

		// Read once here; the cooldown is not re-read later.
		mfCoolDownTime = skillInfo.CoolTime;
    }
	
	void OnDestroy () 
    {
		CommandManager mgr = Singleton<CommandManager>.instance;
		mgr.Remove( mStringActiveAttack );
		mgr.Remove( mStringAvailable );
    }


    void Update()
    {
        if( m_InActiveSprite.fillAmount > 0 )
        {
            float deltaTime = Time.deltaTime;
            // Removes 1/cooldown of the fill per second. For example, a 5 s cooldown at 60 fps
            // takes about 0.0033 per frame and empties in about 5 s.
            float cooltime = (1f / mfCoolDownTime) * deltaTime;
            m_InActiveSprite.fillAmount -= cooltime;
        }
    }

	public void CoolDownEventStart()
	{
		mIsAvailable = false;
		StartCoroutine( WaitingCoolTime() );
        m_InActiveSprite.fillAmount = 1;
    }

	IEnumerator WaitingCoolTime()
	{
		yield return new WaitForSeconds( mfCoolDownTime  );
        
		mIsAvailable = true;
	}

	public bool IsAvailable()
	{
		return mIsAvailable;
	}
}
