/*
 * Helpers over tk2d sprites, animators and text meshes for gameplay code. Animation calls build
 * clip names as "<animator name>_<clip>" and play a clip only if the animator's library lists it.
 * The PC variant keeps that list in a shared static cache and also drives the weapon animator,
 * which is cached from the player. Alpha fades run as coroutines on the faded component and, once
 * alpha reaches 0 or 1, can send a message to that object or its parent. Colour flashes, camera
 * clip-plane toggles and sorting-order changes go through the singleton instance, and two
 * SwitchSpriteCollection overloads remap animation frames onto other sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

/// <summary>
/// Static members need no instance. The instance methods start their coroutines on this component,
/// so those coroutines stop if it is disabled or destroyed.
/// </summary>
public class TK2DHelper : Immortal<TK2DHelper>
{
	/// <summary>
	/// Colour constants; HalfAlpha (white at 50% alpha) is the third flash step in CounterSuccess.
	/// </summary>
	public class CustomColor
	{
		public static readonly Color LightRed = new Color(1f, 0.7f, 0.7f, 1f);

		public static readonly Color HalfAlpha = new Color(1f, 1f, 1f, 0.5f);

		public CustomColor()
		{
		}
	}

	/// <summary>
	/// Chooses which side AttackLayerSort lifts above the other in draw order.
	/// </summary>
	public enum SortType
	{
		PC_DAMAGED,
		NPC_DAMAGED
	}

	/// <summary>
	/// Filled lazily by GETWeaponAnimatorCache from the player; the setter lets callers replace it
	/// directly.
	/// </summary>
	private static tk2dSpriteAnimator weaponCacheAnimator;

	/// <summary>
	/// Written by TK2DCameraController and read by TK2DCameraOnOff only after its wait, so a second
	/// call during the wait changes what the pending coroutine applies.
	/// </summary>
	private TK2DCameraSwitch cameraSwitch;

	/// <summary>
	/// Clip names from the PC animator's library, shared by every PlayAnimationOnlyPC call.
	/// </summary>
	private static List<string> pcAnimationList = new List<string>();

	public static List<string> GETPCAnimationList
	{
		get
		{
			if (TK2DHelper.pcAnimationList == null)
			{
				TK2DHelper.pcAnimationList = new List<string>();
			}
			return TK2DHelper.pcAnimationList;
		}
	}

	public static tk2dSpriteAnimator GETWeaponAnimatorCache
	{
		get
		{
			// Unity's == is also true for a destroyed component, so a destroyed or cleared cache
			// is fetched again from the player's weapon animator.
			if (TK2DHelper.weaponCacheAnimator == null)
			{
				TK2DHelper.weaponCacheAnimator = Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponAnimator;
			}
			return TK2DHelper.weaponCacheAnimator;
		}
		set
		{
			TK2DHelper.weaponCacheAnimator = value;
		}
	}

	public static void PlayAnimation(GameObject target, string animationClipName)
	{
		TK2DHelper.PlayAnimation(TK2DHelper.animatorNullCheck(target), animationClipName);
	}

	public static void PlayOnlyPCAnimation(GameObject target, string animationClipName)
	{
		TK2DHelper.PlayAnimationOnlyPC(TK2DHelper.animatorNullCheck(target), animationClipName);
	}

	/// <summary>
	/// Returns null for a null target and for a target without an animator; callers treat both
	/// cases as "do nothing".
	/// </summary>
	private static tk2dSpriteAnimator animatorNullCheck(GameObject target)
	{
		if (target == null)
		{
			return null;
		}
		return target.GetComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// For animator "Hero" and clip "Run", plays "Hero_Run" only if the library lists that name;
	/// otherwise nothing happens. Resume comes first so a paused animator actually advances.
	/// </summary>
	private static void PlayAnimation(tk2dSpriteAnimator animator, string animationClipName)
	{
		if (animator)
		{
			string clipName = string.Format("{0}_{1}", animator.name, animationClipName);
			// Builds a fresh list by walking every library clip on each call; it is never null
			// here because animator is non-null.
			List<string> clipList = TK2DHelper.AnimationListFind(animator);
			if (clipList.Contains(clipName))
			{
				animator.Resume();
				animator.Play(clipName);
			}
		}
	}

	private static void PlayAnimationOnlyPC(tk2dSpriteAnimator animator, string animationClipName)
	{
		if (animator)
		{
			// The cache is refilled only while it holds fewer than 5 names. A larger list is kept
			// for later calls whatever animator is passed, while a library of, say, 3 clips is
			// re-read on every call.
			if (TK2DHelper.GETPCAnimationList.Count < 5)
			{
				TK2DHelper.GETPCAnimationList.Clear();
				TK2DHelper.GETPCAnimationList.AddRange(TK2DHelper.AnimationListFind(animator));
			}
			string clipName = string.Format("{0}_{1}", animator.name, animationClipName);
			// For animator "Hero" and clip "Run" this gives "HeroWeapon_Run" for the weapon
			// animator.
			string weaponClipName = string.Format("{0}Weapon_{1}", animator.name, animationClipName);
			if (TK2DHelper.GETPCAnimationList.Contains(clipName))
			{
				animator.Resume();
				animator.Play(clipName);
				// While the player is in STATE_HOLD, only the body clip plays and the weapon
				// animator is left as it was.
				if (Immortal<InGamePlayManager>.instance.GetPlayer.GETCurrentState == CharacterState.STATE_HOLD)
				{
					return;
				}
				// The weapon clip name is not checked against any list before it is played.
				TK2DHelper.GETWeaponAnimatorCache.Resume();
				TK2DHelper.GETWeaponAnimatorCache.Play(weaponClipName);
			}
		}
	}

	public static bool IsPlaying(GameObject target, string animationClipName)
	{
		return TK2DHelper.IsPlaying(TK2DHelper.animatorNullCheck(target), animationClipName);
	}

	private static bool IsPlaying(tk2dSpriteAnimator animator, string animationClipName)
	{
		if (animator == null)
		{
			return false;
		}
		return animator.IsPlaying(string.Format("{0}_{1}", animator.name, animationClipName));
	}

	public static List<string> AnimationListFind(GameObject target)
	{
		if (target == null)
		{
			return null;
		}
		return TK2DHelper.AnimationListFind(target.GetComponent<tk2dSpriteAnimator>());
	}

	/// <summary>
	/// Returns null for a null animator but an empty list when the animator has no library.
	/// </summary>
	public static List<string> AnimationListFind(tk2dSpriteAnimator Animator)
	{
		if (Animator == null)
		{
			return null;
		}
		List<string> list = new List<string>();
		tk2dSpriteAnimation library = Animator.Library;
		if (library != null)
		{
			for (int i = 0; i < library.clips.Length; i++)
			{
				list.Add(library.clips[i].name);
			}
		}
		return list;
	}

	/// <summary>
	/// Length is frame count divided by fps, e.g. 12 frames at 24 fps gives 0.5 s. It is 0 for a
	/// null animator and for a missing or empty clip. Looping is not taken into account.
	/// </summary>
	public static float SecondFromCurrentAnimationFrame(tk2dSpriteAnimator animator)
	{
		float result = 0f;
		if (animator != null)
		{
			tk2dSpriteAnimationClip currentClip = animator.CurrentClip;
			if (currentClip != null && !currentClip.Empty)
			{
				result = (float)currentClip.frames.Length / currentClip.fps;
			}
		}
		return result;
	}

	public static float SecondFromAnimationFrame(tk2dSpriteAnimator animator, string clipByName)
	{
		float result = 0f;
		if (animator != null)
		{
			// Uses the same "<animator name>_<clip>" prefix as PlayAnimation.
			string name = animator.name + "_" + clipByName;
			tk2dSpriteAnimationClip clip = animator.GetClipByName(name);
			if (clip != null && !clip.Empty)
			{
				result = (float)clip.frames.Length / clip.fps;
			}
		}
		return result;
	}

	public static float SecondFromAnimationFrame(GameObject go, string clipByName)
	{
		tk2dSpriteAnimator component = go.GetComponent<tk2dSpriteAnimator>();
		return TK2DHelper.SecondFromAnimationFrame(component, clipByName);
	}

	/// <summary>
	/// Starts a fade only on an active object. The coroutine runs on the sprite itself, so
	/// deactivating the sprite stops the fade before its message is sent.
	/// </summary>
	public static void SpriteSubAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false)
	{
		if (sprite && sprite.gameObject.activeSelf)
		{
			sprite.StartCoroutine(TK2DHelper.EnumeratorTk2dSpriteSubAlpha(sprite, AlphaTime, invokeCommand, isParentInvoke));
		}
	}

	public static void SpriteAddAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false)
	{
		if (sprite && sprite.gameObject.activeSelf)
		{
			sprite.StartCoroutine(TK2DHelper.EnumeratorTk2dSpriteAddAlpha(sprite, AlphaTime, invokeCommand, isParentInvoke));
		}
	}

	public static void TextSubAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false)
	{
		if (text && text.gameObject.activeSelf)
		{
			text.StartCoroutine(TK2DHelper.EnumeratorTk2dTextSubAlpha(text, AlphaTime, invokeCommand, isParentInvoke));
		}
	}

	public static void TextAddAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand = null, bool isParentInvoke = false)
	{
		if (text && text.gameObject.activeSelf)
		{
			text.StartCoroutine(TK2DHelper.EnumeratorTk2dTextAddAlpha(text, AlphaTime, invokeCommand, isParentInvoke));
		}
	}

	/// <summary>
	/// Nothing is sent when UtilManager.StringNullCheck flags the command. With isParentInvoke and
	/// no parent, the message goes to the object itself. DontRequireReceiver means a missing
	/// handler raises no error.
	/// </summary>
	private static void InvokeCommand(MonoBehaviour behaviour, string invokeCommand, bool isParentInvoke)
	{
		if (!UtilManager.StringNullCheck(invokeCommand))
		{
			if (isParentInvoke && behaviour.transform.parent != null)
			{
				behaviour.transform.parent.SendMessage(invokeCommand, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				behaviour.SendMessage(invokeCommand, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void SetChangeColor(tk2dSprite target, Color changeBeginColor, Color changeEndColor, float toEndDelayFromBegin, int maxCount = 1)
	{
		base.StartCoroutine(this.ChangeColor(target, changeBeginColor, changeEndColor, toEndDelayFromBegin, maxCount));
	}

	public void SetBossDieChangeColor(tk2dSprite src, tk2dSprite des, float fSec, float sSec, int maxCont)
	{
		base.StartCoroutine(this.BossChangeColor(src, des, fSec, sSec, maxCont));
	}

	public void SetColor(tk2dSprite target, Color changeColor)
	{
		target.color = changeColor;
	}

	/// <summary>
	/// Each cycle shows the begin colour, waits, shows the end colour, waits, then waits one frame.
	/// maxCount 2 with a 0.1 s delay takes about 0.4 s and ends on the end colour; a maxCount of 0
	/// or less changes nothing.
	/// </summary>
	private IEnumerator ChangeColor(tk2dSprite target, Color changeBeginColor, Color changeEndColor, float toEndDelayFromBegin, int maxCount)
	{
		int currentCount = 0;
		while (currentCount < maxCount)
		{
			target.color = changeBeginColor;
			yield return new WaitForSeconds(toEndDelayFromBegin);
			target.color = changeEndColor;
			yield return new WaitForSeconds(toEndDelayFromBegin);
			currentCount++;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Places both flash sprites one below whichever of the player and the boss is lower, e.g.
	/// player 10 and boss 12 gives 9. Equal orders leave them unchanged, and with no boss they go
	/// one below the player.
	/// </summary>
	private IEnumerator BossChangeColor(tk2dSprite srcSprite, tk2dSprite decSprite, float firstSec, float secondSec, int maxcount = 1)
	{
		if (Immortal<InGamePlayManager>.instance.GETBossBehavior != null)
		{
			if (Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder < Immortal<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder)
			{
				srcSprite.SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
				decSprite.SortingOrder = srcSprite.SortingOrder;
			}
			else if (Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder > Immortal<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder)
			{
				srcSprite.SortingOrder = Immortal<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder - 1;
				decSprite.SortingOrder = srcSprite.SortingOrder;
			}
		}
		else
		{
			srcSprite.SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
			decSprite.SortingOrder = srcSprite.SortingOrder;
		}
		int currentCount = 0;
		// In each cycle the red source sprite is shown for firstSec and then hidden, and the white
		// destination sprite is shown for secondSec; the destination is never hidden again here.
		while (currentCount < maxcount)
		{
			srcSprite.color = Color.red;
			srcSprite.gameObject.SetActive(true);
			yield return new WaitForSeconds(firstSec);
			srcSprite.gameObject.SetActive(false);
			decSprite.color = Color.white;
			decSprite.gameObject.SetActive(true);
			yield return new WaitForSeconds(secondSec);
			currentCount++;
			yield return null;
		}
		yield break;
	}

	public void CounterAttackColor(Transform showPos, tk2dSprite target1, tk2dSprite target2)
	{
		base.StartCoroutine(this.CounterSuccess(showPos, target1, target2));
	}

	/// <summary>
	/// Both sprites move to showPos, but only target1's tk2dSprite flashes: white, clear, half
	/// alpha, clear, 0.05 s apart, about 0.15 s in total.
	/// </summary>
	private IEnumerator CounterSuccess(Transform showPos, tk2dSprite target1, tk2dSprite target2)
	{
		target1.transform.position = showPos.position;
		target2.transform.position = showPos.position;
		tk2dSprite sprite = target1.GetComponent<tk2dSprite>();
		sprite.color = Color.white;
		yield return new WaitForSeconds(0.05f);
		sprite.color = Color.clear;
		yield return new WaitForSeconds(0.05f);
		sprite.color = TK2DHelper.CustomColor.HalfAlpha;
		yield return new WaitForSeconds(0.05f);
		sprite.color = Color.clear;
		yield break;
	}

	/// <summary>
	/// Each step waits 0.01 s (at least one frame) and lowers alpha by 0.01/AlphaTime. AlphaTime
	/// 0.5 gives 0.02 per step, so 50 steps from alpha 1, taking longer when frames exceed 10 ms.
	/// Starting at alpha 0 skips the loop and sends the message at once, and alpha can end slightly
	/// below 0.
	/// </summary>
	private static IEnumerator EnumeratorTk2dSpriteSubAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand, bool isParentInvoke)
	{
		float time = 0.01f;
		float subValue = 1f / AlphaTime * time;
		Color color = sprite.color;
		while (color.a > 0f)
		{
			yield return new WaitForSeconds(time);
			color.a -= subValue;
			sprite.color = color;
		}
		TK2DHelper.InvokeCommand(sprite, invokeCommand, isParentInvoke);
		yield break;
	}

	/// <summary>
	/// Mirror of the sub-alpha fade: it rises from the current alpha until alpha reaches at least
	/// 1, possibly overshooting slightly.
	/// </summary>
	private static IEnumerator EnumeratorTk2dSpriteAddAlpha(tk2dBaseSprite sprite, float AlphaTime, string invokeCommand, bool isParentInvoke)
	{
		float time = 0.01f;
		float addValue = 1f / AlphaTime * time;
		Color color = sprite.color;
		while (color.a < 1f)
		{
			yield return new WaitForSeconds(time);
			color.a += addValue;
			sprite.color = color;
		}
		TK2DHelper.InvokeCommand(sprite, invokeCommand, isParentInvoke);
		yield break;
	}

	/// <summary>
	/// Same stepping as the sprite fade, applied to a text mesh colour.
	/// </summary>
	private static IEnumerator EnumeratorTk2dTextSubAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand, bool isParentInvoke)
	{
		float time = 0.01f;
		float subValue = 1f / AlphaTime * time;
		Color color = text.color;
		while (color.a > 0f)
		{
			yield return new WaitForSeconds(time);
			color.a -= subValue;
			text.color = color;
		}
		TK2DHelper.InvokeCommand(text, invokeCommand, isParentInvoke);
		yield break;
	}

	/// <summary>
	/// Same stepping as the sprite fade-in, applied to a text mesh colour.
	/// </summary>
	private static IEnumerator EnumeratorTk2dTextAddAlpha(tk2dTextMesh text, float AlphaTime, string invokeCommand, bool isParentInvoke)
	{
		float time = 0.01f;
		float addValue = 1f / AlphaTime * time;
		Color color = text.color;
		while (color.a < 1f)
		{
			yield return new WaitForSeconds(time);
			color.a += addValue;
			text.color = color;
		}
		TK2DHelper.InvokeCommand(text, invokeCommand, isParentInvoke);
		yield break;
	}

	/// <summary>
	/// Returns null if UtilManager.StringNullCheck flags either name. Otherwise it rewrites frame
	/// sprite ids in place on the chosen clip and returns the same animator.
	/// </summary>
	public static tk2dSpriteAnimator SwitchSpriteCollection(tk2dSpriteAnimator animator, string changeTextureName, string targetClipName)
	{
		string[] parameters = new string[]
		{
			changeTextureName,
			targetClipName
		};
		if (UtilManager.StringNullCheck(parameters))
		{
			return null;
		}
		tk2dSpriteAnimationClip clip = animator.CurrentClip;
		if (clip == null)
		{
			clip = animator.DefaultClip;
		}
		// With neither a current nor a default clip, no clip is searched or changed.
		if (clip != null)
		{
			for (int i = 0; i < animator.Library.clips.Length; i++)
			{
				// The first library clip whose name contains targetClipName replaces the current
				// or default clip.
				if (animator.Library.clips[i].name.Contains(targetClipName))
				{
					clip = animator.Library.clips[i];
					break;
				}
			}
			bool hasTexture = false;
			// Any sprite definition whose name contains changeTextureName selects the
			// texture-specific names; otherwise the "BaseBlade" names are used.
			for (int j = 0; j < animator.Sprite.Collection.spriteDefinitions.Length; j++)
			{
				if (animator.Sprite.Collection.spriteDefinitions[j].name.Contains(changeTextureName))
				{
					hasTexture = true;
					break;
				}
			}
			for (int k = 0; k < clip.frames.Length; k++)
			{
				tk2dSpriteAnimationFrame frame = clip.frames[k];
				// Numbering is 1-based and padded with a literal "0": k=0 gives "Fire_Effect01",
				// and k=9 gives "Fire_Effect010".
				int frameNumber = k + 1;
				string spriteName = string.Empty;
				if (hasTexture)
				{
					spriteName = changeTextureName + "_Effect0" + frameNumber;
				}
				else
				{
					spriteName = "BaseBlade_Effect0" + frameNumber;
				}
				int spriteIdByName = animator.Sprite.Collection.GetSpriteIdByName(spriteName);
				frame.spriteId = spriteIdByName;
			}
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
		return animator;
	}

	/// <summary>
	/// Builds a new animator holding only the "Weapon" clips, re-pointed at matching sprites in
	/// spriteCollectionData, then removes the old animator.
	/// </summary>
	public static tk2dSpriteAnimator SwitchSpriteCollection(tk2dSpriteAnimator spriteAnimator, tk2dSpriteCollectionData spriteCollectionData, string oldSpriteName, string newSpriteName)
	{
		string[] parameters = new string[]
		{
			newSpriteName,
			oldSpriteName
		};
		if (UtilManager.StringNullCheck(parameters))
		{
			return null;
		}
		// Equal names only reapply the BlendVertexColor shader and rebuild the sprite. Null is
		// returned, so the caller keeps using the existing animator.
		if (oldSpriteName.CompareTo(newSpriteName) == 0)
		{
			Shader shader = Resources.Load("BlendVertexColor", typeof(Shader)) as Shader;
			tk2dSprite component = spriteAnimator.gameObject.GetComponent<tk2dSprite>();
			if (component != null && component.Collection.materialInsts != null)
			{
				for (int i = 0; i < component.Collection.materialInsts.Length; i++)
				{
					component.Collection.materialInsts[i].shader = shader;
				}
			}
			spriteAnimator.gameObject.GetComponent<tk2dSprite>().ForceBuild();
			Resources.UnloadUnusedAssets();
			return null;
		}
		// The new animator and its library are added to the same GameObject, so the old and new
		// animators coexist until the Destroy call below.
		tk2dSpriteAnimator newAnimator = spriteAnimator.gameObject.AddComponent<tk2dSpriteAnimator>();
		newAnimator.Library = newAnimator.gameObject.AddComponent<tk2dSpriteAnimation>();
		// Sized to the full clip count and trimmed to clipIndex after the loop.
		newAnimator.Library.clips = new tk2dSpriteAnimationClip[spriteAnimator.Library.clips.Length];
		newAnimator.Sprite.Collection = spriteCollectionData;
		int clipIndex = 0;
		for (int j = 0; j < spriteAnimator.Library.clips.Length; j++)
		{
			if (spriteAnimator.Library.clips[j].name.Contains("Weapon"))
			{
				newAnimator.Library.clips[clipIndex] = new tk2dSpriteAnimationClip();
				tk2dSpriteAnimationClip baseClip = spriteAnimator.Library.clips[j];
				tk2dSpriteAnimationClip newClip = newAnimator.Library.clips[clipIndex];
				newAnimator.Library.clips[clipIndex].CopyFrom(baseClip);
				clipIndex++;
				for (int k = 0; k < baseClip.frames.Length; k++)
				{
					tk2dSpriteAnimationFrame baseFrame = baseClip.frames[k];
					tk2dSpriteAnimationFrame newFrame = newClip.frames[k];
					// The old name is read from the base frame's own collection, which may differ
					// from spriteCollectionData.
					string name = baseFrame.spriteCollection.spriteDefinitions[baseFrame.spriteId].name;
					string text = name;
					if (name.Contains(oldSpriteName))
					{
						text = name.Replace(oldSpriteName, newSpriteName);
					}
					if (spriteCollectionData.GetSpriteDefinition(text) == null)
					{
						// First fallback: drop the character three from the end, e.g. "Axe_Run_01"
						// becomes "Axe_Run01".
						text = text.Remove(text.Length - 3, 1);
					}
					// Second fallback works on the already-shortened name and inserts "_" three
					// from the end (two for Skill02 names). For example, "AxeRun001" becomes
					// "AxeRun_001" and "AxeSkill0201" becomes "AxeSkill02_01".
					if (spriteCollectionData.GetSpriteDefinition(text) == null)
					{
						if (text.Contains("Skill02"))
						{
							text = text.Insert(text.Length - 2, "_");
						}
						else
						{
							text = text.Insert(text.Length - 3, "_");
						}
					}
					int spriteIdByName = spriteCollectionData.GetSpriteIdByName(text);
					// Collider type, bounds and collider vertices come from the old definition.
					// They are written onto the definition inside spriteCollectionData itself, so
					// every user of that collection sees them.
					tk2dSpriteDefinition.ColliderType colliderType = baseFrame.spriteCollection.spriteDefinitions[baseFrame.spriteId].colliderType;
					Vector3[] boundsData = baseFrame.spriteCollection.spriteDefinitions[baseFrame.spriteId].boundsData;
					Vector3[] colliderVertices = baseFrame.spriteCollection.spriteDefinitions[baseFrame.spriteId].colliderVertices;
					newFrame.spriteCollection = spriteCollectionData;
					newFrame.spriteId = spriteIdByName;
					newFrame.spriteCollection.spriteDefinitions[newFrame.spriteId].colliderType = colliderType;
					newFrame.spriteCollection.spriteDefinitions[newFrame.spriteId].boundsData = boundsData;
					newFrame.spriteCollection.spriteDefinitions[newFrame.spriteId].colliderVertices = colliderVertices;
				}
			}
		}
		Array.Resize<tk2dSpriteAnimationClip>(ref newAnimator.Library.clips, clipIndex);
		Shader newShader = Resources.Load("BlendVertexColor", typeof(Shader)) as Shader;
		tk2dSprite newSprite = newAnimator.gameObject.GetComponent<tk2dSprite>();
		if (newSprite != null && newSprite.Collection.materialInsts != null)
		{
			for (int l = 0; l < newSprite.Collection.materialInsts.Length; l++)
			{
				newSprite.Collection.materialInsts[l].shader = newShader;
			}
		}
		tk2dSprite builtSprite = newAnimator.gameObject.GetComponent<tk2dSprite>();
		if (builtSprite != null)
		{
			builtSprite.ForceBuild();
		}
		// Destroy takes effect at the end of the frame. Any stored reference to the old animator,
		// such as the weapon cache, then points at a destroyed component.
		UnityEngine.Object.Destroy(spriteAnimator);
		Resources.UnloadUnusedAssets();
		GC.Collect();
		return newAnimator;
	}

	public void AttackLayerSort(GameObject npc, TK2DHelper.SortType sortType)
	{
		// Sorting is skipped on stage 7 of chapters 5 and 10.
		if (Singleton<DataManager>.instance.Chapter == 5 || Singleton<DataManager>.instance.Chapter == 10)
		{
			if (Singleton<DataManager>.instance.Stage == 7)
			{
				return;
			}
		}
		switch (sortType)
		{
		// NPC parent at order 20 puts the player body at 21 and the weapon at 22. The NPC's parent
		// must carry a tk2dSprite.
		case TK2DHelper.SortType.NPC_DAMAGED:
			Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder = npc.transform.parent.GetComponent<tk2dSprite>().SortingOrder + 1;
			Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder + 1;
			break;
		case TK2DHelper.SortType.PC_DAMAGED:
			// Lifts the NPC's parent sprite one above the player's weapon sprite.
			npc.transform.parent.GetComponent<tk2dSprite>().SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
			break;
		}
	}

	public void TK2DCameraController(TK2DCameraSwitch cameraSwitchType, float waitTime = 0f)
	{
		if (Immortal<InGamePlayManager>.instance.GETCamera == null)
		{
			return;
		}
		this.cameraSwitch = cameraSwitchType;
		// Started by method name, so it can be stopped with StopCoroutine("TK2DCameraOnOff").
		// waitTime is passed as the single argument.
		base.StartCoroutine("TK2DCameraOnOff", waitTime);
	}

	private IEnumerator TK2DCameraOnOff(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float nearClipPlane = 0f;
		float farClipPlane = 0f;
		// ON widens the clip planes to ±1000 and OFF narrows them to ±1. Any other value leaves
		// both planes at 0.
		switch (this.cameraSwitch)
		{
		case TK2DCameraSwitch.ON:
			nearClipPlane = -1000f;
			farClipPlane = 1000f;
			break;
		case TK2DCameraSwitch.OFF:
			nearClipPlane = -1f;
			farClipPlane = 1f;
			break;
		}
		Immortal<InGamePlayManager>.instance.GETCamera.camera.nearClipPlane = nearClipPlane;
		Immortal<InGamePlayManager>.instance.GETCamera.camera.farClipPlane = farClipPlane;
		yield break;
	}
}
