/*
 * Darkens the screen with a black sprite during a super attack and fades it out afterwards.
 * AwakeInit registers a command under the stop-super-attack key, and its Excute calls HideEffect;
 * OnDestroy removes that command. ShowEffect stops any running fade and sets the sprite to black
 * at BaseAlpha, so 0.7 gives 70% opacity. HideEffect fades the sprite out over Time seconds.
 */
using UnityEngine;

public class Skill_ShowBlackTextureEvent : EffectBase 
{

    #region "Property"

    public float Time;
    public float BaseAlpha = 0.7f;

    #endregion

    protected override void AwakeInit()
    {
        base.AwakeInit();
        Singleton<CommandManager>.instance.Add(LANVAREX.Common.PCStopSuperAttackEffectCommandString, new ShowBlackTextureEventEffectCommand(this));
    }


    public override void ShowEffect()
    {
        base.ShowEffect();
        Sprite.StopAllCoroutines();
        Sprite.color = Color.black * BaseAlpha;
    }

    public override void HideEffect()
    {
        base.HideEffect();
        TK2DHelper.SpriteSubAlpha(Sprite, Time);
    }

    private void OnDestroy()
    {
        Singleton<CommandManager>.instance.Remove(LANVAREX.Common.PCStopSuperAttackEffectCommandString);
    }
}

public class ShowBlackTextureEventEffectCommand : Command
{
    private Skill_ShowBlackTextureEvent mEffect;

    public ShowBlackTextureEventEffectCommand(Skill_ShowBlackTextureEvent effect)
    {
        mEffect = effect;
    }

    public override bool Excute()
    {
        if (mEffect == null)
        {
            return false;
        }
        mEffect.HideEffect();
        return true;
    }
}
