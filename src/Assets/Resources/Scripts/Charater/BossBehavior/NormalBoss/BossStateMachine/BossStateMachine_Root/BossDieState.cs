/*
 * Runs a boss's death sequence as a state. Entering it marks the game cleared and attaches a
 * BossCoinDestroy holder to the player. It may load a bomb prefab named after this object, knocks
 * the boss right until a maximum x, and starts slow motion whose end calls BossDieEventStart. The
 * die animation's events start ThrowCoins once, which drops pickups and then calls NextStageMove.
 * Subclasses call BossBombSortSelect, then PlayBossBombEvent, which re-schedules itself by name
 * for each child of bombRoot. Methods run through Invoke or StartCoroutine by string name stop
 * silently if renamed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossDieState : CharacterStateRoot
{
    /// <summary>
    /// Alpha removed per frame by AlphaEventBegin; at 0.005 a fully opaque sprite fades out in
    /// about 200 frames.
    /// </summary>
    public float alphaMinus = 0.005f;
    private const string gCoinItem = "Item_GCoin";
    private const string goldItem = "Item_Gold";

    /// <summary>
    /// When true, each bomb tick moves bombRoot back onto the boss so explosions follow it; when
    /// false they stay where PlayBossBombEvent placed them.
    /// </summary>
    private bool isAutoPosition = true;

    /// <summary>
    /// Each child marks one explosion, whose position, scale and rotation are copied; explosions
    /// play in child order.
    /// </summary>
    protected Transform bombRoot = null;
    /// <summary>
    /// Index of the next child to explode; OnEnter zeroes it when the prefab loads.
    /// </summary>
    protected int bombCount;
    private System.Action bombEventSecondChainAction;
    private System.Action bombEventCompleteAction;

    private int sortingOrder;
    private int sortingOrderChainIndex;
    /// <summary>
    /// Zero disables the second sorting order; otherwise it applies from
    /// sortingOrderSecondChangeIndex onward.
    /// </summary>
    private int srotingOrderSecond;
    private int sortingOrderSecondChangeIndex;

    /// <summary>
    /// Delay before the next bomb: slowSpeed after each of the first six (indices 0 to 5),
    /// fastSpeed after the rest.
    /// </summary>
    private float slowSpeed;
    private float fastSpeed;

    private bool isBossCoinEvent;
    private bool isFinalUINextAction;

    /// <summary>
    /// bombRoot must already be loaded, since it is dereferenced here before BossBombEvent checks
    /// it. bombCount is not reset here, and bombEventComplete runs once after the last child.
    /// </summary>
    protected void PlayBossBombEvent(Vector3 position, int bombSortingOrder, float bombSlowSpeed, float bombFastSpeed, bool isBombAutoPosition = true, System.Action bombEventComplete = null)
    {
        sortingOrder = bombSortingOrder;
        slowSpeed = bombSlowSpeed;
        fastSpeed = bombFastSpeed;
        isAutoPosition = isBombAutoPosition;
        bombEventCompleteAction = bombEventComplete;
        bombRoot.transform.position = Vector3.zero;
        bombRoot.transform.position = position;
        BossBombEvent();
    }

    /// <summary>
    /// Call before PlayBossBombEvent so the first tick sees these values. Example: second 10,
    /// change index 3, chain index 4 gives bombs 0 to 2 the base order and bombs from 3 on order
    /// 10, and fires bombEventSecondChain once as bomb 4 goes off.
    /// </summary>
    protected void BossBombSortSelect(int secondSortingOrder = 0, int changeIndexSortingOrder = 0, int chainIndexSortingOrder = 0, System.Action bombEventSecondChain = null)
    {
        srotingOrderSecond = secondSortingOrder;
        sortingOrderSecondChangeIndex = changeIndexSortingOrder;
        sortingOrderChainIndex = chainIndexSortingOrder;
        bombEventSecondChainAction = bombEventSecondChain;
    }

    private void BossBombEvent()
    {
        if (bombRoot != null)
        {
            // Ends the chain once every child has exploded; with no children the completion action
            // runs on the first call.
            if (bombCount >= bombRoot.childCount)
            {
                if (bombEventCompleteAction != null)
                {
                    bombEventCompleteAction();
                }
                CancelInvoke("BossBombEvent");
                return;
            }

            if (isAutoPosition)
            {
                bombRoot.transform.position = gameObject.transform.position;
            }

            Transform child = bombRoot.GetChild(bombCount);

            GameObject go = Immortal<EffectManager>.instance.ShowEffect("Public_NewExplosion", child.position, 1f, false, null, null);
            // Strips the collider and makes the body kinematic so the effect neither hits anything
            // nor is moved by physics.
            if (go.GetComponent<BoxCollider2D>())
            {
                Destroy(go.GetComponent<BoxCollider2D>());
            }

            if (go.rigidbody2D)
            {
                go.rigidbody2D.isKinematic = true;
            }
            if (srotingOrderSecond != 0)
            {
                if (bombCount >= sortingOrderSecondChangeIndex)
                {
                    // The chain action can fire only at or past the change index, since this check
                    // sits inside that branch.
                    if ((sortingOrderChainIndex == bombCount) &&
                       (bombEventSecondChainAction != null))
                    {
                        bombEventSecondChainAction();
                    }
                    go.GetComponent<tk2dSprite>().SortingOrder = srotingOrderSecond;
                }
                else
                {
                    go.GetComponent<tk2dSprite>().SortingOrder = sortingOrder;
                }
            }
            else
            {
                go.GetComponent<tk2dSprite>().SortingOrder = sortingOrder;
            }
            go.SetActive(true);
            go.transform.localScale = child.localScale;
            go.transform.localRotation = child.localRotation;

            var bombWaitSec = 0f;
            if (bombCount < 6)
            {
                bombWaitSec = slowSpeed;
            }
            else
            {
                bombWaitSec = fastSpeed;
            }

            // Schedules the next tick before incrementing, so the delay choice uses the index of
            // the bomb just shown.
            Invoke("BossBombEvent", bombWaitSec);

            bombCount++;
        }
    }

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        GameObject killEventHolder = new GameObject("BossCoinDestroy");
        if (killEventHolder.GetComponent<BossCoinDestroy>() == null)
        {
            killEventHolder.AddComponent<BossCoinDestroy>();
        }

        // Parents the holder under the player, then places it 2 units left of the player.
        NGUITools.NotInstantiateAddChild(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, killEventHolder, new Vector3(0, 0), 1f);
        killEventHolder.transform.localPosition = Vector3.right * -2f + Vector3.up * 0f;

        Immortal<InGamePlayManager>.instance.GETGameClearEvent = true;
        Immortal<InGamePlayManager>.instance.GETIsBossGameStart = false;

        if (Immortal<InGamePlayManager>.instance.GETBossBehavior && Immortal<InGamePlayManager>.instance.GETBossBehavior.isUseBombEvent)
        {
            // The prefab path ends with "DieEvent_" plus this GameObject's name, so each boss
            // needs a matching prefab.
            bombRoot = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.BossEventPath + "DieEvent_" + gameObject.name).transform;
            if (bombRoot)
            {
                bombCount = 0;
                bombRoot.transform.position = gameObject.transform.position;
            }
        }

        // Only a boss that is not beheaded gets the animation hooks, knockback and x clamp, so
        // BossCoinTrigger and BossDieComplete are wired only here.
        if (!Immortal<InGamePlayManager>.instance.GETBossBehavior.GETIsBeHead)
        {
            if (Immortal<InGamePlayManager>.instance.GETBossBehavior && Immortal<InGamePlayManager>.instance.GETBossBehavior.GETAnimator)
            {
                Immortal<InGamePlayManager>.instance.GETBossBehavior.GETAnimator.AnimationEventTriggered = BossCoinTrigger;
                Immortal<InGamePlayManager>.instance.GETBossBehavior.GETAnimator.AnimationCompleted = BossDieComplete;
            }

            UtilManager.TakeKnockBack(gameObject, LANVAREX.KnockBackDir.KnockBack_Right, Immortal<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertVelocityX, 0);
            StartCoroutine("MaxPositionLine");
        }

        // BossDieEventStart runs from the slow-motion callback, not immediately.
        Immortal<CustomTimeManager>.instance.PlaySlowMotion(0.1f, Immortal<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterSlowMotionPlayTime, Immortal<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterSlowMotionPlaySpeed, () =>
        {
            BossDieEventStart();
        });

        TK2DHelper.PlayAnimation(gameObject, "Die");
    }

    protected virtual void BossDieEventStart()
    {
        // The fade calls BossWhTextureAlphaEnd by name when it finishes.
        TK2DHelper.SpriteSubAlpha(Immortal<InGamePlayManager>.instance.GETBossBehavior.whTex, 0.4f, "BossWhTextureAlphaEnd");

        Immortal<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
        Immortal<InGamePlayManager>.instance.Score = Immortal<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo.score;
        // BossDieEventStop runs 2 seconds later, as a hook for subclasses.
        Invoke("BossDieEventStop", 2f);
    }

    void BossWhTextureAlphaEnd()
    {
        Immortal<InGamePlayManager>.instance.GETBossBehavior.whTex.gameObject.SetActive(false);
    }

    protected virtual void BossCoinTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Any animation event starts the coins, but the flag limits it to once per state instance.
        if (!isBossCoinEvent)
        {
            isBossCoinEvent = true;
            StartCoroutine("ThrowCoins");
        }

        // Reads eventInfo from the frame that fired this event.
        if (arg2.frames[arg3].eventInfo == "DIE_AFTER_DOWN")
        {
            Immortal<AudioManager>.instance.PlaySound("DieAfterDown", false);
        }
    }

    IEnumerator ThrowCoins()
    {
        var iCoinIndex = 0;
        var iGoldIndex = 0;
        var iCoinCount = Immortal<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo.GETMaxCoin;
        var iGoldCount = Immortal<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo.GETMaxGold;

        var isCoinEnd = false;
        var isGoldEnd = false;
        var isCoin = true;

        ItemManager manager = Immortal<ItemManager>.instance;
        // Spreads all drops over coinTime; with no drops the interval is zero.
        float intervalTime = (iCoinCount + iGoldCount) > 0 ? Immortal<InGamePlayManager>.instance.GETBossBehavior.coinTime / (iCoinCount + iGoldCount) : 0f;

        tk2dSpriteAttachPoint attachPoint = GetComponent<tk2dSpriteAttachPoint>();
        
        Transform coinShowPos = null;

        if (attachPoint)
        {
            // Keeps the last attach point named "Coin"; without one, drops spawn at the boss
            // itself.
            for (int i = 0; i < attachPoint.attachPoints.Count; i++)
            {
                if (attachPoint.attachPoints[i].name == "Coin")
                {
                    coinShowPos = attachPoint.attachPoints[i];
                }
            }
        }

        // Coin and gold alternate while both remain, then the other type continues alone. With 2
        // coins and 1 gold: coin, gold, coin, gold ends, coin ends; five waits for three drops,
        // because a pass that finds its type exhausted spawns nothing but still waits.
        while (!isCoinEnd || !isGoldEnd)
        {
            GameObject coinItem = null;

            Vector3 vShowPos = Vector3.zero;
            if (coinShowPos != null)
            {
                vShowPos = coinShowPos.position;
            }
            else
            {
                vShowPos = transform.position;
            }

            if (isCoin)
            {
                if (iCoinIndex < iCoinCount)
                {
                    coinItem = manager.GetItem(gCoinItem, vShowPos, false, 1);
                    ++iCoinIndex;
                }
                else
                {
                    isCoinEnd = true;
                }

                isCoin = isGoldEnd && !isCoinEnd;
            }
            else
            {
                if (iGoldIndex < iGoldCount)
                {
                    coinItem = manager.GetItem(goldItem, vShowPos, false, 1);
                    ++iGoldIndex;
                }
                else
                {
                    isGoldEnd = true;
                }

                isCoin = (!isCoinEnd || isGoldEnd);
            }

            if (coinItem)
            {
                // 왼쪽으로, 위쪽으로 날리도록 하자...
                coinItem.rigidbody2D.velocity = Vector3.left * MathHelper.GetProbability(Immortal<InGamePlayManager>.instance.GETBossBehavior.coinMinLeftVelocity, Immortal<InGamePlayManager>.instance.GETBossBehavior.coinMaxLeftVelocity)
                                                + Vector3.up * MathHelper.GetProbability(Immortal<InGamePlayManager>.instance.GETBossBehavior.coinMinUpVelocity, Immortal<InGamePlayManager>.instance.GETBossBehavior.coinMaxUpVelocity);
            }

            yield return new WaitForSeconds(intervalTime);
        }

        NextStageMove();
    }

    protected virtual void NextStageMove()
    {
        // The flag makes the victory event fire once even if NextStageMove is called again.
        if (!isFinalUINextAction)
        {
            isFinalUINextAction = true;
            Immortal<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent(Immortal<InGamePlayManager>.instance.GETBossBehavior.GETVictoryOrNextStageDelay);
        }
    }

    protected virtual void BossDieComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        
    }

    private IEnumerator MaxPositionLine()
    {
        // Polls each frame until the knockback carries the boss to GETDieAfterRevertMaxPosX.
        while (transform.position.x < Immortal<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertMaxPosX)
        {
            yield return null;
        }

        if (rigidbody2D != null)
        {
            rigidbody2D.velocity = Vector3.zero;
        }
        // Snaps x exactly to the limit and offsets y by YHeightConvert, which adds nothing unless
        // overridden.
        transform.position = Vector3.right * Immortal<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertMaxPosX + Vector3.up * (transform.position.y + YHeightConvert());
    }

    protected virtual float YHeightConvert(float convertPos = 0)
    {
        return convertPos;
    }

    protected IEnumerator AlphaEventBegin()
    {
        // Works on a copy of the color and writes it back each frame, since Color is a struct.
        Color bossSpriteColor = parent.GETColor;

        // Stops once alpha falls below zero, then stops camera shake and calls AlphaEventEnd.
        while (bossSpriteColor.a >= 0f)
        {
            yield return null;
            bossSpriteColor.a -= alphaMinus;
            parent.GETColor = bossSpriteColor;
        }

        Immortal<CameraController>.instance.CameraShakeStop(0.01f);
        AlphaEventEnd();
        yield break;
    }

    protected virtual void AlphaEventEnd()
    {
    }

    protected virtual void BossDieEventStop()
    {
        // Cancels any still-pending Invoke of this method by name.
        CancelInvoke("BossDieEventStop");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
