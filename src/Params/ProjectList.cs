/*
 * Parameters for projectlist. Only deleted has a default (0), so unset string fields serialize as
 * JSON null and wgid as 0.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ProjectList
    {
        [DataMember]
        public uint wgid;
        [DataMember]
        public string permission;
        [DataMember]
        public string fields;
        [DataMember]
        public uint deleted = 0;
        [DataMember]
        public string transform;
    }
}
