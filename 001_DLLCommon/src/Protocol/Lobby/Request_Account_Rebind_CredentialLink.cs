/*
 * Credential rebind request by acc_type and acc_token, with a bUnbindExists flag.
 */
using DLL_Common.Enums;

namespace DLL_Common.Protocol.Lobby
{
    public class Request_Account_Rebind_CredentialLink : ClientRequestHeader
    {
        public bool bUnbindExists;
        public CDType acc_type;
        public string acc_token;
    }
}
