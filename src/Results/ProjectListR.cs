/*
 * Reply of projectlist. Its entries are typed as object, so their shape is not fixed here.
 */
namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ProjectListR
    {
        [DataMember]
        public List<object> projectlist;
    }
}
