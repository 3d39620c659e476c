/*
 * Reply of grouplist, deserialized as a plain list of strings.
 */
namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GroupListR
    {
        [DataMember]
        public List<string> grouplist;
    }
}
