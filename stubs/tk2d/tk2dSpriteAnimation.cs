// Stand-in for 2D Toolkit's sprite animation: tk2dSpriteAnimation (a library of clips), tk2dSpriteAnimationClip,
// tk2dSpriteAnimationFrame, and tk2dSpriteAnimator, which plays a clip in scaled time in its Update, shows each frame's
// sprite on the tk2dBaseSprite beside it, fires AnimationEventTriggered(animator, clip, frameIndex) on frames that carry
// an event and AnimationCompleted(animator, clip) when a Once clip has shown its last frame for 1/fps seconds.
//
// In a prefab (DESIGN.md) the library is a component holding its clips, in short form:
//   { "type": "tk2dSpriteAnimation", "fields": { "clips": [
//       { "name": "Hero_Attack1", "fps": 12, "frameCount": 8, "wrapMode": "Once",
//         "events": [ { "frame": 3, "eventInfo": "Fire", "eventInt": 1 } ] },
//       { "name": "Hero_Run", "fps": 15, "frameCount": 10, "wrapMode": "Loop" } ] } }
// and the animator points at it (here on the same object):
//   { "type": "tk2dSpriteAnimator", "fields": { "library": "", "defaultClipId": 1, "playAutomatically": true } }
// "frame" counts from 0; "eventInfo", "eventInt", "eventFloat" may each be left out. wrapMode is one of Loop, LoopSection
// (frames from "loopStart" on repeat), Once, PingPong, RandomFrame, RandomLoop, Single. Frames made from "frameCount" show
// sprite 0 of the animator's sprite collection; a clip may instead list every frame:
//   "frames": [ { "spriteId": 4 }, { "spriteId": 5, "triggerEvent": true, "eventInfo": "Fire" } ]
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public bool triggerEvent;
	public string eventInfo = "";
	public int eventInt;
	public float eventFloat;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }

	// A frame that carries an event, in the short form of a clip.
	[Serializable]
	public class FrameEvent
	{
		public int frame;
		public string eventInfo = "";
		public int eventInt;
		public float eventFloat;
	}

	public string name = "Default";
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
	public int loopStart;
	public int frameCount;
	public FrameEvent[] events = new FrameEvent[0];
	[SerializeField] tk2dSpriteAnimationFrame[] frameList;

	public tk2dSpriteAnimationFrame[] frames
	{
		get
		{
			if (frameList == null || (frameList.Length == 0 && frameCount > 0))
			{
				frameList = BuildFrames();
			}
			return frameList;
		}
		set { frameList = value; }
	}

	public bool Empty
	{
		get { return frames.Length == 0; }
	}

	tk2dSpriteAnimationFrame[] BuildFrames()
	{
		tk2dSpriteAnimationFrame[] list = new tk2dSpriteAnimationFrame[Mathf.Max(0, frameCount)];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new tk2dSpriteAnimationFrame();
		}
		if (events != null)
		{
			foreach (FrameEvent e in events)
			{
				if (e == null || e.frame < 0 || e.frame >= list.Length)
				{
					continue;
				}
				tk2dSpriteAnimationFrame f = list[e.frame];
				f.triggerEvent = true;
				f.eventInfo = e.eventInfo ?? "";
				f.eventInt = e.eventInt;
				f.eventFloat = e.eventFloat;
			}
		}
		return list;
	}

	// A copy with frames of its own.
	public void CopyFrom(tk2dSpriteAnimationClip source)
	{
		name = source.name;
		fps = source.fps;
		wrapMode = source.wrapMode;
		loopStart = source.loopStart;
		frameCount = source.frameCount;
		events = source.events;
		tk2dSpriteAnimationFrame[] src = source.frames;
		frameList = new tk2dSpriteAnimationFrame[src.Length];
		for (int i = 0; i < src.Length; i++)
		{
			tk2dSpriteAnimationFrame f = new tk2dSpriteAnimationFrame();
			f.spriteCollection = src[i].spriteCollection;
			f.spriteId = src[i].spriteId;
			f.triggerEvent = src[i].triggerEvent;
			f.eventInfo = src[i].eventInfo;
			f.eventInt = src[i].eventInt;
			f.eventFloat = src[i].eventFloat;
			frameList[i] = f;
		}
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] != null && clips[i].name == name)
			{
				return clips[i];
			}
		}
		return null;
	}

	public tk2dSpriteAnimationClip GetClipById(int id)
	{
		return id >= 0 && id < clips.Length ? clips[id] : null;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation library;
	public int defaultClipId;
	public bool playAutomatically;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dBaseSprite sprite;
	tk2dSpriteAnimationClip currentClip;
	bool playing;
	bool paused;
	float clipTime;			// frames played since the clip began, with the fraction of the next
	int step;				// whole frames played since the clip began
	int frame;				// index in the clip of the frame shown
	float fpsOverride;		// ClipFps set while this clip plays; 0 = the clip's own fps
	bool firstEventPending;	// the first frame's event fires in the next Update, not inside Play
	int playCount;			// changes on every Play/Stop, so that a callback starting another clip ends the step loop

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	public tk2dBaseSprite Sprite
	{
		get
		{
			if (sprite == null)
			{
				sprite = GetComponent<tk2dBaseSprite>();
			}
			return sprite;
		}
	}

	public tk2dSpriteAnimationClip DefaultClip
	{
		get { return library != null ? library.GetClipById(defaultClipId) : null; }
	}

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
	}

	public int CurrentFrame
	{
		get { return frame; }
	}

	public bool Playing
	{
		get { return playing; }
	}

	public bool Paused
	{
		get { return paused; }
	}

	public float ClipFps
	{
		get { return fpsOverride > 0f ? fpsOverride : (currentClip != null ? currentClip.fps : 0f); }
		set { fpsOverride = value; }
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return library != null ? library.GetClipByName(name) : null;
	}

	void Awake()
	{
		// Frames that name no collection show sprites of this object's collection.
		if (library != null && Sprite != null && Sprite.Collection != null)
		{
			foreach (tk2dSpriteAnimationClip clip in library.clips)
			{
				if (clip == null)
				{
					continue;
				}
				foreach (tk2dSpriteAnimationFrame f in clip.frames)
				{
					if (f.spriteCollection == null)
					{
						f.spriteCollection = Sprite.Collection;
					}
				}
			}
		}
	}

	void Start()
	{
		if (playAutomatically && currentClip == null)
		{
			Play(DefaultClip);
		}
	}

	// Goes on with the clip that is playing, or plays the last clip (or the default one) again from its start.
	public void Play()
	{
		if (currentClip != null && playing)
		{
			paused = false;
			return;
		}
		Play(currentClip ?? DefaultClip);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			Debug.LogWarning("tk2dSpriteAnimator " + this.name + ": no clip named " + name);
			return;
		}
		Play(clip);
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		Begin(clip, 0f);
	}

	public void PlayFrom(string name, float clipStartTime)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip != null)
		{
			Begin(clip, clipStartTime * clip.fps);
		}
	}

	public void PlayFromFrame(string name, int frameIndex)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip != null)
		{
			Begin(clip, frameIndex);
		}
	}

	public void Stop()
	{
		playCount++;
		playing = false;
		paused = false;
		firstEventPending = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	public bool IsPlaying(string name)
	{
		return playing && currentClip != null && currentClip.name == name;
	}

	// Shows that frame of the current clip; time goes on from there.
	public void SetFrame(int frameIndex)
	{
		if (currentClip == null || currentClip.frames.Length == 0)
		{
			return;
		}
		step = Mathf.Clamp(frameIndex, 0, currentClip.frames.Length - 1);
		clipTime = step;
		frame = FrameAt(currentClip, step);
		ShowFrame();
	}

	void Begin(tk2dSpriteAnimationClip clip, float startFrames)
	{
		playCount++;
		currentClip = clip;
		fpsOverride = 0f;
		paused = false;
		clipTime = 0f;
		step = 0;
		frame = 0;
		if (clip == null || clip.frames.Length == 0)
		{
			playing = false;
			firstEventPending = false;
			return;
		}
		int count = clip.frames.Length;
		clipTime = Mathf.Max(0f, startFrames);
		step = (int)clipTime;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && step >= count)
		{
			step = count - 1;
			clipTime = step;
		}
		playing = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single && clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.RandomFrame;
		frame = FrameAt(clip, step);
		ShowFrame();
		firstEventPending = playing;
	}

	void Update()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (!playing || paused || currentClip == null)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = currentClip;
		int id = playCount;
		if (firstEventPending)
		{
			firstEventPending = false;
			FireEvent(clip, frame);
			if (id != playCount || !playing || paused)
			{
				return;
			}
		}
		float fps = ClipFps;
		if (fps <= 0f)
		{
			return;
		}
		clipTime += deltaTime * fps;
		int count = clip.frames.Length;
		while (step + 1 <= (int)clipTime)
		{
			step++;
			if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && step >= count)
			{
				step = count - 1;
				clipTime = step;
				playing = false;
				if (AnimationCompleted != null)
				{
					AnimationCompleted(this, clip);
				}
				return;
			}
			frame = FrameAt(clip, step);
			ShowFrame();
			FireEvent(clip, frame);
			if (id != playCount || !playing || paused)
			{
				return;
			}
		}
	}

	static int FrameAt(tk2dSpriteAnimationClip clip, int n)
	{
		int count = clip.frames.Length;
		switch (clip.wrapMode)
		{
		case tk2dSpriteAnimationClip.WrapMode.Once:
		case tk2dSpriteAnimationClip.WrapMode.Single:
			return Mathf.Min(n, count - 1);
		case tk2dSpriteAnimationClip.WrapMode.LoopSection:
			int start = Mathf.Clamp(clip.loopStart, 0, count - 1);
			return n < start ? n : start + (n - start) % (count - start);
		case tk2dSpriteAnimationClip.WrapMode.PingPong:
			if (count < 2)
			{
				return 0;
			}
			int m = n % (2 * count - 2);
			return m < count ? m : 2 * count - 2 - m;
		case tk2dSpriteAnimationClip.WrapMode.RandomFrame:
		case tk2dSpriteAnimationClip.WrapMode.RandomLoop:
			return UnityEngine.Random.Range(0, count);
		default:
			return n % count;
		}
	}

	void ShowFrame()
	{
		tk2dSpriteAnimationFrame f = currentClip.frames[frame];
		if (Sprite != null)
		{
			Sprite.SetSprite(f.spriteCollection, f.spriteId);
		}
	}

	void FireEvent(tk2dSpriteAnimationClip clip, int frameIndex)
	{
		if (clip.frames[frameIndex].triggerEvent && AnimationEventTriggered != null)
		{
			AnimationEventTriggered(this, clip, frameIndex);
		}
	}
}
