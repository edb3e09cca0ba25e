/*
 * Appends timestamped messages to a single log file and rotates older logs into a numbered history
 * folder. ErrorLog first runs DirectoryFileControl, which creates a missing directory or file and
 * deletes the file once it passes 8 MB; then it appends the message. LogCopyToHistory renumbers
 * the history files, moves the current log in as number 001, and trims the folder to the
 * LogHistoryDays setting. Every method catches its own exceptions, so logging never throws to the
 * caller.
 */
using System;
using System.Linq;
using System.IO;

namespace LorbeTec
{
   public class csLogger
    {
       int file;
       bool controlFailing;

       /// <summary>
       /// Each call reopens the file in append mode with FileShare.ReadWrite, so other processes
       /// can keep it open. The leading "\n" plus WriteLine leaves a blank line before each entry.
       /// </summary>
       public void ErrorLog(String Mesaj)
       {
           try
           {
               if (!controlFailing)
               {
                   DirectoryFileControl();
               }

               LogMessage = "\n" + DateTime.Now.ToString() + " || " + Mesaj;
               FileStream fs = File.Open(LogPath + "\\" + LogName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);

               StreamWriter sw = new StreamWriter(fs);
               sw.WriteLine(LogMessage);
               sw.Close();
               fs.Close();
           }
           catch (Exception ex) { }
       }

       public void LogCopyToHistory()
       {
           try
           {
               int historyDays = Properties.Settings.Default.LogHistoryDays;

               DirectoryInfo d1 = new DirectoryInfo(@"E:\\LorbeTec\\log\\History");
               if (!d1.Exists)
               {
                   d1.Create();
               }
               FileInfo[] Files = d1.GetFiles();

               // This deletes files from index historyDays onward, in the order GetFiles returns
               // them. Example: with historyDays 7 and 9 files, indexes 8 and 7 are deleted.
               if (Files.Length > historyDays)
               {
                   for (int i = Files.Length - 1; i >= historyDays; i--)
                   {
                       File.Delete(Files[i].FullName);
                   }
               }

               d1.Refresh();
               Files = d1.GetFiles();

               // The loop walks backwards, and each file at index i gets number i + 2, padded to
               // three digits. Indexes 0 and 1 become 002 and 003, which leaves 001 free for the
               // current log.
               for (int i = Files.Length - 1; i >= 0; i--)
               {
                   File.Move(Files[i].FullName, @"E:\\LorbeTec\\log\\History\\RALMETECTransfer" + (i + 2).ToString().PadLeft(3, '0') + ".log");
               }

               if (File.Exists(@"E:\\LorbeTec\\log\\RALMETECTransfer.log"))
               {
                   File.Copy(@"E:\\LorbeTec\\log\\RALMETECTransfer.log", @"E:\\LorbeTec\\log\\History\\RALMETECTransfer001.log");
                   File.Delete(@"E:\\LorbeTec\\log\\RALMETECTransfer.log");
               }

               d1.Refresh();
               Files = d1.GetFiles();
               if (Files.Length > historyDays)
               {
                   for (int i = Files.Length - 1; i >= historyDays; i--)
                   {
                       File.Delete(Files[i].FullName);
                   }
               }
           }
           catch (Exception ex) { }
        
       }

       public void DirectoryFileControl()
       {
           try
           {
               DirectoryInfo d1 = new DirectoryInfo(LogPath);
               // A new directory gets no file here. File.Open with FileMode.Append in ErrorLog
               // creates the file.
               if (!d1.Exists)
               {
                   d1.Create();
               }
               else
               {
                   FileInfo f1 = new FileInfo(LogPath + "\\" + LogName);

                   if (!f1.Exists)
                   {
                       f1.Create().Close(); ;
                   }
                   else
                   {
                       // The limit is 8 * 1024 * 1024 = 8388608 bytes. The file is deleted rather
                       // than archived, and the next append creates a new one.
                       if (Convert.ToInt64(f1.Length) > 8 * 1024 * 1024)
                       {
                           f1.Delete();
                       }
                           
                   }
               }
           }
           catch (Exception Ex)
           {
               // ErrorLog skips this method while these messages are written, so a lasting
               // failure does not recurse.
               controlFailing = true;
               try
               {
                   this.ErrorLog("<Exception> LOG File Kontrol ediliyorken hata olustu. ");
                   this.ErrorLog("<Exception> csLoger.cs : DirectoryFileControl() : " + Ex.ToString());
               }
               finally
               {
                   controlFailing = false;
               }


           }
       }

       String LogPath = @"E:\LorbeTec\log";
       String LogName = "RALMETECTransfer.log";
       String LogMessage = "";
       String Time = DateTime.Now.ToString();
    }
}
