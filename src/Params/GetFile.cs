/*
 * Request parameters for the getfile download: a file name plus a task id.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GetFile
    {
        [DataMember]
        public string filename;
        [DataMember]
        public uint taskid;
    }
}
