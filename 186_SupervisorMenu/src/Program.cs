/*
 * Starts the WPF supervisor menu: it logs the assembly's build date, reads application.xml when
 * present and hands its text to the main window, which runs until the application exits.
 */
using Encore.Log;
using JaltaNex.Log;
using DALMEDEX;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace SupervisorMenu
{
    class Program
    {
        /// <summary>
        /// WPF requires the UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            Assembly currAssembly = Assembly.GetExecutingAssembly();

            // The logged build date is the assembly file's last write time on disk.
            LogManager.Instance.logMsg(LOG_LEVEL.INFO, string.Format("Build Date of {0}: {1}", currAssembly.GetName().Name, File.GetLastWriteTime(currAssembly.Location)));



            System.Windows.Application app = new System.Windows.Application();
            // Stays empty when application.xml is absent, so the window receives an empty string.
            String appXmlContent = "";
            try
            {
                if (System.IO.File.Exists("application.xml"))
                {
                    XDocument appXmlDoc = XDocument.Load("application.xml");
                    appXmlContent = appXmlDoc.ToString();
                }

            }
            catch (Exception ex)
            {
				System.Windows.MessageBox.Show("application.xml error. Will load default application settings");
                // Killing the process here ends it at once, so the window is never created after a
                // parse failure.
                Process p = Process.GetCurrentProcess();
                p.Kill();
                
            }

            try
            {

                ApplicationManagerWindow mw = new ApplicationManagerWindow(appXmlContent);
                // Run blocks until shutdown; anything thrown during construction or the run is
                // logged, and Main returns.
                app.Run(mw);
            }

            catch (Exception ex)
            {
                LogManager.Instance.logExeption(LOG_LEVEL.ERROR, ex);
            }


        }
    }
}
