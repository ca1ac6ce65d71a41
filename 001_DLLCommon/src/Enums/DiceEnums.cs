namespace DLL_Common.Enums
{
    /// <summary>
    /// Option of a move dice (DiceOpt.dice_opt).
    /// </summary>
    public enum eDiceOpt
    {
        AdditionalHeart = 1,    // adds to HP
        AdditionalGold = 2,     // adds to gold
        SectionUpgrage = 3,     // adds to dice control
        Dice_StopNumber = 4,
    }

    public enum eOptRange
    {
    }

    public enum eSlotType
    {
    }
}
