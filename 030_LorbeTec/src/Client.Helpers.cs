/*
 * Gives the Windows service class Client its shared state and small helpers. Static fields hold
 * the lock, control and RALMETEC file paths and the timer period, and ClearVariable resets the
 * per-receipt fields between receipts. XMLPosIdRead has to run before sourceFileName,
 * destinationFileName or destinationFileNameAfterEOD are used, because it builds all three from
 * the POS number. GetZDate, ZamanFarki, TarihConvert and ParseReceiptHeader turn raw file or
 * record text into values for callers.
 */
using System;
using System.Xml;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace LorbeTec
{
    public partial class Client : ServiceBase
    {
        public static String PROMOCODE = "";
        public static String PROMOCODE_ENCRYPTED = "";
        private static Boolean ContinueCheckFile = true;
        private static String sourceFileName = "";
        private static String destinationFileName = "";
        private static String destinationFileNameAfterEOD = "";
        private static String DEFAULT_RALMETEC_LOCK_FILENAME = "E:\\FisManTR\\Data\\RALMETEC.LCK";
        private static String DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME = "E:\\FisManTR\\Data\\IDCSRV.LCK";
        private static String ControlFile = "E:\\\\LorbeTec\\\\ControlService\\\\ControlFile.dat";
        private static String ControlDirectory = "E:\\\\LorbeTec\\\\ControlService";
        /// <summary>
        /// TimerPeriyot in seconds and in milliseconds: 30 seconds gives 30000 ms here.
        /// </summary>
        private static Int32 saniye = Convert.ToInt32(Properties.Settings.Default.TimerPeriyot.ToString());
        /// <summary>
        /// Computed once when the type initialises, so a changed TimerPeriyot setting applies only
        /// after a restart.
        /// </summary>
        private static Int32 zaman = saniye * 1000;
        static String StartFileReadBUSINESSDATE = "";
        static int StartFileReadBUSINESSDATECONTROL = 0;

        #region DB, ConfigFile ve Datalari Temizleyen Kodlar
        /// <summary>
        /// Resets the per-receipt totals, counters and product list so the next receipt starts from
        /// zero. The assignments run in order inside one try. If one throws, for example
        /// URUNLISTESI.Clear() on a null list, every field after it keeps its old value and only a
        /// log entry records it.
        /// </summary>
        public void ClearVariable()
        {
            try
            {
                POSID = "";
                TOPLAM_SATIR_IND = 0;
                TOPLAM_BELGE_IND = 0;
                FISNO = "";
                MALINO = "";
                FISTIPI = "";
                linecount = 0;
                URUNLISTESI.Clear();
                MUSTERIDENALINAN = 0;
                DINDIRIMI = 0;
                CINDIRIMI = 0;
                PINDIRIMI = 0;
                CONCESI = 0;
                TOPLAMKDV = 0;
                CINDIRIMIKDVSIZ = 0;
                CONCESIKDV = 0;
                URUNFIYATTOPLAMI = 0;
                Line = "";
                SatirSayisi = 0;
                ToplamNakitOdeme = 0;
                sayac = 0;
                OkunanSatırSayısı = 0;
                TOPLAM_BELGE_IND = 0;
                TOPLAM_SATIR_IND = 0;
                URUNFIYATTOPLAMI = 0;
                FISNO = "";
                MALINO = "";
                URUNLISTESI.Clear();
                CINDIRIMI = 0;
                DINDIRIMI = 0;
                CONCESI = 0;
                DINDIRIMI = 0;
                MUSTERIDENALINAN = 0;
                CINDIRIMIKDVSIZ = 0;
                CONCESIKDV = 0;
                CONCESIURUNKODU = 0;
                CONCESIURUNSAYISI = 0;
                Line = "";
                SatirSayisi = 0;
                ToplamNakitOdeme = 0;
                Pay1 = 0;
                Pay2 = 0;
                Pay3 = 0;
                Pay4 = 0;
                Pay5 = 0;
                Pay6 = 0;
                Pay7 = 0;
                Pay8 = 0;
                Pay9 = 0;
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Exception> Clear Variable uygulanirken hata olustu.");
                Logger.ErrorLog("<Exception> Client.cs : ClearVariable() : " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads the POS number, then blocks the calling thread for 600000 ms (ten minutes) before
        /// returning.
        /// </summary>
        public void PosDBXmlControl()
        {
            XMLPosIdRead();
            Thread.Sleep(600000);
        }

        public void XMLPosIdRead()
        {
            try
            {
                Logger.ErrorLog("[+XMLPosIdRead]");
                XmlTextReader xmlReader = new XmlTextReader("E:\\NewPos61\\PosData\\TRInfo.xml");
                xmlReader.XmlResolver = null;
                // Every PosNumber element overwrites POSID, so the last one wins. If none exists,
                // POSID keeps its previous value.
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "PosNumber")
                    {
                        POSID = Convert.ToString(xmlReader.ReadString());
                    }
                }
                xmlReader.Close();
                // Pads to three digits: "7" becomes "007" and "42" becomes "042". Three or more
                // digits, or an empty value, are left unchanged.
                int PosIdLength = POSID.Length;
                if (PosIdLength == 1)
                {
                    POSID = "00" + POSID;
                }
                else if (PosIdLength == 2)
                {
                    POSID = "0" + POSID;
                }
                // All three paths embed the padded number. For example, POSID "007" gives
                // RALMETEC007.dat in the DATA and LorbeTec folders and RALMETEC007.001 in HISTORY.
                sourceFileName = "E:\\FisManTR\\DATA\\RALMETEC" + POSID.ToString() + ".dat";
                destinationFileName = "E:\\LorbeTec\\RALMETEC" + POSID.ToString() + ".dat";
                destinationFileNameAfterEOD = "E:\\FisManTR\\HISTORY\\RALMETEC" + POSID.ToString() + ".001";
                Logger.ErrorLog("[-XMLPosIdRead] POSID:" + POSID + " sourceFileName:" + sourceFileName);
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex> XMLPosIdRead() Fonksiyonunda Hata Alindi.");
                Logger.ErrorLog("<Ex> Hata Mesaji : " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns only the first line, or null for an empty file. FileShare.ReadWrite lets other
        /// processes keep the file open for reading and writing meanwhile. Any failure is logged
        /// and returns "". tip records how far the open got, so the catch closes only objects that
        /// exist.
        /// </summary>
        public String GetZDate(String file)
        {
            System.IO.Stream fs = null;
            StreamReader file1 = null;
            int tip = 0;
            try
            {
                fs = System.IO.File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                tip = 1;
                file1 = new System.IO.StreamReader(fs);
                tip = 2;
                String Line = file1.ReadLine();
                file1.Close();
                fs.Close();
                return Line;
            }
            catch (Exception ex)
            {
                csLogger Logger = new csLogger();
                Logger.ErrorLog("<Exception> GetZDate() , Mesaj : " + ex.ToString());
                if (tip > 1) { file1.Close(); }
                if (tip > 0) { fs.Close(); }
                return "";
            }
        }
        #endregion
        #region , ve + Kulllanilmadi
        /// <summary>
        /// Returns end minus start in seconds for two HHmmss strings. A null argument is replaced
        /// by the other one, and two nulls give 0. For example, bas "235950" and son "000010" give
        /// -86380 seconds, whose Hours part is -23, so 24 hours are added and 20 is returned.
        /// Convert.ToInt16 throws above 32767 seconds, and the catch turns that into 0.
        /// </summary>
        public short ZamanFarki(String bas, String son)
        {
            try
            {
                if (bas == null && son != null) { bas = son; }
                else if (son == null && bas != null) { son = bas; }
                else if (son == null && bas == null) { son = "000000"; bas = "000000"; }
                Int16 b1 = Convert.ToInt16(bas.Substring(0, 2));
                Int16 b2 = Convert.ToInt16(bas.Substring(2, 2));
                Int16 b3 = Convert.ToInt16(bas.Substring(4, 2));
                Int16 s1, s2, s3;
                TimeSpan baslangic = new TimeSpan(b1, b2, b3);
                s1 = Convert.ToInt16(son.Substring(0, 2));
                s2 = Convert.ToInt16(son.Substring(2, 2));
                s3 = Convert.ToInt16(son.Substring(4, 2));
                TimeSpan bitis = new TimeSpan(s1, s2, s3);
                TimeSpan end = new TimeSpan(24, 0, 0);
                TimeSpan sonuc = bitis.Subtract(baslangic);
                if (sonuc.Hours < 0)
                {
                    sonuc = end.Add(sonuc);
                }
                return Convert.ToInt16(sonuc.TotalSeconds);
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex> Zaman Farkı Hesaplarken Hata Olustu.");
                Logger.ErrorLog("<Ex> Client.cs : ZamanFarki() : " + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Takes the 14 characters from index 18 and returns characters 4–5, a dot, 6–7, a dot,
        /// then 0–3, followed by a fixed " 00:00:00". Input shorter than 32 characters throws
        /// ArgumentOutOfRangeException to the caller.
        /// </summary>
        public String TarihConvert(String tarih)
        {
            String tarih1 = tarih.Substring(18, 14);
            return tarih1.Substring(4, 2) + "." + tarih1.Substring(6, 2) + "." + tarih1.Substring(0, 4) + " 00:00:00";
        }

        /// <summary>
        /// Returns the third backslash-separated segment, so "a\b\c\d" gives "c". Fewer than two
        /// backslashes throws IndexOutOfRangeException.
        /// </summary>
        public static string ParseReceiptHeader(string header)
        {
            header = header.Split('\\')[2];
            return header;
        }

        public String Get_RestName()
        {
            return "RESTAURANT";
        }
        #endregion
        #region Gerekli Olmayan Fonksiyonlar
        /// <summary>
        /// Disposes components only on an explicit Dispose (disposing true), then lets ServiceBase
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ServiceName set here identifies this service to the Service Control Manager.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "LorbeTecService";
        }

        #endregion
    }
}
