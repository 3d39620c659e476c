/*
 * Parameters for the grouplist RPC. By default they send deleted as 0, a fixed comma-separated
 * field list and an empty transform.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;


    [DataContract]
    public class GroupList
    {
        [DataMember]
        public uint deleted = 0;
        [DataMember]
        public string fields = "oid,oparent,oname,odescription";
        [DataMember]
        public string transform = "";
    }
}
