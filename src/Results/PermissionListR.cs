namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// One permlist entry, with a numeric id, a name and a description.
    /// </summary>
    [DataContract]
    public class Permission
    {
        [DataMember]
        public uint id;
        [DataMember]
        public string name;
        [DataMember]
        public string description;
    }

    /// <summary>
    /// Reply of permlist, holding the list of Permission entries.
    /// </summary>
    [DataContract]
    public class PermissionListR
    {
        [DataMember]
        public List<Permission> permissionlist;
    }
}
