namespace DLL_Common.Enums
{
    /// <summary>
    /// Mode of a game, sent as Request_GameMatch_Find.rMD.
    /// </summary>
    public enum GameMode
    {
        Normal = 0,
        GUIDE = 1,
        TUTORIAL = 2,
    }

    /// <summary>
    /// Guide-mode steps; each step recruits a crew.
    /// </summary>
    public enum GuideModeType
    {
        guide_mode_recruit_crew_2 = 2,
    }

    public enum MMRStats_Key
    {
    }

    public enum AssetCategory
    {
    }
}
