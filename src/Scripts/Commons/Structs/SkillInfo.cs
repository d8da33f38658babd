/*
 * Skill data: multiplier, SP cost, cool time, level, names and InfoText; copying the struct still
 * shares that array.
 */
namespace LANVAREX
{
    public struct SkillInfo
    {
        public string Name;
        public float DamageMultiply;
        public bool CameraShake;
        public int UseSP;
        public float CoolTime;
        public string DamageEffect;
        public int CharacterLevel;
        public string SkillName;
        public string[] InfoText;
        public string SpriteName;
        public bool isEffectAttack; 
    }
}
