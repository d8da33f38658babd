/// <summary>
/// Runs a boss's death sequence. Entering starts a rolling camera shake, sends the boss animator's
/// frame events to BossCoinTrigger, plays a bomb effect, and schedules DongTakDieEvent after the
/// "Die" animation's length. That event starts the fade coroutine, while the "Coin" and
/// "CameraStop" frame events start coin throwing and stop the shake.
/// </summary>
public class DongTakDieState : BossDieState
{
	protected override void BossCoinTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if(arg2.frames[arg3].eventInfo == "Coin")
			StartCoroutine("ThrowCoins");
		else if(arg2.frames[arg3].eventInfo == "CameraStop")
			Immortal<CameraController>.instance.CameraShakeStop(0.01F);
	}

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll,true);
		// Plain assignment, so this handler replaces any handler set before it rather than adding
		// to it.
		Immortal<InGamePlayManager>.instance.GETBossBehavior.GETAnimator.AnimationEventTriggered = BossCoinTrigger;
		PlayBossBombEvent(transform.position, 200, 0.05f, 0.05f);

		Invoke("DongTakDieEvent", TK2DHelper.SecondFromAnimationFrame(gameObject, "Die"));
	}

	protected override float YHeightConvert(float convertPos = 0F)
	{
		// Raises the passed offset by 0.5 before the base conversion, so the default 0 becomes 0.5
		// and 1 becomes 1.5.
		return base.YHeightConvert(convertPos + 0.5F);
	}

	void DongTakDieEvent()
	{
		CancelInvoke("DongTakDieEvent");
		StartCoroutine("AlphaEventBegin");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}
