/*
 * Reply type with a single string field named group.
 */
namespace LTBSDK.TW.Results
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Group
    {
        [DataMember]
        public string group;
    }
}
