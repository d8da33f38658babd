/*
 * Options popup that binds two scroll bars to the stored BGM and SFX/voice volumes. Init loads the
 * stored values into the bars. The trigger methods save a bar's value and push it to the live
 * audio sources, while the ShutDown methods only write zero to storage. OnEnable replays a pop-in
 * scale on the root.
 */
using UnityEngine;
using LANVAREX;

public class UIOptionPanel : UIPanelBase {
	public UIButton popupCloseBtn;
	public UIScrollBar bgSoundScrollBar;
    public UIScrollBar sfxVoiceSoundScrollBar;
	public TweenScale tweenScaleRoot;
	
	public override void Init ()
	{
		base.Init ();

		UIEventListener.Get(popupCloseBtn.gameObject).onClick = PopupClose;
		bgSoundScrollBar.value = Singleton<DataManager>.instance.GetFloatData(DataKey.BGM);
		sfxVoiceSoundScrollBar.value = Singleton<DataManager>.instance.GetFloatData(DataKey.SFXVOICE);
	}
	
	public void ShutDownBG()
	{
		Singleton<DataManager>.instance.SaveData (DataKey.BGM, 0);
	}
	
    public void ShutDownSFX()
    {
        Singleton<DataManager>.instance.SaveData(DataKey.SFXVOICE, 0);
    }

	void OnEnable() 
	{
		if (tweenScaleRoot != null) 
		{
			// Scales x and y from 0.5 to 1.05 over 0.2 s; z is 0 in both vectors.
			Vector3 from = Vector3.right * 0.5f + Vector3.up * 0.5f;
			Vector3 to = Vector3.right * 1.05f + Vector3.up * 1.05f;
			float duration = 0.2f;
			NGUIHelper.SetTweenScale (tweenScaleRoot, from, to, duration);
		}
	}

    public void BGSoundTrigger() 
    {
        if (bgSoundScrollBar != null) 
        {
            Singleton<DataManager>.instance.SaveData (DataKey.BGM, bgSoundScrollBar.value);

            if ( Immortal<AudioManager>.instance.bgmSoundObj != null )
			{
				// The volume is read back from storage rather than taken from the bar, so the live
				// sound matches the saved value.
				Immortal<AudioManager>.instance.bgmSoundObj.volume = Singleton<DataManager>.instance.GetFloatData(DataKey.BGM);
			}
        } 
    }
	
    public void SFXVoiceSoundTrigger() 
    {
        if (sfxVoiceSoundScrollBar != null)
        {
            Singleton<DataManager>.instance.SaveData(DataKey.SFXVOICE, sfxVoiceSoundScrollBar.value);
		
			if(Immortal<AudioManager>.instance.souundObjectList != null && Immortal<AudioManager>.instance.souundObjectList.Count > 0)
			{
				// Every tracked sound object gets the same stored SFX/voice volume.
				for(int i=0;i<Immortal<AudioManager>.instance.souundObjectList.Count;i++)
				{
					Immortal<AudioManager>.instance.souundObjectList[i].volume = Singleton<DataManager>.instance.GetFloatData(DataKey.SFXVOICE);
				}
			}
			
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
