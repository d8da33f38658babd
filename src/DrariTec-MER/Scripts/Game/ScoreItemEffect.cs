/*
 * Shows a score number that fades out over AlphaTime while rising one unit from its current local
 * position. The text and tween must be on this same object.
 */
using UnityEngine;

public class ScoreItemEffect : ItemEffectBase
{
    tk2dTextMesh mTk2dText;
    TweenPosition mTextTweenPosition;
    
    public float StartAlphaValue = 0.7f;    // 아이템 효과 시작시 기본 투명도.


    protected override void AwakeInit()
    {
        base.AwakeInit();
        mTk2dText = this.GetComponent<tk2dTextMesh>();
        mTextTweenPosition = this.GetComponent<TweenPosition>();
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        mTk2dText.StopAllCoroutines();

        Color color = Color.white;
        color.a = StartAlphaValue;

        mTk2dText.color = Color.white;

        TK2DHelper.TextSubAlpha(mTk2dText, AlphaTime);

        Vector3 pos = this.transform.localPosition;
        // The tween starts from wherever the object is now, so the rise is relative to each
        // placement.
        NGUIHelper.SetTweenPosition(mTextTweenPosition, pos, pos + Vector3.up);
    }

    /// <summary>
    /// Effect text Set.
    /// </summary>
    public void SetString(int value)
    {
        mTk2dText.text = value.ToString();
    }
}
