/*
 * Plays a white tiger skill: a head appears, shakes and fades, and then a running sprite charges
 * right and deals damage. ShowEffect plays a cry, resets both sprites to white and restarts the
 * head's position tween. TigerHeadAppearEventEnd starts the shake and schedules TigerRunnigStart.
 * That method activates the run effect with the skill's damage and velocity, and a coroutine
 * pushes the effect right until it passes EndPositionX. HideEffect then returns the run effect and
 * the head to their starting state.
 */
using UnityEngine;
using System.Collections;

public class Skill_WhiteTiger : Skill_Base
{

    #region "Property"

    public tk2dSprite mSpriteTigerHaed;
    public EffectDamageBase mRunEffect;

    public float mfShakeSpeed = 0.1f;       //호랑이 머리 흔들리는 시간
        public float[] shakePosX;
        public int shakeCount = 2;              //흔들리는 횟수
        public float mfTigerHeadAlphaSubTime = 1f;      //호랑이 머리 투명화 되는 시간

        public float mfRunningSpriteAlphaSubTime = 1f;      //호랑이 달릴때 투명화 되는 시간

        public float mfAppearRunningTime = 0.3f;        //호랑이 머리를 얼마만큼 보여준 후 달릴것인가
        public float mfRunningAcceleration = 30f;       //달릴때의 가속도 
        public int mfRunningAccelerationTImes = 10;     //쉐도우가 몇번 이동됬을때부터 마지막 엔드도착 체크할것인가

        public float EndPositionX;
        #endregion
    
        private Transform mTranTigerHead;
        private Vector3 runningAnimationBasePosition;
        protected override void AwakeInit()
        {
            base.AwakeInit();
            // An empty array gets a default two-step offset. The head transform and the run
            // effect's starting local position are cached here so HideEffect can restore them.
            if (shakePosX.Length == 0)
                shakePosX = new float[] {0f, -0.02f};
            mTranTigerHead = mSpriteTigerHaed.transform;
            runningAnimationBasePosition = mRunEffect.transform.localPosition;
        }
        public override void ShowEffect()
        {
            base.ShowEffect();
            Immortal<AudioManager>.instance.PlaySound("TigerCry");
        
            Color cachingColor = Color.white;
            mSpriteTigerHaed.color = cachingColor;
            mRunEffect.Sprite.color = cachingColor;

            NGUIHelper.ResetUITween(mSpriteTigerHaed.GetComponent<TweenPosition>(), true, false);
        }

    public void TigerHeadAppearEventEnd()
    {
        StartCoroutine(ShakeTigerHead());
        if (IsInvoking("TigerRunnigStart"))
            CancelInvoke("TigerRunnigStart");
        // Cancelling first means repeated calls leave only one pending run start, delayed by
        // mfAppearRunningTime from the latest call.
        Invoke("TigerRunnigStart", mfAppearRunningTime);
    }

        IEnumerator ShakeTigerHead()
        {
            int count = 0;
            // Offsets are added to the position captured at the start, so they don't accumulate.
            Vector3 pos = mTranTigerHead.position;
            int MaxCount = shakePosX.Length;
            // The loop breaks only when count exceeds waitCount, so there are waitCount + 1 moves.
            // With the defaults, 2 shakes × 2 offsets gives 5 moves at offsets 0, -0.02, 0, -0.02,
            // 0, which ends at the start position after 0.5 seconds.
            int waitCount = shakeCount * MaxCount;
            while (true)
            {
                yield return new WaitForSeconds(mfShakeSpeed);
                mTranTigerHead.position = pos + (Vector3.right * shakePosX[count % MaxCount]);
                count++;
                if (count > waitCount)
                    break;
            }
            TK2DHelper.SpriteSubAlpha(mSpriteTigerHaed, mfTigerHeadAlphaSubTime);
            NGUIHelper.ResetUITween(mSpriteTigerHaed.GetComponent<TweenScale>(), true, false);
        }

        void TigerRunnigStart()
        {
            // When both sprites exist, the run sprite is drawn one sorting order above the boss
            // sprite.
            tk2dSprite cachingSprite = mRunEffect.GetComponent<tk2dSprite>();
            if (cachingSprite)
            {
                GameObject boss = Immortal<InGamePlayManager>.instance.GETBoss;
                if(boss != null)
                {
                    tk2dSprite bossSprite = boss.GetComponent<tk2dSprite>();
                    if (bossSprite)
                        cachingSprite.SortingOrder = bossSprite.SortingOrder + 1;
                }
            }

            Rigidbody2D rig = mRunEffect.GetComponent<Rigidbody2D>();
            mRunEffect.gameObject.SetActive(true);
            mRunEffect.ShowEffect();
            mRunEffect.SetDamage(m_iBaseValue , false , this.m_Velocity);

            StartCoroutine(RunningAccelerationAdd(rig));
            TK2DHelper.SpriteSubAlpha(mRunEffect.Sprite , mfRunningSpriteAlphaSubTime);
        }

        /// <summary>
        /// Pushes the run effect right on every frame. Only after mfRunningAccelerationTImes frames
        /// does it check whether the effect's world X has passed EndPositionX, so it runs for at
        /// least that many frames (10 by default).
        /// </summary>
        IEnumerator RunningAccelerationAdd(Rigidbody2D rig)
        {
            int count = 0;
            while (true)
            {
                yield return null;
                rig.AddForce(Vector2.right * mfRunningAcceleration);
                count++;
                if (count >= mfRunningAccelerationTImes)
                {
                    if (mRunEffect.transform.position.x > EndPositionX)
                        break;
                }
            }
            HideEffect();
        }

        /// <summary>
        /// Undoes the run: it stops the rigidbody, moves the run effect back to its cached local
        /// position, and resets the head's scale and scale tween before the next ShowEffect.
        /// </summary>
        public override void HideEffect()
        {
            base.HideEffect();
            mRunEffect.HideEffect();
            mRunEffect.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            mRunEffect.transform.localPosition = runningAnimationBasePosition;
            mSpriteTigerHaed.transform.localScale = Vector3.one;
            mSpriteTigerHaed.GetComponent<TweenScale>().enabled = false;
        }
    }
