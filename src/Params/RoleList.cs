/*
 * Parameters for rolelist, with list_all defaulting to true.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RoleList
    {
        [DataMember]
        public bool list_all = true;
    }
}
