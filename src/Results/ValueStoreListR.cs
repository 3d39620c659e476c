namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ValueStore
    {
        [DataMember]
        public uint objectid;
        [DataMember]
        public string key;
        [DataMember]
        public string comment;
        /// <summary>
        /// A uint, so the server value must fit 0 to 4294967295 or reading the reply fails.
        /// </summary>
        [DataMember]
        public uint crc;
    }

    [DataContract]
    public class ValueStoreListR
    {
        [DataMember]
        public List<ValueStore> valuestore;
    }
}
