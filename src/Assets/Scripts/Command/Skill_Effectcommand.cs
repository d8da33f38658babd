/*
 * Wraps a skill so a command manager can trigger it: Excute calls the skill's ShowEffect and
 * returns false only when no skill was given.
 */
using LANVAREX;

public class Skill_Effectcommand : Command
{
    private Skill_Base baseEffect;

    public Skill_Effectcommand(Skill_Base effect)
    {
        baseEffect = effect;
    }

    public override bool Excute()
    {
        if (baseEffect == null)
        {
            return false;
        }
        baseEffect.ShowEffect();
        return true;
    }

}
