/*
 * Swaps the point-of-sale screen for a supervisor menu: it kills a running NewPOS process, starts
 * SupervisorMenu.exe and waits on console input. When the menu exits, the Exited handler starts
 * NewPOS.exe again and ends this program.
 */
using System;
using System.IO;
using System.Diagnostics;


namespace FiscalMnt
{
    class Program
    {

        public static Process proc = new Process();
        public static bool eventHandled;
        public static int elapsedTime = 0;

        static void Main(string[] args)
        {
            try
            {
                
                Process[] procList_new = Process.GetProcessesByName("NewPOS");
                AddToLog ("newpos will be killed...");
                if (procList_new != null && procList_new.Length > 0)
                {
                    // Only the first match is killed, and any other NewPOS instances keep running.
                    procList_new[0].Kill();
                }
                AddToLog("newpos was killed...");
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.WorkingDirectory = "E:\\TALVABEX\\supervisormenu";
                psi.FileName = "SupervisorMenu.exe" ;
                
                proc.StartInfo = psi;
                // Without this, Exited is never raised and NewPOS would not be restarted.
                proc.EnableRaisingEvents = true;
                proc.Exited += proc_Exited;
                proc.Start();   /// start procces without any specific list argumetn.
                AddToLog("SM started...");
                Console.WriteLine("Yonetici Menüsü Açılıyor...\nLütfen Bekleyiniz.");
                // Keeps Main alive so that Exited can fire; pressing Enter first ends the program
                // without restarting NewPOS.
                Console.ReadLine();
                
            }
            catch (Exception e)
            {
                AddToLog("error msg:"+ e);
            }
        }

        public static void proc_Exited(object sender, EventArgs e)
        {
            AddToLog("proc_Exited ->> Newpos will be started");
            eventHandled = true;
            Process.Start("E:\\NewPOS\\bin\\NewPOS.exe");
            Environment.Exit(0);  ///Exit appliucation.
        }
        public static void AddToLog (string Message)
        {
            try
            {
                // Messages are appended with no newline, so entries run together.
                File.AppendAllText("/FismanTR/FiscalMnt.log", Message);
            }
            catch (Exception e)
            {
                // If this write also fails, the exception reaches the caller.
                File.AppendAllText("/FismanTR/FiscalMnt.log", "Err:" + e.Message);
            }
            
        }
    }
}
