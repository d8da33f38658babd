/*
 * Runs the python boss's death sequence on top of BossDieState. On entry the boss is knocked to
 * the right at the boss behavior's revert velocity, and a coroutine named MaxPositionLine is
 * started. When the base starts the die event, a bomb effect plays; its ordering callback starts
 * ThrowCoins. Its completion callback fades out the body and main sprites, and AlphaEventEnd then
 * removes the body and starts the player's victory.
 */
using UnityEngine;
using System;

public class PythonDieState : BossDieState {
    public override void OnEnter(Action callback) {
        base.OnEnter(callback);

        UtilManager.TakeKnockBack(gameObject, LANVAREX.KnockBackDir.KnockBack_Right, Immortal<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertVelocityX, 0f);
        StartCoroutine("MaxPositionLine");
    }

    protected override void BossDieEventStart() {
        base.BossDieEventStart();

        // The bombs are sorted one above the boss sprite's current order so they draw in front of
        // it. For example, an order of 10 gives 11.
        BossBombSortSelect(Immortal<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder + 1, 23, 28, BombEventOrderEvent);
        PlayBossBombEvent(Vector3.right * 4.5f + Vector3.up * 1.006392f, -5, 0.2f, 0.1f, false, BombEventComplete);
    }

    private void BombEventOrderEvent() {
        StartCoroutine("ThrowCoins");
    }

    private void BombEventComplete() {
        // The boss may already be gone when the bomb effect finishes, so both fades are skipped in
        // that case.
        if (Immortal<InGamePlayManager>.instance.GETBoss != null) {
            TK2DHelper.SpriteSubAlpha(Immortal<InGamePlayManager>.instance.GETBoss.GetComponent<PythonBehavior>().pythonBody.GetComponent<tk2dSprite>(), 1f, null, false);
            // Only this second fade names AlphaEventEnd, so the body destruction and victory are
            // tied to the main sprite's fade, not the body's.
            TK2DHelper.SpriteSubAlpha(Immortal<InGamePlayManager>.instance.GETBoss.GetComponent<tk2dSprite>(), 1f, "AlphaEventEnd", false);
        }
    }

    protected override void AlphaEventEnd() {
        if (Immortal<InGamePlayManager>.instance.GETBoss != null)
            Destroy(Immortal<InGamePlayManager>.instance.GETBoss.GetComponent<PythonBehavior>().pythonBody);

        Immortal<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent(0f);
    }

    /// <summary>
    /// Left empty so the base stage transition does not run; the victory event in AlphaEventEnd
    /// replaces it.
    /// </summary>
    protected override void NextStageMove() {
    }

    /// <summary>
    /// Left empty so the base coin trigger does nothing; coins come from the ThrowCoins coroutine
    /// instead.
    /// </summary>
    protected override void BossCoinTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
    }

    public override void OnLeave(Action callback) {
        base.OnLeave(callback);
    }
}
