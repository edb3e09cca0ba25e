/*
 * Detects a new business day from the first line of a data file. When the marker there differs
 * from the last recorded one, it has Client read the history file and then resets
 * RALMETECConfigFile.dat to StartIndex 0 with the new SonGunSonu. The marker is kept in the public
 * field kontrol, which returnSonGunSonu also fills, so its value carries over between calls on one
 * instance. The other methods create the config file and FailedData.dat when missing and supply
 * the server address that csFailed connects to.
 */
using System;
using System.IO;

namespace LorbeTec
{
    public class csControls
    {
        private csLogger Logger = new csLogger();
        /// <summary>
        /// Holds the last marker read: the 23 characters from index 9 of a 110-character first
        /// line. It is overwritten only when such a line is found, so otherwise it keeps the value
        /// of an earlier call, starting as "".
        /// </summary>
        public String kontrol = "";
        private String line;

        /// <summary>
        /// Server IP and port come from application settings, and csFailed connects to them for
        /// every resend.
        /// </summary>
        public String socketIP() { return LorbeTec.Properties.Settings.Default.ServerServiceIP; }
        public Int32 socketPort() { return Properties.Settings.Default.ServerServicePort; }

        public void DayOfBusinessControl(String SonGunSonu, String FilePath)
        {
            try
            {
                Logger.ErrorLog(" + DayOfBusinessControl(String SonGunSonu, String FilePath)");
                Logger.ErrorLog("File Path : " + FilePath);
                int i = 1;
                int dongu = 0;
                if (File.Exists(FilePath))
                {
                    System.IO.Stream fs = System.IO.File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    StreamReader file = new System.IO.StreamReader(fs);
                    // Only the first line counts. i becomes 2 after one pass, so the loop ends at
                    // the next condition check, although that check has already read the second
                    // line into line.
                    while ((line = file.ReadLine()) != null && i == 1)
                    {
                        dongu = line.Length;
                        if (dongu == 110)
                        {
                            kontrol = line.Substring(9, 23).ToString();
                        }
                        i = 2;
                    }
                    file.Close();
                    fs.Close();
                    Logger.ErrorLog("kontrol : " + kontrol);
                    // The dongu == 110 test ensures kontrol came from this file's first line
                    // rather than an earlier call. An unchanged or empty marker leaves all files
                    // alone.
                    if (kontrol != SonGunSonu && kontrol != "" && dongu == 110)
                    {
                        // An existing config is kept as HistoryConfigFile.dat beside it before
                        // being reset. The old copy is deleted first because File.Copy without
                        // overwrite throws when the target exists.
                        if (File.Exists("E:\\LorbeTec\\RALMETECConfigFile.dat"))
                        {
                            Client Client = new Client();
                            // The history file is read while RALMETECConfigFile.dat still holds the old
                            // day's values. The config is reset only after that.
                            Client.AfterEOD_ReadHistoryRALMETECFile();
                            if (File.Exists("E:\\LorbeTec\\HistoryConfigFile.dat")) { File.Delete("E:\\LorbeTec\\HistoryConfigFile.dat"); }
                            File.Copy("E:\\LorbeTec\\RALMETECConfigFile.dat", "E:\\LorbeTec\\HistoryConfigFile.dat");
                            File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                            // Delete and Create leave an empty file, so the two lines written
                            // below are its whole content.
                            File.Create("E:\\LorbeTec\\RALMETECConfigFile.dat").Close();
                            fs = System.IO.File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                            StreamWriter Satir = new StreamWriter(fs);
                            Satir.WriteLine("StartIndex = 0" + "\r\n" + "SonGunSonu = " + kontrol.ToString());
                            Satir.Close();
                            fs.Close();
                            Logger.ErrorLog("E:\\LorbeTec\\RALMETECConfigFile.dat Degerleri --> StartIndex : 0, SonGunSonu : " + kontrol);
                            Logger.LogCopyToHistory();
                            Logger.ErrorLog("Gün Sonu Yapıldı... (DayOfBusinessControl1)");
                            Client clientcont = new Client();
                            clientcont.RefundNo = 0;
                            clientcont.RefundCancelNo = 0;
                        }
                        else
                        {
                            // This branch runs when the config was missing at the check. The copy
                            // to E:\RALMETECTransfer happens only if the file has appeared since.
                            // A missing E:\RALMETECTransfer folder raises
                            // DirectoryNotFoundException, an IOException, which the first catch
                            // logs before the config is written.
                            Client Client = new Client();
                            Client.AfterEOD_ReadHistoryRALMETECFile();
                            if (File.Exists("E:\\RALMETECTransfer\\HistoryConfigFile.dat")) { File.Delete("E:\\RALMETECTransfer\\HistoryConfigFile.dat"); }
                            if (File.Exists("E:\\LorbeTec\\RALMETECConfigFile.dat")) { File.Copy("E:\\LorbeTec\\RALMETECConfigFile.dat", "E:\\RALMETECTransfer\\HistoryConfigFile.dat"); }
                            // OpenOrCreate creates the config file that was not found above.
                            fs = System.IO.File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                            StreamWriter Satir = new StreamWriter(fs);
                            Satir.WriteLine("StartIndex = 0" + "\r\n" + "SonGunSonu = " + kontrol.ToString());
                            Satir.Close();
                            fs.Close();
                            Logger.ErrorLog("E:\\LorbeTec\\RALMETECConfigFile.dat Degerleri --> StartIndex : 0, SonGunSonu : " + kontrol);
                            Logger.LogCopyToHistory();
                            Logger.ErrorLog("Gün Sonu Yapıldı... (DayOfBusinessControl2)");
                            Client clientcont = new Client();
                            clientcont.RefundNo = 0;
                            clientcont.RefundCancelNo = 0;
                        }
                    }
                }
                Logger.ErrorLog(" + DayOfBusinessControl(String SonGunSonu, String FilePath)");
            }
            catch (System.IO.IOException ioex)
            {
                Logger.ErrorLog("<IOException> Day Of Business Control kontrol :  " + ioex.ToString());
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex> Day Of Business Control kontrol yapılırken hata olustu.");
                Logger.ErrorLog("<Ex> csContorol.cs : DayOfBusinessControl() : " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads the same first-line marker as DayOfBusinessControl and returns kontrol. If the
        /// file cannot be opened, or its first line is not 110 characters long, the value left from
        /// an earlier call (or "") is returned and no error reaches the caller.
        /// </summary>
        public String returnSonGunSonu(String FilePath)
        {
            try
            {
                Logger.ErrorLog(" + returnSonGunSonu(String FilePath)");
                int i = 1;

                System.IO.Stream fs = System.IO.File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader file = new System.IO.StreamReader(fs);
                while ((line = file.ReadLine()) != null && i == 1)
                {
                    if (line.Length == 110)
                    {
                        kontrol = line.Substring(9, 23).ToString();
                    }
                    i = 2;
                }
                file.Close();
                fs.Close();

                Logger.ErrorLog("kontrol : " + kontrol);
                Logger.ErrorLog(" - returnSonGunSonu(String FilePath)");
                return kontrol;
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex>  returnSonGunSonu(String FilePath)" + ex.ToString());
                return kontrol;
            }
        }

        /// <summary>
        /// Creates E:\LorbeTec and RALMETECConfigFile.dat with StartIndex 0 and SonGunSonu 0 only
        /// when the file is missing. An existing file, even an empty one, is left as it is.
        /// </summary>
        public void ConfigFileCreater()
        {
            String ConfigFileDirectory = "E:\\LorbeTec";
            String ConfigFileName = "RALMETECConfigFile.dat";
            csLogger Logger = new csLogger();
            Logger.ErrorLog(" + ConfigFileCreater()");
            try
            {
                DirectoryInfo dir = new System.IO.DirectoryInfo(ConfigFileDirectory);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                System.IO.FileInfo file = new System.IO.FileInfo(ConfigFileDirectory + "\\" + ConfigFileName);
                if (!file.Exists)
                {
                    file.Create().Close();
                    System.IO.FileStream fs = System.IO.File.Open(ConfigFileDirectory + "\\" + ConfigFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    StreamWriter Satir = new System.IO.StreamWriter(fs);
                    Satir.WriteLine("StartIndex = 0" + "\r\n" + "SonGunSonu = 0");
                    Satir.Close();
                    fs.Close();
                    Logger.ErrorLog("StartIndex ve SonGunSonu Degerleri 0'landı.");
                }
                Logger.ErrorLog(" - ConfigFileCreater()");
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex> ConfigFile dosyasi kontrol edilirken hata.");
                Logger.ErrorLog("<Ex> csContorol.cs : ConfigFileCreater() : " + ex.ToString());
            }

        }

        /// <summary>
        /// Ensures E:\LorbeTec\FailedData.dat exists, creating the folder and an empty file as
        /// needed. messageTip only appears in the error log. It does what
        /// csFailed.DirectoryFileControl does but sets no status field.
        /// </summary>
        public void FailedDataDirectoryFileControl(String messageTip)
        {
            String FailedFileDirectory = "E:\\LorbeTec";
            String FailedFileName = "FailedData.dat";
            int DirControl = 0;
            try
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(FailedFileDirectory);
                if (dir.Exists)
                {
                    DirControl = 1;
                }
                else
                {
                    dir.Create();
                    DirControl = 1;
                }
                if (DirControl == 1)
                {
                    System.IO.FileInfo file = new System.IO.FileInfo(FailedFileDirectory + "\\" + FailedFileName);
                    if (!file.Exists)
                    {
                        file.CreateText().Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex> " + messageTip + " FD Icin DirectoryFileControl'de Hata.");
                Logger.ErrorLog("<Ex> csHeader.cs : DirectoryFileControl() : " + ex.ToString());
            }
        }
    }
}
