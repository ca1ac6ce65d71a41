/*
 * Shop messages. Entering a market returns every product group in one snapshot. Each buy request
 * names a ShopCorner and a SICODE, which its response echoes with the resulting changes. Most buys
 * return an AssetsUpdatePackByRewarding. The common-package buy instead returns a wallet pack, a
 * package list and a banner flag, and the daily-card buy returns the whole DailyCardCorner again.
 * Response_Shop_CheckDate returns the server time, an isValid flag and a package list for one
 * item.
 */
using System;
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_Common.Shops;

namespace DLL_Common.Protocol.Lobby{
	public class Request_Shop_Enter:ClientRequestHeader{
		public int mkt;         // Market
	}
	public class Response_Shop_Enter:ResponseHeader{
		public DateTime server_cur;
		public List<PackageProduct>				thePackageList = new List<PackageProduct>();

		public DailyCardCorner					theDailyCardCorner = new DailyCardCorner();
		public List<TreasureBox> 				theTreasureBoxList = new List<TreasureBox>();

		public List<CommonProduct> 				theDiceList = new List<CommonProduct>();
		public List<CommonProduct> 				theCommon_GemList = new List<CommonProduct>();
		public List<CommonProduct> 				theCommon_GoldList = new List<CommonProduct>();
	}

	public class Request_Shop_Buy:ClientRequestHeader{
		public ShopCorner corner;
		public long SICODE;
	}
	public class Response_Shop_Buy:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;     // SICODE 로 개봉할 내용 대조 
		public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();

		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}

	public class Request_Shop_CommonPackage_Buy:ClientRequestHeader{
		public ShopCorner corner;
		public long SICODE;     // SICODE 로 개봉할 내용 대조
	}
	public class Response_Shop_CommonPackage_Buy:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;     // SICODE 로 개봉할 내용 대조
		public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
		/// <summary>
		/// Computed from itmlist on every read and has no setter. Three entries in itmlist give 3,
		/// and an empty list gives 0.
		/// </summary>
		public int newmailcnt{
			get{
				return itmlist.Count;
			}
		}

		/// <summary>
		/// Built with the FinanceAssetWallets constructor that takes 0, unlike the parameterless
		/// wallets used in the other lobby responses.
		/// </summary>
		public FinanceAssetWallets fcPack = new FinanceAssetWallets(0);
		public List<PackageProduct> thePackageList = new List<PackageProduct>();
		public bool banneroff;
	}

	/// <summary>
	/// The only buy request here that carries more than corner and SICODE: it adds orderid and
	/// buycnt.
	/// </summary>
	public class Request_Shop_DailyCard_Buy:ClientRequestHeader{
		public ShopCorner corner;
		public int orderid;     // C2S에서 굳이 SICODE를 보내지 않고 orderid로 Item을 찾는다(오픈일 보존되어야 하기 때문)
		public long SICODE;
		public int buycnt;
	}
	/// <summary>
	/// Returns the whole DailyCardCorner, including refresh times and per-list buy counts, not just
	/// the item that was bought.
	/// </summary>
	public class Response_Shop_DailyCard_Buy:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;
		public DailyCardCorner theDailyCardCorner = new DailyCardCorner();
		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}

	public class Request_Shop_TreasureBox_Buy:ClientRequestHeader{
		public ShopCorner corner;
		public long SICODE;
	}
	public class Response_Shop_TreasureBox_Buy:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;
		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}

	public class Request_Shop_CommonProduct_Buy:ClientRequestHeader{
		public ShopCorner corner;
		public long SICODE;
	}
	public class Response_Shop_CommonProduct_Buy:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;
		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}

	public class Request_Shop_Dice_Buy:ClientRequestHeader{
		public ShopCorner corner;
		public long SICODE;
	}
	public class Response_Shop_Dice_Buy:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;
		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}

	public class Request_Shop_CheckDate:ClientRequestHeader{
		public ShopCorner corner;
		public long SICODE;
	}
	public class Response_Shop_CheckDate:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;
		public DateTime svr_dt;
		public bool isValid;
		public List<PackageProduct> thePackageList = new List<PackageProduct>();
	}
}
