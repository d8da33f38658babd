using UnityEngine;

/// <summary>
/// A state of a character's state machine (a component on the character). RootCharacterState gives it
/// its owner and, optionally, an effect sound and a voice, played on entering the state after SoundDealyTime.
/// </summary>
public class CharacterStateRoot : FSM.BaseState<CharacterBehavior>
{
	private const string PLAY_STATE_SOUND = "PlayStateSound";

	public float SoundDealyTime;
	public string stateSound;
	public string stateVoice;

	protected CharacterBehavior parent;
	protected GameObject character;

	public virtual void OnInitialize(CharacterBehavior _parent)
	{
		parent = _parent;
		character = _parent.gameObject;
	}

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		if (string.IsNullOrEmpty(stateSound) && string.IsNullOrEmpty(stateVoice))
		{
			return;
		}

		if (SoundDealyTime > 0f)
		{
			Invoke(PLAY_STATE_SOUND, SoundDealyTime);
		}
		else
		{
			PlayStateSound();
		}
	}

	public override void OnLeave(System.Action callback)
	{
		CancelInvoke(PLAY_STATE_SOUND);
		base.OnLeave(callback);
	}

	private void PlayStateSound()
	{
		if (!string.IsNullOrEmpty(stateSound))
		{
			Immortal<AudioManager>.instance.PlaySound(stateSound, false);
		}
		if (!string.IsNullOrEmpty(stateVoice))
		{
			Immortal<AudioManager>.instance.PlaySound(stateVoice, false);
		}
	}
}
