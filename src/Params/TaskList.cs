/*
 * Parameters for task_list. The tasks list starts empty, so it serializes as [] when no ids are
 * added, and the three flags default to false.
 */
namespace LTBSDK.TW.Params
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class TaskList
    {
        [DataMember]
        public bool with_progress;
        [DataMember]
        public List<uint> tasks = new List<uint>();
        [DataMember]
        public bool show_queued;
        [DataMember]
        public bool show_finished;
    }
}
