/*
 * Tests the installer against a local HTTP server. The fixture copies stubs/updates into a fresh
 * temporary root and appends a manifest entry that points above the install folder. It redirects
 * the desktop and config folders into that root, starts python3's http.server on a free port and
 * writes the server's URLs into the shared LauncherConfiguration singleton. Each test runs
 * DoInstall into its own subfolder of the root and checks the files, configuration and shortcut it
 * writes. The error test changes the shared URLs to provoke 404 answers and an unreachable server,
 * and restores them in finally blocks because every test of the class sees the same singleton.
 */
namespace Install.Tests
{
    using Garveno.Linguistics.LTB.Launcher;
    using Install.Wizard;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Serves a copy of stubs/updates with python3 -m http.server, its manifest holding one more entry that resolves
    /// outside the install folder, and gives the install the Desktop and AddIns folders it looks for
    /// </summary>
    public class UpdatesServerFixture : IDisposable
    {
        /// <summary>
        /// Unique for each fixture instance. Dispose deletes it with everything under it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ltb-install-" + Guid.NewGuid().ToString("N"));
        private readonly Process server;

        public UpdatesServerFixture()
        {
            string updates = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up until it finds the folder holding LTB.slnx. TrimEnd matters because
            // GetDirectoryName("/a/b/") gives "/a/b", the same folder. If no such folder exists,
            // the walk reaches null and Path.Combine throws.
            while (!File.Exists(Path.Combine(updates, "LTB.slnx")))
                updates = Path.GetDirectoryName(updates.TrimEnd('/'));
            updates = Path.Combine(updates, "stubs", "updates");

            string served = Path.Combine(Root, "served");
            foreach (string file in Directory.GetFiles(updates, "*", SearchOption.AllDirectories))
            {
                // Keeps the path relative to stubs/updates, so
                // ".../stubs/updates/install/Manifest.xml" is copied to
                // Root/served/install/Manifest.xml.
                string copy = served + file.Substring(updates.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            string manifest = Path.Combine(served, "install", "Manifest.xml");
            // For an install into Root/fresh/, "../escaped.txt" resolves to Root/escaped.txt. The
            // fresh-install test asserts that no file lands there.
            File.WriteAllText(manifest, File.ReadAllText(manifest).Replace("</manifest>", "  <f p=\"../escaped.txt\" />\n</manifest>"));
            File.WriteAllText(Path.Combine(served, "escaped.txt"), "outside");

            // Points the desktop and config lookups into Root. The AddIns folder is created up
            // front because the install looks for it there.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Directory.CreateDirectory(Path.Combine(Root, "Desktop")).FullName);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Directory.CreateDirectory(Path.Combine(Root, "config", "Microsoft", "AddIns"));

            int port = LTBSDK.TW.Tests.TWServerFixture.FreePort();
            server = Process.Start(new ProcessStartInfo("python3", string.Format("-m http.server {0} --bind 127.0.0.1 --directory \"{1}\"", port, served)) { UseShellExecute = false });
            // Waits at most 100 tries of 100 ms each, about 10 seconds. If the server never
            // accepts, the constructor still returns and the tests fail on their downloads.
            for (int i = 0; i < 100 && !Accepts(port); i++)
                Thread.Sleep(100);

            LauncherConfiguration.Instance.SetValue("InstallUrl", string.Format("http://127.0.0.1:{0}/install/", port));
            LauncherConfiguration.Instance.SetValue("BuildUpdateUrl", string.Format("http://127.0.0.1:{0}/build/", port));
        }

        private static bool Accepts(int port)
        {
            try
            {
                // The TcpClient constructor connects at once. A refused connection throws
                // SocketException, which is read as "not yet listening".
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            server.Kill();
            Directory.Delete(Root, true);
        }
    }

    public class InstallTests : IClassFixture<UpdatesServerFixture>
    {
        private readonly UpdatesServerFixture fixture;

        public InstallTests(UpdatesServerFixture fixture)
        {
            this.fixture = fixture;
        }

        private string Install(string folder, bool isDev)
        {
            // The trailing "/" lets installed + "Launcher.exe" and the InstallDirectory value
            // checked below match as exact strings.
            string installPath = Path.Combine(fixture.Root, folder) + "/";
            Assert.Equal("Installation completed successfully.", new _05_Install().DoInstall(installPath, isDev));
            return installPath;
        }

        [Fact]
        public void FreshInstallLandsListedFilesConfigurationAndShortcut()
        {
            string installed = Install("fresh", false);

            Assert.Equal("placeholder for Help/LTBHelper.xla\n", File.ReadAllText(Path.Combine(installed, "Help", "LTBHelper.xla")));
            Assert.True(File.Exists(Path.Combine(installed, "Support", "Languages", "de-DE.xml")));
            Assert.True(File.Exists(Path.Combine(installed, "Launcher.exe")));
            Assert.True(Directory.Exists(Path.Combine(installed, "Support", "User", "IgnoreLists", "Untranslated")));
            Assert.True(File.Exists(Path.Combine(fixture.Root, "config", "Microsoft", "AddIns", "LTBHelper.xla")));
            // Left out without the developer flag. Compare
            // DeveloperInstallLandsDeveloperOnlyFiles.
            Assert.False(File.Exists(Path.Combine(installed, "Tools", "DevTools.dll")));
            Assert.False(File.Exists(Path.Combine(fixture.Root, "escaped.txt")));

            Assert.Contains("Key=\"InstallDirectory\" Value=\"" + installed + "\"", File.ReadAllText(Path.Combine(installed, "LauncherConfiguration.xml")));

            byte[] link = File.ReadAllBytes(Path.Combine(fixture.Root, "Desktop", "Linguistic Toolbox 3.lnk"));
            // 0x4C is the header size that ShellShortcut writes first. Offset 0x3C is ShowCommand,
            // where 1 stands for a normal window.
            Assert.Equal(0x4C, BitConverter.ToInt32(link, 0));
            Assert.Equal(1, BitConverter.ToInt32(link, 0x3C));
            // LinkInfo begins right after the 0x4C-byte header. Its field at +0x1C is the Unicode
            // local base path offset, so target points at the UTF-16 target path.
            int target = 0x4C + BitConverter.ToInt32(link, 0x4C + 0x1C);
            Assert.StartsWith(installed + "Launcher.exe\0", Encoding.Unicode.GetString(link, target, link.Length - target));
        }

        [Fact]
        public void DeveloperInstallLandsDeveloperOnlyFiles()
        {
            string installed = Install("developer", true);

            Assert.True(File.Exists(Path.Combine(installed, "Tools", "DevTools.dll")));
        }

        [Fact]
        public void UpdatesServerErrorsAreReportedNotThrown()
        {
            // install/ holds none of the listed files: each download is answered 404
            string buildUpdateUrl = LauncherConfiguration.Instance.GetValue("BuildUpdateUrl");
            // The original value is kept and restored in finally, because the fixture's singleton
            // is shared with the other tests.
            LauncherConfiguration.Instance.SetValue("BuildUpdateUrl", LauncherConfiguration.Instance.GetValue("InstallUrl"));
            List<Form> shown = new List<Form>();
            bool installing = true;
            // Closes every newly opened form on its own thread through Invoke, so that message
            // boxes cannot block DoInstall. It records each form so its Text, the caption, can be
            // checked afterwards.
            Thread closer = new Thread(() =>
            {
                // Volatile reads make sure the loop sees the stop flag set in finally.
                while (Volatile.Read(ref installing))
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Except(shown).ToList())
                    {
                        shown.Add(box);
                        box.Invoke(new Action(box.Close));
                    }
                    Thread.Sleep(50);
                }
            });
            closer.Start();
            try
            {
                string installed = Install("lacking", false);
                Assert.True(File.Exists(Path.Combine(installed, "Launcher.exe")));
            }
            finally
            {
                Volatile.Write(ref installing, false);
                // Joining before the assertions ensures that shown holds every form the thread
                // closed.
                closer.Join();
                LauncherConfiguration.Instance.SetValue("BuildUpdateUrl", buildUpdateUrl);
            }
            Assert.Contains("Error while contacting updates server", shown.Select(box => box.Text));

            string installUrl = LauncherConfiguration.Instance.GetValue("InstallUrl");
            // A newly picked free port has nothing listening, so the install URL cannot be
            // reached.
            LauncherConfiguration.Instance.SetValue("InstallUrl", string.Format("http://127.0.0.1:{0}/install/", LTBSDK.TW.Tests.TWServerFixture.FreePort()));
            try
            {
                Assert.StartsWith("Setup Wizard could not reach the updates server.",
                    new _05_Install().DoInstall(Path.Combine(fixture.Root, "unreached") + "/", false));
            }
            finally
            {
                LauncherConfiguration.Instance.SetValue("InstallUrl", installUrl);
            }
        }
    }
}
