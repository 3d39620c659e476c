/*
 * Reply of object_get: the object's id, name, type, parent and string-valued metadata, plus two
 * nested permission shapes. aliaspermissions is a flat set of boolean flags, and permissions is a
 * list of entries.
 */
namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ObjectGet
    {
        /// <summary>
        /// One entry of the permissions list. It differs from the top-level Results.Permission used
        /// by permlist, which has description where this has displayname.
        /// </summary>
        [DataContract]
        public class Permission
        {
            [DataMember]
            public uint id;
            [DataMember]
            public string name;
            [DataMember]
            public string displayname;
        }

        /// <summary>
        /// Boolean flag set read from the aliaspermissions object. Keys missing from the JSON leave
        /// their flag false.
        /// </summary>
        [DataContract]
        public class AliasPermission
        {
            [DataMember]
            public bool allow_import;
            [DataMember]
            public bool export_all;
            [DataMember]
            public bool export_own;
            [DataMember]
            public bool bglink_to;
            [DataMember]
            public bool use_as_bglink;
            [DataMember]
            public bool add_language;
            [DataMember]
            public bool write_access;
            [DataMember]
            public bool re_alias;
            [DataMember]
            public bool show_bgnames;
        }

        [DataMember]
        public uint oid;
        [DataMember]
        public string name;
        [DataMember]
        public string description;
        [DataMember]
        public string type;
        [DataMember]
        public uint ext_type;
        [DataMember]
        public uint parent;
        [DataMember]
        public string contact;
        [DataMember]
        public string crd;
        [DataMember]
        public string chu;
        [DataMember]
        public string chd;
        [DataMember]
        public AliasPermission aliaspermissions;
        [DataMember]
        public List<Permission> permissions;
    }
}
