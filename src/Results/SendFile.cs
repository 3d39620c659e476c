/*
 * Reply of the upload in TWRpc.SendFile, holding a file name.
 */
namespace LTBSDK.TW.Results
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SendFile
    {
        [DataMember]
        public string filename;
    }
}
