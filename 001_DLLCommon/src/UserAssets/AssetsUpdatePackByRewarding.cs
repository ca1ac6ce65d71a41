using System.Collections.Generic;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// What a reward changed: the new wallet values (a null currency is unchanged), the chests when
    /// BCC is set, the cards and dice given, and rcvinfos, the items to show the player.
    /// </summary>
    public class AssetsUpdatePackByRewarding
    {
        public FinanceAssetWallets fcPack = new FinanceAssetWallets();
        public BonusChestsCabinet BCC;
        public List<CaptainCardItem> captainCardList = new List<CaptainCardItem>();
        public List<CrewCardItem> crewCardList = new List<CrewCardItem>();
        public List<ShipCardItem> shipCardList = new List<ShipCardItem>();
        public List<DiceItem> diceList = new List<DiceItem>();
        public List<ItemCommonDesc> rcvinfos = new List<ItemCommonDesc>();
    }
}
