/*
 * Roadmap messages. The list request returns roadmap_list as plain ints. The reward request sends
 * bbid and roadmapidx, and roadmapidx is echoed back beside the asset updates.
 */
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;

namespace DLL_Common.Protocol.Lobby{
	public class Request_RoadMap_List:ClientRequestHeader{}
	public class Response_RoadMap_List:ResponseHeader{
		public List<int>	roadmap_list = new List<int>();
	}
	public class Request_RoadMap_TakeReward:ClientRequestHeader{
		public int bbid;
		public int roadmapidx;
	}
	public class Response_RoadMap_TakeReward:ResponseHeader{
		public int roadmapidx;
		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}
}
