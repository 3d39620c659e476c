/*
 * Parameters for object_get: an object id and a with_perms flag.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ObjectGet
    {
        [DataMember]
        public uint oid;
        [DataMember] 
        public bool with_perms;
    }
}
