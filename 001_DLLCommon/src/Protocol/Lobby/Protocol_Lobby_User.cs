/*
 * One request-response pair. The request carries a single gold amount, needGold, and the response
 * carries only asset updates.
 */
using DLL_Common.Enums;
using DLL_Common.UserAssets;

namespace DLL_Common.Protocol.Lobby{
	// 계량 재화인 Gold를 Gem으로 전환
	public class Request_ConvertGoldIntoGem:ClientRequestHeader{
		public int needGold;
	}
	public class Response_ConvertGoldIntoGem:ResponseHeader{
		public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
	}
}
