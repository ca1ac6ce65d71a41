namespace DLL_Common.Enums
{
    /// <summary>
    /// Chests filled by game points: KOs, boss kills and combos. The value is the chest's chidx.
    /// </summary>
    public enum GamePointBonusChestType
    {
        NONE = 0,
        KO = 1,
        BOSS = 2,
        COMBO = 3,
    }

    public enum FreeBonusChestType
    {
        FREE = 1,
    }
}
