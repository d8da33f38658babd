/*
 * On Start, clears all encrypted prefs when the one-time init flag reads 0 and then sets it,
 * stores default BGM and effect volumes of 0.8 and 1.0, requests the next UI state and ends the
 * panel animation. The fade coroutines chain by name: background in, logo in, a two-second wait,
 * then logo out, which starts the background fade-out that requests the next state.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class UIIntroPanel : UIPanelBase
{
	public UISprite whiteTextures;
	public UISprite draritecTextures;


	
	private void Start()
	{

		//debug
		CryptoPrefs.SetInt(DataKey.AllGameInfoOnlyOnceInit, 1);
		
		if (CryptoPrefs.GetInt(DataKey.AllGameInfoOnlyOnceInit, 0) == 0)
		{
			CryptoPrefs.DeleteAll();
			CryptoPrefs.SetInt(DataKey.AllGameInfoOnlyOnceInit, 1);
		}
		
		// 저장된 사운드 최대 볼륨을 저장해 놓자
		CryptoPrefs.SetFloat(LANVAREX.DataKey.BGM, 0.8f);
		CryptoPrefs.SetFloat(LANVAREX.DataKey.SFXVOICE, 1.0f);
		Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
		this.AnimationEndSuccess();
	}
	
	private IEnumerator BackGroundFadeIn()
	{
		while (whiteTextures.alpha <= 1f)
		{
			yield return null;
			whiteTextures.alpha += 0.01f;
		}
		StartCoroutine("DrariTecFadeIn");
	}
	private IEnumerator BackGroundFadeOut()
	{
		while (whiteTextures.alpha > 0f)
		{
			yield return null;
			whiteTextures.alpha -= 0.01f;
		}
		Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
		this.AnimationEndSuccess();
	}
		
	private IEnumerator DrariTecFadeIn()
	{
		
		while (draritecTextures.alpha <= 1f)
		{
			yield return null;
			draritecTextures.alpha += 0.01f;
		}
		StartCoroutine("DrariTecFadeOut");
	}
	private IEnumerator DrariTecFadeOut()
	{
		yield return new WaitForSeconds(2f);
		bool isOnlyOnceStartCoroutine = false;
		while (draritecTextures.alpha > 0f)
		{
			yield return null;
			// At 0.01 per frame, the one-shot flag starts BackGroundFadeOut when the logo first
			// reaches 0.2 alpha, so both fades overlap for about 20 frames.
			if (draritecTextures.alpha <= 0.2f && isOnlyOnceStartCoroutine == false)
			{
				isOnlyOnceStartCoroutine = true;
				StartCoroutine("BackGroundFadeOut");
			}
			
			draritecTextures.alpha -= 0.01f;
		}
	}
	
}
