/*
 * HP pickup effect: the life circle sprite and the text fade over AlphaTime while their scale and
 * position tweens replay, and SetString fills in the label.
 */
using UnityEngine;

public class HPItemEffect : ItemEffectBase
{
    public tk2dSprite mLifeCircleSprite;
    public tk2dTextMesh mTk2dText;

    public float StartAlphaValue = 0.7f;

    TweenScale mSpriteTweenScale;
    TweenPosition mTextTweenPosition;

    Color baseTextColor;

	protected override void AwakeInit()
	{
		base.AwakeInit();

		mSpriteTweenScale = mLifeCircleSprite.GetComponent<TweenScale>();
		// Both tween durations are set to AlphaTime so the motion ends together with the fade.
		mSpriteTweenScale.duration = AlphaTime;
		mTextTweenPosition = mTk2dText.GetComponent<TweenPosition>();
		mTextTweenPosition.duration = AlphaTime;

		// The authored text colour is captured once so each show can restore it after an earlier
		// fade lowered its alpha.
		baseTextColor = mTk2dText.color;
	}

    public override void ShowEffect()
    {
        base.ShowEffect();

        // Ends any coroutines still running on these components from an earlier show before a new
        // fade starts.
        mLifeCircleSprite.StopAllCoroutines();
        mTk2dText.StopAllCoroutines();

        Color resetColor = Color.white;
        resetColor.a = StartAlphaValue;
        mLifeCircleSprite.color = resetColor;
		mTk2dText.color = baseTextColor;
        TK2DHelper.SpriteSubAlpha(mLifeCircleSprite, AlphaTime);
        TK2DHelper.TextSubAlpha(mTk2dText, AlphaTime);

        NGUIHelper.ResetUITween(mSpriteTweenScale);
        NGUIHelper.ResetUITween(mTextTweenPosition);
    }
	
	public void SetString(int value)
	{
		// For example, SetString(25) shows "25 HP".
		mTk2dText.text = value.ToString() + " HP";
	}
}
