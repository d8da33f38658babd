using UnityEngine;

public class JangbiWeaponBehavior : PCWeaponBehavior 
{
	/// <summary>
	/// After base setup, chapter 0 zeroes the fourth knockback entry, so that hit gives no push
	/// back in that chapter.
	/// </summary>
	override protected void Init()
	{
		base.Init ();
		
		// æÙº ¡÷¥„¿” ¥Î∞¢±Ê.
		if (Singleton<DataManager>.instance.Chapter == 0)
			KnockBackValues[3] = Vector2.zero;
	}
	
	override protected void Jump2AttackEvent(Transform parent, string AnimationName)
	{
		// After base handling, asks the parent for SetIsJump2Attack3, passing DontRequireReceiver
		// so the parent need not have that handler.
		base.Jump2AttackEvent (parent, AnimationName);
		
		// ¥Á¿Á∏ª « ø‰æ¯¿Ω ¬Òº∫ æ» ¡˘...
		UtilManager.CallFunctionFromTarget(parent, "SetIsJump2Attack3", SendMessageOptions.DontRequireReceiver);
	}
}
