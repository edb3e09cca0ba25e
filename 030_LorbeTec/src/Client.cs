/*
 * Runs as a Windows service. It copies a source data file into a working copy while honouring lock
 * files, runs end-of-day processing once that source is gone, and keeps a named Windows service
 * started. OnStart reads settings and the promotion list first, then sets ContinueCheckFile and
 * starts the worker threads, and OnStop clears that flag so the polling loops end. ServiceControl
 * polls a control file, and RALMETECFileLockedStateControl decides between copying, resetting the
 * config file or taking only a Z report. PROMO.DAT lines that begin with "P:" fill PromoProducts
 * at start-up and again whenever a file watcher reports a change.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.ServiceProcess;
using System.Collections;

namespace LorbeTec
{
    public partial class Client : System.ServiceProcess.ServiceBase
    {
        #region Fields

        #region csObject
        /// <summary>
        /// Field initializers run again for every Client created, including the extra instances
        /// built inside RALMETECFileLockedStateControl, so each instance gets its own logger,
        /// header, report and config objects.
        /// </summary>
        csLogger Logger = new csLogger();
        csHeader Baslik = new csHeader();
        csZRaporu ZR = new csZRaporu();
        csControls CONFIG = new csControls();
        #endregion

        #region ArrayList
        /// <summary>
        /// Cleared after the end-of-day branch in RALMETECFileLockedStateControl that finds
        /// RALMETECConfigFile.dat present; its item count is logged just before the clear.
        /// </summary>
        private System.Collections.ArrayList liste = new System.Collections.ArrayList();
        private System.Collections.ArrayList URUNLISTESI = new System.Collections.ArrayList();
        private System.Collections.ArrayList URUNLER = new System.Collections.ArrayList();
        private System.Collections.ArrayList INDIRIMLER = new System.Collections.ArrayList();
        private System.Collections.ArrayList PROMOSYON = new System.Collections.ArrayList();
        private System.Collections.ArrayList SILINEN = new System.Collections.ArrayList();
        private System.Collections.ArrayList URUNEKSI = new System.Collections.ArrayList();
        /// <summary>
        /// Holds the product codes taken from PROMO.DAT lines that start with "P:". ReadPromoFile
        /// clears it and refills it, both at start-up and from the watcher's change events.
        /// </summary>
        private System.Collections.ArrayList PromoProducts = new System.Collections.ArrayList();
        #endregion

        #region Threads
        /// <summary>
        /// Holds the Start_FileRead thread, which is the only worker thread kept in a field; the
        /// other threads exist only as locals in OnStart.
        /// </summary>
        private System.Threading.Thread thread;
        #endregion

        #region Streams
        private Stream streamConfigFile;
        #endregion

        #region StreamReaders
        private StreamReader readerConfigFile;
        #endregion

        #region Panel Var
        /// <summary>
        /// Starts as the string "0", not as an empty string.
        /// </summary>
        private string GunSonuDegeri = "0";
        #endregion

        #region Zaman Degisken
        private string Btime;
        private string Etime;
        private string Ptime;
        #endregion

        #region FisHeader Var
        private string POSID = "";
        private string FISNO = "";
        private string MALINO = "";
        private string FISTIPI = "";
        #endregion

        #region HistoryRead Var

        string HistoryFirstFileSonGunSonu = "";
        #endregion

        #region Genel Degiskenler
        private string Line = "";
        private string buldu = "";
        private int linecount;
        private int sayac;
        #endregion

        #region Global Degerler
        private int ToplamNakitOdeme;
        private int Pay1;
        private int Pay2;
        private int Pay3;
        private int Pay4;
        private int Pay5;
        private int Pay6;
        private int Pay7;
        private int Pay8;
        private int Pay9;
        private int TOPLAM_SATIR_IND;
        private int TOPLAM_BELGE_IND;
        private short SatirSayisi;
        private short Flag;
        private int BINDIRIMI;
        private int TOPLAMURUNFIYATI;
        private int OkunanSatırSayısı;
        private int OkunanSatirSayisiToplamı;
        private decimal MUSTERIDENALINAN;
        private decimal DINDIRIMI;
        private decimal CINDIRIMI;
        private decimal PINDIRIMI;
        private decimal CONCESI;
        private decimal CONCESIURUNSAYISI;
        private decimal TOPLAMKDV;
        private decimal CINDIRIMIKDVSIZ;
        private decimal CONCESIKDV;
        private decimal URUNFIYATTOPLAMI;
        private decimal CONCESIURUNKODU;

        /// <summary>
        /// Both counters start at 1, not 0.
        /// </summary>
        public int RefundNo = 1;
        public int RefundCancelNo = 1;
        #endregion

        #region Service Var
        private IContainer components;
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Also called from RALMETECFileLockedStateControl to build a separate instance for
        /// end-of-day processing, so it must not start threads or touch files beyond
        /// InitializeComponent.
        /// </summary>
        public Client()
        {
            InitializeComponent();
        }
        #endregion

        #region Override Metodlar

        #region OnStart
        protected override void OnStart(string[] args)
        {
            // Logging comes first so the start banner comes before any output from the later
            // steps.
            LogHeaderAndVersionInfo();
            // The POS id and the config file are set up before any worker thread starts, so those
            // threads can rely on them.
            XMLPosIdRead();
            CONFIG.ConfigFileCreater();
            // Called before the watcher thread starts, so PromoProducts already holds the file's
            // codes even if PROMO.DAT never changes afterwards.
            ReadPromoFile();

            System.Threading.Thread PromoWatcher = new System.Threading.Thread(new ThreadStart(PromoProductsWatcher));
            PromoWatcher.Start();

            // Must be set before ServiceWatcher starts, because ServiceControl's loop tests this
            // flag on entry and would exit at once if it were false.
            ContinueCheckFile = true;
            System.Threading.Thread ServiceWatcher = new System.Threading.Thread(new ThreadStart(ServiceControl));
            // As a background thread it does not keep the process alive; the other threads started
            // here are foreground threads.
            ServiceWatcher.IsBackground = true;
            ServiceWatcher.Start();

            thread = new System.Threading.Thread(new ThreadStart(Start_FileRead));
            thread.Start();

            System.Threading.Thread POSDBThread = new System.Threading.Thread(new ThreadStart(PosDBXmlControl));
            POSDBThread.Start();

            // The base call comes last, after every thread has been started.
            base.OnStart(args);
        }

        /// <summary>
        /// Writes the start banner through ErrorLog, the same channel used for errors, framed by
        /// dashed lines so a restart is easy to find in the log.
        /// </summary>
        private void LogHeaderAndVersionInfo()
        {
            string message = "LorbeTec Started...";
            string versionInfo = "Version : v 2.2.0 NP6(by Examplesoft)";
            Logger.ErrorLog("---------------------------------");
            Logger.ErrorLog(message);
            Logger.ErrorLog(versionInfo);
            Logger.ErrorLog("---------------------------------");
        }
        #endregion

        #region OnStop
        protected override void OnStop()
        {
            // This stops the loops that check ContinueCheckFile, including the service-control
            // loop.
            ContinueCheckFile = false;
            // Nothing here waits for the worker threads, so they may still be partway through a
            // cycle when these stop lines are written.
            Logger.ErrorLog("---------------------------------");
            Logger.ErrorLog("LorbeTec Stopped !");
            Logger.ErrorLog("---------------------------------");
        }
        #endregion

        #region Service Control
        /// <summary>
        /// Polls the control file every ServiceControlTime seconds. When the value after the first
        /// colon is TRUE, it starts the service whose name it checks, unless that service is
        /// already Running. A missing control file is created with a TRUE flag.
        /// </summary>
        public void ServiceControl()
        {
            // This thread keeps polling until OnStop clears ContinueCheckFile.
            Boolean ContinueCheckServiceState = true;

            // ContinueCheckServiceState is a local that nothing in the loop sets to false, so in
            // practice the loop ends only through ContinueCheckFile.
            while (ContinueCheckServiceState && ContinueCheckFile)
            {
                try
                {
                    if (File.Exists(ControlFile))
                    {
                        // FileShare.ReadWrite lets this open succeed while another process holds
                        // the control file open for writing.
                        Stream ControlFileStream = File.Open(ControlFile,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
                        StreamReader ControlFileReader = new StreamReader(ControlFileStream);

                        // Only the first line is read; any later lines in the control file are
                        // ignored.
                        String FlagLine = ControlFileReader.ReadLine();
                        ControlFileReader.Close();
                        ControlFileStream.Close();

                        // The content this method writes, "CONTROL:TRUE:", splits into "CONTROL",
                        // "TRUE" and "". Index 1 gives "TRUE". A line without a colon, or an empty
                        // file that gives a null line, throws here and falls through to the catch.
                        String PartFlag = FlagLine.Split(':')[1];

                        if (PartFlag == "TRUE")
                        {
                            // TRUE parcalayıp, degeri karsilastirip, TRUE ise ServiceyeBaslat yapacagiz

                            System.ServiceProcess.ServiceController[] sc = System.ServiceProcess.ServiceController.GetServices();

                            // Only the service named CyvaZa is touched.
                            // Any status other than Running leads to a Start call, and a Start
                            // that throws is handled by the catch below.
                            foreach (System.ServiceProcess.ServiceController s in sc)
                            {
                                if (s.ServiceName == "CyvaZa")
                                {
                                    System.ServiceProcess.ServiceControllerStatus status = s.Status;

                                    switch (status.ToString())
                                    {
                                        case ("Running"):
                                            {
                                                // Service Already Running, do nothing.
                                                break;
                                            }

                                        case ("Stopped"):
                                            {
                                                // If Stopped, start the service.
                                                s.Start();
                                                break;
                                            }

                                        case ("Paused"):
                                        case ("PausePending"):
                                        case ("StartPending"):
                                        case ("StopPending"):
                                        case ("ContinuePending"):
                                            {
                                                // If something in fatal state, start the service.
                                                s.Start();
                                                break;
                                            }

                                        default:
                                            {
                                                // any other state, start the service.
                                                s.Start();
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // FALSE, do nothing.
                        }
                    }
                    else
                    {
                        // The folder is created first so that File.Open below does not fail on a
                        // missing directory.
                        DirectoryInfo dirInfo = new DirectoryInfo(ControlDirectory);
                        if (!dirInfo.Exists)
                        {
                            dirInfo.Create();
                        }

                        // The new file is not read in this pass; it is read on the next pass,
                        // after the sleep.
                        Stream ControlFileStream = File.Open(ControlFile, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                        StreamWriter ControlFileWriter = new StreamWriter(ControlFileStream);

                        ControlFileWriter.WriteLine("CONTROL:TRUE:");
                        ControlFileWriter.Close();
                        ControlFileStream.Close();
                    }

                    // The setting is in seconds; for example, a value of 30 gives 30 * 1000 =
                    // 30000 ms between checks.
                    Thread.Sleep(Properties.Settings.Default.ServiceControlTime * 1000);
                }
                catch (Exception ex)
                {
                    // After any exception the loop waits the same interval and tries again, so one
                    // bad read does not end the thread.
                    Thread.Sleep(Properties.Settings.Default.ServiceControlTime * 1000);
                }
            }
        }
        #endregion

        #region RALMETEC File Lock Control
        /// <summary>
        /// When the source file exists, it copies that file to destinationFileName under a service
        /// lock file, but only if the sizes differ and no RALMETEC.LCK is present. When the source
        /// file is gone, it either runs end-of-day processing on the existing copy or only builds a
        /// Z report. Any exception is logged by the catch at the end.
        /// </summary>
        public void RALMETECFileLockedStateControl()
        {
            try
            {
                Logger.ErrorLog(" + RALMETECFileLockedStateControl()");
                if (File.Exists(sourceFileName))
                {
                    Logger.ErrorLog("Source file exists -->" + sourceFileName);

                    // FileInfo objects are created before the existence checks; the lengths are
                    // only read after File.Exists confirms each file, and both sizes default to 0.
                    FileInfo srcInfo = new FileInfo(sourceFileName);
                    FileInfo dstInfo = new FileInfo(destinationFileName);
                    long srcSize = 0;
                    long dstSize = 0;

                    if (File.Exists(sourceFileName))
                    {
                        srcSize = srcInfo.Length;
                    }
                    if (File.Exists(destinationFileName))
                    {
                        dstSize = dstInfo.Length;
                    }

                    // File size is the only change test. For example, a source of 5120 bytes
                    // against a copy of 5120 bytes counts as unchanged and nothing is done, even
                    // if the content differs.
                    if (!File.Exists(destinationFileName) || (File.Exists(destinationFileName) && (srcSize != dstSize)))
                    {
                        // Hic bir zaman A.RALMETEC dosyasi yoktu, veya Hala A.RALMETEC kullaniliyor.
                        if (!File.Exists(destinationFileName))
                        {
                            Logger.ErrorLog("DestinationFile Not Find : " + destinationFileName);
                        }
                        else
                        {
                            Logger.ErrorLog("SourceFile and DestinationFile's size not equal : SourceSize : " + srcSize.ToString() + " DestinationSize : " + dstSize.ToString());
                        }

                        // A.RALMETEC degilse, RALMETEC.LCK vardir yoksa, hala tanimlanan dosyanin A.RALMETEC oldugu, okunmadigi ve saatlerdir dosya uzerinde YAZILMADIGI anlamina gelir.
                        // RALMETEC Lock dosyasi yoksa IDCSVR.LCK dosyasini olusturalim, yani POS'un dosyayi okuyamayacagini belirtelim.
                        if (File.Exists(DEFAULT_RALMETEC_LOCK_FILENAME))
                        {
                            // RALMETEC.LCK being present means the other side holds the file, so
                            // this pass only logs and leaves the copy as it is.
                            Logger.ErrorLog("RALMETEC.LCK " + DEFAULT_RALMETEC_LOCK_FILENAME + " File : " + DateTime.Now.ToString() + " :ms " + DateTime.Now.Millisecond.ToString());
                        }
                        else
                        {
                            // RALMETEC Servis lock dosyasini olusturuyoruz.
                            File.Create(DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME).Close();
                            // The service lock is created before RALMETEC.LCK is checked a second
                            // time, which narrows the gap in which both sides could claim the
                            // file.
                            Logger.ErrorLog("Create IDCSVR.LCK " + DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME + " File : " + DateTime.Now.ToString() + " :ms " + DateTime.Now.Millisecond.ToString());

                            // If RALMETEC.LCK appeared after the first check, this side backs off:
                            // it deletes its own lock and skips the copy until a later call.
                            if (File.Exists(DEFAULT_RALMETEC_LOCK_FILENAME))
                            {
                                Logger.ErrorLog("RALMETEC.LCK " + DEFAULT_RALMETEC_LOCK_FILENAME + " File : " + DateTime.Now.ToString() + " :ms " + DateTime.Now.Millisecond.ToString());
                                File.Delete(DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME);
                            }
                            else
                            {
                                // Servis lock dosyasi olusturuldu, dosya kopyalanabilir.

                                // Eski dosyayi silmemiz lazim.
                                if (File.Exists(destinationFileName))
                                {
                                    // The old copy is deleted first because File.Copy without an
                                    // overwrite flag throws when the destination already exists.
                                    File.Delete(destinationFileName);
                                    Logger.ErrorLog("Delete " + destinationFileName + " File : " + DateTime.Now.ToString() + " :ms " + DateTime.Now.Millisecond.ToString());
                                }

                                // Kopyalama yapalim.
                                File.Copy(sourceFileName, destinationFileName);
                                // Kopyalani tamamlandi, RALMETEC servis lock dosyasini siliyoruz.
                                File.Delete(DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME);

                                // The service lock is already deleted at this point; these lines
                                // only log the copy and the deletion.
                                Logger.ErrorLog("Copy RALMETEC File");
                                Logger.ErrorLog("Delete IDCSVR.LCK " + DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME + " File : " + DateTime.Now.ToString() + " :ms " + DateTime.Now.Millisecond.ToString());
                            }
                        }
                    }
                    else
                    {
                        //srcSize == dstSize
                        //Dosyalar esit boyutlarda, dolayisiyla burada bir okuma olmadi hifz olunuyor, dolayisiyla islem yapmaya gerek yok.
                    }

                }
                else // SourceFile exists bloğunun dışındaki dosyanin var olmamasi
                {
                    // This repeats the test from the outer if; if the source file appeared between
                    // the two checks, nothing in this branch runs.
                    if (!File.Exists(sourceFileName))
                    {
                        Logger.ErrorLog("Source file doesnt exists -->" + sourceFileName);

                        if (File.Exists(destinationFileName))
                        {
                            Logger.ErrorLog(sourceFileName + " file not found");
                            Logger.ErrorLog(destinationFileName + " file was found");

                            // gun sonundan sonra
                            // RALMETEC dosyasi yok, okunan RALMETEC dosyasinin gun sonu olup olmadiginni anlayamiyoruz, sadece SInd degerine bakiyoruz.
                            // Eger RALMETEC dosyasinin satir sayisi, HistoryRALMETECFile SInd degerine esitse, gun sonu islemini yapiyoruz.

                            // Gun sonu yapalimmi? - Gun sonu soz konusu ise, bu koda geldiginde daha önce gördügümüz RALMETEC dosyasinda Gun Sonu varmı yokmu?
                            int i = 1;
                            // If the config file has no lines, these stay empty, and the line
                            // count never equals "", so no end-of-day processing runs.
                            String HistorySInd = "";
                            String HistorySonGunSonu = "";
                            String tempLine = "";

                            // Only the first two lines are read, in the form "StartIndex = N" and
                            // "SonGunSonu = value". A line without '=' makes Split(...)[1] throw,
                            // and the outer catch logs it.
                            Stream HistoryConfirmtemp = File.Open(@"E:\LorbeTec\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            StreamReader HistoryReadertemp = new StreamReader(HistoryConfirmtemp);

                            // The i < 3 test stops the loop after two lines; i is 1 for the first
                            // line and 2 for the second.
                            while ((tempLine = HistoryReadertemp.ReadLine()) != null && i < 3)
                            {
                                if (i == 1)
                                {
                                    // For example, "StartIndex = 120" splits into "StartIndex "
                                    // and " 120", which Trim turns into "120".
                                    HistorySInd = tempLine.Split('=')[1].Trim();
                                }
                                if (i == 2)
                                {
                                    HistorySonGunSonu = tempLine.Split('=')[1].Trim();
                                }
                                i++;
                            }

                            Logger.ErrorLog(@"E:\LorbeTec\RALMETECConfigFile.dat Degerleri --> SInd : " + HistorySInd + ", GunSonu : " + HistorySonGunSonu);
                            HistoryReadertemp.Close();
                            HistoryConfirmtemp.Close();

                            // RALMETEC dosyasinin satir sayisini aliyoruz.
                            int LineNum = 0;
                            // Counts every line of the existing copy, including empty ones, for
                            // the comparison below.
                            Stream HistoryConfirmtemp2 = File.Open(destinationFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            StreamReader HistoryReadertemp2 = new StreamReader(HistoryConfirmtemp2);
                            while ((tempLine = HistoryReadertemp2.ReadLine()) != null)
                            {
                                LineNum++;
                            }
                            Logger.ErrorLog("RALMETEC Satir Sayisi        : " + LineNum.ToString());
                            HistoryReadertemp2.Close();
                            HistoryConfirmtemp2.Close();

                            // The comparison is between strings. With "120" in the config and 120
                            // lines in the copy, end-of-day processing runs, but a stored "0120"
                            // would not match.
                            if (HistorySInd == LineNum.ToString())
                            {
                                //gun sonu yapilmis
                                File.Delete(destinationFileName);
                                // The copy is deleted before end-of-day processing starts, so a
                                // later call with the source still missing takes the Z-report-only
                                // branch.
                                Logger.ErrorLog("Delete, " + destinationFileName + " file");

                                if (File.Exists(@"E:\LorbeTec\RALMETECConfigFile.dat"))
                                {
                                    // A fresh Client instance is used here, so
                                    // AfterEOD_ReadHistoryRALMETECFile works on that instance's own
                                    // lists and counters, not on this running instance's state.
                                    Client client = new Client();
                                    // End-of-day processing runs before the config is rotated, so
                                    // it can still use the current RALMETECConfigFile.dat.
                                    client.AfterEOD_ReadHistoryRALMETECFile();

                                    // The old history file is deleted first because File.Copy does
                                    // not overwrite an existing file.
                                    if (File.Exists(@"E:\LorbeTec\HistoryConfigFile.dat")) { File.Delete(@"E:\LorbeTec\HistoryConfigFile.dat"); }
                                    File.Copy(@"E:\LorbeTec\RALMETECConfigFile.dat", @"E:\LorbeTec\HistoryConfigFile.dat");
                                    File.Delete(@"E:\LorbeTec\RALMETECConfigFile.dat");
                                    // After the delete and recreate, the file is empty and then
                                    // opened for writing, so it holds only the two lines written
                                    // below.
                                    File.Create(@"E:\LorbeTec\RALMETECConfigFile.dat").Close();
                                    Stream confStreamCreate = File.Open(@"E:\LorbeTec\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter confWriterCreate = new StreamWriter(confStreamCreate);
                                    // The written content reads back as StartIndex "0" and
                                    // SonGunSonu "", which restarts the count for the next file.
                                    confWriterCreate.WriteLine("StartIndex = " + 0 + "\r\nSonGunSonu =  ");
                                    confWriterCreate.Close();
                                    confStreamCreate.Close();
                                    Logger.ErrorLog("Gün Sonu Yapıldı... (RALMETECFileLockedStateControl1)");
                                    // The item count is logged before the clear so the log shows
                                    // how many items were dropped.
                                    Logger.ErrorLog(string.Format("liste eleman sayısı:{0}", liste.Count));
                                    liste.Clear();
                                }
                                else
                                {
                                    // This branch runs only when RALMETECConfigFile.dat was gone at the
                                    // check above; the copy and File.Open below need that file, so
                                    // if it is still missing they throw and the outer catch logs
                                    // the error.
                                    Client client = new Client();
                                    client.AfterEOD_ReadHistoryRALMETECFile();

                                    // In this branch the history copy goes to the RALMETECTransfer
                                    // folder, not the LorbeTec folder, and the config file is
                                    // overwritten in place without being deleted first.
                                    if (File.Exists(@"E:\RALMETECTransfer\HistoryConfigFile.dat")) { File.Delete(@"E:\RALMETECTransfer\HistoryConfigFile.dat"); }
                                    File.Copy(@"E:\LorbeTec\RALMETECConfigFile.dat", @"E:\RALMETECTransfer\HistoryConfigFile.dat");
                                    Stream confStreamCreate = File.Open(@"E:\LorbeTec\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter confWriterCreate = new StreamWriter(confStreamCreate);
                                    confWriterCreate.WriteLine("StartIndex = " + 0 + "\r\nSonGunSonu =  ");
                                    confWriterCreate.Close();
                                    confStreamCreate.Close();
                                    Logger.ErrorLog("Gün Sonu Yapıldı... (RALMETECFileLockedStateControl2)");
                                }
                            }
                        }
                        else
                        {
                            // Neither the source file nor the copy exists, so only the Z report
                            // step runs.
                            OnlyZRaporu_For_ReadHistoryRALMETECFile();
                        }
                    }
                }
                // This exit line is written only when no exception occurred; on an exception the
                // catch writes the log entry instead.
                Logger.ErrorLog(" - RALMETECFileLockedStateControl()");
            }
            catch (Exception TEx)
            {
                // Exceptions do not leave this method; they are logged with the full exception
                // text, including the stack trace.
                Logger.ErrorLog("<Ex> RALMETECFileLockedStateControl() " + TEx.ToString());
            }
        }
        #endregion

        #region PromoProducts File System Watcher
        public void PromoProductsWatcher()
        {
            try
            {
                // The folder is created up front, because FileSystemWatcher throws when its Path
                // points to a folder that does not exist.
                System.IO.DirectoryInfo dirInfo = new DirectoryInfo("E:\\\\FisManTR\\config");
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                Logger.ErrorLog(" + PromoProductsWatcher()");

                // The watcher is set up here and the method then returns, so this thread ends and
                // change events arrive later on a separate callback thread.
                FileSystemWatcher watcher = new FileSystemWatcher();
                watcher.Filter = "PROMO.DAT";
                watcher.Path = "E:\\\\FisManTR\\config";
                // Raising events is turned on before NotifyFilter and the handler are set, so a
                // change that comes before the handler is attached raises no handler call.
                watcher.EnableRaisingEvents = true;

                watcher.NotifyFilter = NotifyFilters.FileName
                                     | NotifyFilters.DirectoryName
                                     | NotifyFilters.Attributes
                                     | NotifyFilters.Size
                                     | NotifyFilters.LastWrite
                                     | NotifyFilters.LastAccess
                                     | NotifyFilters.CreationTime;

                // Only Changed events are handled; creating, deleting or renaming PROMO.DAT does
                // not reload the list.
                watcher.Changed += new FileSystemEventHandler(OnChanged);

                Logger.ErrorLog(" - PromoProductsWatcher()");
            }
            catch (Exception ex)
            {
                Logger.ErrorLog(" * PromoProductsWatcher() Hata!");
                Logger.ErrorLog(ex.Message);
            }

        }

        public void ReadPromoFile()
        {
            // Promosyon dosyasini okuyoruz.
            try
            {
                Logger.ErrorLog(" + ReadPromoFile()");

                // The list is cleared before the existence check, so a missing PROMO.DAT leaves
                // PromoProducts empty rather than keeping the old codes.
                PromoProducts.Clear();
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                if (File.Exists(@"E:\FisManTR\config\PROMO.DAT"))
                {
                    Stream fsPromoFile = File.Open(@"E:\FisManTR\config\PROMO.DAT",FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    StreamReader srPromoFileReader = new StreamReader(fsPromoFile);

                    String LocalReadingLine = "";
                    while ((LocalReadingLine = srPromoFileReader.ReadLine()) != null)
                    {
                        if (LocalReadingLine.StartsWith("P:"))
                        {
                            // For example, "P: 12345 " is stored as "12345"; lines with any other
                            // prefix are skipped.
                            PromoProducts.Add(LocalReadingLine.Substring(2).Trim()); // P haricindeki kisim eklenir
                        }
                    }
                    // Closing the reader also closes the stream under it, so fsPromoFile does not
                    // need its own Close.
                    srPromoFileReader.Close();

                    // Builds one space-separated line of all codes, so the log shows the whole
                    // list in a single entry.
                    String tempPromoProductsList = "";
                    for (int i = 0; i < PromoProducts.Count; i++)
                    {
                        tempPromoProductsList = tempPromoProductsList + PromoProducts[i].ToString().Trim() + " ";
                    }
                    Logger.ErrorLog("\tPromoted Products : " + tempPromoProductsList);
                }

                Logger.ErrorLog(" - ReadPromoFile()");
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("  * ReadPromoFile Hata!");
                Logger.ErrorLog(ex.Message);
            }
        }

        public void OnChanged(object source, FileSystemEventArgs e)
        {
            // Yapilan Promosyon degisikliklerini kontrol edip ReadPromoFile metodunu calistiriyoruz.
            // Ucuzluk promosyonlarini okuyup PromoProducts arrayine atiyoruz.
            try
            {
                Logger.ErrorLog(" + OnChanged()");
                Logger.ErrorLog("\tPath : " + e.FullPath);
                Logger.ErrorLog("\tChange Type : " + e.ChangeType.ToString());
                Logger.ErrorLog("\tName : " + e.Name);

                // A single save can raise more than one Changed event, and each one reloads the
                // whole file; since the list is cleared first, reloading does not create
                // duplicates.
                ReadPromoFile();

                Logger.ErrorLog(" - OnChanged()");
            }
            catch (Exception Ex)
            {
                Logger.ErrorLog(" * OnChanged() Hata!");
                Logger.ErrorLog(Ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
