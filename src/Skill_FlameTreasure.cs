/*
 * Builds a row of fire wall animators once at wake: the scene wall plus clones up to
 * m_FireTotalCount. Init lines them up around the camera at the player's ground height. ShowEffect
 * plays them all together with a camera shake and an endless flashing tint loop. Only the first
 * wall's completion callback is wired, and it ends the effect, which stops the flash loop and the
 * shake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_FlameTreasure : Skill_StopSceneSkill
{
    public int m_FireTotalCount = 10;

    public float m_FireIntervalX = 4;

    public float m_FireCorrectionY = -1;

    public GameObject m_FireWall;

    // 불벽 리스트
    List<tk2dSpriteAnimator> m_FireWallList = new List<tk2dSpriteAnimator>();

    public tk2dSprite m_FlashSprite;

    public float m_FlashClipTime = 0.3f;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        ResourceManager RESMGR = Immortal<ResourceManager>.instance;

        AddWallList(m_FireWall);

        // 불벽 생성
        for (int i = 1; i < m_FireTotalCount; ++i)
        {
            // The loop starts at 1 because the scene wall is already the first entry; clones are
            // placed under this object.
            GameObject fireWallGo = RESMGR.LoadPrefap(m_FireWall);
            fireWallGo.transform.parent = transform;
            AddWallList(fireWallGo);
        }

        // All walls start together in ShowEffect, so the first wall's end stands for the whole
        // row.
        m_FireWallList[0].AnimationCompleted = FireWallAnimationCompleted;
    }

    protected override void Init()
    {
        base.Init();

        // 시작지점 구하기
        Vector3 startPos = Immortal<InGamePlayManager>.instance.GETCamera.transform.position;

        Position = startPos;

        startPos.y = Immortal<InGamePlayManager>.instance.GetPlayer.GroundPosition.y;

        // Integer division sets the left edge. With 10 walls 4 apart, the start moves left by 20,
        // placing walls from -20 to +16 around the camera. With 9 walls it moves left by 16,
        // giving walls from -16 to +16.
        startPos.x -= ((m_FireTotalCount / 2) * m_FireIntervalX);

        // 위치 옮기기
        for (int i = 0; i < m_FireTotalCount; ++i)
        {
            tk2dSpriteAnimator wallAni = m_FireWallList[i];
            wallAni.transform.parent = transform;
            wallAni.transform.position = startPos + (Vector3.right * m_FireIntervalX * i) + (Vector3.up * m_FireCorrectionY);
        }
    }

    private void FireWallAnimationCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // A zero-delay Invoke defers HideEffect instead of calling it from inside the animator's
        // callback.
        Invoke("HideEffect", 0);
    }

    private void AddWallList(GameObject go)
    {
        tk2dSpriteAnimator wallAni = go.GetComponent<tk2dSpriteAnimator>();
        if (wallAni)
        {
            m_FireWallList.Add(wallAni);
        }
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        Immortal<AudioManager>.instance.PlaySound("PillarOfFire");

        ActiveSearch();

        for (int i = 0; i < m_FireTotalCount; ++i)
        {
            m_FireWallList[i].Play();
        }

        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Roll, false);

        StartCoroutine(FlashIEnumerator());
    }

    IEnumerator FlashIEnumerator()
    {
        // 순서
        int index = 0;

        // 색깔
        Color[] colors = new Color[] { Color.white, Color.red, Color.clear };

        // 카운트
        int count = colors.Length;

        // 반투명 설정
        for (int i = 0; i < count; ++i)
        {
            colors[i].a = 0.3f;
        }

        // Every colour is set to alpha 0.3, and the interval is 0.3 / 3 = 0.1 seconds by default.
        // One white, red, clear cycle therefore fills m_FlashClipTime, repeating until HideEffect
        // stops coroutines.
        float intervalTime = m_FlashClipTime / count;

        while (true)
        {
            m_FlashSprite.color = colors[index++ % count];
            yield return new WaitForSeconds(intervalTime);
        }
    }

    public override void HideEffect()
    {
        // Stops the endless flash loop, which never exits on its own.
        StopAllCoroutines();

        // 흔들기 종료
        CameraInDamage();

        base.HideEffect();
    }
}
