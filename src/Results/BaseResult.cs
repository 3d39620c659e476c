/*
 * Wrapper for every JSON reply. TWRpc.Login treats a null err as success, and result carries the
 * method-specific payload.
 */
namespace LTBSDK.TW.Results
{
    using System.Runtime.Serialization;

    [DataContract]
    public class BaseResult<T>
    {
        [DataMember]
        public string err;
        [DataMember]
        public string error_code;
        [DataMember]
        public string method;
        [DataMember]
        public T result;
    }
}
