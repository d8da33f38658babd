/*
 * Holds string constants naming visual effects, grouped into super attack, item pickup, player
 * charge and hit, NPC, boss, snowball, horse and public effects. Because they are const, each
 * value is copied into every use site at compile time. Lookups receive the string, not the
 * constant's name, and several differ: for example, PC_HITEFFECT holds "PC_ATTACTEFFECT".
 */
namespace LANVAREX
{
    /// <summary>
    /// This is a struct with only const members, so an instance carries no data; callers read the
    /// names as EffectKey.NAME.
    /// </summary>
    public struct EffectKey
    {
        public const string SUPER_ATTACK_SHADOW = "PC_DarkBackground";

        /// <summary>
        /// The charge and attack strings differ only by the "PC_" prefix, so they must stay
        /// distinct if edited.
        /// </summary>
        public const string SUPER_ATTACK_CHARGE = "PC_SuperAttack";
        public const string SUPER_ATTACK_ATTACK = "SuperAttack";

        public const string ITEM_SCORE_EFFECT = "ScoreEffect";
        public const string ITEM_GOLD_EFFECT = "GoldEffect";
        public const string ITEM_REDAURA_EFFECT = "Red_Aura";
        public const string ITEM_RECOVERYHP_EFFECT = "HPEffect";

        public const string ITEM_RECOVERYSP_EFFECT = "SPEffect";



        public const string PC_KUWANWOO_CHARGE_ATTACK = "PC_KuwanwooChargeAttack";


        public const string PC_CHARGE = "PC_Charge";
        public const string PC_CHARGE_GAGE_FULL = "PC_ChargeFull";

        public const string PC_CHARGE_ATTACK = "PC_ChargeAttack";

        public const string PC_HITEFFECT = "PC_ATTACTEFFECT";

        /// <summary>
        /// This is a composite format string: string.Format with the argument "Abc" yields
        /// "Abc_EffectAttack", while passing it unformatted keeps the literal "{0}".
        /// </summary>
        public const string PC_SKILLEFFECTATTACK = "{0}_EffectAttack";

        public const string NPC_NINJA_ACTIVE = "Ninja_ActiveEffect";


        /// <summary>
        /// The string spells "Mesile", as does DONGTAK_MESILE below, so match the value, not the
        /// constant name.
        /// </summary>
        public const string BOSS_HWAUNG_MISSILE = "Hwaung_MesileAttack";

        public const string BOSS_ZHURONG_ARROW = "Zhurong_Arrow";
        public const string BOSS_ZHURONG_CHARGE_ARROW = "Zhurong_ChargeArrow";

        /// <summary>
        /// These two axe strings carry no boss prefix, unlike the other boss keys.
        /// </summary>
        public const string BOSS_MAENGHOEK_RIGHT_AXE = "RightAxe";
        public const string BOSS_MAENGHOEK_LEFT_AXE = "LeftAxe";

        public const string BOSS_JANGGACK_ICICLE = "Janggack_ICicle";
        public const string BOSS_JANGGACK_ICE_BEAM = "Janggack_ICeBeam";

        public const string BOSS_PYTHON_FIRE_WALL = "Python_FireWall";
        /// <summary>
        /// The plain, left and right lightning strings are three separate keys, and each is matched
        /// as written.
        /// </summary>
        public const string BOSS_PYTHON_LIGHTNING = "Python_Lightning";
        public const string BOSS_PYTHON_LIGHTNING_LEFT = "Python_LightningLeft";
        public const string BOSS_PYTHON_LIGHTNING_RIGHT = "Python_LightningRight";

        public const string BOSS_YUPO_BREAST_FIRE = "YuPo_BreastFire";
        public const string BOSS_YUPO_ENERGY_BALL = "YuPo_EnergyBall";
        public const string BOSS_YUPO_EXPLOSION = "YuPo_Explosion";


        public const string BOSS_DONGTAK_MESILE = "DongTak_Mesile";
        public const string BOSS_DONGTAKMK_LAZER = "DongTakMK_Lazer";
        public const string BOSS_DONGTAKMK_FINDERDUST = "DongTakMK_FinderDust";
        public const string BOSS_DONGTAKMK_FINDER = "DongTakMK_Finder";
        public const string BOSS_DONGTAKMK_BIT_BALL = "DongTakMK_BitBall";
        public const string BOSS_DONGTAKMK_ROCKET_FIST = "DongTakMK_RocketFist";

        public const string SNOW_BALL_DESTROY = "SnowBall_Destroy";


        public const string HORSE_SPEED_LINE = "HorseSpeedLine";
        /// <summary>
        /// The value reads "HorseRadioation", which does not match the constant's spelling.
        /// </summary>
        public const string HORSE_RADIATION = "HorseRadioation";
        public const string HORSE_BARRIER = "HorseBarrier";
        public const string HORSE_RING = "HorseRing";
        public const string HORSE = "Horse";


        public const string PUBLIC_WIND_FAIRY = "Public_WindFairy";
        public const string PUBLIC_BARRIER = "Public_Barrier";
        public const string PUBLIC_BARRIER_CIRCLE = "Public_BarrierCircle";

        public const string PUBLIC_COUNT = "Public_Count";
        /// <summary>
        /// The values here differ from the constant names ("Public_CutChritical",
        /// "Public_NewExplosion"), so search by the string when tracing uses.
        /// </summary>
        public const string PUBLIC_CHRITICAL = "Public_CutChritical";
        public const string PUBLIC_LOCK_IN = "Public_LockIn";
        public const string PUBLIC_LOCK_ON = "Public_LockOn";
        public const string PUBLIC_LOCK_ON_BREAK = "Public_LockOnBreak";
        public const string PUBLIC_LOCK_OUT = "Public_LockOut";
        public const string PUBLIC_EXPLOSION = "Public_NewExplosion";
        public const string PUBLIC_PUNCH = "Public_Punch";
        public const string PUBLIC_JUMP = "Public_Jump";

    }
}
