using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
namespace GeniePlugin
{
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        private IContainer components = null;

        public Installer1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Override to perform additional tasks after the installation operation is 
        /// complete.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary"/> 
        /// that contains the state of the computer after the installation was complete.</param>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "OBREVO.exe"));

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

    }
}
