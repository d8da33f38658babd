/*
 * Boss state that picks its entry animation from the current stage: a bonus map with the bit-ball
 * summon bonus plays "Bonus", and any other stage plays "Revert".
 */
using UnityEngine;

public class BossRevertState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        var animationName = string.Empty;
        // Both conditions must hold, so a bonus map of any other bonus type still falls through to
        // "Revert".
        LANVAREX.StageInfo stageInfo = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo;
        
        if (stageInfo.MapType == LANVAREX.StageSelectType.BONUS_MAP &&
            stageInfo.BonusType == LANVAREX.BonusSelectType.EVENT_SUMMON_BITBALL)
        {
            animationName = "Bonus";
        }
        else
        {
            animationName = "Revert";
        }
        
        TK2DHelper.PlayAnimation(gameObject, animationName);
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
