/*
 * Reply of task_list: counts of waiting and processing tasks, plus one Task per entry. Each Task
 * splits into three nested objects: TaskState for identity and scheduling, TaskResult for the
 * outcome and output file, and Progress for percentages and counters. Any nested object stays null
 * when its key is absent from the JSON. TaskResult.filename together with TaskState.task matches
 * the two fields of a GetFile request.
 */
namespace LTBSDK.TW.Results
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class TaskList
    {
        /// <summary>
        /// The times are kept as the strings sent by the server, so callers parse them if they need
        /// dates.
        /// </summary>
        [DataContract]
        public class TaskState
        {
            [DataMember]
            public string time;
            [DataMember]
            public uint task;
            [DataMember]
            public string started;
            [DataMember]
            public string queued;
            [DataMember]
            public string finished;
            [DataMember]
            public string priority;
            [DataMember]
            public string taskname;
            [DataMember]
            public string uname;
            [DataMember]
            public uint pid;
            [DataMember]
            public string projectname;
        }

        /// <summary>
        /// filesize is a uint, so it holds values up to about 4 GB.
        /// </summary>
        [DataContract]
        public class TaskResult
        {
            [DataMember]
            public bool success;
            [DataMember]
            public bool sent_as_email;
            [DataMember]
            public string note;
            [DataMember]
            public string filename;
            [DataMember]
            public uint filesize;
        }

        /// <summary>
        /// Timing fields stay strings, while percent and each count/total pair are unsigned
        /// integers.
        /// </summary>
        [DataContract]
        public class Progress
        {
            [DataMember]
            public string elapsed;
            [DataMember]
            public string eta;
            [DataMember]
            public uint percent;
            [DataMember]
            public uint fpercent;
            [DataMember]
            public uint fcount;
            [DataMember]
            public uint ftotal;
            [DataMember]
            public uint bcount;
            [DataMember]
            public uint btotal;
            [DataMember]
            public uint fbcount;
            [DataMember]
            public uint fbtotal;
            [DataMember]
            public string fname;
        }

        /// <summary>
        /// Groups the three nested objects for one task entry.
        /// </summary>
        [DataContract]
        public class Task
        {
            [DataMember]
            public TaskState taskstate;
            [DataMember]
            public TaskResult taskresult;
            [DataMember]
            public Progress progress;
        }

        [DataMember]
        public uint waiting_tasks;
        [DataMember]
        public uint processing_tasks;
        [DataMember]
        public List<Task> tasks;
    }
}
