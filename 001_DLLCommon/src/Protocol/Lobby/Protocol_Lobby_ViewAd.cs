/*
 * Ad-view messages. The request names a ViewAdType. The response echoes it with asset updates and
 * the ViewAdInfo list.
 */
using System.Collections.Generic;
using DLL_Common.UserAssets;


namespace DLL_Common.Protocol.Lobby {
    public class Request_ViewAd_Take: ClientRequestHeader {
        public ViewAdType view_type;
    }

    public class Response_ViewAd_Take : ResponseHeader {
        public AssetsUpdatePackByRewarding	assetsUpdates = new AssetsUpdatePackByRewarding();
        public List<ViewAdInfo> viewad_list = new List<ViewAdInfo>();
        public ViewAdType view_type;
    }
}
