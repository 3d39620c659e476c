// Stand-in for the translation-workspace JSON-RPC server that LTBSDK's TWRpc calls, written from those calls
// and the Params/Results classes: accounts, objects, permissions, roles and value store come from data.json;
// uploads, analysis tasks and their result files live in a temporary folder.
namespace LTBSDK.TW.Server
{
    using LTBSDK.TW.Results;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class TWServer
    {
        [DataContract]
        private class Call
        {
            [DataMember]
            public string method;
        }

        [DataContract]
        private class Call<T> : Call
        {
            [DataMember]
            public T parameters;
        }

        [DataContract]
        private class Account : Params.Login
        {
            [DataMember]
            public uint uid;
            [DataMember]
            public string tid;
        }

        [DataContract]
        private class Store
        {
            [DataMember]
            public string appname;
            [DataMember]
            public List<ValueStore> entries;
        }

        [DataContract]
        private class Data
        {
            [DataMember]
            public List<Account> accounts;
            [DataMember]
            public List<ObjectGet> objects;
            [DataMember]
            public List<Permission> permissions;
            [DataMember]
            public List<Role> rolelist;
            [DataMember]
            public List<Store> valuestore;
        }

        private readonly object sync = new object();
        private readonly HttpListener listener = new HttpListener();
        private readonly Data data;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "TWServer-" + Guid.NewGuid().ToString("N"));
        private readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        private readonly HashSet<string> uploads = new HashSet<string>();
        private readonly List<TaskList.Task> tasks = new List<TaskList.Task>();
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public TWServer(int port, string dataFile)
        {
            using (FileStream stream = File.OpenRead(dataFile))
                data = (Data)new DataContractJsonSerializer(typeof(Data)).ReadObject(stream);
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
        }

        public static void Main(string[] args)
        {
            new TWServer(int.Parse(args[0]), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")).Start();
            Console.WriteLine("Listening on http://localhost:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
            new Thread(() => { foreach (Action work in queue.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
            queue.CompleteAdding();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, Fail<object>(null, "ERROR", e.Message));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            MemoryStream body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            byte[] bytes = body.ToArray();
            string path = context.Request.Url.AbsolutePath;
            string method = path == "/jrs2/sendfile" ? "sendfile" : Read<Call>(bytes).method;

            Account account = null;
            string sid = context.Request.QueryString["sid"];
            lock (sync)
            {
                if (method == "login")
                {
                    Reply(context, Login(ReadCall<Params.Login>(bytes).parameters));
                    return;
                }
                if (sid == null || !sessions.TryGetValue(sid, out account))
                {
                    Reply(context, Fail<object>(method, "NO_SESSION", "Not logged in"));
                    return;
                }

                if (path == "/jrs2/sendfile")
                    Reply(context, Upload(bytes, context.Request.ContentType));
                else if (path == "/jrs2/getfile")
                    SendResultFile(context, ReadCall<Params.GetFile>(bytes).parameters);
                else if (method == "sessioninfo")
                    Reply(context, Ok(method, new Sessioninfo { loggedin = true, uid = account.uid, username = account.username, tenancy = account.tenancy, tid = account.tid }));
                else if (method == "object_get")
                    Reply(context, GetObject(ReadCall<Params.ObjectGet>(bytes).parameters));
                else if (method == "analysis")
                    Reply(context, Analysis(account, ReadCall<Params.Analysis>(bytes).parameters));
                else if (method == "task_list")
                    Reply(context, ListTasks(ReadCall<Params.TaskList>(bytes).parameters));
                else if (method == "grouplist")
                    Reply(context, Ok(method, new GroupListR { grouplist = ListObjects("group", ReadCall<Params.GroupList>(bytes).parameters.fields) }));
                else if (method == "projectlist")
                    Reply(context, Ok(method, new ProjectListR { projectlist = ListObjects("project", ReadCall<Params.ProjectList>(bytes).parameters.fields).Cast<object>().ToList() }));
                else if (method == "permlist")
                    Reply(context, Ok(method, new PermissionListR { permissionlist = data.permissions }));
                else if (method == "rolelist")
                {
                    bool all = ReadCall<Params.RoleList>(bytes).parameters.list_all;
                    Reply(context, Ok(method, new RoleListR { rolelist = data.rolelist.Where(r => all || r.may_assign).ToList() }));
                }
                else if (method == "valuestorelist")
                {
                    string appname = ReadCall<Params.ValueStoreList>(bytes).parameters.appname;
                    Reply(context, Ok(method, new ValueStoreListR { valuestore = data.valuestore.Where(s => s.appname == appname).SelectMany(s => s.entries).ToList() }));
                }
                else
                    Reply(context, Fail<object>(method, "UNKNOWN_METHOD", "Unknown method " + method));
            }
        }

        private BaseResult<Login> Login(Params.Login parameters)
        {
            Account account = data.accounts.FirstOrDefault(a => a.username == parameters.username && a.password == parameters.password && a.tenancy == parameters.tenancy);
            if (account == null)
                return Fail<Login>("login", "LOGIN_FAILED", "Wrong username, password or tenancy");

            string sid = Guid.NewGuid().ToString("N");
            sessions[sid] = account;
            return Ok("login", new Login { activated = true, tenant_active = true, sid = sid, uid = account.uid });
        }

        private BaseResult<ObjectGet> GetObject(Params.ObjectGet parameters)
        {
            ObjectGet found = data.objects.FirstOrDefault(o => o.oid == parameters.oid);
            if (found == null)
                return Fail<ObjectGet>("object_get", "NOT_FOUND", "No object " + parameters.oid);

            ObjectGet copy = Read<ObjectGet>(Write(found));
            if (!parameters.with_perms)
                copy.permissions = null;
            return Ok("object_get", copy);
        }

        /// <summary>
        /// Each object of the type as one string of the requested fields
        /// </summary>
        private List<string> ListObjects(string type, string fields)
        {
            string[] names = (string.IsNullOrEmpty(fields) ? "oid,oparent,oname,odescription" : fields).Split(',');
            return data.objects.Where(o => o.type == type)
                .Select(o => string.Join(";", names.Select(n => n + "=" + Field(o, n.Trim()))))
                .ToList();
        }

        private static object Field(ObjectGet o, string name)
        {
            switch (name)
            {
                case "oid": return o.oid;
                case "oparent": return o.parent;
                case "oname": return o.name;
                case "odescription": return o.description;
                case "otype": return o.type;
                default: return "";
            }
        }

        private BaseResult<SendFile> Upload(byte[] body, string contentType)
        {
            // One file part of a multipart/form-data body, read one character a byte
            string boundary = "\r\n--" + contentType.Substring(contentType.IndexOf("boundary=") + 9);
            string text = Encoding.GetEncoding("iso-8859-1").GetString(body);
            int start = text.IndexOf("\r\n\r\n") + 4;
            int end = text.IndexOf(boundary, start);
            string original = Regex.Match(text.Substring(0, start), "filename=\"([^\"]*)\"").Groups[1].Value;

            string name = string.Format("{0}_{1}", uploads.Count + 1, Path.GetFileName(original));
            using (FileStream file = File.Create(Path.Combine(folder, name)))
                file.Write(body, start, end - start);
            uploads.Add(name);
            return Ok("sendfile", new SendFile { filename = name });
        }

        private BaseResult<Analysis> Analysis(Account account, Params.Analysis parameters)
        {
            if (parameters.filename == null || !uploads.Contains(parameters.filename))
                return Fail<Analysis>("analysis", "NOT_FOUND", "No uploaded file " + parameters.filename);

            ObjectGet project = data.objects.FirstOrDefault(o => o.oid == parameters.oid);
            TaskList.Task task = new TaskList.Task
            {
                taskstate = new TaskList.TaskState
                {
                    task = (uint)tasks.Count + 1,
                    taskname = "analysis",
                    uname = account.username,
                    pid = parameters.oid,
                    projectname = project == null ? null : project.name,
                    queued = Now(),
                    priority = "normal"
                },
                progress = new TaskList.Progress { ftotal = 1, fname = parameters.origname }
            };
            tasks.Add(task);
            queue.Add(() => Analyse(task, Path.Combine(folder, parameters.filename), parameters));
            return Ok("analysis", new Analysis { task = task.taskstate.task });
        }

        /// <summary>
        /// Counts the segments (non-empty lines) and words of the file and writes that report as the task's result file
        /// </summary>
        private void Analyse(TaskList.Task task, string file, Params.Analysis parameters)
        {
            lock (sync)
                task.taskstate.started = Now();

            string[] lines = File.ReadAllLines(file);
            int segments = 0, words = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                int count = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
                if (count > 0)
                    segments++;
                words += count;
                lock (sync)
                    task.progress.percent = task.progress.fpercent = (uint)((i + 1) * 100 / lines.Length);
            }

            string report = string.Format("Analysis of {0}\r\nSource language: {1}\r\nTarget languages: {2}\r\nSegments: {3}\r\nWords: {4}\r\n",
                parameters.origname, parameters.options.sourcelan, string.Join(", ", parameters.options.targetlans), segments, words);
            string name = string.Format("analysis_{0}.txt", task.taskstate.task);
            File.WriteAllText(Path.Combine(folder, name), report);

            lock (sync)
            {
                task.taskresult = new TaskList.TaskResult { success = true, filename = name, filesize = (uint)new FileInfo(Path.Combine(folder, name)).Length };
                task.progress.percent = task.progress.fpercent = 100;
                task.progress.fcount = 1;
                task.taskstate.finished = Now();
            }
        }

        private BaseResult<TaskList> ListTasks(Params.TaskList parameters)
        {
            return Ok("task_list", new TaskList
            {
                waiting_tasks = (uint)tasks.Count(t => t.taskstate.started == null),
                processing_tasks = (uint)tasks.Count(t => t.taskstate.started != null && t.taskstate.finished == null),
                tasks = tasks
                    .Where(t => parameters.tasks.Count == 0 || parameters.tasks.Contains(t.taskstate.task))
                    .Where(t => t.taskstate.finished != null ? parameters.show_finished : t.taskstate.started != null || parameters.show_queued)
                    .Select(t => new TaskList.Task { taskstate = t.taskstate, taskresult = t.taskresult, progress = parameters.with_progress ? t.progress : null })
                    .ToList()
            });
        }

        private void SendResultFile(HttpListenerContext context, Params.GetFile parameters)
        {
            TaskList.Task task = tasks.FirstOrDefault(t => t.taskstate.task == parameters.taskid && t.taskresult != null);
            if (task == null)
            {
                context.Response.StatusCode = 404;
                Reply(context, Fail<object>("getfile", "NOT_FOUND", "No result file for task " + parameters.taskid));
                return;
            }
            byte[] file = File.ReadAllBytes(Path.Combine(folder, task.taskresult.filename));
            context.Response.ContentType = "application/octet-stream";
            context.Response.OutputStream.Write(file, 0, file.Length);
            context.Response.Close();
        }

        private static BaseResult<T> Ok<T>(string method, T result)
        {
            return new BaseResult<T> { method = method, result = result };
        }

        private static BaseResult<T> Fail<T>(string method, string code, string message)
        {
            return new BaseResult<T> { method = method, error_code = code, err = message };
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static Call<T> ReadCall<T>(byte[] json)
        {
            return Read<Call<T>>(json);
        }

        private static T Read<T>(byte[] json) where T : class
        {
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(json));
        }

        private static byte[] Write<T>(T value)
        {
            MemoryStream stream = new MemoryStream();
            new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
            return stream.ToArray();
        }

        private static void Reply<T>(HttpListenerContext context, BaseResult<T> result)
        {
            byte[] json = Write(result);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(json, 0, json.Length);
            context.Response.Close();
        }
    }
}
