/*
 * Plays green circles, a blue circle and a charge sprite animation together, then hides the effect
 * once all of them finish. ShowEffect starts one coroutine for each part plus a watcher. Each part
 * adds to a shared counter when it is done: green adds 1 each, blue adds 2 and the charge
 * animation adds 4. The watcher hides the effect when the counter equals 7. AwakeInit turns isBase
 * off so the base class's tween and alpha reset is skipped.
 */
using UnityEngine;
using System.Collections;

public class Skill_ShowStopSceneReadyEvent : Skill_EffectBase
{

    #region "Property"
    public TweenScale mBlueCircle;
    public TweenScale[] mGreenCircle;
    public tk2dSpriteAnimator m2dSpriteAni;
    #endregion

    private int mSwitch;

    protected override void AwakeInit()
    {
        base.AwakeInit();
        isBase = false;
    }

    IEnumerator AllAnimationEndCheck()
    {
        // The counter starts at -2, so with three green circles it reaches 7 only after every part
        // finishes: -2 + 3 + 2 + 4 = 7.
        int iAllAnimationEndValue = 7;
        while (mSwitch != iAllAnimationEndValue)
            yield return null;
        HideEffect();
    }
  
    
    void SetDisable(TweenScale ts)
    {
        ts.gameObject.SetActive(false);
        NGUIHelper.ResetUITween(ts, true , false);
    }
    IEnumerator ChargeAnimationEndCheck()
    {
        m2dSpriteAni.gameObject.SetActive(true);
        m2dSpriteAni.Play();
        while (m2dSpriteAni.Playing)
            yield return null;
        m2dSpriteAni.gameObject.SetActive(false);
        mSwitch += 4;
    }
    IEnumerator BlueCircleEndCheck()
    {
        mBlueCircle.gameObject.SetActive(true);
        while (mBlueCircle.enabled)
            yield return null;
        SetDisable(mBlueCircle);
        mSwitch += 2;
    }
    /// <summary>
    /// Lowers a local copy of the alpha by ten times the frame delta every 0.05 seconds, until the
    /// sprite's alpha is at or below 0.4.
    /// </summary>
    IEnumerator SubAlphaValue(tk2dSprite sprite)
    {
        Color color = sprite.color;
        while (sprite.color.a > 0.4f)
        {
            color.a -= Time.deltaTime * 10f;
            sprite.color = color;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Waits until the tween disables itself; the first time its X scale drops to 0.6 or below, a
    /// fade starts on its sprite.
    /// </summary>
    IEnumerator GreenCircleEndCheck(TweenScale ts)
    {
        ts.gameObject.SetActive(true);
        bool isOnlyOnceSub = false;
        tk2dSprite sprite = ts.GetComponent<tk2dSprite>();
        while (ts.enabled)
        {
            yield return null;
            if (!isOnlyOnceSub)
            {
                if (ts.value.x <= 0.6f)
                {
                    isOnlyOnceSub = true;
                    if (sprite != null)
                        StartCoroutine(SubAlphaValue(sprite));

                }
            }
        }
        
        SetDisable(ts);
        // The color is reset to white after the object is disabled, so the next run starts fully
        // opaque.
        sprite.color = Color.white;
        mSwitch++;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();
        // Reset on each show so that counts from a previous run don't carry over.
        mSwitch = -2;
        for (int i = mGreenCircle.Length, index = 0; index < i; index++)
        {
            StartCoroutine(GreenCircleEndCheck(mGreenCircle[index]));
        }

        StartCoroutine(ChargeAnimationEndCheck());
        StartCoroutine(BlueCircleEndCheck());
        StartCoroutine(AllAnimationEndCheck());
    }

}
