using System;
using System.IO;
using System.Windows.Forms;

namespace PedSim
{
    static class Program
    {
        /// <summary>
        /// Starts file logging (log4net.config beside the exe) and the simulator form.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            PrineVel.LogMgr_Custom.InitLogging(Path.Combine(exeDir, "log4net.config"), "PedSimLog", "PedSimEventLog");
            Application.EnableVisualStyles();
            Application.Run(new PedSimForm(Path.Combine(exeDir, "PedParameters.xml")));
        }
    }
}
