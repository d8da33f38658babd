namespace LANVAREX
{
    // Attack patterns of a boss, kept as ints in its pattern list.
    public enum CharacterAttack
    {
        ATTACK_PYTHON_FIREATTACK,
        ATTACK_PYTHON_DASHATTACK,
        ATTACK_PYTHON_LIGHTNINGATTACK
    }
}
