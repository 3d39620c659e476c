/*
 * Request body for the analysis RPC. DataContractJsonSerializer writes each [DataMember] field
 * under its own name. The nested options object is created up front, so callers can set its fields
 * directly.
 */
namespace LTBSDK.TW.Params
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class Analysis
    {
        [DataContract]
        public class Options
        {
            [DataMember]
            public string sourcelan;
            [DataMember]
            public List<string> targetlans = new List<string>();
            [DataMember]
            public bool analyzermemory;
            [DataMember]
            public bool anamemdel;
            [DataMember]
            public bool ignoretrans;
            [DataMember]
            public bool extendmode;
        }

        [DataMember]
        public uint oid;
        [DataMember]
        public string filename;
        [DataMember]
        public string origname;
        [DataMember]
        public bool email;
        [DataMember]
        public string fileformat;
        [DataMember]
        public Options options = new Options();
    }
}
