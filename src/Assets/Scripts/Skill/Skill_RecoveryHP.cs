/*
 * Grants an HP recovery item worth the skill's base value, then hides the effect at once.
 */
using UnityEngine;

public class Skill_RecoveryHP : Skill_Base 
{
    public override void ShowEffect()
    {
        base.ShowEffect();
        Immortal<ItemManager>.instance.AcquisitionItem(LANVAREX.InGameItemType.RecoveryHP, m_iBaseValue , Vector3.zero);
        HideEffect();
    }
}
