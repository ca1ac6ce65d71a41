using DLL_Common.Enums;
using DLL_Common.UserAssets;

namespace DLL_Common.Shops
{
    /// <summary>
    /// A gem or gold product: itm is given for price.
    /// </summary>
    public class CommonProduct : ShopItemIDDesc
    {
        public ItemCommonDesc itm = new ItemCommonDesc();
        public PriceInfo price = new PriceInfo();
    }

    /// <summary>
    /// A package on sale. When bExpire it is sold for remainSec more seconds, counted by the client
    /// from timesec, the time it stamps on arrival.
    /// </summary>
    public class PackageProduct : ShopItemIDDesc, IPackageType
    {
        public int PK_Order { get; set; }
        public ePackType PackType { get; set; }

        public BuyCountInfo BCI = new BuyCountInfo();
        public PriceInfo price = new PriceInfo();
        public bool bExpire;
        public int remainSec;
        public float timesec;
        public string bundle;
        public string imgprefab;
    }
}
