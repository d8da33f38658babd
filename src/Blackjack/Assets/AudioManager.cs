/*
 * Plays background music and pooled sound effects from a static name-to-clip table that is filled
 * once from three resource folders. AwakeInit loads the table and builds one BGM source plus a
 * fixed pool of inactive effect sources, and Init must run after it to parent them under this
 * object. Each effect source is renamed after the clip it plays, so restarts, stops and playing
 * checks all match by GameObject name. A coroutine deactivates a source once it finishes so the
 * pool can reuse it. BGM can chain an intro clip into a looping clip, and can fade out with a
 * completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AudioManager : Immortal<AudioManager>
{
    public AudioSource bgmSoundObj;

    /// <summary>
    /// Pool of effect sources; an inactive GameObject marks a free slot, and its name records the
    /// clip last played on it.
    /// </summary>
    public List<AudioSource> souundObjectList = new List<AudioSource>();
    /// <summary>
    /// Pool size; every pool loop indexes the list up to this count, so the list needs at least
    /// this many entries.
    /// </summary>
    private int soundMaxCount = 20;
    private bool isSoundPaused = false;

    /// <summary>
    /// Static, so it outlives any one instance; AwakeInit fills it only while it is empty, because
    /// Dictionary.Add throws on a repeated key.
    /// </summary>
    static Dictionary<string, AudioClip> soundTable = new Dictionary<string, AudioClip>();

    //bgm 기능 종합

    private float bgmVolume = 1f;
    /// <summary>
    /// Set by StopSoundFadeOut and cleared by the next clip-based PlayBGM, which then cancels the
    /// fade and restores the saved BGM volume.
    /// </summary>
    private bool isFadeStopBGM = false;

    //bgm 볼륨 fade처리 콜백
    private Action fadeSoundAfterCallBack = null;

    protected override void AwakeInit()
    {
        base.AwakeInit();
        StopAllCoroutines();

        if (soundTable.Count == 0)
        {
            SetDictionary(soundTable, LANVAREX.SoundResourcesPath.BGMPath);
            SetDictionary(soundTable, LANVAREX.SoundResourcesPath.SFXPath);
            SetDictionary(soundTable, LANVAREX.SoundResourcesPath.VOICEPath);
        }

        // Effect objects start inactive so GetReposeFXObject treats every slot as free.
        GameObject bgm = new GameObject("BGM");
        bgmSoundObj = bgm.AddComponent<AudioSource>();

        for (int i = 0; i < soundMaxCount; i++)
        {
            GameObject sfx = new GameObject("SFX");
            sfx.SetActive(false);
            souundObjectList.Add(sfx.AddComponent<AudioSource>());
        }

        if (bgmSoundObj != null)
        {
            bgmSoundObj.volume = Singleton<DataManager>.instance.GetFloatData(LANVAREX.DataKey.BGM);
        }

        if(souundObjectList != null && souundObjectList.Count > 0)
        {
            for (int i = 0; i < souundObjectList.Count; i++)
            {
                souundObjectList[i].volume = Singleton<DataManager>.instance.GetFloatData(LANVAREX.DataKey.SFXVOICE);
            }
        }
        // bgmVolume tracks the level while SlowSoundFadeOut runs and is reset from the live volume
        // when a fade starts.
        bgmVolume = Singleton<DataManager>.instance.GetFloatData(LANVAREX.DataKey.BGM);
    }

    protected override void Init()
    {
        base.Init();
        bgmSoundObj.transform.parent = transform;

        for (int i = 0; i < soundMaxCount; i++)
        {
            souundObjectList[i].transform.parent = transform;
        }
    }

    private void SetDictionary(Dictionary<string, AudioClip> dict, string path)
    {
        UnityEngine.Object[] objs = Resources.LoadAll(path, typeof(AudioClip));
        for (int i = 0; i < objs.Length; i++)
        {
            // Keyed by asset name; a name already present, including one from another of the three
            // folders, makes Add throw.
            dict.Add(objs[i].name, objs[i] as AudioClip);
            Resources.UnloadAsset(objs[i]);
            objs[i] = null;
        }
    }

    private AudioSource GetReposeFXObject()
    {
        for (int i = 0; i < soundMaxCount; i++)
        {
            if (!souundObjectList[i].gameObject.activeSelf)
            {
                return souundObjectList[i];
            }
        }

        // When every slot is busy, slot 0 is taken over and whatever it was playing is cut off.
        return souundObjectList[0];
    }

    public AudioClip GetSound(string soundName)
    {
        int RC = soundTable.Keys.Count;
        for (int i = 0; i < RC; i++)
        {
            if (soundTable.ContainsKey(soundName))
            {
                return soundTable[soundName];
            }
        }
        return null;
    }

    public bool IsPlaying(string soundName)
    {
        if (UtilManager.StringNullCheck(soundName))
        {
            return false;
        }

        foreach (string name in soundTable.Keys)
        {
            if (name == soundName)
            {
                for (int i = 0; i < soundMaxCount; i++)
                {
                    // Component.name is the GameObject name, which PlaySound sets to the clip
                    // name, so a source matches only while it is the one last assigned that clip.
                    if (souundObjectList[i].name.CompareTo(soundName) == 0 && souundObjectList[i].isPlaying)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void PlaySound(string soundName, bool isLoop = false)
    {
        int RC = soundTable.Keys.Count;
        for (int i = 0; i < RC; i++)
        {
            if (soundTable.ContainsKey(soundName))
            {
                PlaySound(soundTable[soundName], isLoop);
                break;
            }
        }
    }

    public void PlaySound(AudioClip NewAuidoClip, bool isLoop = false)
    {
        // While the game-wide stop flag is set, only the clip named ResultBoxOpen still plays.
        if (NewAuidoClip == null || (Immortal<InGamePlayManager>.instance.GETIsAllGameSoundStop && NewAuidoClip.name != "ResultBoxOpen")) return;

        AudioSource audioSource;

        for (int i = 0; i < soundMaxCount; i++)
        {
            audioSource = souundObjectList[i];
            // A source already named after this clip still holds it, so it is restarted from the
            // beginning instead of taking a second slot.
            if (audioSource.name.CompareTo(NewAuidoClip.name) == 0)
            {
                audioSource.gameObject.SetActive(true);
                audioSource.Stop();
                audioSource.Play();
                audioSource.loop = isLoop;
                StartCoroutine(EndSoundCheck(souundObjectList[i]));
                return;
            }
        }

        audioSource = GetReposeFXObject();
        audioSource.gameObject.SetActive(true);
        audioSource.gameObject.name = NewAuidoClip.name;
        audioSource.clip = NewAuidoClip;
        audioSource.Play();
        audioSource.loop = isLoop;
        StartCoroutine(EndSoundCheck(audioSource));
    }

    IEnumerator EndSoundCheck(AudioSource audio)
    {
        // Looping sources never stop on their own, so they stay active until StopSound or
        // AllStopSound; a paused source is kept active so it is not handed out again.
        while (audio.isPlaying || isSoundPaused)
        {
            yield return null;
        }

        audio.gameObject.SetActive(false);
    }

    // 인트로/루프 패턴인 경우 다음 음원을 예약할 수도 있음
    public void PlayBGM(string PRE_INTRO_BGM, string NEXT_LOOP_BGM = null, bool bLoop = false)
    {
        if (soundTable.ContainsKey(PRE_INTRO_BGM))
        {
            if (NEXT_LOOP_BGM == null)
            {
                PlayBGM(soundTable[PRE_INTRO_BGM], null, bLoop);
            }
            else
            {
                if (soundTable.ContainsKey(NEXT_LOOP_BGM))
                {
                    PlayBGM(soundTable[PRE_INTRO_BGM], soundTable[NEXT_LOOP_BGM], bLoop);
                }
                else
                {
                    // A missing loop name falls back to playing the intro alone.
                    PlayBGM(soundTable[PRE_INTRO_BGM], null, bLoop);
                }
            }
        }
    }

    public void PlayBGM(AudioClip PreIntroAuidoClip, AudioClip NextLoopAudioClip = null, bool bLoop = false)
    {
        // Cancelling by name works because both the fade and the intro check are started with the
        // string form of StartCoroutine.
        if (isFadeStopBGM)
        {
            //현재 진행되는 fade코루틴 종료
            StopCoroutine("SlowSoundFadeOut");

            //fade 종료 체크 BOOL 초기화
            isFadeStopBGM = false;

            //볼륨 초기화
            bgmSoundObj.volume = Singleton<DataManager>.instance.GetFloatData(LANVAREX.DataKey.BGM);
        }

        if (PreIntroAuidoClip == null)
        { return; }

        // Cancels a pending intro-to-loop switch from an earlier call so it cannot replace the new
        // clip.
        StopCoroutine("BGMIntroCompleteCheck");
        bgmSoundObj.clip = PreIntroAuidoClip;
        bgmSoundObj.Play();
        bgmSoundObj.loop = bLoop;

        // If bLoop is true the intro never stops playing, so the loop clip is never reached.
        if (NextLoopAudioClip != null)
            StartCoroutine("BGMIntroCompleteCheck", NextLoopAudioClip);
    }

    IEnumerator BGMIntroCompleteCheck(AudioClip NextLoopAudioClip)
    {
        while (bgmSoundObj.isPlaying)
        {
            yield return null;
        }

        bgmSoundObj.GetComponent<AudioSource>().enabled = true;
        bgmSoundObj.clip = NextLoopAudioClip;
        bgmSoundObj.Play();
        bgmSoundObj.loop = true;
    }

    /// <summary>
    /// After StopBGM or PauseBGM(true) this plays the current clip from its start, which is the
    /// loop clip if the intro had already switched over.
    /// </summary>
    public void PlayBGM()
    {
        if (bgmSoundObj.clip != null)
        {
            bgmSoundObj.Play();
        }
    }

    public void StopBGM()
    {
        if (bgmSoundObj == null)
        {
            return;
        }

        StopCoroutine("BGMIntroCompleteCheck");
        bgmSoundObj.Stop();
    }

    public void StopSound(AudioClip clip)
    {
        if (clip != null) StopSound(clip.name);
    }

    public void StopSound(string clip)
    {
        if (UtilManager.StringNullCheck(clip))
        {
            return;
        }

        for (int i = 0; i < soundMaxCount; i++)
        {
            // Only the first source with this name is stopped.
            if (souundObjectList[i].gameObject.name.CompareTo(clip) == 0)
            {
                souundObjectList[i].gameObject.SetActive(false);
                souundObjectList[i].Stop();
                return;
            }
        }
    }

    //StartCoroutine("SlowSoundFadeOut"); - fadeSoundAfterCallBack - 콜백 등록하지 않으면 그냥 호출될 것 
    public void StopSoundFadeOut(Action callBack = null)
    {
        //fade 완료 시점의 콜백 할당
        fadeSoundAfterCallBack = callBack;

        isFadeStopBGM = true;
        // The fade starts from the current volume and drops by 0.5 per second, so from 1.0 it
        // reaches 0 after about two seconds.
        bgmVolume = bgmSoundObj.volume;
        StartCoroutine("SlowSoundFadeOut");
    }

    IEnumerator SlowSoundFadeOut()
    {
        while (bgmSoundObj.volume > 0)
        {
            bgmVolume -= (0.5f * Time.deltaTime);
            // AudioSource clamps volume to 0..1, so once bgmVolume goes below zero the loop
            // condition ends.
            bgmSoundObj.volume = bgmVolume;

            yield return null;
        }

        // The volume is left at 0 and is restored only by the next clip-based PlayBGM.
        if (fadeSoundAfterCallBack != null)
            fadeSoundAfterCallBack.Invoke();

        fadeSoundAfterCallBack = null;

        StopCoroutine("SlowSoundFadeOut");
    }

    public void AllStopSound()
    {
        // Only the pending BGM switch is cancelled; the BGM itself keeps playing.
        StopCoroutine("BGMIntroCompleteCheck");

        for (int i = 0; i < soundMaxCount; i++)
        {
            if (souundObjectList[i].gameObject.activeSelf)
            {
                // Deactivating the GameObject stops its AudioSource and frees the slot.
                souundObjectList[i].gameObject.SetActive(false);
            }
        }
    }

    public void PauseSound( bool bPause )
    {
        // The flag keeps EndSoundCheck from deactivating sources while they are paused.
        isSoundPaused = bPause;
        for (int i = 0; i < soundMaxCount; i++)
        {
            if (souundObjectList[i].gameObject.activeSelf)
            {
                if( bPause )
                    souundObjectList[i].Pause();
                else
                    souundObjectList[i].Play();
            }
        }
    }

    public void PauseBGM( bool bPause )
    {
        if( bPause )
        {
            // Pausing BGM is a full stop, so resuming through PlayBGM restarts the clip rather
            // than continuing from the paused point.
            StopCoroutine( "BGMIntroCompleteCheck" );
            StopBGM();
        }
        else
        {
            PlayBGM();
        }
    }
}
