/*
 * Reply of the analysis RPC, holding a task id like those TaskList filters by and GetFile takes.
 */
namespace LTBSDK.TW.Results
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Analysis
    {
        [DataMember]
        public uint task;
    }
}
