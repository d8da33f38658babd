/*
 * Plays a scripted blue dragon attack as a chain of steps. ShowEffect resets the dragon's position
 * and rotation tweens. Once DragonAppearEventEnd is called, the dragon shakes, roars and sends a
 * fire tween across. It then triggers each explosion animator in turn, tweens the dragon back out
 * and fades its sprite. Each stage starts the next coroutine at its end, so the StopAllCoroutines
 * call in ShowEffect cancels any run still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_BlueDragon : Skill_StopSceneSkill {

    public TweenPosition mFire;

    public tk2dSpriteAnimator mAnimatorBlueDragon;

    private Transform mBlueDragonTran;

    private TweenPosition mtpBlueDragon;

    private TweenRotation mtrBlueDragon;

    public GameObject mFlashAnimator;

    public Transform mExplosionGroup;

    // Editor
    public float ApperTime = 1.0f;

    public float DisApperTime = 1.0f;

    /// <summary>
    /// Vertical offsets cycled during the pre-roar shake, one per 0.1 second step; their count
    /// times mWaitingCount sets how long the shake lasts.
    /// </summary>
    public float[] shakePosY = new float[] { 0.0f, -0.01f, -0.02f, -0.01f };

    public int mWaitingCount = 4;

    public float mExplosionInterval = 0.1f;

    private List<tk2dSpriteAnimator> m2dAniList;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        mBlueDragonTran = mAnimatorBlueDragon.transform;

        mtpBlueDragon = mAnimatorBlueDragon.GetComponent<TweenPosition>();

        mtrBlueDragon = mAnimatorBlueDragon.GetComponent<TweenRotation>();

        // Explosion에 Sprite Animator 들을 배열생성
        m2dAniList = new List<tk2dSpriteAnimator>();

        NGUIHelper.TransToTypeList<tk2dSpriteAnimator>(mExplosionGroup, m2dAniList);

        // Every explosion starts hidden. ExplosionEffectStart activates each one in list order,
        // and Explosion hides it again once its clip stops.
        int count = m2dAniList.Count;
        for (int i = 0; i < count; ++i)
        {
            m2dAniList[i].gameObject.SetActive(false);
        }
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        ActiveSearch();

        // Drops any shake, roar or explosion chain left from a previous use before the appear
        // tweens restart.
        StopAllCoroutines();

        mAnimatorBlueDragon.Sprite.color = Color.white;

        NGUIHelper.ResetUITween(mtpBlueDragon, true, false, ApperTime, false);

        NGUIHelper.ResetUITween(mtrBlueDragon, true, false, ApperTime, false);
    }

    public void DragonAppearEventEnd()
    {
        // Starts the shake, roar, fire and explosion chain; nothing after the appear tweens runs
        // until this is called.
        StartCoroutine(DragonWaiting());
    }

    /// <summary>
    /// 캐릭터가 나오고 포효를 하기 전까지 기다림
    /// </summary>
    /// <returns></returns>
    IEnumerator DragonWaiting()
    {
        int count = 0;

        // Each shake offset is added to this captured position, so offsets replace each other
        // instead of accumulating.
        Vector3 pos = mBlueDragonTran.position;

        int MaxCount = shakePosY.Length;

        // With the default four offsets and mWaitingCount 4, waitCount is 16. The loop exits once
        // count passes 16, so 17 steps of 0.1 seconds run. The last step uses offset 16 % 4 = 0,
        // which is 0.0, leaving the dragon where it started.
        int waitCount = mWaitingCount * MaxCount;

        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            mBlueDragonTran.position = pos + (Vector3.up * shakePosY[count % MaxCount]);

            ++count;

            if (count > waitCount)
            {
                break;
            }
        }

        StartCoroutine(FireAnimation());
    }

    /// <summary>
    /// 화염을 해당하는곳으로 옮김
    /// </summary>
    /// <returns></returns>
    IEnumerator FireAnimation()
    {
        // 포효
        mAnimatorBlueDragon.Play();

        // 포효가 끝나면 진행
        while (mAnimatorBlueDragon.Playing)
        {
            // Waits frame by frame until the roar clip stops playing.
            yield return null;
        }

        // 화염 이동
        mFire.gameObject.SetActive(true);

        NGUIHelper.ResetUITween(mFire, true, false, 0.0f, true);

        mFlashAnimator.SetActive(true);

        // Waits for the fire tween's own duration so the explosions begin as the fire arrives.
        yield return new WaitForSeconds(mFire.duration);

        // 폭사시작
        StartCoroutine(ExplosionEffectStart());
    }

    /// <summary>
    /// 폭사
    /// </summary>
    /// <param name="ani"></param>
    /// <returns></returns>
    IEnumerator Explosion(tk2dSpriteAnimator ani)
    {
        ani.Play();

        while (ani.Playing)
        {
            yield return null;
        }
        ani.gameObject.SetActive(false);
    }

    IEnumerator ExplosionEffectStart()
    {
        // 화염 이동 FAdeout
        mFire.gameObject.SetActive(false);

        // 폭사시작전에 Camera Shake 시작
        Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll);

        // 화염에 대미지를 받는 Color
        Color damageColor = (Color.green * 0.6f) + Color.blue;

        // One explosion starts every mExplosionInterval seconds, each with a sound and a damage
        // colour flash. With 5 animators at 0.1 seconds this takes 0.5 seconds, and another 0.5
        // seconds pass before the shake stops.
        int count = m2dAniList.Count;

        for (int i = 0; i < count; ++i)
        {
            yield return new WaitForSeconds(mExplosionInterval);
            Immortal<AudioManager>.instance.PlaySound("BlueDragonFireBoom");

            tk2dSpriteAnimator ani = m2dAniList[i];
            ani.gameObject.SetActive(true);
            // Each explosion runs in its own coroutine so the next one can start before this clip
            // finishes.
            StartCoroutine(Explosion(ani));
            DamageAnimation(damageColor);
        }

        yield return new WaitForSeconds(0.5f);

        Immortal<CameraController>.instance.CameraShakeStop();

        blueDragonFadeOut();

        yield break;
    }

    void blueDragonFadeOut()
    {
        // Replays the appear tweens over DisApperTime with the direction flag flipped from the
        // ShowEffect call.
        NGUIHelper.ResetUITween(mtpBlueDragon, false, false, DisApperTime, true);

        NGUIHelper.ResetUITween(mtrBlueDragon, false, false, DisApperTime, true);

        mFlashAnimator.SetActive(false);

        mAnimatorBlueDragon.SetFrame(0);

        // Fades the dragon sprite over DisApperTime and passes HideEffect by name; nothing else in
        // this class ends the effect.
        TK2DHelper.SpriteSubAlpha(mAnimatorBlueDragon.Sprite, DisApperTime, "HideEffect");
    }

    public override void HideEffect()
    {
        // 화면흔들기 종료
        CameraInDamage();

        base.HideEffect();
    }
}
