/*
 * Gold pickup effect. On show it resets the sprite to opaque white, fades it over AlphaTime with
 * HideEffect requested at the end, and tweens the sprite up by UpPosY from this object's local
 * position over the same time.
 */
using UnityEngine;

public class GoldItemEffect : ItemEffectBase
{
    public float UpPosY = 0.2f;

    TweenPosition mSpriteTweenPosition;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        // The tween sits on the sprite's own GameObject and is cached once.
        mSpriteTweenPosition = Sprite.GetComponent<TweenPosition>();
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

		Sprite.color = Color.white; 
        TK2DHelper.SpriteSubAlpha(Sprite, AlphaTime, "HideEffect");

        Vector3 localPos = transform.localPosition;

        NGUIHelper.SetTweenPosition(mSpriteTweenPosition, localPos, localPos + (Vector3.up * UpPosY), AlphaTime);
    }

    public override void HideEffect()
    {
        base.HideEffect();
    }

	// Update is called once per frame
    void Update()
    {
    }
}
