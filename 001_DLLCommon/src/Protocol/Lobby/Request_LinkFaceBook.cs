/*
 * Facebook link request carrying isConnect and the facebook_acctoken access token.
 */
using DLL_Common.Enums;

namespace DLL_Common.Protocol.Lobby
{
    public class Request_LinkFaceBook : ClientRequestHeader
    {
        public bool isConnect;
        public string facebook_acctoken;
    }
}
