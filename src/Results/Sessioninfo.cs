/*
 * Reply of sessioninfo: a loggedin flag together with the user id, user name, tenancy and tid.
 */
namespace LTBSDK.TW.Results
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Sessioninfo
    {
        [DataMember]
        public bool loggedin;
        [DataMember]
        public uint uid;
        [DataMember]
        public string username;
        [DataMember]
        public string tenancy;
        [DataMember]
        public string tid;
    }
}
