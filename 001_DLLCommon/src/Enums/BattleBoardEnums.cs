namespace DLL_Common.Enums
{
    public enum BattleBoardTileTileType
    {
        start = 0,
        normal = 1,
        free = 2,
        event1 = 3,
    }

    /// <summary>
    /// attack and heal are flags; attackAndheal holds both.
    /// </summary>
    public enum BattleBoardTileFortBuildType
    {
        none = 0,
        attack = 1,
        heal = 2,
        attackAndheal = 3,
        Fortress = 4,
    }

    /// <summary>
    /// What a skill effect sits on: t_idx is a uid for Captain, a tile index for Tile.
    /// </summary>
    public enum SkillEffect_TargetType
    {
        Room = 0,
        Captain = 1,
        Tile = 2,
        Monster = 3,
    }

    public enum SkillEffect_RangeType
    {
    }

    /// <summary>
    /// When an equipped effect ends: on its owner's turn, the other's, or every turn.
    /// </summary>
    public enum eDestroyedWise
    {
        eMe = 0,
        eYou = 1,
        eTurn = 2,
    }
}
