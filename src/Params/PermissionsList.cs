/*
 * Parameters for permlist. By default they send type "A" and internal_names false.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PermissionsList
    {
        [DataMember]
        public string type = "A";
        [DataMember]
        public bool internal_names = false;
    }
}
