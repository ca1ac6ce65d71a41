/*
 * Checks an account credential given by acc_type and acc_token.
 */
using DLL_Common.Enums;

namespace DLL_Common.Protocol.Lobby
{
    public class Request_Account_Check_CredentialLink : ClientRequestHeader
    {
        public CDType acc_type;
        public string acc_token;
    }
}
