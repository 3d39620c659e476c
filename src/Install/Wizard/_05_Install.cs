/*
 * Runs the install step of a setup wizard as a WinForms user control. DoInstall checks the target
 * folder and confirms that the updates server answers. It then fetches an XML manifest twice and
 * hands each one to PerformUpdate, which downloads the listed files into the install folder. Each
 * file is fetched by DownloadFile on a background thread that the UI thread starts and joins at
 * once, so downloads run one at a time while the label and progress bar refresh through
 * Application.DoEvents. The static fields carry state between these steps: GetServerManifest must
 * fill _manifest before PerformUpdate reads it, and PerformUpdate sets _path before each
 * DownloadFile run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Garveno.Linguistics.LTB.Launcher;

namespace Install.Wizard
{
    /// <summary>
    /// Control used to install LTB.
    /// This version contacts the LTB updates server to retrieve the latest information. 
    /// </summary>
    public class _05_Install : UserControl
    {
        /// <summary>
        /// Target folder chosen by the caller and set by DoInstall; many file paths are built by
        /// appending relative names to it, so it is expected to end with a backslash.
        /// </summary>
        private static string _installpath;
        /// <summary>
        /// Relative path of the file DownloadFile should fetch next; PerformUpdate sets it just
        /// before starting each download thread, because the thread's start delegate takes no
        /// argument.
        /// </summary>
        private static string _path;
        /// <summary>
        /// Older install location under Program Files; files listed in a manifest are deleted from
        /// here, and its empty folders are removed near the end of DoInstall.
        /// </summary>
        private static string _oldpath;

        /// <summary>
        /// Manifest most recently loaded by GetServerManifest; child elements of its root named f
        /// list the files, with attribute p for the relative path, d for folders and x for
        /// restricted entries.
        /// </summary>
        private static XmlDocument _manifest;
        /// <summary>
        /// When true, PerformUpdate also downloads entries marked x="true".
        /// </summary>
        static bool isDeveloper;

        public _05_Install()
        {
            InitializeComponent();
            // Fixed path, independent of the folder passed to DoInstall; the two are compared
            // later to decide whether the old folder gets cleaned.
            _oldpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Garveno\\Linguistic Toolbox");
        }

        /// <summary>
        /// Use to initialize UI, and start the installation
        /// </summary>
        public string DoInstall(string installPath, bool isDev)
        {
            // Returns a message for the wizard to show: the success text when every step ran,
            // otherwise the cancel or error text of the first step that stopped the run; message
            // holds each GetServerManifest result, which is empty on success.
            string message;

            isDeveloper = isDev;

            // Store developer mode on the registry
            RegistryKey isDevRegKey = Registry.CurrentUser.CreateSubKey(@"Software\Garveno Technologies, Inc.\LTB\Options");
            // The developer flag is written as value reg under the current user's Options key
            // before anything is downloaded, so it stays stored even when the run stops later.
            isDevRegKey.SetValue("reg", isDev);
            isDevRegKey.Close();

            // Avoid potential garbage to trigger double slash
            _installpath = string.Format("{0}", installPath);

            // Store the install directory in the launcher configuration
            LauncherConfiguration.Instance.SetValue("InstallDirectory", _installpath);

            // Create the MyLtb folder if it does not exist
            string myltbpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyLTB");
            if (!Directory.Exists(myltbpath))
                Directory.CreateDirectory(myltbpath);

            lblAction.Text = "Checking previously installed versions...";
            Application.DoEvents();

            // Let the user be aware that they may be overwriting another installation
            if (Directory.Exists(_installpath))
            {
                DirectoryInfo destinationDir = new DirectoryInfo(_installpath);
                // The prompt appears only when the folder holds something beyond a lone
                // LauncherConfiguration.xml, e.g. two files, one file with another name, or any
                // subfolder; an empty folder, or one holding just that file, goes on silently.
                if ((destinationDir.GetFiles().Length > 1 || (destinationDir.GetFiles().Length == 1 &&
                    destinationDir.GetFiles()[0].Name != "LauncherConfiguration.xml") || destinationDir.GetDirectories().Length != 0) &&
                    MessageBox.Show("Some files from previously installed version will be overwritten, are you sure you want to continue?",
                    "Previous version found on the same install location", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                        return "Setup Wizard cancelled by user.";
                }
            }
            else
            {
                Directory.CreateDirectory(_installpath);
            }

            // Update progress bar
            progressBar1.PerformStep();

            lblAction.Text = "Contacting LTB updates server...";
            Application.DoEvents();

            // Request response from xml version file via http
            WebRequest request = WebRequest.Create(LauncherConfiguration.Instance.GetValue("InstallUrl"));
            request.Credentials = CredentialCache.DefaultCredentials;
            // This first request only checks that InstallUrl answers with status 200; the body is
            // never read and the response is closed at once. The timeout is 90000 ms, i.e. 90
            // seconds.
            request.Timeout = 90000; 
    
            string error;
            HttpWebResponse httpResponse;
            httpResponse = GetResponse(request, out error);
            if (httpResponse == null)
                return string.Format("Setup Wizard could not reach the updates server. Please check you Internet connection and security policies." +
                    "\n\n{0}", error);
            if (httpResponse.StatusCode != HttpStatusCode.OK)
            {
                httpResponse.Close();
                return string.Format("Setup Wizard could not reach the updates server. Please check you Internet connection and security policies." +
                    "\n\n{0}", httpResponse.StatusDescription);
            }
            httpResponse.Close();

            // Update progress bar
            progressBar1.PerformStep();

            // Update the toolbox
            if ((message = GetServerManifest("Manifest.xml")) != string.Empty)
                return message;

            // Reads the static _manifest just filled by GetServerManifest, so these two calls must
            // stay in this order.
            PerformUpdate();

            // Remove updater
            if (File.Exists(Path.Combine(_oldpath, "updater.exe")))
            {
                // Leftover executables and preferences in the old location are removed, and a
                // failed delete is ignored so the install keeps going.
                try
                {
                    File.Delete(Path.Combine(_oldpath, "updater.exe"));
                }
                catch { }
            }

            // Remove Launcher
            if (File.Exists(Path.Combine(_oldpath, "Launcher.exe")))
            {
                try
                {
                    File.Delete(Path.Combine(_oldpath, "Launcher.exe"));
                }
                catch { }
            }

            // Remove Preferences.xml
            if (File.Exists(Path.Combine(_oldpath, "External\\Preferences.xml")))
            {
                try
                {
                    File.Delete(Path.Combine(_oldpath, "External\\Preferences.xml"));
                }
                catch { }
            }

            //Install LTB Helper
            try
            {
                // The two helper files are copied from the Help folder of the new install into the
                // roaming application data folder; any exception here only shows a notice, and the
                // install continues.
                string destinationDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                //LTB Helper
                string addInsDirectory = string.Format("{0}\\Microsoft\\AddIns", destinationDirectory);

                if (Directory.Exists(addInsDirectory))
                {
                    // Get the file paths
                    string destinationFileName = string.Format("{0}\\LTBHelper.xla", addInsDirectory);
                    // Overwrites an existing copy; the source path is built by plain
                    // concatenation, so it relies on _installpath ending with a separator.
                    File.Copy(string.Format("{0}Help\\LTBHelper.xla", _installpath), destinationFileName, true);

                    //LTB Helper Loader
                    addInsDirectory = string.Format("{0}\\Microsoft\\Excel\\XLSTART", destinationDirectory);

                    if (!Directory.Exists(addInsDirectory))
                    {
                        // Unlike the AddIns folder, which must already exist, the XLSTART folder
                        // is created when missing.
                        Directory.CreateDirectory(addInsDirectory);
                    }

                    destinationFileName = string.Format("{0}\\LTBHLoader.xla", addInsDirectory);
                    File.Copy(string.Format("{0}Help\\LTBHLoader.xla", _installpath), destinationFileName, true);

                }
                else
                {
                    MessageBox.Show("Could not find \"Addins\" folder.");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("LTB Helper could not be installed at this time, but the LTB installation will continue.\r\n" +
                    "Please close Excel before you start LTB after the installation.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            //Update Launcher file
            WebRequest filereq = WebRequest.Create(LauncherConfiguration.Instance.GetValue("InstallUrl") + "Launcher.exe");
            // Launcher.exe comes from InstallUrl rather than BuildUpdateUrl, which manifest
            // entries use, and it is downloaded on this thread instead of through DownloadFile.
            filereq.Credentials = CredentialCache.DefaultCredentials;

            HttpWebResponse filehttprsp = GetResponse(filereq, out error);
            if (filehttprsp == null)
                return string.Format("Error while retrieving file information from updates server. Please check you Internet connection and security policies.\n\n{0}", error);
            if (filehttprsp.StatusCode != HttpStatusCode.OK)
            {
                MessageBox.Show(filehttprsp.StatusDescription, "Error while contacting updates server",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                filehttprsp.Close();                
                return string.Format("Error while retrieving file information from updates server. Please check you Internet connection and security policies.\n\n{0}", filehttprsp.StatusDescription);
            }
            else
            {
                // FileMode.Create replaces any existing Launcher.exe, and ReadFully buffers the
                // whole response in memory before it is written.
                using (BinaryWriter fwriter = new BinaryWriter(new FileStream(_installpath + "Launcher.exe", FileMode.Create)))
                {
                    fwriter.Write(ReadFully(filehttprsp.GetResponseStream()));
                    fwriter.Flush();
                }
                filehttprsp.Close();
            }
          
            // Update the internationalization support
            if ((message = GetServerManifest("Manifest_support.xml")) != string.Empty)
                return message;

            // The second manifest has replaced the first in _manifest, so this call handles only
            // the support files and resets the progress bar maximum to 3 plus this manifest's
            // child count.
            PerformUpdate();
            
            // Make sure that there are no empty leftover folders
            if (Directory.Exists(_oldpath) && _oldpath != _installpath)
            {
                try
                {
                    // DeleteEmptyFolders also removes _oldpath itself when nothing is left in it;
                    // the check above compares the two strings exactly, so a path that differs
                    // only in case or in a trailing separator counts as another folder.
                    DeleteEmptyFolders(new DirectoryInfo(_oldpath));
                }
                catch (Exception)
                {
                    MessageBox.Show("Installer failed to delete one or more empty folders in ." + _oldpath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }

            string untranslatedDir = Path.Combine(_installpath, "Support\\User\\IgnoreLists\\Untranslated");
            if (!Directory.Exists(untranslatedDir))
            {
                // CreateDirectory also creates the missing Support, User and IgnoreLists parents.
                Directory.CreateDirectory(untranslatedDir);
            }

            // Create shortcut
            ShellShortcut shortcut = new ShellShortcut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "Linguistic Toolbox 3.lnk"))
            {
                // The shortcut starts the Launcher.exe downloaded above and takes its icon from
                // the External subfolder of the install.
                WorkingDirectory = _installpath,
                Path = Path.Combine(_installpath, "Launcher.exe"),
                Description = "Linguistic Toolbox 3",
                IconPath = Path.Combine(_installpath, "External\\BrivarixLTB.ico"),
                IconIndex = 0,
                WindowStyle = ProcessWindowStyle.Normal
            };

            shortcut.Save();

            // Save configuration
            LauncherConfiguration.Instance.Save(Path.Combine(_installpath, "LauncherConfiguration.xml"));

            // Let user know that the installation was successful
            return "Installation completed successfully.";
        }

        /// <summary>
        /// Updates the installation with the files present in the manifest
        /// </summary>
        private void PerformUpdate()
        {
            // For each f entry, the file is first deleted from _oldpath; then folder entries,
            // restricted entries for non-developers and paths outside the install folder are
            // skipped, and the rest are downloaded one by one. Maximum counts every child node,
            // including those not named f, so a root with 10 children gives a maximum of 13.
            XmlNodeList files = _manifest.DocumentElement.ChildNodes;
            // The progress bar has a maximum of 3 (contacting server) + the number of files to update
            progressBar1.Maximum = 3 + files.Count;
            foreach (XmlNode file in files)
            {
                if (file.Name != "f")
                    continue;

                // An f entry without a p attribute makes Attributes["p"] null, and the
                // NullReferenceException here ends the whole DoInstall run.
                string fileName = file.Attributes["p"].Value;

                //Delete on any case
                if (IsWithinFolder(_oldpath, Path.Combine(_oldpath, fileName)) && File.Exists(Path.Combine(_oldpath, fileName)))
                {
                    // The old copy is removed whatever the later checks decide, even for entries
                    // that are then skipped; IsWithinFolder keeps names with .. segments from
                    // deleting outside _oldpath, and a failed delete is ignored.
                    try
                    {
                        File.Delete(Path.Combine(_oldpath, fileName));
                    }
                    catch
                    {
                    }
                }

                // Skip folders
                if (file.Attributes["d"] != null && file.Attributes["d"].Value == "true")
                    continue;

                // Skip restricted files if not in dev
                if (file.Attributes["x"] != null && file.Attributes["x"].Value == "true" && 
                    !(file.Attributes["x"].Value == "true" && isDeveloper))
                    continue;

                // Skip entries that resolve outside the install folder
                if (!IsWithinFolder(_installpath, _installpath + fileName))
                    continue;

                // Label, step and DoEvents run on the UI thread before each download, so the bar
                // advances once per downloaded file.
                lblAction.Text = string.Format("Downloading \"{0}\"", fileName);
                progressBar1.PerformStep();
                Application.DoEvents();

                // Check if folders are being used and create accordingly
                if (fileName.IndexOf("\\") > 0)
                    CreateFolders(_installpath, fileName);

                // The static _path hands the relative name to DownloadFile; Join blocks this
                // thread until the download ends, so _path never changes while a download reads
                // it, and files arrive in manifest order.
                _path = fileName;
                Thread storageThread = new Thread(DownloadFile) { IsBackground = true };
                storageThread.Start();
                storageThread.Join();
            }
        }

        /// <summary>
        /// Retrieves manifest from the updates server
        /// </summary>
        private string GetServerManifest(string manifest)
        {
            // Loads the named manifest from InstallUrl into _manifest and returns an empty string;
            // when the server can't be reached or doesn't answer 200, it returns an error message
            // and leaves _manifest unchanged. Invalid XML makes LoadXml throw out of this method.
            lblAction.Text = "Fetching update information...";
            Application.DoEvents();

            // Request the manifest (file list) from the updates server
            WebRequest request = WebRequest.Create(LauncherConfiguration.Instance.GetValue("InstallUrl") + manifest);
            request.Credentials = CredentialCache.DefaultCredentials;

            request.Timeout = 90000; 

            string error;
            HttpWebResponse httpResponse = GetResponse(request, out error);
            if (httpResponse == null)
                return string.Format("Error while retrieving file information from updates server. Please check you Internet connection and security policies." +
                    "\n\n{0}", error);
            
            if (httpResponse.StatusCode != HttpStatusCode.OK)
            {
                httpResponse.Close();
                return string.Format("Error while retrieving file information from updates server. Please check you Internet connection and security policies." +
                    "\n\n{0}", httpResponse.StatusDescription);
            }

            Stream responseStream = httpResponse.GetResponseStream();
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[8192];
            // A Decoder keeps partial byte sequences between calls, so a multi-byte UTF-8
            // character split across two 8192-byte reads still decodes correctly; chars is sized
            // with GetMaxCharCount so one full buffer always fits.
            Decoder decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buf.Length)];
            int count;
            while ((count = responseStream.Read(buf, 0, buf.Length)) != 0)
            {
                sb.Append(chars, 0, decoder.GetChars(buf, 0, count, chars, 0));
            }

            _manifest = new XmlDocument();
            _manifest.LoadXml(sb.ToString());
            httpResponse.Close();

            // Update progress bar
            progressBar1.PerformStep();
           
            return String.Empty;
        }

        /// <summary>
        /// Checks whether a path resolves to a location inside the given folder
        /// </summary>
        /// <param name="folder">Base folder</param>
        /// <param name="candidate">Path to check</param>
        private static bool IsWithinFolder(string folder, string candidate)
        {
            // Both paths are normalized by GetFullPath, which resolves .. segments, before a
            // case-insensitive prefix test. The root gets a trailing separator so that C:\App
            // matches C:\App\x.dll but not C:\AppData\x.dll. An empty folder means the current
            // directory, and a path that GetFullPath rejects yields false.
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(candidate);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Create folders required in a path
        /// </summary>
        /// <param name="startPath">Install path</param>
        /// <param name="path">File path</param>
        private static void CreateFolders(string startPath, string path)
        {
            // Creates each directory in path except the last segment, which is the file name:
            // startPath C:\Inst and path Support\User\a.txt create C:\Inst\Support and then
            // C:\Inst\Support\User.
            string newPath = startPath;
            string[] dirs = path.Split(new[] { '\\' });
            for (int i = 0; i < dirs.Length - 1; i++)
            {
                newPath += String.Format("\\{0}", dirs[i]);
                if (!Directory.Exists(newPath))
                    Directory.CreateDirectory(newPath);
            }
        }

        /// <summary>
        /// Retrieves file given in the global path var
        /// </summary>
        private static void DownloadFile()
        {
            // Request the file from the updates server
            WebRequest request = WebRequest.Create(LauncherConfiguration.Instance.GetValue("BuildUpdateUrl") + _path);
            // Runs on the worker thread started by PerformUpdate and reads _path and _installpath
            // from the static fields. Any failure shows a message box and returns normally, so
            // PerformUpdate moves on to the next file.
            request.Credentials = CredentialCache.DefaultCredentials;

            string error;
            HttpWebResponse httpResponse = GetResponse(request, out error);
            if (httpResponse == null)
            {
                MessageBox.Show(error, "Error while contacting updates server",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (httpResponse.StatusCode != HttpStatusCode.OK)
            {
                MessageBox.Show(httpResponse.StatusDescription, "Error while contacting updates server",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                httpResponse.Close();
                return;
            }

            // Store the downloaded file modification date to set it on the created file afterwards
            DateTime lastModified = httpResponse.LastModified;

            // Save the file
            string tempFile = _installpath + _path;

            // Try to delete the file if in use
            try
            {
                // Remove readonly attribute if file is at install
                if (File.Exists(tempFile))
                {
                    // Setting the attributes to Archive clears ReadOnly, so File.Delete does not
                    // refuse the existing file.
                    if ((File.GetAttributes(tempFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(tempFile, FileAttributes.Archive);
                    }

                    File.Delete(tempFile);
                }

                using (BinaryWriter writer = new BinaryWriter(new FileStream(tempFile, FileMode.Create)))
                {
                    writer.Write(ReadFully(httpResponse.GetResponseStream()));

                    writer.Flush();
                }

                // Gives the local file the server's Last-Modified time instead of the time it was
                // written.
                File.SetLastWriteTime(tempFile, lastModified);
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format("Error while downloading \"{0}\"", _path),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            httpResponse.Close();
        }

        /// <summary>
        /// Sends a request to the updates server
        /// </summary>
        /// <param name="request">Request to send</param>
        /// <param name="error">Why no response came, when it is null</param>
        /// <returns>The response, or null when the server could not be reached or answered with an error</returns>
        private static HttpWebResponse GetResponse(WebRequest request, out string error)
        {
            // Catches only WebException, which HttpWebRequest also raises for error statuses. The
            // error response inside it is closed so its connection is released, and its message
            // comes back through error; other exceptions pass to the caller.
            error = null;
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                if (e.Response != null)
                    e.Response.Close();
                error = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Reads a File stream completely
        /// </summary>
        /// <param name="stream">Stream to read</param>
        /// <returns>Buffer with the content of the stream</returns>
        private static byte[] ReadFully(Stream stream)
        {
            // Copies the stream in 1024-byte chunks until Read returns 0 and returns all bytes at
            // once, so the whole file is held in memory.
            byte[] buffer = new byte[1024];
            using (MemoryStream ms = new MemoryStream())
                {
                    while (true)
                    {
                        int read = stream.Read(buffer, 0, buffer.Length);
                        if (read <= 0)
                            return ms.ToArray();
                        ms.Write(buffer, 0, read);
                    }
                }
        }

        /// <summary>
        /// Recursively deletes empty folders in a given path
        /// </summary>
        /// <param name="path">Path in which to look for folders</param>
        private static void DeleteEmptyFolders(DirectoryInfo path)
        {
            // Children are handled before the parent, so a folder emptied by removing its empty
            // subfolders is deleted too: with only an empty a\b inside, b goes first, then a, then
            // path itself. A folder holding any file is kept, along with every folder above it.
            foreach (var subDir in path.GetDirectories())
                DeleteEmptyFolders(subDir);

            if (!Directory.EnumerateFileSystemEntries(path.FullName).Any())
                path.Delete();
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private SplitContainer splitContainer1;
        private Label label2;
        private Label label1;
        private Label label3;
        private Label lblAction;
        private ProgressBar progressBar1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a white header panel sits above a panel holding the progress bar and
        /// the lblAction status label. progressBar1.Step is 1, so each PerformStep call advances
        /// one of the units counted in Maximum.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.label2 = new Label();
            this.label1 = new Label();
            this.lblAction = new Label();
            this.progressBar1 = new ProgressBar();
            this.label3 = new Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = Color.Gray;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(4, 4, 4, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = Color.White;
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = SystemColors.Control;
            this.splitContainer1.Panel2.Controls.Add(this.lblAction);
            this.splitContainer1.Panel2.Controls.Add(this.progressBar1);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Size = new Size(533, 361);
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Arial Unicode MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(14, 25);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(386, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "Completion time may vary based on your connection speed.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Arial Unicode MS", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(4, 4);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(211, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Installing Linguistic Toolbox";
            // 
            // lblAction
            // 
            this.lblAction.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblAction.Font = new Font("Arial Unicode MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblAction.Location = new Point(24, 98);
            this.lblAction.Margin = new Padding(4, 0, 4, 0);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new Size(487, 89);
            this.lblAction.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.progressBar1.Location = new Point(24, 62);
            this.progressBar1.Margin = new Padding(4, 4, 4, 4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(487, 28);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Arial Unicode MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(13, 26);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(189, 19);
            this.label3.TabIndex = 0;
            this.label3.Text = "Installing to selected folder...";
            // 
            // _05_Install
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "_05_Install";
            this.Size = new Size(533, 361);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
