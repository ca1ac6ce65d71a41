/*
 * Check result: whether the credential exists, with its bbid and nickname.
 */
namespace DLL_Common.Protocol.Lobby
{
    public class Response_Account_Check_CredentialLink : ResponseHeader
    {
        public bool isExists;
        public int bbid;

        public string nickname;
    }
}
