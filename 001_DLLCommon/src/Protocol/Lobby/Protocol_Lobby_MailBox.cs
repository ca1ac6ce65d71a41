using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.Lobby{
	/// <summary>
	/// reqn and emsg let the client tie a generic failure back to the request that caused it.
	/// </summary>
	public class CommonErrorResponse: ResponseHeader{
		public int reqn;
		public string emsg;
	}

	public class MailID{ public long ridx;}
	public class MailBoxArticle{
		public long 		ridx;			// 수신함에서 유일하게 식별하는 ID => 아이템(값)이 담겨진 메일은 삭제시 보상처리됨
        public UserAssets.ItemCommonDesc itm = new UserAssets.ItemCommonDesc();		// Type 에 의해 호환횐는 Item 클래스에 채워짐
		public int rcv_type;       // 어떻게 들어온 아이템인지 식별
		public DateTime	recv_dt;
		public DateTime	expire_dt;
		public string custommsg;
		/// <summary>
		/// remainsec counts down to expire_dt and is sent so the client need not trust its own
		/// clock.
		/// </summary>
		public int remainsec;           // 만료까지 남은 시간
		public string sender;
	}
	public class Request_MailBox_List:ClientRequestHeader{
	}
	public class Response_MailBox_List:ResponseHeader{
		public List<MailBoxArticle> mails = new List<MailBoxArticle>();
	}

	public class Request_MailBox_TakeItems:ClientRequestHeader{
		/// <summary>
		/// Several mails can be claimed in one request; each may succeed or fail on its own.
		/// </summary>
		public List<MailID>	takeids = new List<MailID>();
	}
	public class Response_MailBox_TakeItems:ResponseHeader{
		// 성공한 ID 들. 실패 항목은 listbox 에 다시 입력할 것
		public List<MailID>	takeids = new List<MailID>();
		/// <summary>
		/// Each failure keeps its ridx and a code, so the client can put that mail back in the
		/// list.
		/// </summary>
		public List<FailInfo>	fails = new List<FailInfo>();
		public class FailInfo{
			public long ridx;
			public int code;
		}
        public UserAssets.AssetsUpdatePackByRewarding assetsUpdates = new UserAssets.AssetsUpdatePackByRewarding();
	}
}
