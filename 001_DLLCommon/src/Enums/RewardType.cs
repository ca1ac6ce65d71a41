namespace DLL_Common.Enums
{
    /// <summary>
    /// What a reward, price or card slot holds. The values travel as ints (ItemCommonDesc.type):
    /// currencies 100x, cards and boxes 200x, game medals 400x.
    /// </summary>
    public enum RewardType
    {
        None = 0,

        GOLD = 1001,
        GEM = 1002,
        BOUNTY = 1003,

        Card = 2000,            // any card slot
        CARD_CAPTAIN = 2001,
        CARD_SHIP = 2002,
        CARD_CREW = 2003,
        DICE = 2004,
        PACKAGE = 2005,
        TCBOX = 2006,           // treasure box
        POTION_SKILL = 2007,

        MEDAL_BOSS = 4001,
        MEDAL_COMBO = 4002,
        MEDAL_KO = 4003,
    }
}
