/*
 * Shop enums for the lobby shop: its corners, how an item is paid for, the kinds of pack and the
 * store a purchase goes through.
 */
namespace DLL_Common.Enums
{
    public enum ShopCorner
    {
        Packages = 1,
        DailyCard = 2,
        TreasureBox = 3,
        Dice = 4,
        GEM = 5,
        Gold = 6,
    }

    public enum ShopItemPaymentCategory
    {
        Assets = 0,     // paid with gold or gems
        PREMIUM = 1,    // paid in the store
        DISCOUNT = 2,
    }

    public enum ePackType
    {
        BeginnerPack = 1,
    }

    public enum MarketType
    {
        GooglePlay = 1,
        AppStore = 2,
        AiStore_PRE = 3,
    }
}
