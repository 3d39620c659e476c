namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;


    /// <summary>
    /// One rolelist entry: an id, a name and a may_assign flag.
    /// </summary>
    [DataContract]
    public class Role
    {
        [DataMember]
        public uint id;
        [DataMember]
        public string name;
        [DataMember]
        public bool may_assign;
    }

    /// <summary>
    /// Reply of rolelist, holding the list of Role entries.
    /// </summary>
    [DataContract]
    public class RoleListR
    {
        [DataMember]
        public List<Role> rolelist;
    }
}
