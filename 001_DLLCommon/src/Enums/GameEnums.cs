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
    /// Guide-mode steps; each step recruits a crew. The lobby claims the guide's reward box with the last of
    /// the five steps (Request_GuideMode_TakeReward opens the box pop-up for step 5).
    /// </summary>
    public enum GuideModeType
    {
        guide_mode_recruit_crew_2 = 5,
    }

    public enum MMRStats_Key
    {
    }

    public enum AssetCategory
    {
    }
}
