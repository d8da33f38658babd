/*
 * Shows the SP pickup effect: a sprite and a text that fade out over AlphaTime while their tweens
 * replay, each time ShowEffect is called.
 */
using UnityEngine;

public class SPItemEffect : ItemEffectBase
{
    public tk2dSprite mSPSprite;
    TweenScale mSpriteTweenScale;
    public tk2dTextMesh mTk2dText;
    TweenPosition mTextTweenPosition;
        
    public float StartAlphaValue = 0.7f;    // 아이템 효과 시작시 기본 투명도.


    Color baseTextColor;
    public int MAXValue = 99999;
    protected override void AwakeInit()
    {
        base.AwakeInit();
        mSpriteTweenScale = mSPSprite.GetComponent<TweenScale>();
        mSpriteTweenScale.duration = AlphaTime;

        mTextTweenPosition = mTk2dText.GetComponent<TweenPosition>();
        mTextTweenPosition.duration = AlphaTime;

        // Keeps the text's starting color, so each ShowEffect restores it before fading.
        baseTextColor = mTk2dText.color;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        // Stops coroutines still running on both objects before the new fades start.
        mSPSprite.StopAllCoroutines();
        mTk2dText.StopAllCoroutines();

        Color color = Color.white;
        color.a = StartAlphaValue;

        mSPSprite.color = color;
        mTk2dText.color = baseTextColor;

        TK2DHelper.SpriteSubAlpha(mSPSprite, AlphaTime);
        TK2DHelper.TextSubAlpha(mTk2dText, AlphaTime);

        NGUIHelper.ResetUITween(mSpriteTweenScale);
        NGUIHelper.ResetUITween(mTextTweenPosition);
    }

    /// <summary>
    /// Effect text Set.
    /// </summary>
    public void SetString(int value)
    {
        // Only values above MAXValue show MAX SP. With the default 99999, a value of 100000 prints
        // MAX SP and 99999 prints 99999 SP.
        if(MAXValue < value)
        {
            mTk2dText.text = "MAX SP";
        }else
        {
            mTk2dText.text = value.ToString() + " SP";
        }
    }
}
