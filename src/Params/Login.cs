/*
 * Credentials sent with the login RPC. TWRpc.Login turns the sid in the reply into the session
 * URLs used by later calls.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Login
    {
        [DataMember]
        public string username;
        [DataMember]
        public string password;
        [DataMember]
        public string tenancy;
        [DataMember]
        public bool auth_only;
    }
}
