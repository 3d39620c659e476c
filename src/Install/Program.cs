using System;
using System.Windows.Forms;
using Install.Wizard;

namespace Install
{
    static class Program
    {
        /// <summary>
        /// Installs the toolbox into the folder given as first argument; a second argument "true" sets the developer flag
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            _05_Install page = new _05_Install { Dock = DockStyle.Fill };
            Form form = new Form { Text = "Linguistic Toolbox Setup", ClientSize = page.Size };
            form.Controls.Add(page);
            form.Show();
            MessageBox.Show(page.DoInstall(args[0], args.Length > 1 && bool.Parse(args[1])), form.Text);
        }
    }
}
