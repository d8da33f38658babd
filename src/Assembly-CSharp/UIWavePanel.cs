/*
 * Shows the current infinity wave number as a banner sprite plus one or two digit sprites, fading
 * them in, holding, then fading them out. Init lays out the sprites and starts the fade-ins. The
 * banner's fade-in completion schedules HideWaveSprite one second later, and the banner's fade-out
 * completion ends the panel's animation. Only the banner tweens get callbacks here; the digit
 * tweens just share the timing.
 */
using UnityEngine;

public class UIWavePanel : UIPanelBase
{
    public UISprite waveSprite;
    public UISprite waveCount01;
    public UISprite waveCount02;

    public override void Init ( )
    {
        base.Init ( ); 
        ShowWaveSprite ( );
        SpriteFadeEvent ( waveSprite, 0f, 1f, 0.5f, "FadeInComplete" );
        NGUIHelper.SetTweenAlpha ( waveSprite.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f );
        // Counts of 10 and up fade both digit sprites; lower counts fade only the first.
        if ( Immortal<InGamePlayManager>.instance.GETCurrentInfinityWaveCount >= 10 )
        {
            SpriteFadeEvent ( waveCount01, 0f, 1f, 0.5f );
            SpriteFadeEvent ( waveCount02, 0f, 1f, 0.5f );
            NGUIHelper.SetTweenAlpha ( waveCount01.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f );
            NGUIHelper.SetTweenAlpha ( waveCount02.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f );
        }
        else
        {
            SpriteFadeEvent ( waveCount01, 0f, 1f, 0.5f );
            NGUIHelper.SetTweenAlpha ( waveCount01.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f );            
        }
    }

    /// <summary>
    /// Sets up and enables the target's TweenAlpha with scaled time and this panel as event
    /// receiver. A callback name is set only when given, so an earlier one is left in place.
    /// </summary>
    void SpriteFadeEvent ( UISprite target, float from, float to, float duration, string completeAction = null )
    {
        TweenAlpha tweenAlpha = target.GetComponent<TweenAlpha>();
        tweenAlpha.from = from;
        tweenAlpha.to = to;
        tweenAlpha.duration = duration;
        tweenAlpha.ignoreTimeScale = false;
        tweenAlpha.eventReceiver = gameObject;
        if ( !UtilManager.StringNullCheck ( completeAction ) )
        {
            tweenAlpha.callWhenFinished = completeAction;
        }
        tweenAlpha.enabled = true;
    }

    void FadeInComplete ( )
    {
		// Holds the fully shown banner for one second before the fade-out.
		Invoke ( "HideWaveSprite", 1f );
    }

    void FadeOutComplete ( )
    {
        AnimationEndSuccess ( );
    }

    /// <summary>
    /// Lays out the digits by wave count. From 10 to 99 it uses both digits and a 135 left offset,
    /// e.g. 37 gives wave_03 and wave_07. Above 99 it shows wave_09 twice. Below 10 it uses one
    /// digit and a 65 offset, e.g. 5 gives wave_05.
    /// </summary>
    void ShowWaveSprite ( )
    {
        int count = Immortal<InGamePlayManager>.instance.GETCurrentInfinityWaveCount;
        if ( count >= 10 && count <= 99 )
        {
            waveCount02.gameObject.SetActive(true);
            waveSprite.transform.localPosition = Vector3.left * 135f + Vector3.up * 0f;
            var NumberString = count.ToString ( );
            waveCount01.spriteName = "wave_0" + NumberString [ 0 ];
            waveCount01.MakePixelPerfect ( );
            waveCount02.spriteName = "wave_0" + NumberString [ 1 ];
            waveCount02.MakePixelPerfect ( );
        }
        else if ( count > 99 )
        {
            waveSprite.transform.localPosition = Vector3.left * 135f + Vector3.up * 0f;
            waveCount01.spriteName = "wave_09";            
            waveCount02.spriteName = "wave_09";
            waveCount01.MakePixelPerfect ( );
            waveCount02.MakePixelPerfect ( );
        }
        else
        {
            waveSprite.transform.localPosition = Vector3.left * 65f + Vector3.up * 0f;
            waveCount01.spriteName = "wave_0" + count;
            waveCount01.MakePixelPerfect ( );
            waveCount02.gameObject.SetActive(false);
        }
    }

    public void HideWaveSprite ( )
    {
        // Cancels the pending one-second call, so calling this directly and the timer do not both
        // start the fade-out.
        CancelInvoke ( "HideWaveSprite" );
        SpriteFadeEvent ( waveSprite, 1f, 0f, 0.5f, "FadeOutComplete" );
        NGUIHelper.SetTweenAlpha ( waveSprite.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f );
        if ( Immortal<InGamePlayManager>.instance.GETCurrentInfinityWaveCount >= 10 )
        {
            SpriteFadeEvent ( waveCount01, 1f, 0f, 0.5f );
            SpriteFadeEvent ( waveCount02, 1f, 0f, 0.5f );
            NGUIHelper.SetTweenAlpha ( waveCount01.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f );
            NGUIHelper.SetTweenAlpha ( waveCount02.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f );
        }
        else
        {
            SpriteFadeEvent ( waveCount01, 1f, 0f, 0.5f );
            NGUIHelper.SetTweenAlpha ( waveCount01.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f );
        }
    }
}
