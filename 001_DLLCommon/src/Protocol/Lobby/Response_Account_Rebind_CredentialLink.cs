/*
 * Reply to a credential rebind, with no fields beyond rt.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Response_Account_Rebind_CredentialLink : ResponseHeader
    {
    }
}
