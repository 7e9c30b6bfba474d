using System;
using System.Windows.Forms;

namespace PelsaLix
{
    static class Program
    {
        /// <summary>
        /// Configures log4net from the program's config file and runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
