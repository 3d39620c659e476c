/*
 * Reply of the login RPC. TWRpc.Login reads sid from it to build the session-bound server, upload
 * and download URLs. The flags and uid are passed back to the caller untouched.
 */
namespace LTBSDK.TW.Results
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Login
    {
        [DataMember]
        public bool activated;
        [DataMember]
        public bool licensed;
        [DataMember]
        public bool tenant_active;
        [DataMember]
        public bool tou_accepted;
        [DataMember]
        public string sid;
        [DataMember]
        public uint uid;
    }
}
