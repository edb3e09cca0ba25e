/*
 * Installs a software package on a fiscal printer and records each step in a log file.
 * BeginOfUpdate opens the device, retrying until fcuOpen succeeds, then passes an
 * encoreupdate*.tar.gz package from /FisManTR/upd to fcuSmartSoftwareUpdate. After a successful
 * install the package is archived in the Done folder, removed from the incoming folder, and a
 * success.upd marker is written. SetErrorIfExist reports failed device calls, and the device is
 * closed with the same retry pattern.
 */
using System;
using System.Collections.Generic;
using TalvaBex;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace Updatefcu
{
    public enum LogType
    {
        INFO = 1,
        ERROR = 2
    }
    internal class update
    {
        /// <summary>
        /// Assigned at the start of BeginOfUpdate; SetErrorIfExist calls through it, so it must be
        /// set before that method runs.
        /// </summary>
        public FiscalPrinter fprinter;
        public void BeginOfUpdate()
        {

            AddToLog("[+BeginOfUpdate]", LogType.INFO);

            try
            {
                fprinter = new FiscalPrinter();
                do
                {

                    // Loops until the device reports success; each failed attempt is logged and
                    // shown in a message box that must be dismissed before the next try.
                    nRet = fprinter.fcuOpen();
                    SetErrorIfExist(nRet);

                } while (nRet != Definitions.Success);

                DirectoryInfo dirInfo = new DirectoryInfo("/FisManTR/upd");
                // Only the first match is processed; GetFiles does not guarantee an order, so with
                // several packages the choice is not fixed.
                FileInfo[] fileInfo = dirInfo.GetFiles("encoreupdate*.tar.gz");
                if (fileInfo.Length > 0)
                {
                    string filename = fileInfo[0].FullName;
                    int retCode = Definitions.Success;

                    string strVerFiscal = "";
                    string strVerEvent = "";
                    string strVerMemory = "";
                    // Versions are read before the install so they can be compared in the log with
                    // the second read after it.
                    fprinter.fcuAppVersions(out strVerFiscal, out strVerEvent, out strVerMemory);

                    AddToLog("fcuAppVersions => strVerFiscal:" + strVerFiscal + " strVerEvent:" + strVerEvent + " strVerMemory:" + strVerMemory, LogType.INFO);
                    AddToLog("Uploading Software Package", LogType.INFO);
                    AddToLog("Software Package File Path:" + filename, LogType.INFO);
                    int returnValue = fprinter.fcuSmartSoftwareUpdate(filename);
                    AddToLog("Uploaded Software Package", LogType.INFO);

                    if (returnValue == Definitions.Success)
                    {
                        AddToLog("fcuUploadSoftwarePackage return value: " + returnValue.ToString(), LogType.INFO);
                        DirectoryInfo directorydone = new DirectoryInfo("/FisManTR/upd/Done");
                        var doneDir = directorydone.FullName;
                        // Prefixing the current time to the second gives a later install of the
                        // same package a distinct archive entry; a same-second clash is deleted
                        // first below.
                        String archiveName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Path.GetFileName(filename);
                        var destination = Path.Combine(doneDir, archiveName);
                        if (File.Exists(destination))
                        {
                            AddToLog("file exist:" + destination + ".", LogType.INFO);
                            File.Delete(destination);
                            AddToLog("file deleted.", LogType.INFO);
                        }

                        if (File.Exists(filename))
                        {

                            if (!directorydone.Exists)
                            {
                                directorydone.Create();
                            }
                            // Pauses thirty seconds before the copy and again before the delete,
                            // so this block takes at least a minute.
                            Thread.Sleep(30000);
                            AddToLog(filename + " will copy to " + destination + ".", LogType.INFO);
                            File.Copy(filename, destination);

                            Thread.Sleep(30000);
                            AddToLog(filename + " will be delete.", LogType.INFO);
                            // deleteFile is used instead of a single File.Delete so the removal is
                            // retried until it succeeds.
                            deleteFile(filename);
                            AddToLog(filename + " file deleted.", LogType.INFO);
                        }

                        string newstrVerFiscal = "";
                        strVerEvent = "";
                        string newstrVerMemory = "";

                        fprinter.fcuAppVersions(out newstrVerFiscal, out strVerEvent, out newstrVerMemory);

                        AddToLog("fcuAppVersions => NewstrVerFiscal: " + newstrVerFiscal + " NewstrVerEvent: " + strVerEvent + " NewstrVerMemory: " + newstrVerMemory, LogType.INFO);

                        string updateFolder = "/FisManTR/upd/";

                        if (!Directory.Exists(updateFolder))
                        {
                            Directory.CreateDirectory(updateFolder);
                        }

                        File.WriteAllText(Path.Combine(updateFolder, "success.upd"), "");

                    }
                    else
                    {
                        string strErrorCode = "";
                        // The package is left in place on failure, so a later run finds it and
                        // tries again.
                        fprinter.fcuErrorCodeAsString(returnValue, out strErrorCode);
                        AddToLog("fcuUploadSoftwarePackage return value: " + returnValue.ToString() + " error message: " + strErrorCode, LogType.ERROR);
                    }

                }
                else
                {
                    AddToLog("New Software Package not exists in " + dirInfo.FullName + " file location", LogType.INFO);

                }
            }
            catch (Exception ex)
            {
                // Any exception still falls through to the close loop below; if construction
                // failed, fprinter is null and the close loop is skipped.
                AddToLog("[!UploadNewLANNELIXVersion] Error msg:" + ex.Message, LogType.ERROR);
            }

            // Skipped when construction failed; otherwise fcuClose is retried until it returns
            // success, reusing the nRet field.
            if (fprinter != null)
            do
            {
                nRet = fprinter.fcuClose();
                SetErrorIfExist(nRet);
            } while (nRet != Definitions.Success);

            AddToLog("[-BeginOfUpdate]", LogType.INFO);
        }

        /// <summary>
        /// Shared by the open and close loops; each iteration overwrites it with the latest device
        /// return code.
        /// </summary>
        private int nRet = Definitions.Success;

        /// <summary>
        /// Retries every 50 ms, swallowing any exception, until File.Delete returns normally; there
        /// is no limit on attempts.
        /// </summary>
        public void deleteFile(string filePath)
        {
            bool done = false;
            do
            {
                Thread.Sleep(50);
                try
                {
                    File.Delete(filePath);
                    done = true;
                }
                catch (System.IO.IOException)
                {
                    done = false;
                }
                catch (System.Exception)
                {
                    done = false;
                }

            } while (!done);
        }




        /// <summary>
        /// Appends one timestamped line to Done/fcuUpdate.log, creating the folder if needed. A log
        /// of 3 MiB or more is then copied to a timestamped _bckup_ name and deleted; for example
        /// 3,145,728 bytes gives 3.0 and triggers this. Any exception writes its message to
        /// MCDLOG.TXT instead.
        /// </summary>
        public void AddToLog(String Message, LogType logType)
        {
            String logFilePath = "/FisManTR/upd/Done";
            try
            {

                String logMessage = String.Format("[{0}] => {1}{2}{3}"
                    , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")
                    , logType == LogType.INFO ? " [INFO] " : " [ERROR] "
                    , Message
                    , Environment.NewLine);

                //check the folder and create if it does not exists...
                DirectoryInfo LogFolderDirectoryInfo = new DirectoryInfo(logFilePath);
                if (!LogFolderDirectoryInfo.Exists)
                {
                    LogFolderDirectoryInfo.Create();
                }

                File.AppendAllText(Path.Combine(logFilePath, "fcuUpdate.log"), logMessage);

                FileInfo[] info = LogFolderDirectoryInfo.GetFiles("fcuUpdate.log");
                if (((info[0].Length / 1024.0) / 1024.0) >= 3)
                {

                    var backupName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_bckup_" + info[0].Name;
                    info[0].CopyTo(Path.Combine(info[0].Directory.ToString(), backupName));
                    File.Delete(info[0].FullName);
                }


            }
            catch (Exception ex)
            {
                File.AppendAllText(Path.Combine(logFilePath, "MCDLOG.TXT"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " Err:" + ex.Message);
            }

        }


        /// <summary>
        /// Converts the code to text even on success, but logs and shows a blocking message box
        /// only for a non-success code; inside that branch the severity expression always yields
        /// ERROR.
        /// </summary>
        public void SetErrorIfExist(int nret)
        {
            int nRetCode = nret;
            string strErrorCode;
            fprinter.fcuErrorCodeAsString(nret, out strErrorCode);
            string strLastErrorMessage = strErrorCode;
            if (nret != Definitions.Success)
            {
                AddToLog("[+SetErrorIfExist] Parameters -> LastErrorCode:" + nRetCode.ToString() + " , LastErrorMsg:" + strLastErrorMessage, (nret == Definitions.Success) ? LogType.INFO : LogType.ERROR);
                MessageBox.Show("LastErrorMessage:" + strLastErrorMessage);
            }

        }




    }
}
