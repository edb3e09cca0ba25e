/*
 * Tracks one barcode promotion as an XML file on disk, and the file name prefix records its state:
 * the bare key means available, "Locked_" means locked and "Used_" means used. Files sit in month
 * subfolders under a configured root, and every state lookup scans all of those subfolders, so a
 * file keeps its folder through each rename. Lock renames an available file to locked, records the
 * holder in BarcodeLocksManager, writes the source into the XML and starts a per-key timer; when
 * that timer fires it calls Unlock with the same source. Unlock renames a locked file back to
 * available and Use renames it forward to used. Static helpers list locked or used files, read
 * keys from files, check a local used-barcodes list and delete old used files.
 */
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.Services.Barcodes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Timers;

namespace SYROTO.NewPOS.Barcodes
{
    public class Barcode
    {
        /// <summary>
        /// This nested type hides System.Timers.Timer inside Barcode, which is why the real timer
        /// is always written fully qualified; it pairs a release timer with the source that Unlock
        /// receives when the timer fires.
        /// </summary>
        private class Timer {
            public System.Timers.Timer timer; 
            public string releaseSource;
        }

        /// <summary>
        /// This map is static and keyed by promotion key, so all instances share it. Only the first
        /// instance built for a key adds an entry, and nothing here removes one. Later instances
        /// for that key reuse the existing timer, keep its original interval even if they pass
        /// another timeoutSeconds, and keep its Elapsed handler, which stays bound to the instance
        /// that created the entry.
        /// </summary>
        private static Dictionary<string, Timer> releaseFileTimer = new Dictionary<string, Timer>();

        /// <summary>
        /// Creates the root folder once, when the type is first used, because
        /// FindFileInBarcodeFolder lists its subfolders with Directory.GetDirectories, which throws
        /// if the folder is missing.
        /// </summary>
        static Barcode()
        {
            string barcodeFolder = GetBarcodeFolder();
            if (!Directory.Exists(barcodeFolder))
            {
                Directory.CreateDirectory(barcodeFolder);
            }           
        }

        /// <summary>
        /// Uses a default release timeout of 180 seconds, which is three minutes between Lock and
        /// the automatic Unlock.
        /// </summary>
        public Barcode(string promotionKey)
            :this(promotionKey, 180d)
        {

        }

        public Barcode(string promotionKey, double timeoutSeconds)
        {
            if (string.IsNullOrEmpty(promotionKey))
            {
                throw new ApplicationException("The barcode promotion key could not be null or empty.");
            }

            // The key becomes part of a file name, so it is rejected here before any path is built
            // from it.
            if (promotionKey.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ApplicationException(string.Format("The barcode promotion key [{0}] contains characters that are not valid in a file name.", promotionKey));
            }

            PromotionKey = promotionKey;

            if (!releaseFileTimer.ContainsKey(promotionKey))
            {
                // The timeout is given in seconds and System.Timers.Timer takes milliseconds, so
                // 180 becomes 180000. The timer stays stopped until Lock starts it.
                Timer input = new Timer { 
                    timer = new System.Timers.Timer(timeoutSeconds * 1000),
                    releaseSource = string.Empty
                };
                // The lambda captures the key so the handler can find this entry in the shared
                // map. The handler runs on a thread-pool thread, not on the caller's thread.
                input.timer.Elapsed += (sender, e) => ReleaseTimeOut(sender, e, promotionKey);
                input.timer.Stop();

                releaseFileTimer.Add(promotionKey, input);
            }
        }

        public string PromotionKey { get; private set; }

        private static string GetBarcodeFolder()
        {
            return Global.GetConfigUserInterface("localPromotionsBarcodeFolder", Common.Constants.CSOUserInterfaceDefaultValues["localPromotionsBarcodeFolder"]);
        }

        private string GetCurrentBarcodeFolder()
        {
            // The subfolder name is a four-digit year followed by a two-digit month, taken from
            // the local clock at the moment of the call.
            return Path.Combine(GetBarcodeFolder(), DateTime.Now.ToString("yyyyMM"));
        }

        /// <summary>
        /// Looks only one level down, directly inside each month subfolder, and returns the first
        /// match in the order GetDirectories lists them, or null when there is none. A file placed
        /// directly in the root is never found.
        /// </summary>
        private string FindFileInBarcodeFolder(string fileName) 
        {
            string barcodeFolder = GetBarcodeFolder();
            
            string[] monthFolders = Directory.GetDirectories(barcodeFolder);
            foreach (var monthFolder in monthFolders)
            {
                string path = Path.Combine(monthFolder, fileName);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            return null;
        }


        /// <summary>
        /// For key "P1" this gives "P1.xml", "Locked_P1.xml" or "Used_P1.xml". NotPersisted, and
        /// any other value, throws.
        /// </summary>
        private string GetFileName(BarcodeStatus state)
        {
            switch (state)
            {
                case BarcodeStatus.Available:
                    return string.Format("{0}.xml", PromotionKey);
                case BarcodeStatus.Locked:
                    return string.Format("Locked_{0}.xml", PromotionKey);
                case BarcodeStatus.Used:
                    return string.Format("Used_{0}.xml", PromotionKey);

                default:
                    throw new ApplicationException(string.Format("The barcode promotion [{0}] does not have a valid status.", PromotionKey));
            }
        }

        /// <summary>
        /// Stops the timer so it fires only once per Lock, then unlocks with the source stored by
        /// the most recent Lock. If the barcode has already been used or unlocked, Unlock finds it
        /// not locked and returns without touching any file.
        /// </summary>
        private void ReleaseTimeOut(object sender, EventArgs e, string promotionKey) 
        {
            System.Timers.Timer timer = sender as System.Timers.Timer;

            if (timer.Enabled) { timer.Stop(); }

            Timer input;
            releaseFileTimer.TryGetValue(promotionKey, out input);

            Unlock(input.releaseSource);
        }

        public bool Exists()
        {
            return (GetCurrentStatus() != BarcodeStatus.NotPersisted);
        }

        /// <summary>
        /// Checks Used first, then Locked, then Available, so if files for several states exist the
        /// most advanced state wins. Each check is a full scan of the month folders, which means up
        /// to three scans per call.
        /// </summary>
        public BarcodeStatus GetCurrentStatus()
        {
            if (this.FindFileInBarcodeFolder(GetFileName(BarcodeStatus.Used)) != null)
            {
                return BarcodeStatus.Used;
            }

            if (this.FindFileInBarcodeFolder(GetFileName(BarcodeStatus.Locked)) != null)
            {
                return BarcodeStatus.Locked;
            }

            if (this.FindFileInBarcodeFolder(GetFileName(BarcodeStatus.Available)) != null)
            {
                return BarcodeStatus.Available;
            }

            return BarcodeStatus.NotPersisted;
        }

        /// <summary>
        /// A barcode that has no file yet is written as available in the current month folder. An
        /// existing file is overwritten in place and keeps its name, state and folder.
        /// FileMode.Create truncates any earlier content.
        /// </summary>
        public void Persist(string content)
        {
            BarcodeStatus state = GetCurrentStatus();

            string filePath;
            if (state == BarcodeStatus.NotPersisted)
            {
                string folder = GetCurrentBarcodeFolder();
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                filePath = Path.Combine(folder, GetFileName(BarcodeStatus.Available));
            }
            else
            {
                filePath = this.FindFileInBarcodeFolder(GetFileName(state));
            }

            using (FileStream fs = File.Open(filePath, FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.Write(content);
            }
        }

        /// <summary>
        /// Does nothing unless the barcode is locked. The file must have a root element named
        /// Promotion, and its lockSource attribute is added or replaced before the whole document
        /// is written back.
        /// </summary>
        public void PersistSource(string source) 
        {
            BarcodeStatus state = GetCurrentStatus();
            if (state == BarcodeStatus.Locked) 
            {
                string filePath = this.FindFileInBarcodeFolder(GetFileName(state));

                XDocument xmlDoc;
                using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(fs))
                {
                    xmlDoc = XDocument.Parse(sr.ReadToEnd());
                }

                XElement xmlPromotion = xmlDoc.Element("Promotion");
                xmlPromotion.SetAttributeValue("lockSource", source);

                using (FileStream fs = File.Open(filePath, FileMode.Create, FileAccess.Write))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.Write(xmlDoc.ToString());
                }
            }
        }

        /// <summary>
        /// The in-memory lock is taken before the rename, so a different source already holding the
        /// key throws from BarcodeLocksManager and the file stays available. Calling Lock while the
        /// file is already locked returns early, without comparing sources or restarting the timer.
        /// </summary>
        public void Lock(string source)
        {
            if (string.IsNullOrEmpty(source)) 
            {
                throw new ApplicationException(string.Format("The barcode promotion [{0}] can not be locked without a source.", PromotionKey));
            }

            BarcodeStatus state = GetCurrentStatus();
            if (state == BarcodeStatus.Locked) 
            {
                // already locked
                return;
            }

            if (state == BarcodeStatus.NotPersisted)
            {
                throw new ApplicationException(string.Format("The barcode promotion [{0}] can not be locked, because it is not persisted.", PromotionKey));
            }

            if (state == BarcodeStatus.Used)
            {
                throw new ApplicationException(string.Format("The barcode promotion [{0}] can not be locked, because it is used.", PromotionKey));
            }

            // lock barcode in memory
            BarcodeLocksManager.Lock(PromotionKey, source);

            // rename file name
            string filePath = this.FindFileInBarcodeFolder(GetFileName(state));
            // The locked file stays in the same month folder as the available one.
            string newFilePath = Path.Combine(Path.GetDirectoryName(filePath), GetFileName(BarcodeStatus.Locked));
            File.Move(filePath, newFilePath);
            
            LogHelper.Log.Debug(string.Format("The barcode promotion [{0}] was locked.", PromotionKey));

            // This must come after the rename, because PersistSource only writes when the current
            // state is Locked.
            PersistSource(source);

            // Run timer
            Timer timerInput;
            releaseFileTimer.TryGetValue(PromotionKey, out timerInput);

            // if the timer is enabled, then stop it and start it again with the new time
            if (timerInput.timer.Enabled) { timerInput.timer.Stop(); }

            // The source is stored before Start so the timer unlocks with the owner of this lock.
            // Stopping and starting the timer gives it the full interval again.
            timerInput.releaseSource = source;
            timerInput.timer.Start();
        }


        /// <summary>
        /// Does nothing unless the file is locked. BarcodeLocksManager throws before the rename if
        /// a different source holds the key; if it has no entry for the key, it returns and the
        /// file is still renamed back to available.
        /// </summary>
        public void Unlock(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new ApplicationException(string.Format("The barcode promotion [{0}] can not be unlocked without a source.", PromotionKey));
            }

            BarcodeStatus state = GetCurrentStatus();
            if (state != BarcodeStatus.Locked)
            {
                // is not locked
                return;
            }

            // release barcode in memory
            BarcodeLocksManager.Unlock(PromotionKey, source);

            // rename file name
            string filePath = this.FindFileInBarcodeFolder(GetFileName(state));
            string newFilePath = Path.Combine(Path.GetDirectoryName(filePath), GetFileName(BarcodeStatus.Available));
            File.Move(filePath, newFilePath);

            LogHelper.Log.Debug(string.Format("The barcode promotion [{0}] was unlocked.", PromotionKey));
        }


        /// <summary>
        /// Only a locked barcode can be used. The release timer keeps running, and when it fires
        /// Unlock sees the Used state and returns.
        /// </summary>
        public void Use(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new ApplicationException(string.Format("The barcode promotion [{0}] could not be used without a source.", PromotionKey));
            }

            BarcodeStatus state = GetCurrentStatus();
            if (state != BarcodeStatus.Locked)
            {
                throw new ApplicationException(string.Format("The barcode promotion [{0}] can not be used, because it is not locked.", PromotionKey));
            }

            // release barcode in memory
            BarcodeLocksManager.Unlock(PromotionKey, source);

            // rename file name
            string filePath = this.FindFileInBarcodeFolder(GetFileName(state));
            string newFilePath = Path.Combine(Path.GetDirectoryName(filePath), GetFileName(BarcodeStatus.Used));
            File.Move(filePath, newFilePath);

            LogHelper.Log.Debug(string.Format("The barcode promotion [{0}] was used.", PromotionKey));
        }

        /// <summary>
        /// The source is only checked for being non-empty; it is not compared with the source that
        /// holds the lock.
        /// </summary>
        public string GetContent(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new ApplicationException(string.Format("Could not get the content of the barcode promotion [{0}] without a source.", PromotionKey));
            }

            BarcodeStatus state = GetCurrentStatus();

            if (state != BarcodeStatus.Locked)
            {
                throw new ApplicationException(string.Format("Could not get the content of the barcode promotion [{0}], because it is not locked.", PromotionKey));
            }

            string filePath = this.FindFileInBarcodeFolder(GetFileName(state));
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(fs))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Searches the whole tree below the given folder. Available is refused because its file
        /// name has no prefix that a search pattern could match.
        /// </summary>
        public static string[] GetFilesInBarcodeFolder(string barcodeFolder, BarcodeStatus state) 
        {
            string fileNameSearchPattern = "";
            switch (state)
            {
                case BarcodeStatus.Locked:
                    fileNameSearchPattern = "Locked_*.xml";
                    break;
                case BarcodeStatus.Used:
                    fileNameSearchPattern = "Used_*.xml";
                    break;

                default:
                    throw new ApplicationException(string.Format("Cannot get files for status [{0}].", state.ToString()));                    
            }

            return Directory.GetFiles(barcodeFolder, fileNameSearchPattern, SearchOption.AllDirectories);
        }

        /// <summary>
        /// Reads the barcode attribute of the root Promotion element. If that element or attribute
        /// is missing, this throws a NullReferenceException.
        /// </summary>
        public static string GetFilePromotionKey(string barcodePath)
        {
            XDocument xmlDoc;
            using (FileStream fs = File.Open(barcodePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(fs))
            {
                xmlDoc = XDocument.Parse(sr.ReadToEnd());
            }

            return xmlDoc.Element("Promotion").Attribute("barcode").Value;
        }

        /// <summary>
        /// Treats the file's lockSource as the address of a client, asks that client for the
        /// barcode's status and renames the file to match. The new name comes from this instance's
        /// PromotionKey, not from the file's content. If the client reports NotPersisted,
        /// GetFileName throws before the move. The in-memory lock and the timer are left as they
        /// are.
        /// </summary>
        public void UnlockInFolder(string barcodePath)
        {
            XDocument xmlDoc;
            using (FileStream fs = File.Open(barcodePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(fs))
            {
                xmlDoc = XDocument.Parse(sr.ReadToEnd());
            }

            string lockSource = xmlDoc.Element("Promotion").Attribute("lockSource").Value;

            BarcodeStatus barcodeState = BarcodeOperation.GetClientBarcodeStatus(lockSource, PromotionKey);

            // rename file name
            string newFilePath = Path.Combine(Path.GetDirectoryName(barcodePath), GetFileName(barcodeState));
            File.Move(barcodePath, newFilePath);
        }

        /// <summary>
        /// The path is relative, so it resolves against the process's current working directory. If
        /// any Barcode element's value attribute equals the key, the result is Used. A missing
        /// file, an empty file or no match all give Available. A Barcode element without a value
        /// attribute throws.
        /// </summary>
        public static BarcodeStatus GetClientStatus(string promotionKey)
        {
            string usedBarcodeFileName = "..\\Posdata\\usedbarcodes.xml";
            if (File.Exists(usedBarcodeFileName))
            {
                string fileContent = File.ReadAllText(usedBarcodeFileName);
                if (!string.IsNullOrEmpty(fileContent))
                {
                    XDocument usedBarcodeXml = XDocument.Parse(fileContent);
                    if (usedBarcodeXml.Descendants("Barcode").FirstOrDefault(x => x.Attribute("value").Value == promotionKey) != null)
                    {
                        return BarcodeStatus.Used;
                    }
                }
            }

            return BarcodeStatus.Available;
        }

        /// <summary>
        /// Cleanup runs only when the setting parses as an unsigned integer; a missing or
        /// non-numeric value skips it. A value of 0 puts the cutoff at the current time.
        /// </summary>
        public static void CleanUpFolder()
        {
            uint daysBeforeCleanUp;
            if (uint.TryParse(Global.GetConfigUserInterface("barcodeLocalPromoDaysBeforeCleanUp"), out daysBeforeCleanUp))
            {
                BarcodeCleanUp.DeleteOldFiles(daysBeforeCleanUp);
            }
        }

        private static class BarcodeCleanUp
        {
            private const int RetriesOnError = 3;
            private const int DelayOnRetry = 1000; // 1s

            /// <summary>
            /// Deletes used barcode files older than the maximum age in days.
            /// </summary>
            public static void DeleteOldFiles(uint maximumAgeInDays)
            {
                DateTime currDateTime = DateTime.Now;
                // Negating a uint gives a long, so 30 becomes -30 and the cutoff is 30 days before
                // now.
                DateTime date = currDateTime.AddDays(-maximumAgeInDays);

                // Only used files are removed, at any depth below the root; available and locked
                // files are never deleted here.
                var files = Directory.GetFiles(GetBarcodeFolder(), "Used_*.xml", SearchOption.AllDirectories);
                foreach (var file in files)
                {
                    if (!DeleteFileIfOlderThan(file, date))
                    {
                        LogHelper.Log.DebugFormat("Barcode Clean-up: an error ocurred while trying to access file \"{0}\"", file);
                    }
                }
            }

            /// <summary>
            /// Returns true when the file was checked, whether it was deleted or was too recent.
            /// Returns false after three IO or permission failures, each followed by a one-second
            /// sleep, which can block the caller for about three seconds per file. Exceptions of
            /// other types propagate to the caller.
            /// </summary>
            private static bool DeleteFileIfOlderThan(string filePath, DateTime date)
            {
                // do no more than 3 times
                for (int i = 0; i < RetriesOnError; i++)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(filePath);
                        if (fi.LastWriteTime < date)
                        {
                            fi.Delete();
                        }
                        
                        // exit loop
                        return true;
                    }
                    catch (IOException)
                    {
                        // if file is locked, process waits before retrying
                        System.Threading.Thread.Sleep(DelayOnRetry);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // if file is locked, process waits before retrying
                        System.Threading.Thread.Sleep(DelayOnRetry);
                    }
                }

                return false;
            }
        }
    }
}
