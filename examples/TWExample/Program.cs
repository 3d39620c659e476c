/*
 * Runs the client against a live server in a fixed order: it logs in, prints session, object,
 * group, project, permission, role and value-store listings, uploads the text file and starts an
 * English-to-German analysis of it for the given oid. It then polls the task list until that task
 * has a result, fetches the result file and prints it. A failed login, upload, analysis start or
 * task-list poll ends with exit code 1. A failure of the listing calls is only printed, and the
 * run goes on.
 */
namespace LTBSDK.TW.Example
{
    using LTBSDK.TW.Results;
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Short example of the client: TWExample.exe server user password tenancy textfile oid
    /// </summary>
    class Program
    {
        /// <summary>
        /// Expects six arguments: server, user, password, tenancy, text file and oid. Fewer
        /// arguments throw IndexOutOfRangeException.
        /// </summary>
        static int Main(string[] args)
        {
            TWRpc rpc = new TWRpc(args[0]);
            // The oid is parsed before Login is called, so an oid that is not a uint throws before
            // any login attempt.
            uint oid = uint.Parse(args[5]);

            // Every later step depends on this call, so a failure here returns 1 at once.
            BaseResult<Results.Login> login = rpc.Login(new Params.Login { username = args[1], password = args[2], tenancy = args[3] });
            if (!Check("login", login))
                return 1;
            Console.WriteLine("Logged in as uid {0}", login.result.uid);

            BaseResult<Sessioninfo> info = rpc.Sessioninfo();
            if (Check("sessioninfo", info))
                Console.WriteLine("Session: {0} of tenancy {1} ({2})", info.result.username, info.result.tenancy, info.result.tid);

            BaseResult<Results.ObjectGet> item = rpc.ObjectGet(new Params.ObjectGet { oid = oid, with_perms = true });
            if (Check("object_get", item))
                Console.WriteLine("Object {0}: {1} ({2}, {3}), permissions: {4}", item.result.oid, item.result.name, item.result.type,
                    item.result.description, string.Join(", ", item.result.permissions.Select(p => p.displayname)));

            BaseResult<GroupListR> groups = rpc.grouplist(new Params.GroupList());
            if (Check("grouplist", groups))
                groups.result.grouplist.ForEach(g => Console.WriteLine("Group: {0}", g));

            BaseResult<ProjectListR> projects = rpc.projectlist(new Params.ProjectList());
            if (Check("projectlist", projects))
                projects.result.projectlist.ForEach(p => Console.WriteLine("Project: {0}", p));

            BaseResult<PermissionListR> permissions = rpc.permlist(new Params.PermissionsList());
            if (Check("permlist", permissions))
                permissions.result.permissionlist.ForEach(p => Console.WriteLine("Permission {0}: {1} ({2})", p.id, p.name, p.description));

            BaseResult<RoleListR> roles = rpc.rolelist(new Params.RoleList());
            if (Check("rolelist", roles))
                roles.result.rolelist.ForEach(r => Console.WriteLine("Role {0}: {1}{2}", r.id, r.name, r.may_assign ? " (may assign)" : ""));

            BaseResult<ValueStoreListR> values = rpc.ValueStorelist(new Params.ValueStoreList());
            if (Check("valuestorelist", values))
                values.result.valuestore.ForEach(v => Console.WriteLine("Value {0} of object {1}: {2}", v.key, v.objectid, v.comment));

            // The server answers with its own name for the upload. Analysis refers to that name,
            // not to the local path.
            BaseResult<SendFile> sent = rpc.SendFile(args[4]);
            if (!Check("sendfile", sent))
                return 1;
            Console.WriteLine("Uploaded {0} as {1}", args[4], sent.result.filename);

            // Only the name part of the path is sent as origname, so "C:\docs\a.txt" gives
            // "a.txt". The options object and its targetlans list are used without being created
            // here.
            Params.Analysis analysis = new Params.Analysis { oid = oid, filename = sent.result.filename, origname = Path.GetFileName(args[4]) };
            analysis.options.sourcelan = "en";
            analysis.options.targetlans.Add("de");
            BaseResult<Results.Analysis> started = rpc.Analysis(analysis);
            if (!Check("analysis", started))
                return 1;
            Console.WriteLine("Analysis task {0} started", started.result.task);

            // Asks for the one task started above, including its progress and whether it is queued
            // or finished.
            Params.TaskList query = new Params.TaskList { with_progress = true, show_queued = true, show_finished = true };
            query.tasks.Add(started.result.task);
            Results.TaskList.Task task;
            do
            {
                // Sleeping first puts 200 ms between the start and the first poll, and between
                // each later poll.
                Thread.Sleep(200);
                BaseResult<Results.TaskList> list = rpc.TaskList(query);
                if (!Check("task_list", list))
                    return 1;
                // Single throws unless the list holds exactly one task.
                task = list.result.tasks.Single();
                Console.WriteLine("Task {0}: {1}%, {2} waiting, {3} processing", task.taskstate.task, task.progress.percent,
                    list.result.waiting_tasks, list.result.processing_tasks);
            }
            while (task.taskresult == null);

            // The result is read back from a local file named as on the server, relative to the
            // working directory. The first argument is therefore where the file is saved.
            // GetFile's return value is not checked.
            rpc.GetFile(task.taskresult.filename, new Params.GetFile { filename = task.taskresult.filename, taskid = task.taskstate.task });
            Console.WriteLine("Saved {0} ({1} bytes):", task.taskresult.filename, task.taskresult.filesize);
            Console.Write(File.ReadAllText(task.taskresult.filename));
            return 0;
        }

        /// <summary>
        /// Success is decided by err alone. When err is set, it and error_code are printed, and the
        /// method returns false.
        /// </summary>
        static bool Check<T>(string call, BaseResult<T> result)
        {
            if (result.err != null)
                Console.WriteLine("{0} failed: {1} ({2})", call, result.err, result.error_code);
            return result.err == null;
        }
    }
}
