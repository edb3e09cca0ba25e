/*
 * Logs the executable's build time, reads tmapplication.xml if present, and runs an
 * ApplicationManagerWindow with that file's serialized text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Encore.Log;
using JaltaNex.Log;
using System.Diagnostics;

namespace Test
{
    class Program
    {
        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread()]
        static void Main(string[] args)
        {
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // The build date is the assembly file's last write time.
            LogManager.Instance.logMsg(LOG_LEVEL.INFO, string.Format("Build Date of {0}: {1}", thisExe.GetName().Name, File.GetLastWriteTime(thisExe.Location)));

            System.Windows.Application app = new System.Windows.Application();
            // Stays empty when the file is absent.
            String loadXML = "";
            try
            {
                if (File.Exists("tmapplication.xml"))
                {
                    XDocument xmlDoc = XDocument.Load("tmapplication.xml");
                    loadXML = xmlDoc.ToString();
                }
            }
            catch (Exception)
            {
                    // Any load or parse failure kills the process, so the window is never created.
                    System.Windows.MessageBox.Show("tmapplication.xml error. Will load default application settings");
                    Process proc = Process.GetCurrentProcess();

                    proc.Kill();
            }

            try
            {
                DALMEDEX.ApplicationManagerWindow form = new DALMEDEX.ApplicationManagerWindow(loadXML);
                app.Run(form);
            }
            catch (Exception e)
            {
                // Failures building or running the window are logged, then Main returns.
                LogManager.Instance.logExeption(LOG_LEVEL.ERROR, e);
            }
        }
    }
}
