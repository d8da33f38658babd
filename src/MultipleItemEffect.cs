/*
 * Timed item effect. ShowEffect restarts Active, which waits fActiveTime minus AlphaTime and then
 * fades the sprite over AlphaTime, so the fade ends fActiveTime seconds after the show. Reset
 * hides the effect and restores the sprite to opaque white.
 */
using UnityEngine;
using System.Collections;

public class MultipleItemEffect : ItemEffectBase
{
    private float fActiveTime = 5.0f;
    private void SetTime(float _time)
    {
        fActiveTime = _time;
    }

    IEnumerator Active()
    {
        // For example, with 5 s and an AlphaTime of 1, it waits 4 s and then fades for 1 s.
        float waitTime = fActiveTime - AlphaTime;
        yield return new WaitForSeconds( waitTime );

        TK2DHelper.SpriteSubAlpha(Sprite, AlphaTime);
    }

    public void Reset()
    {
        HideEffect();
        Sprite.color = Color.white;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        if(Singleton<PlayerAccountManager>.instance.selectChar == LANVAREX.PlayerCharacterType.jangbi)
        transform.localScale = Vector3.one * 1.5f;

        // Draws one order below the player's sprite.
        GetComponent<tk2dSprite>().SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
        // Stopping by name first means a re-show restarts the timer instead of running two timers.
        StopCoroutine("Active");
        StartCoroutine("Active");
    }
}
