/*
 * Clears out any running UpdtMain and npApp and any javaw process whose window title contains
 * "NewPOS", logging each javaw check, then starts SupervisorMenu.exe. It waits until no
 * SupervisorMenu process remains and then launches the np6shell batch file. Any exception skips
 * the remaining steps and is appended to the log with a timestamp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace runSuper
{
    class Program
    {
        static void Main(string[] args)
        {
            string sLogPath = @"E:/TalvaBex/log/runSuper.log";

            try
            {
                Process[] sRunUpdt = Process.GetProcessesByName("UpdtMain");  //if have UpdtMain,it should be killed
                if (sRunUpdt != null && sRunUpdt.Length > 0)
                {
                    // Only the first match is killed; any further UpdtMain instances keep running.
                    sRunUpdt[0].Kill();
                }

                Process[] sRunNP = Process.GetProcessesByName("npApp");  //if have npApp,it should be killed
                if (sRunNP != null && sRunNP.Length > 0)
                {
                    sRunNP[0].Kill();
                }

                //if have NewPOS,it should be killed.
                Process[] sRunNPApp = Process.GetProcessesByName("javaw");
                if (sRunNPApp != null && sRunNPApp.Length > 0)
                {
                    // This is the same value as sRunNPApp.Length.
                    int span = Enumerable.Count(sRunNPApp);
                    for (int i = 0; i < span; i++)
                    {
                        File.AppendAllText(sLogPath, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")+ " " +i + ". Production - NewPOS process\n");
                        File.AppendAllText(sLogPath, "MainWindowTitle:" + sRunNPApp[i].MainWindowTitle + "\n");
                        // A javaw process without a main window has an empty title, so it is
                        // logged but not killed.
                        if (sRunNPApp[i].MainWindowTitle.Contains("NewPOS"))
                        {
                            File.AppendAllText(sLogPath, "Process will be kill\n");
                            sRunNPApp[i].Kill();
                        }
                    }
                }

                ProcessStartInfo sStarter = new ProcessStartInfo();
                sStarter.WorkingDirectory = @"E:\TALVABEX\supervisormenu";
                sStarter.FileName = "SupervisorMenu.exe";

                Process.Start(sStarter);

                Process[] sWaitSupervisor = null;
                // This loop polls with no delay and ends only when no process of that name exists,
                // including copies started elsewhere.
                do
                {
                    sWaitSupervisor = Process.GetProcessesByName("SupervisorMenu");

                } while (sWaitSupervisor.Length != 0);

                // This line runs only after the supervisor menu has closed.
                Process.Start(@"E:\NewPOS61\bat\np6shell.bat");
            }
            catch(Exception e)
            {
                File.AppendAllText(sLogPath, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " Err:" + e.Message + "\n");
            }
        }
    }
}
