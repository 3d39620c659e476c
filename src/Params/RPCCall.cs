/*
 * Envelope that SendRequest and GetFile serialize as the JSON request body: the method name plus
 * its typed parameters object.
 */
namespace LTBSDK.TW.Params
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class RPCCall<T>
    {
        [DataMember]
        public string method;
        [DataMember]
        public T parameters;
    }
}
