/*
 * Runs xUnit tests that drive a TWRpc client against a real TWServer, which listens on a free
 * loopback port and reads its data from data.json beside the test binaries. TWServerFixture starts
 * the server once for the test class and stops it in Dispose. Most tests call LoggedIn first so
 * that their object, list, upload and task calls run within a session. The upload test chains its
 * calls in order: SendFile returns a server filename, Analysis on that file returns a task id,
 * TaskList is polled until the task has a result, and GetFile downloads the report that result
 * names.
 */
namespace LTBSDK.TW.Tests
{
    using LTBSDK.TW.Results;
    using LTBSDK.TW.Server;
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using Xunit;

    public class TWServerFixture : IDisposable
    {
        public readonly string Host;
        private readonly TWServer server;

        public TWServerFixture()
        {
            int port = FreePort();

            Host = "http://localhost:" + port;
            // data.json is resolved against the AppDomain base directory, so the file has to be
            // present in the test output folder.
            server = new TWServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.Start();
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick an unused loopback port; the probe is stopped so that the
            // number can be handed to the server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    public class TWRpcTests : IClassFixture<TWServerFixture>
    {
        private readonly TWRpc rpc;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own TWRpc, while the
        /// fixture and its server are shared.
        /// </summary>
        public TWRpcTests(TWServerFixture fixture)
        {
            rpc = new TWRpc(fixture.Host);
        }

        /// <summary>
        /// Asserting here makes a rejected login fail the test at once rather than in a later call;
        /// the same client is returned.
        /// </summary>
        private TWRpc LoggedIn()
        {
            Assert.Null(rpc.Login(new Params.Login { username = "anna", password = "secret", tenancy = "demo" }).err);
            return rpc;
        }

        [Fact]
        public void LoginOpensSessionThatSessioninfoNames()
        {
            BaseResult<Results.Login> login = rpc.Login(new Params.Login { username = "ben", password = "letmein", tenancy = "demo" });
            Assert.Null(login.err);
            Assert.Equal(8u, login.result.uid);

            BaseResult<Sessioninfo> info = rpc.Sessioninfo();
            Assert.True(info.result.loggedin);
            Assert.Equal("ben", info.result.username);
        }

        [Fact]
        public void FailedLoginSetsErrAndLeavesNoSession()
        {
            // Both attempts must fail: one has a wrong password, the other the right password with
            // another tenancy.
            Assert.NotNull(rpc.Login(new Params.Login { username = "anna", password = "wrong", tenancy = "demo" }).err);
            Assert.NotNull(rpc.Login(new Params.Login { username = "anna", password = "secret", tenancy = "other" }).err);

            // With no successful login on this client, Sessioninfo is expected to give err and a
            // null result.
            BaseResult<Sessioninfo> info = rpc.Sessioninfo();
            Assert.NotNull(info.err);
            Assert.Null(info.result);
        }

        [Fact]
        public void ObjectGetReadsObjectAndPermissionsOnlyWhenAsked()
        {
            LoggedIn();
            BaseResult<Results.ObjectGet> withPerms = rpc.ObjectGet(new Params.ObjectGet { oid = 20, with_perms = true });
            Assert.Equal("EN-DE general", withPerms.result.name);
            Assert.True(withPerms.result.aliaspermissions.allow_import);
            Assert.Equal(new[] { "read", "import" }, withPerms.result.permissions.Select(p => p.name));

            // Leaving with_perms unset gives null permissions, and an unknown oid such as 99 gives
            // err.
            Assert.Null(rpc.ObjectGet(new Params.ObjectGet { oid = 20 }).result.permissions);
            Assert.NotNull(rpc.ObjectGet(new Params.ObjectGet { oid = 99 }).err);
        }

        [Fact]
        public void GroupAndProjectListsGiveRequestedFields()
        {
            LoggedIn();
            // Without fields, each group comes back as semicolon-separated name=value pairs; with
            // fields = "oname" only that pair appears.
            Assert.Equal(new[] { "oid=1;oparent=0;oname=Translators;odescription=All translators", "oid=2;oparent=1;oname=Reviewers;odescription=Second readers" },
                rpc.grouplist(new Params.GroupList()).result.grouplist);
            Assert.Equal(new object[] { "oname=Manuals", "oname=Website" }, rpc.projectlist(new Params.ProjectList { fields = "oname" }).result.projectlist);
        }

        [Fact]
        public void PermissionRoleAndValueStoreLists()
        {
            LoggedIn();
            Assert.Equal(new uint[] { 1, 2, 3 }, rpc.permlist(new Params.PermissionsList()).result.permissionlist.Select(p => p.id));
            Assert.Equal(3, rpc.rolelist(new Params.RoleList()).result.rolelist.Count);
            // The default call lists all 3 roles, while list_all = false narrows the list to two.
            Assert.Equal(new[] { "Translator", "Reviewer" }, rpc.rolelist(new Params.RoleList { list_all = false }).result.rolelist.Select(r => r.name));
            Assert.Equal(new[] { "ignorelist", "qa-profile" }, rpc.ValueStorelist(new Params.ValueStoreList()).result.valuestore.Select(v => v.key));
            // The default appname yields two keys, and "Other" selects a store holding only
            // "theme".
            Assert.Equal("theme", rpc.ValueStorelist(new Params.ValueStoreList { appname = "Other" }).result.valuestore.Single().key);
        }

        [Fact]
        public void UploadedFileIsAnalysedAndItsReportDownloaded()
        {
            LoggedIn();
            string source = Path.GetTempFileName();
            File.WriteAllText(source, "One two three.\n\nFour five.\n");
            BaseResult<SendFile> sent = rpc.SendFile(source);
            Assert.Null(sent.err);

            Params.Analysis analysis = new Params.Analysis { oid = 10, filename = sent.result.filename, origname = "source.txt" };
            analysis.options.sourcelan = "en";
            uint task = rpc.Analysis(analysis).result.task;

            Params.TaskList query = new Params.TaskList { with_progress = true, show_finished = true };
            query.tasks.Add(task);
            Results.TaskList.Task listed = null;
            // Sleeping in the loop increment gives up to 50 polls 100 ms apart, about 5 seconds,
            // and the loop stops once the task is listed with a taskresult.
            for (int i = 0; i < 50 && (listed == null || listed.taskresult == null); i++, Thread.Sleep(100))
                listed = rpc.TaskList(query).result.tasks.SingleOrDefault();
            Assert.True(listed.taskresult.success);
            Assert.Equal(100u, listed.progress.percent);
            // Without show_finished, the finished task is expected to be left out of the list.
            Assert.Empty(rpc.TaskList(new Params.TaskList { tasks = { task } }).result.tasks);

            string report = Path.GetTempFileName();
            rpc.GetFile(report, new Params.GetFile { filename = listed.taskresult.filename, taskid = task });
            // The source has two sentences split by a blank line and five words, which gives the
            // expected segment and word counts.
            Assert.Equal(listed.taskresult.filesize, (uint)new FileInfo(report).Length);
            Assert.Contains("Segments: 2\r\nWords: 5", File.ReadAllText(report));

            // Analysing a filename that was never uploaded is expected to set err.
            Assert.NotNull(rpc.Analysis(new Params.Analysis { filename = "missing.txt" }).err);
        }
    }
}
