/*
 * Grants a timed attack buff. ShowEffect clears the item attack bonus and sets the equip bonus to
 * the sub value minus one, so a sub value of 1.5 gives 0.5. It also shows a red aura on the player
 * and schedules HideEffect after base-value seconds. HideEffect zeroes the equip bonus.
 */
using UnityEngine;

public class Skill_Buff : Skill_Base 
{
	public override void ShowEffect ()
	{
        base.ShowEffect();

        Immortal<InGamePlayManager>.instance.GetPlayerInfo.m_fItemIncreaseAttak = 0f;
        Immortal<InGamePlayManager>.instance.GetPlayerInfo.m_fEquipIncreaseAttak = m_fSubValue - 1;
        
        CancelInvoke("HideEffect");
        Invoke("HideEffect" , (float)m_iBaseValue);
        EffectManager baseEffectManager = Immortal<EffectManager>.instance;
        GameObject redAura = baseEffectManager.ShowEffect(baseEffectManager.GetEffect("Red_Aura") , Immortal<InGamePlayManager>.instance.GetPlayer.transform.position);
        if(redAura)
            redAura.SendMessage("SetTime" , m_iBaseValue , SendMessageOptions.DontRequireReceiver);

	}

	public override  void HideEffect ()
	{
        Immortal<InGamePlayManager>.instance.GetPlayerInfo.m_fEquipIncreaseAttak = 0f;
		base.HideEffect();
	}
}
