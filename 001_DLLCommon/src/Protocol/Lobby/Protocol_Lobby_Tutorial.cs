/*
 * Tutorial messages. The in-game tutorial request and response carry only their headers.
 * Completing a lobby tutorial step returns asset updates, the refreshed tutorial list and
 * tcbox_id.
 */
using System.Collections.Generic;
using DLL_Common.UserAssets;


namespace DLL_Common.Protocol.Lobby {
    public class Request_InGame_Tutorial: ClientRequestHeader {
    }

    public class Response_InGame_Tutorial : ResponseHeader {
        
    }

    public class Request_Complete_LB_Tutorial: ClientRequestHeader {
        public int tuto_step;
    }

    public class Response_Complete_LB_Tutorial : ResponseHeader {
        public AssetsUpdatePackByRewarding	assetsUpdates = new AssetsUpdatePackByRewarding();
        public List<TutorialInfo> tuto_list = new List<TutorialInfo>();
        public int tcbox_id;
    }
}
