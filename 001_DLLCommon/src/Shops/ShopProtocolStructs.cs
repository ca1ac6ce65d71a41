using System;
using System.Collections.Generic;
using DLL_Common.UserAssets;
using DLL_Common.Enums;




namespace DLL_Common.Shops {
	public class ShopItemIDDesc{
        public long	SICODE;	// Shop Item Code
        public string mkt_ProductId;
        public int iapcode;		// 구매 상품 코드: Web 상점은 값 채울 필요가 없는 Web 상점 프로세스로 동작함
		public ShopCorner corner;
		
		/// <summary>
		/// payCate defaults to Assets, paid with in-game currency; iapcode only matters for store
		/// purchases.
		/// </summary>
		public ShopItemPaymentCategory	payCate = ShopItemPaymentCategory.Assets;
	}
	
	public class DailyCardItem:ShopItemIDDesc{
        // 레이블 출력용 항목
        public ItemCommonDesc itm = new ItemCommonDesc();
		public PriceInfo price = new PriceInfo();
    }
	
	public class DailyCardInnerList{
		public int order_id;	// 순번대로 보여주기 위함
		/// <summary>
		/// BCI limits repeat buys of this order in one day.
		/// </summary>
		public BuyCountInfo BCI = new BuyCountInfo();	// Daily 반복구매방지용
		public List<DailyCardItem> itmList = new List<DailyCardItem>();
	}
	public class DailyCardCorner{
		/// <summary>
		/// ShopID is a static field, not an instance field, so changing it affects every corner.
		/// </summary>
		public static int ShopID = 6;

		// 새로고침 기능 추가
		public DateTime  recentrefresh_dt = DateTime.MinValue; 
		public DateTime nextrefresh_dt = DateTime.MinValue; 
		public bool bRefresh = false;
		public int      remainTime = 0;
		public float  timesec;

		/// <summary>
		/// innerList is keyed by order id; order_id also sets display order.
		/// </summary>
		public Dictionary<int, DailyCardInnerList>	innerList = new Dictionary<int, DailyCardInnerList>();
    }
	
	public class TreasureBox:ShopItemIDDesc{
        // 레이블 출력용 항목
        public ItemCommonDesc itm = new ItemCommonDesc(){type = 2006};
        public PriceInfo price = new PriceInfo();
    }
	
    public class BuyCountInfo {
        public int boughtcnt;
        public int maxcnt;
        /// <summary>
        /// remaincnt is derived: maxcnt 3 and boughtcnt 1 gives 2. It goes negative if boughtcnt
        /// passes maxcnt.
        /// </summary>
        public int remaincnt { get { return maxcnt - boughtcnt;}}
    }
    public class PriceInfo {
		/// <summary>
		/// t names the currency and a the amount.
		/// </summary>
		public RewardType t;
		public int a;
    }
}
