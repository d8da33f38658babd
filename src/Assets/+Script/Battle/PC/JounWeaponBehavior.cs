/*
 * Weapon hook for that hero that acts on a first jump attack against an airborne enemy. It lifts
 * the enemy with a set velocity and waits until it stops rising or reaches the height cap. It then
 * holds the enemy still with gravity off for a short time before setting gravity back to 1. On the
 * second jump attack it notifies the owner once past frame 1.
 */
using UnityEngine;
using System.Collections;

public class JounWeaponBehavior : PCWeaponBehavior 
{
	public float m_AirStopTime = 0.3f;
	
	public Vector2 m_Jump1AirVelocity = Vector2.zero;
	// º“»Ø√÷¥Î«¸∞≠µµ º≥¡§«—¥Ÿ.
	public float m_MaxHeight = 5f;
	
	override protected void Jump1AttackEvent(EnemyBehavior npc)
	{
		base.Jump1AttackEvent(npc);

		// ∂º∑Ø ¿÷¥¬ ∏˜?ÙÃ ∏∂¡ˆ∏∑ º±∞¯∞›ø°∏∏ ∆»¥Ÿ.
		if (npc.isGrounded == false)
			StartCoroutine(Jump1UpEvent(npc));
	}
	
	IEnumerator Jump1UpEvent(EnemyBehavior enemy)
	{
		NPCBehavior npc = enemy as NPCBehavior;
		// Enemies that vanish when hit are skipped, so they get no lift.
		if (npc != null && npc.DisappearIfAttacked)
			yield break;
		
		Rigidbody2D npcRig2D = enemy.rigidbody2D;
		
		// ¿ßø° πŸ∂Û∫¡¡ˆ∏È º≠º≠»˜ éÒæÓ¡¯îÙ.
		npcRig2D.velocity = m_Jump1AirVelocity;

		// æ» ∏ÿ√ﬂ∞Ì, ¡÷¿Œ∞˙ ∑°λÛΩ√ ¡‹ ∫∏?§ ¿ßøÕ η´¿ª ∫∏ø©¡÷¥¬ ∞Ârå…¿ª º≥¡§ «—¥Ÿ.
		while (npcRig2D.velocity.y > 0f && enemy.Position.y < m_MaxHeight)
			yield return null;
		
		// A dead enemy is left to fall normally instead of hovering.
		if (enemy.DieConfirm())
			yield break;
		
		enemy.rigidbody2D.gravityScale = 0f;
		npcRig2D.velocity = Vector2.zero;
		
		yield return new WaitForSeconds(m_AirStopTime);
		
		// Gravity is set to 1 whatever its value was before the hover.
		enemy.rigidbody2D.gravityScale = 1f;
		
		yield break;
	}
	
	override protected void LastAttackEvent(Transform parent, EnemyBehavior npc)
	{
		base.LastAttackEvent(parent, npc);
	}
	
	override protected void Jump2AttackEvent(Transform parent, string AnimationName)
	{
		base.Jump2AttackEvent (parent, AnimationName);
		
		// ¥Á¿Á∏ª « ø‰æ¯¿Ω ¬Òº∫ æ» ¡˘...
		if (GETWeaponAnimator.CurrentFrame > 1)
			UtilManager.CallFunctionFromTarget(parent, "SetIsJump2Attack3", SendMessageOptions.DontRequireReceiver);
	}
}
