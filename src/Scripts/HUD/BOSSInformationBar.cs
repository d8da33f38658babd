/*
 * Holds health and attack stats. CharacterStatInfo calls Init on Awake and LateInit on Start. The
 * boss subclass fills its stats in LateInit from the boss stat table: health, the first damage
 * entry as attack, coin limits, score and a per-attack damage table.
 */
using UnityEngine;

public class BOSSStatInfo : CharacterStatInfo
{
    private int maxCoin;
    private int maxGold;

    public int GETMaxCoin { get { return maxCoin; } }
    public int GETMaxGold { get { return maxGold; } }

    public int score { get; set; }

    private System.Collections.Generic.List<int> attacksDamageTable = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Looks up damage by the boss's current attack index; any exception, such as an out-of-range
    /// index, returns 0.
    /// </summary>
    public int GETAttackDamage()
    {
        try
        {
            return attacksDamageTable[Immortal<InGamePlayManager>.instance.GETBossBehavior.GETCurrentBossAttackIndex];
        }
        catch
        {
            return 0;
        }
    }
    public int GETAttackDamage(int attackDamage)
    {
        // Unlike the parameterless overload, an out-of-range index throws here.
        return attacksDamageTable[attackDamage];
    }

    private void SETBossStatInfo(int[] damage)
    {
        for (int i = 0; i < damage.Length; i++)
        {
            attacksDamageTable.Add(damage[i]);
        }
    }

    protected override void LateInit()
    {
        base.LateInit();
        LANVAREX.NPCStat bossStatTableinfo = Singleton<DrariTecStatTable>.instance.GETBossStat();
        maxCoin = bossStatTableinfo.gCoinL;
        maxGold = bossStatTableinfo. gCoinH;
        score = bossStatTableinfo.score;

        SetStatsInfo(bossStatTableinfo.health, bossStatTableinfo.damage[0]);
        SETBossStatInfo(bossStatTableinfo.damage);
    }
}

public class CharacterStatInfo : MonoBehaviour
{

    private int maxHealth;
    public int health;

    protected int attack;

    public int GetHealth { get { return health; } }
    public int GetMaxHealth { get { return maxHealth; } }

    public void SetBaseHealth()
    {
        health = maxHealth;
    }

    public void Damage(int damage)
    {
        health -= damage;
        // Health never drops below zero: 5 damage on 3 health leaves 0.
        if (health < 0)
        {
            health = 0;
        }
    }

    public void RecoveryHPInfo(int hp)
    {
        // Recovery has no cap at max health: 8 recovery on 95 of 100 gives 103.
        health += hp;
    }

    public bool IsDie
    {
        get
        {
            return health <= 0;
        }
    }

    public virtual int GetAttack
    {
        get { return attack; }
    }

    void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
    }

    void Start()
    {
        LateInit();
    }
    protected virtual void LateInit()
    {

    }

    /// <summary>
    /// Sets current and max health to the same value; charge_attack and mana are ignored here.
    /// </summary>
    public virtual void SetStatsInfo(int health, int attack, int charge_attack = 0, int mana = 0)
    {
        this.health = maxHealth = health;
        this.attack = attack;
    }
}
