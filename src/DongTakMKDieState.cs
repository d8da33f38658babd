/*
 * Boss death sequence. On entry it starts removing the Rigidbody2D on a repeating timer, shakes
 * the camera, plays the boss bomb effect, and schedules DongTakMKDieEvent for when the "Die"
 * clip's duration has passed. That event stops the repeating removal, starts the fade coroutine
 * and stops the shake. The end of the fade then triggers the player's victory event.
 */
using UnityEngine;

public class DongTakMKDieState : BossDieState
{
	#region implemented abstract members of CharacterStateRoot

	public override void OnEnter (System.Action callback)
	{
		// Repeats every 0.01 s until DongTakMKDieEvent cancels it.
		InvokeRepeating("DongTakMKRigidbody2DDestroy", 0.01f, 0.01f);

		base.OnEnter (callback);

		Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, true);

		base.PlayBossBombEvent(base.transform.position, -1, 0.05f, 0.05f);

		Invoke("DongTakMKDieEvent", TK2DHelper.SecondFromAnimationFrame(gameObject, "Die"));
	}


	public override void OnLeave (System.Action callback)
	{
		base.OnLeave (callback);
	}

	void DongTakMKRigidbody2DDestroy()
	{
		if(GetComponent<Rigidbody2D>())
		{
			Destroy(GetComponent<Rigidbody2D>());
		}
	}

	void DongTakMKDieEvent()
	{

		CancelInvoke("DongTakMKRigidbody2DDestroy");
		CancelInvoke("DongTakMKDieEvent");



		StartCoroutine("AlphaEventBegin");
		
		Immortal<CameraController>.instance.CameraShakeStop(0.01f);

	}

	protected override void AlphaEventEnd()
	{
		base.AlphaEventEnd();

		Immortal<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent(0f);
	}

	protected override void NextStageMove ()
	{

	}

	#endregion	
	

	
}
