namespace DLL_Common.Enums
{
    /// <summary>
    /// Chests filled by game points: boss kills, combos and KOs.
    /// </summary>
    public enum GamePointBonusChestType
    {
        NONE = 0,
        BOSS = 1,
        COMBO = 2,
        KO = 3,
    }

    public enum FreeBonusChestType
    {
        FREE = 0,
    }
}
