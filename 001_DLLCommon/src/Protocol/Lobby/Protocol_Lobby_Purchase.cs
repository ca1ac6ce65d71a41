using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_Common.Shops;

namespace DLL_Common.Protocol.Lobby{
	public class Request_Purchase_Prepare:ClientRequestHeader{
		public int mkt;
		public int corner;
		public long SICODE;
		public int pktype;
	}
	public class Response_Purchase_Prepare:ResponseHeader{
		/// <summary>
		/// The sequence issued here must be sent back in Request_Purchase_Success or
		/// Request_Purchase_Cancel.
		/// </summary>
		public long sequence;						// 구매 시 중복 방지 시퀀스
        public int mkt;
		public int corner;
		public long SICODE;     // SICODE 로 개봉할 내용 대조
		public int pktype;
	}

	public class Request_Purchase_Success:ClientRequestHeader{
		public long 	sequence;	// 1회용으로 발급하는 구매 시퀀스 => 동일 시퀀스로 요청 시 요청 2회차 부터는 대응하는 동일 시퀀스 정보한 응답 내용만 반복해서 전달
		public string ReceiptData;	// Google Play Response Receipt data
		public string SignatureData;// Google Play Response Signature
	}
	public class Response_Purchase_Success:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;     // SICODE 로 개봉할 내용 대조
		public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
		/// <summary>
		/// Purchased items go to the mailbox, so the new-mail count is simply the number of items;
		/// with an empty list it is 0.
		/// </summary>
		public int newmailcnt{
			get{
				return itmlist.Count;
			}
		}

		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
		public List<PackageProduct> thePackageList = null;//Null 이면 패키지 갱신 할 필요 없음
		public bool banneroff;
	}

	public class Request_Purchase_Cancel:ClientRequestHeader{
		public long 	sequence;	// 1회용으로 발급하는 구매 시퀀스
	}
	public class Response_Purchase_Cancel:ResponseHeader{
	}

	public class Request_Purchase_Restore:ClientRequestHeader{
	}
	/// <summary>
	/// Carries the same reward fields as Response_Purchase_Success so the client can handle both
	/// the same way.
	/// </summary>
	public class Response_Purchase_Restore:ResponseHeader{
		public ShopCorner corner;
		public long SICODE;     // SICODE 로 개봉할 내용 대조
		public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
		public int newmailcnt{
			get{
				return itmlist.Count;
			}
		}

		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}
}
