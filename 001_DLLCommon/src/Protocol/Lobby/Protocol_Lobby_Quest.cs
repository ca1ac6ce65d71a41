using System.Collections.Generic;
using DLL_Common.UserAssets;
using DLL_Common.Adventure;

namespace DLL_Common.Protocol.Lobby{
	// 로비 진입 시 퀘스트 목록 가져가는 전용 프로토콜
	public class Request_Adventure_GetList:ClientRequestHeader{
	}
	public class Response_Adventure_GetList:ResponseHeader{
		public List<PerformAdventureTaskCli> adventure_list = new List<PerformAdventureTaskCli>();
	}

	//받기 & 진행중
	public class Request_Adventure_TakeReward:ClientRequestHeader{
		/// <summary>
		/// Rewards can come through the mailbox; ridx identifies that mail, or is 0 otherwise.
		/// </summary>
		public long ridx;	// mailbox 가 아닌 경우에는 0
        public int qidx;    // 보낸 요청 퀘스트와 서버 측 퀘스트가 같지 않을 경우 Fail 하기 위한 시리얼
		public AdventureCategory category;
	}
	public class Response_Adventure_TakeReward:ResponseHeader{
		public int qidx;
		public AdventureCategory category;
		/// <summary>
		/// updateinfo, next_adventure and poup_list have no initializer and may be null.
		/// </summary>
		public AssetsUpdatePackByRewarding updateinfo;
		/// <summary>
		/// next_adventure is the next task shown after this reward is taken.
		/// </summary>
		public PerformAdventureTaskCli next_adventure;

		public List<PerformAdventureTaskCli> poup_list;
	}
	

	// 로비 진입 후 퀘스트 달성 현황 반영
	public class Notice_Adventure_FoundAndFirstDone{
		/// <summary>
		/// Pushed after lobby entry when tasks are found done; the lists are allocated, so an empty
		/// notice still has empty lists.
		/// </summary>
		public UpdateAdventurePacks	done_list = new UpdateAdventurePacks();
		public List<PerformAdventureTaskCli> adventure_done_list = new List<PerformAdventureTaskCli>();
		public List<PerformAdventureTaskCli> poup_list = new List<PerformAdventureTaskCli>(); 
	}
}
