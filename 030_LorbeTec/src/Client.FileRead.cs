/*
 * Polls a fixed-width transaction file in an endless loop, resuming at a record index kept in a
 * two-line config file, and turns its records into receipt headers and Z reports sent through
 * csHeader and csZRaporu. Records are recognised by markers such as |B|, |V| or |P|, or by a type
 * letter at column 48. Each receipt's records build up in shared Client fields (the liste and
 * URUNLISTESI lists, the payment buckets, the discount totals and Baslik) until its |E| record
 * builds and sends the header and hands liste to a per-type line method. After each finished
 * receipt, each Z report and each skipped line, the config file is rewritten with the new start
 * index, so a later pass seeks past work already handled. Flag records whether a receipt is half
 * read: an error while it is 0 saves the position, drops the partial receipt and ends the pass.
 */
using System;
using System.IO;
using System.Threading;
using System.ServiceProcess;
using System.IO.Ports;
using System.Collections;

namespace LorbeTec
{
    public partial class Client : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Runs until ContinueCheckFile is false. Each pass waits three seconds and reads the saved
        /// start index and day-end value. It then processes every new record from that index up to
        /// the first empty line or the end of the file, and finally calls csFailed.ReadFailedData.
        /// An exception that escapes the per-record handlers lands in the outer catch, which
        /// rebuilds the config file so the next pass can start again.
        /// </summary>
        public void Start_FileRead()
        {
            while (ContinueCheckFile)
            {
                try
                {
                    Logger.ErrorLog("Dosya Okuma - Guncelleme - Server Islemleri Basliyor...");
                    // The pause sits at the top of each pass, so it also separates a pass that
                    // failed into the outer catch, which does not wait, from the next attempt.
                    Thread.Sleep(3000);
                    // Both calls run on every pass, before destinationFileName is tested and
                    // before the config file is opened below. The outer catch calls
                    // ConfigFileCreater again after it deletes the config file.
                    CONFIG.ConfigFileCreater();
                    RALMETECFileLockedStateControl();
                    // When destinationFileName is missing, the whole reading block is skipped, but
                    // csFailed.ReadFailedData still runs below.
                    if (File.Exists(destinationFileName))
                    {
                        int ConfigTemp = 1;
                        string SatirSayisiConfig = "";
                        string GunSonuDegeriConfig = "";
                        // The config file is opened read-only with FileShare.ReadWrite, and its
                        // stream and reader are held in fields. If parsing fails, the outer catch
                        // can then close them before it deletes the file.
                        streamConfigFile = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        readerConfigFile = new StreamReader(streamConfigFile);
                        // Only the first two lines are read: the text after '=' on line one
                        // becomes the start index, and on line two the stored day-end value. A
                        // line without '=' makes Split(...)[1] throw, and a missing line leaves
                        // its value empty so Convert.ToInt32 throws below; either way the failure
                        // reaches the outer catch.
                        while ((Line = readerConfigFile.ReadLine()) != null && ConfigTemp < 3)
                        {
                            if (ConfigTemp == 1)
                            {
                                SatirSayisiConfig = Line.Split('=')[1].Trim();                                
                            }
                            if (ConfigTemp == 2)
                            {
                                GunSonuDegeriConfig = Line.Split('=')[1].Trim();
                            }
                            ConfigTemp++;
                        }
                        // The config file is closed before any record is read, because every save
                        // below deletes and recreates it.
                        readerConfigFile.Close();
                        streamConfigFile.Close();
                        Logger.ErrorLog("E:\\LorbeTec\\RALMETECConfigFile.dat Degerleri --> StartIndex : " + SatirSayisiConfig + ", SonGunSonu : " + GunSonuDegeriConfig);
                        // OkunanSatirSayisiToplamı is the running record index for the whole file.
                        // Every later save writes it, or it plus one, back as StartIndex, so it
                        // has to begin from the stored value.
                        OkunanSatirSayisiToplamı = Convert.ToInt32(SatirSayisiConfig);
                        csControls cs = new csControls();
                        // DayOfBusinessControl receives the stored day-end value and the
                        // transaction file name, and its kontrol field becomes GunSonuDegeri; an
                        // empty result is stored as "0". This value is what the E, Z, skip and
                        // UnauthorizedAccessException paths write back to the config file.
                        cs.DayOfBusinessControl(GunSonuDegeriConfig, destinationFileName);
                        GunSonuDegeri = cs.kontrol;
                        if(GunSonuDegeri=="")
                        {
                            GunSonuDegeri="0";
                        }
                        Logger.ErrorLog("GunSonuDegeri : "+GunSonuDegeri);
                        // The stream is shared for reading and writing and positioned by byte
                        // offset, at 112 times the saved index: StartIndex 10 seeks to byte 1120.
                        // The offset lands on a record start only when each earlier record takes
                        // 112 bytes, line ending included.
                        Stream streamFile = File.Open(destinationFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // Okunan satır sayısına 112 karakterli satırların byte cinsinden karşılığına gelecek.
                        streamFile.Seek(112 * Convert.ToInt32(SatirSayisiConfig), SeekOrigin.Begin);
                        StreamReader readerFile = new StreamReader(streamFile);

                        // Reading stops at the end of the file or at the first empty line. The
                        // empty line is not counted, so the saved index is not moved past it.
                        while ((Line = readerFile.ReadLine()) != null && Line.Length > 0)
                        {
                            try
                            {
                                // A record is accepted when it is 110 or 112 characters long, or
                                // 111 characters long with an |E| or |Z| marker. Any other
                                // non-empty line goes to the final else below, which only moves
                                // the saved index forward by one.
                                if (Line.Length == 110 || Line.Length == 112 || ((Line.Length == 111) && (Line.Contains("|E|") || Line.Contains("|Z|"))))
                                {
                                    // Every accepted record goes into liste, whatever its type.
                                    // The per-type line method called at the E record receives
                                    // this list, and the list is cleared after that receipt's
                                    // header is sent.
                                    liste.Add(Line);
                                    #region Baslik (B) okunuyor

                                    if (Line.Contains("|B|"))
                                    {
                                        Logger.ErrorLog("RALMETEC'de B Satırı Okunuyor...");
                                        // A |B| record starts a receipt: the promo codes, the item
                                        // and deleted-item lists and the quantity counter are
                                        // reset here. Payment and discount totals are not touched
                                        // in this branch.
                                        PROMOCODE = "";
                                        PROMOCODE_ENCRYPTED = "";
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        URUNLISTESI.Clear();
                                        SILINEN.Clear();
                                        SatirSayisi = 0;

                                        // The one-character receipt type at column 50 sets the
                                        // numbering below. At the E record, it also chooses which
                                        // header variant is built and which line method runs.
                                        FISTIPI = Line.Substring(50, 1);

                                        // The receipt number is the last five digits of the
                                        // ten-digit field at columns 33–42, so 0001234567 gives
                                        // 34567. When those five digits are all zero, as in
                                        // 0000200000, the number becomes 100000 plus the value at
                                        // columns 26–30, so "14305" there gives 114305.
                                        int fisNo = Convert.ToInt32(Line.Substring(33, 10)) % 100000;
                                        if (fisNo == 0)
                                        {
                                            int check_num = Convert.ToInt32(Line.Substring(26, 5));
                                            fisNo = 100000 + check_num;
                                        }

                                        // Types 4 and 5 take DOC_PTR from their own counters,
                                        // which go up by one per receipt, and offset both numbers.
                                        // With RefundNo 7 and fisNo 34567, a type 4 gets DOC_PTR
                                        // 1000007 and CHECK_NUM 1034567; with RefundCancelNo 7, a
                                        // type 5 gets 100007 and 134567. All other types read
                                        // DOC_PTR from columns 84–89.
                                        if(FISTIPI=="4")
                                        {
                                            Baslik.DOC_PTR = 1000000 + Convert.ToInt32(RefundNo);
                                            RefundNo++;
                                            Baslik.CHECK_NUM = 1000000 + fisNo;
                                        }
                                        else if (FISTIPI == "5")
                                        {
                                            Baslik.DOC_PTR = 100000 + Convert.ToInt32(RefundCancelNo);
                                            RefundCancelNo++;
                                            Baslik.CHECK_NUM = 100000 + fisNo;
                                        }
                                        else
                                        {
                                            Baslik.DOC_PTR = Convert.ToInt32(Line.Substring(84, 6));
                                            Baslik.CHECK_NUM = fisNo;                                            
                                        }

                                        // These header fields are fixed-width slices of the B
                                        // record: POS id at 5–7, date-time at 18–31 and cashier at
                                        // 57–60. FISNO keeps the text at 84–89, which the E record
                                        // later joins into USER_DOC_NUMBER.
                                        Baslik.POS_ID = Convert.ToInt16(Line.Substring(5, 3));
                                        Baslik.DATETIMESECOND = Line.Substring(18, 14);

                                        Baslik.TRANSACTION_DATE = TarihConvert(Line);
                                        Baslik.CASHIER_ID = Convert.ToInt16(Line.Substring(57, 4));
                                        FISNO = Line.Substring(84, 6);
                                        // The start time is the six digits at columns 26–31 split
                                        // into hours, minutes and seconds and recombined as
                                        // hh*10000+mm*100+ss, so "143052" yields 143052. Btime
                                        // keeps the same text for the duration calculations at the
                                        // E record.
                                        Baslik.TRAN_BEGIN_TIME = Convert.ToInt32(Convert.ToInt32(Line.Substring(26, 2)) * 10000 + Convert.ToInt32(Line.Substring(28, 2)) * 100 + Convert.ToInt32(Line.Substring(30, 2)));
                                        Btime = Line.Substring(26, 6);
                                        Baslik.REST_NAME = Get_RestName();
                                        Baslik.CHECK_NUMISG = Convert.ToInt32(Line.Substring(33, 10));
                                        Baslik.VOID_FLAG = Convert.ToInt16(FISTIPI);

                                        // BUSINESSDATE hesabı için
                                        if (StartFileReadBUSINESSDATECONTROL == 0)
                                        {
                                            // The first header read while
                                            // StartFileReadBUSINESSDATECONTROL is 0 fixes the
                                            // business date to its own transaction date. Every
                                            // later header reuses that date until the Z record
                                            // with sub-type 8,0 sets the control back to 0, so all
                                            // receipts up to that Z report share one business
                                            // date.
                                            StartFileReadBUSINESSDATE = Baslik.TRANSACTION_DATE;
                                            Baslik.BUSINESS_DATE = Baslik.TRANSACTION_DATE;
                                            StartFileReadBUSINESSDATECONTROL = 1;
                                        }
                                        else
                                        {
                                            Baslik.BUSINESS_DATE = StartFileReadBUSINESSDATE;
                                        }
                                    }
                                    
                                    #endregion
                                    #region Vergi (V) okunuyor
                                    else if (Line.Contains("|V|"))
                                    {
                                        // Each recognised record adds one to OkunanSatırSayısı,
                                        // the record count of the current receipt, and sets Flag
                                        // to 0 to mark a receipt in progress.
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // A |V| record replaces TOPLAMKDV with the amount at
                                        // columns 101–109 rather than adding to it, so only the
                                        // last such record before the E record counts.
                                        TOPLAMKDV = Convert.ToDecimal(Line.Substring(101, 9));
                                    }
                                    #endregion
                                    #region Urun Bilgi (I) okunuyor
                                    else if (Line.Substring(48, 1) == "I")
                                    {
                                        Baslik.TAX_PERCENT = Convert.ToInt16(Line.Substring(54, 2));
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        buldu = "";

                                        #region Urun Bilgi (I) Normal
                                        // Sub-type 1 at column 52 is a normal item: the whole line
                                        // is appended to URUNLISTESI and its quantity at columns
                                        // 84–89 is added to SatirSayisi. Its price, tax rate, code
                                        // and quantity are kept in the CONCESI fields.
                                        if (Line.Substring(52, 1) == "1")
                                        {
                                            buldu = "0";
                                            if (URUNLISTESI.Count == 0)
                                            {
                                                URUNLISTESI.Add(Line);
                                            }
                                            else
                                            {
                                                if (buldu != "1")
                                                {
                                                    URUNLISTESI.Add(Line);
                                                }
                                            }
                                            SatirSayisi += Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6)));
                                            // The CONCESI fields are overwritten by every normal
                                            // item line, so a later zero-quantity concession
                                            // computes its net amount with the rate of the most
                                            // recent item read.
                                            CONCESI = Convert.ToDecimal(Line.Substring(91, 9));

                                            // The "00" test is needed because trimming leading
                                            // zeros from "00" would leave an empty string, which
                                            // Convert.ToDecimal cannot parse. "08" becomes 8 and
                                            // "18" stays 18.
                                            if (Line.Substring(54, 2) != "00")
                                            {
                                                CONCESIKDV = Convert.ToDecimal(Line.Substring(54, 2).TrimStart('0'));
                                            }
                                            else
                                            {
                                                CONCESIKDV = 0;
                                            }

                                            CONCESIURUNKODU = Convert.ToDecimal(Line.Substring(62, 19));
                                            CONCESIURUNSAYISI = Convert.ToDecimal(Line.Substring(84, 6));
                                        }
                                        #endregion
                                        #region Urun Bilgi (I) Void (Secilen Urun Silinme)
                                        // Sub-type 2 marks a deleted item. The line is kept in
                                        // SILINEN so that a later + concession can find it by
                                        // product code, and URUNLISTESI is replaced by a new list
                                        // holding the string form of each entry in the same order.
                                        if (Line.Substring(52, 1) == "2")
                                        {
                                            buldu = "0";
                                            if (buldu != "1")
                                            {
                                                SILINEN.Add(Line);
                                            }
                                            int satirVar = 0;
                                            ArrayList Temp2 = new ArrayList();
                                            for (int i = 0; i < URUNLISTESI.Count; i++)
                                            {
                                                Temp2.Add(URUNLISTESI[i].ToString());
                                            }
                                            URUNLISTESI.Clear();
                                            URUNLISTESI = Temp2;
                                            buldu = "";
                                            if (satirVar == 1)
                                            {
                                                SatirSayisi = Convert.ToInt16(SatirSayisi - Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6))));
                                            }
                                        }
                                        #endregion
                                        // linecount follows the size of URUNLISTESI after each
                                        // item line and becomes NOF_LINES in the header.
                                        linecount = URUNLISTESI.Count;
                                    }
                                    #endregion
                                    #region Concession okunuyor
                                    else if (Line.Substring(48, 1) == "C")
                                    {
                                        // A C record adjusts an item already in URUNLISTESI,
                                        // matched on columns 63–81. The sign at column 83 chooses
                                        // between lowering a quantity (-) and restoring one for a
                                        // deleted item (+); any other sign changes nothing beyond
                                        // the counters here.
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        #region Concession Urun Sayisi Azalma
                                        if (Line.Substring(83, 1) == "-")
                                        {
                                            // URUNLISTESI is rebuilt into Temp. Non-matching items
                                            // are copied as they are. A matching item whose
                                            // quantity differs from the concession quantity is
                                            // copied with the reduced quantity, and one whose
                                            // quantity equals it is left out. A zero concession
                                            // quantity copies the item unchanged.
                                            ArrayList Temp = new ArrayList();
                                            for (int i = 0; i < URUNLISTESI.Count; i++)
                                            {
                                                if (URUNLISTESI[i].ToString().Substring(63, 19) == Line.Substring(63, 19))
                                                {
                                                    if (Line.Substring(84, 6) != "000000")
                                                    {
                                                        if (URUNLISTESI[i].ToString().Substring(84, 6) != Line.Substring(84, 6))
                                                        {
                                                            // The remaining quantity is the item quantity minus
                                                            // the concession quantity: item 000005 and
                                                            // concession 000002 give 3, padded to "000003". If
                                                            // the concession is the larger, say 4 against 2, the
                                                            // result -2 is padded to "0000-2", which the +
                                                            // branch later reads back from the minus sign.
                                                            Int16 kalan = Convert.ToInt16(Convert.ToInt16(URUNLISTESI[i].ToString().Substring(84, 6)) - Convert.ToInt16(Line.Substring(84, 6)));
                                                            String sifirlar = "";
                                                            for (int j = 0; j < (6 - Convert.ToString(kalan).Length); j++)
                                                            {
                                                                sifirlar = sifirlar + "0";
                                                            }

                                                            string URUNLIST = (string)URUNLISTESI[i];
                                                            // The rebuilt line keeps characters 0–83, then the
                                                            // new six-character quantity, then characters
                                                            // 90–109, so it is 110 characters long even when the
                                                            // stored item line had 112.
                                                            URUNLIST = URUNLIST.Substring(0, 84) + sifirlar + (kalan).ToString() + URUNLIST.Substring(90, 20);
                                                            URUNLISTESI[i] = URUNLIST;
                                                            Temp.Add(URUNLIST);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A zero quantity means a money-only discount on the
                                                        // matched item. It adds to the VAT-inclusive line
                                                        // discount, and the net figure adds the same
                                                        // amount with the rate taken off (100 with rate 8
                                                        // adds 92). The matched item is copied to the new
                                                        // list unchanged.
                                                        CINDIRIMI = CINDIRIMI+Convert.ToDecimal(Line.Substring(101, 9));
                                                        CINDIRIMIKDVSIZ = CINDIRIMIKDVSIZ + Convert.ToDecimal(Convert.ToDecimal(Line.Substring(101, 9)) * (100 - CONCESIKDV) / 100);
                                                        Temp.Add(URUNLISTESI[i].ToString());
                                                    }
                                                }
                                                else if (URUNLISTESI[i].ToString().Substring(63, 19) != Line.Substring(63, 19))
                                                {
                                                    Temp.Add(URUNLISTESI[i].ToString());
                                                }
                                            }
                                            // URUNLISTESI is swapped for the rebuilt list and
                                            // linecount is updated. The concession quantity then
                                            // comes off SatirSayisi, and its amount at columns
                                            // 101–109 is added to PINDIRIMI and, parsed as an
                                            // integer, to TOPLAM_SATIR_IND. These steps run once
                                            // per C record, whether or not any item matched.
                                            URUNLISTESI.Clear();
                                            URUNLISTESI = Temp;
                                            linecount = URUNLISTESI.Count;
                                            SatirSayisi = Convert.ToInt16(SatirSayisi - Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6))));
                                            PINDIRIMI = PINDIRIMI + Convert.ToDecimal(Line.Substring(101, 9));
                                            TOPLAM_SATIR_IND = TOPLAM_SATIR_IND + Convert.ToInt32(Line.Substring(101, 9));
                                        }
                                        #endregion
                                        #region Concession Urun Sayisi Artma
                                        else if (Line.Substring(83, 1) == "+")
                                        {
                                            // A + concession restores quantity only for product
                                            // codes found in SILINEN. For each matching deleted
                                            // entry, the quantity goes back onto SatirSayisi, the
                                            // amount comes off both discount totals, and
                                            // URUNLISTESI is rebuilt with every matching item's
                                            // quantity raised, so two matching entries apply the
                                            // change twice.
                                            for (int i = 0; i < SILINEN.Count; i++)
                                            {
                                                if (Line.Substring(63, 19) == SILINEN[i].ToString().Substring(63, 19))
                                                {
                                                    SatirSayisi += Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6)));
                                                    PINDIRIMI = PINDIRIMI - Convert.ToDecimal(Line.Substring(101, 9));
                                                    TOPLAM_SATIR_IND = TOPLAM_SATIR_IND - Convert.ToInt32(Line.Substring(101, 9));

                                                    ArrayList Temp = new ArrayList();
                                                    for (int j = 0; j < URUNLISTESI.Count; j++)
                                                    {
                                                        if (URUNLISTESI[j].ToString().Substring(63, 19) == Line.Substring(63, 19))
                                                        {
                                                            if (Line.Substring(84, 6) != "000000")
                                                            {
                                                                {
                                                                    // If the stored quantity holds a minus sign, only
                                                                    // the part from the sign onward is parsed, so
                                                                    // "0000-2" is read as -2. Adding a concession of
                                                                    // 000003 then gives 1, which is stored as "000001".
                                                                    string currentState = URUNLISTESI[j].ToString().Substring(84, 6);
                                                                    if (currentState.Contains("-"))
                                                                    {
                                                                        currentState = currentState.Substring(currentState.IndexOf('-'));
                                                                    }

                                                                    // Both quantities go through Convert.ToInt16, so
                                                                    // they must fit the Int16 range. The sum is padded
                                                                    // to six characters in the same way as in the -
                                                                    // branch.
                                                                    Int16 sonuc = Convert.ToInt16(Convert.ToInt16(currentState) + Convert.ToInt16(Line.Substring(84, 6)));
                                                                    String sifirlar = "";
                                                                    for (int k = 0; k < (6 - Convert.ToString(sonuc).Length); k++)
                                                                    {
                                                                        sifirlar = sifirlar + "0";
                                                                    }

                                                                    string URUNLIST = (string)URUNLISTESI[j];
                                                                    URUNLIST = URUNLIST.Substring(0, 84) + sifirlar + (sonuc).ToString() + URUNLIST.Substring(90, 20);
                                                                    URUNLISTESI[j] = URUNLIST;
                                                                    Temp.Add(URUNLIST);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                Temp.Add(URUNLISTESI[j].ToString());
                                                            }
                                                        }
                                                        else if (URUNLISTESI[j].ToString().Substring(63, 19) != Line.Substring(63, 19))
                                                        {
                                                            Temp.Add(URUNLISTESI[j].ToString());
                                                        }
                                                    }
                                                    URUNLISTESI.Clear();
                                                    URUNLISTESI = Temp;
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                    #endregion
                                    #region Belge Indirimi (D) okunuyor
                                    else if (Line.Contains("|D|"))
                                    {
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // A |D| record replaces DINDIRIMI with the amount at
                                        // columns 101–109, while TOPLAM_BELGE_IND adds each such
                                        // amount, parsed as an integer, to a running total.
                                        DINDIRIMI = Convert.ToDecimal(Line.Substring(101, 9));
                                        TOPLAM_BELGE_IND = TOPLAM_BELGE_IND + Convert.ToInt32(Line.Substring(101, 9));
                                    }
                                    #endregion
                                    #region Odeme (P) Okunuyor
                                    else if (Line.Contains("|P|"))
                                    {
                                        // Temp holds the amount at columns 101–109, and Temp2
                                        // holds the payment code at columns 54–55.
                                        string Temp = Line.Substring(101, 9);
                                        string Temp2 = Line.Substring(54, 2);
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // sayac lets only the first P record of a receipt set
                                        // Ptime. It is put back to 0 after the header of each of
                                        // the five receipt types is sent, and Ptime splits a
                                        // sale's time into keying and payment durations.
                                        if (sayac == 0)
                                        {
                                            Ptime = System.Convert.ToString(Line.Substring(26, 6));
                                            sayac = 1;
                                        }
                                        #region Odeme + Operasyonu
                                        // Column 83 gives the sign: + adds the amount to the
                                        // bucket chosen by the code, and - takes it off. Code 00
                                        // is cash and 01–09 are Pay1–Pay9; any other code is
                                        // booked to Pay3. A sign other than + or - changes
                                        // nothing.
                                        if (Line.Substring(83, 1) == "+")
                                        {
                                            // NAME1 keeps the code of the last + payment line in
                                            // the receipt.
                                            Baslik.NAME1 = Temp2;
                                            if (Temp2 == "00")
                                            {
                                                ToplamNakitOdeme = ToplamNakitOdeme + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "01")
                                            {
                                                Pay1 = Pay1 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "02")
                                            {
                                                Pay2 = Pay2 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "03")
                                            {
                                                Pay3 = Pay3 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "04")
                                            {
                                                Pay4 = Pay4 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "05")
                                            {
                                                Pay5 = Pay5 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "06")
                                            {
                                                Pay6 = Pay6 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "07")
                                            {
                                                Pay7 = Pay7 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "08")
                                            {
                                                Pay8 = Pay8 + Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "09")
                                            {
                                                Pay9 = Pay9 + Convert.ToInt32(Temp);
                                            }
                                            else
                                            {
                                                Pay3 = Pay3 + Convert.ToInt32(Temp);
                                            }
                                        }
                                        #endregion
                                        #region Odeme - Operasyonu
                                        else if (Line.Substring(83, 1) == "-")
                                        {
                                            if (Temp2 == "00")
                                            {
                                                ToplamNakitOdeme = ToplamNakitOdeme - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "01")
                                            {
                                                Pay1 = Pay1 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "02")
                                            {
                                                Pay2 = Pay2 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "03")
                                            {
                                                Pay3 = Pay3 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "04")
                                            {
                                                Pay4 = Pay4 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "05")
                                            {
                                                Pay5 = Pay5 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "06")
                                            {
                                                Pay6 = Pay6 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "07")
                                            {
                                                Pay7 = Pay7 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "08")
                                            {
                                                Pay8 = Pay8 - Convert.ToInt32(Temp);
                                            }
                                            else if (Temp2 == "09")
                                            {
                                                Pay9 = Pay9 - Convert.ToInt32(Temp);
                                            }
                                            else
                                            {
                                                Pay3 = Pay3 - Convert.ToInt32(Temp);
                                            }
                                        }
                                        #endregion
                                    }
                                    #endregion
                                    #region PromoCode (X) Okunuyor
                                    else if (Line.Contains("|X|"))
                                    {
                                        Logger.ErrorLog("RALMETEC'de X Satırı Okunuyor...");
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // Sub-type 1 at column 52 stores the 20 characters at
                                        // 62–81 as PROMOCODE, and sub-type 2 stores them as
                                        // PROMOCODE_ENCRYPTED. Both are cleared at the next B
                                        // record and after the E record.
                                        if (Line.Substring(52, 1).Equals("1"))
                                        {
                                            PROMOCODE = Line.Substring(62, 20);
                                            Logger.ErrorLog("PromoCode : " + PROMOCODE);
                                        }
                                        if (Line.Substring(52, 1).Equals("2"))
                                        {
                                            PROMOCODE_ENCRYPTED = Line.Substring(62, 20);
                                            Logger.ErrorLog("PromoCodeEnc : " + PROMOCODE_ENCRYPTED);
                                        }
                                    }
                                    #endregion
                                    #region Son Sektor (E) Okunuyor
                                    else if (Line.Contains("|E|"))
                                    {
                                        Logger.ErrorLog("RALMETEC'de E Satırı Okunuyor...");
                                        // An E record longer than 110 characters has its extra
                                        // characters removed starting at column 61. For 112
                                        // characters, columns 61 and 62 are dropped, giving 110,
                                        // so the fixed offsets below line up. CASHIER_ID is read
                                        // before trimming, from columns 57–60 of the original
                                        // line.
                                        if (Line.Length > 110)
                                        {
                                            string TempLine = Line.Substring(0, 61);
                                            string TempLine2 = Line.Substring(61 + Line.Length - 110);
                                            Baslik.CASHIER_ID = Convert.ToInt16(Line.Substring(57, 4));
                                            Line = TempLine + TempLine2;
                                        }
                                        OkunanSatırSayısı++;
                                        // The receipt's record count joins the running index
                                        // before the header is built. Flag is cleared right after,
                                        // so a failure later in this branch still makes the catch
                                        // save a position past this receipt.
                                        OkunanSatirSayisiToplamı = OkunanSatirSayisiToplamı + OkunanSatırSayısı;
                                        Flag = 0;
                                        URUNFIYATTOPLAMI = 0;
                                        // URUNFIYATTOPLAMI is the sum of quantity times unit price
                                        // over the remaining items, with quantity at columns 84–89
                                        // and price at 91–99: 2 × 12.50 plus 1 × 5 gives 30. Only
                                        // the sale-cancel header uses it.
                                        for (int i = 0; i < URUNLISTESI.Count; i++)
                                        {
                                            URUNFIYATTOPLAMI = URUNFIYATTOPLAMI + Convert.ToDecimal(URUNLISTESI[i].ToString().Substring(84, 6)) * Convert.ToDecimal(URUNLISTESI[i].ToString().Substring(91, 9));
                                        }
                                        MUSTERIDENALINAN = Convert.ToDecimal(Line.Substring(101, 9));
                                        MALINO = Line.Substring(65, 8);
                                        // The user document number joins the eight characters at
                                        // 65–72 and the receipt number from the B record, each
                                        // without leading zeros: "00012345" and "000042" give
                                        // "1234542".
                                        Baslik.USER_DOC_NUMBER = MALINO.TrimStart('0').ToString() + FISNO.TrimStart('0').ToString();
                                        Etime = System.Convert.ToString(Line.Substring(26, 6));
                                        // TRAN_DURATION runs from the B record's time to this
                                        // record's time; ZamanFarki receives both as six-character
                                        // strings.
                                        Baslik.TRAN_DURATION = ZamanFarki(Btime, Etime);
                                        Baslik.VADE_FARKI_VAT = Convert.ToDecimal("0");
                                        Baslik.VADE_FARKI = Convert.ToDecimal("0");
                                        Baslik.PAY_1 = Convert.ToDecimal(Pay1);
                                        Baslik.PAY_2 = Convert.ToDecimal(Pay2);
                                        Baslik.PAY_3 = Convert.ToDecimal(Pay3);
                                        Baslik.PAY_4 = Convert.ToDecimal(Pay4);
                                        Baslik.PAY_5 = Convert.ToDecimal(Pay5);
                                        Baslik.PAY_6 = Convert.ToDecimal(Pay6);
                                        Baslik.PAY_7 = Convert.ToDecimal(Pay7);
                                        Baslik.PAY_8 = Convert.ToDecimal(Pay8);
                                        Baslik.PAY_9 = Convert.ToDecimal(Pay9);
                                        Baslik.SENT = Convert.ToByte(0);
                                        // Branch code, POS type and Z number come from this E
                                        // record itself. POS_TYPE is also passed to the line
                                        // method of each receipt type.
                                        Baslik.BRANCH_CODE = Convert.ToInt16(Line.Substring(0, 4));
                                        Baslik.TS = Convert.ToInt16(0);
                                        Baslik.POS_TYPE = Convert.ToInt16(Line.Substring(91, 9));
                                        Baslik.Z_NO = Line.Substring(84, 6).TrimStart('0');

                                        #region FisTipi In (1) Sale
                                        // Each receipt type fills the remaining header fields in
                                        // its own way, sends the header through
                                        // csHeader.HeaderSendServer with a type label, resets
                                        // sayac and hands liste to its own line method. A type
                                        // outside 1–5 sends nothing, but the cleanup and config
                                        // save after this chain still run.
                                        if (FISTIPI == "1")
                                        {
                                            // Only sales measure keying and payment time, split at
                                            // the first payment record: Btime to Ptime, then Ptime
                                            // to Etime. The other types pass "000000" for both
                                            // ends.
                                            Baslik.KEYING_DURATION = ZamanFarki(Btime, Ptime);
                                            Baslik.PAY_DURATION = ZamanFarki(Ptime, Etime);
                                            Baslik.CUSTOMER_CODE = "0";
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(MUSTERIDENALINAN);
                                            // Gross is the amount at columns 101–109 of the E
                                            // record, and net takes the last V record's total off
                                            // it: 118 with VAT 18 gives 100.
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(MUSTERIDENALINAN - TOPLAMKDV);
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(DINDIRIMI);
                                            // The net document discount is 92 percent of the
                                            // VAT-inclusive one, so 250 gives 230. The line
                                            // discounts instead use CINDIRIMIKDVSIZ, which is
                                            // built with the item rate at the time of each
                                            // concession.
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(CINDIRIMI);
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(CINDIRIMIKDVSIZ);
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(TOPLAMKDV);
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);

                                            // When URUNLISTESI is empty but SatirSayisi is still
                                            // non-zero, the sale gets customer code "2". Its
                                            // document discount is then replaced by minus the sum
                                            // of the line, document and concession discounts, so
                                            // 10, 5 and 3 give -18.
                                            if (linecount == 0 && SatirSayisi != 0)
                                            {
                                                Baslik.CUSTOMER_CODE = "2";
                                                Baslik.DOC_DISCOUNT =Convert.ToDecimal(-(CINDIRIMI + DINDIRIMI + PINDIRIMI));

                                            }
                                            Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);

                                            csHeader fislibas = new csHeader();
                                            fislibas.HeaderSendServer(Baslik, "Sale");
                                            sayac = 0;
                                            LineProsesingForSale(liste, Baslik.POS_TYPE);

                                        }
                                        #endregion
                                        #region FisTipi Sale Cancel (2)
                                        else if (FISTIPI == "2")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.CUSTOMER_CODE = "0";
                                            // A sale cancel builds its gross from the item sum
                                            // rather than the E amount. Its net takes the document
                                            // discount, line discount and VAT off that sum: 30 − 2
                                            // − 1 − 2.70 gives 24.30.
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(URUNFIYATTOPLAMI);
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(URUNFIYATTOPLAMI - DINDIRIMI - CINDIRIMI - TOPLAMKDV);
                                            // Convert.ToInt32 rounds each discount and VAT amount
                                            // to a whole number before it is stored, so 12.60
                                            // becomes 13.
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);
                                            Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);
                                            csHeader fislibas = new csHeader();
                                            fislibas.HeaderSendServer(Baslik, "SaleCancel");
                                            sayac = 0;
                                            LineProsesingForSaleCancel(liste, Baslik.POS_TYPE);
                                        }
                                        #endregion
                                        #region FisTipi Mgr Canceled / Crew Canceled (3)
                                        else if (FISTIPI == "3")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            // A manager or crew cancel sends zero totals with
                                            // customer code "1". Its document discount is stored
                                            // equal to the VAT-inclusive figure, without the 92
                                            // percent step.
                                            Baslik.CUSTOMER_CODE = "1";
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(0);
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(0);
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);
                                            Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);
                                            csHeader fislibas = new csHeader();
                                            fislibas.HeaderSendServer(Baslik, "Mgr_Crew");
                                            sayac = 0;
                                            LineProsesingForMgr_Crew(liste, Baslik.POS_TYPE);
                                        }
                                        #endregion
                                        #region FisTipi Refund (4)
                                        else if (FISTIPI == "4")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.CUSTOMER_CODE = "0";
                                            // A refund sends every amount negated and the quantity
                                            // as -SatirSayisi: an E amount of 118 with VAT 18
                                            // becomes gross -118 and net -100. PAY_CASH is minus
                                            // the E amount rather than the cash bucket, and STATUS
                                            // holds the byte value of 'R', which is 82.
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(-MUSTERIDENALINAN);
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(-(MUSTERIDENALINAN - TOPLAMKDV));
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(-Convert.ToInt32(DINDIRIMI));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(-Convert.ToInt32(CINDIRIMI));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(-Convert.ToInt32(CINDIRIMIKDVSIZ));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(-Convert.ToInt32(TOPLAMKDV));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = -SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte('R');
                                            Baslik.PAY_CASH = Convert.ToDecimal(-Convert.ToDecimal(MUSTERIDENALINAN));
                                            csHeader fislibas = new csHeader();
                                            fislibas.HeaderSendServer(Baslik, "Refund");
                                            sayac = 0;
                                            LineProsesingForRefund(liste, Baslik.POS_TYPE);

                                        }
                                        #endregion
                                        #region FisTipi RefundCancel (5)
                                        else if (FISTIPI == "5")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.CUSTOMER_CODE = "0";
                                            // A refund cancel sends positive gross and net totals.
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(MUSTERIDENALINAN);
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(MUSTERIDENALINAN - TOPLAMKDV);
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);
                                            Baslik.PAY_CASH = Convert.ToDecimal(MUSTERIDENALINAN);

                                            csHeader fislibas = new csHeader();
                                            fislibas.HeaderSendServer(Baslik, "RefundCancel");
                                            sayac = 0;
                                            LineProsesingForRefundCancel(liste, Baslik.POS_TYPE);
                                        }
                                        #endregion

                                        // After the header is sent, the receipt state is dropped
                                        // and the config file is replaced with StartIndex set to
                                        // the new running index and the current day-end value, so
                                        // a later pass seeks past this receipt.
                                        PROMOCODE = "";
                                        PROMOCODE_ENCRYPTED = "";
                                        liste.Clear();
                                        URUNLISTESI.Clear();
                                        // Deleting and then creating the file leaves two lines in
                                        // the form that is parsed at the start of each pass:
                                        // "StartIndex = n" followed by "SonGunSonu = value".
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                        FileStream fs2 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                        StreamWriter configFileWrite = new StreamWriter(fs2);
                                        int yaz = OkunanSatirSayisiToplamı;
                                        configFileWrite.WriteLine("StartIndex = " + yaz.ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                        configFileWrite.Close();
                                        fs2.Close();
                                        // Flag returns to 1, which tells the catches below that no
                                        // receipt is half read, so a later error does not
                                        // overwrite this saved position.
                                        Flag = 1;
                                        OkunanSatırSayısı = 0;
                                        URUNLISTESI.Clear();
                                        ClearVariable();
                                    }
                                    #endregion
                                    #region Z Raporu (Z) okunuyor
                                    else if (Line.Contains("|Z|"))
                                    {
                                        // Z records are sorted by the two sub-type characters at
                                        // columns 51 and 52, and each fills fields of ZR. Nothing
                                        // is sent until sub-type 8,0, so any field set by a Z
                                        // record read after it belongs to the next report.
                                        OkunanSatırSayısı++;
                                        if (Line.Substring(51, 1) == "0" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.BRANCH_CODE = Line.Substring(0, 4);
                                            ZR.POS_ID = Line.Substring(5, 3);
                                            // If GetZDate returns text, the date is its characters
                                            // 18–25 followed by the time at columns 26–31 of this
                                            // line; otherwise columns 18–31 of this line are used
                                            // whole.
                                            string DATEForZReport = GetZDate(destinationFileName);

                                            if (DATEForZReport != "")
                                            {
                                                ZR.DATE = DATEForZReport.Substring(18, 8) + Line.Substring(26, 6);

                                            }
                                            else
                                            {
                                                ZR.DATE = Line.Substring(18, 14);
                                            }
                                            ZR.Z_KDV_TUTARI = Line.Substring(101, 9);
                                            ZR.Z_TUTARI = Line.Substring(91, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "1" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.SATIS_FIS_SAYISI = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "2" && Line.Substring(52, 1) == "0")
                                        {
                                            // Sub-type 2,0 reads its cumulative totals by
                                            // splitting on '|' and taking the 13th and 14th
                                            // fields, not fixed columns.
                                            ZR.HM_VALUE = "0";
                                            string[] ReadValue = Line.Split('|');
                                            ZR.CUMTOTAL = ReadValue[12];
                                            ZR.CUMVATTOTAL = ReadValue[13];
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "0")
                                        {
                                            // Sub-types 3,0 to 3,7 fill VAT slots 1 to 8 with the
                                            // rate (84–89), tax amount (91–99) and base (101–109).
                                            // A sub-type pair matched by no branch only adds to
                                            // OkunanSatırSayısı.
                                            ZR.KDVORANI_1 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_1 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_1 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "1")
                                        {
                                            ZR.KDVORANI_2 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_2 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_2 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "2")
                                        {
                                            ZR.KDVORANI_3 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_3 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_3 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "3")
                                        {
                                            ZR.KDVORANI_4 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_4 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_4 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "4")
                                        {
                                            ZR.KDVORANI_5 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_5 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_5 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "5")
                                        {
                                            ZR.KDVORANI_6 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_6 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_6 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "6")
                                        {
                                            ZR.KDVORANI_7 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_7 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_7 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "7")
                                        {
                                            ZR.KDVORANI_8 = Line.Substring(84, 6);
                                            ZR.KDVTUTARI_8 = Line.Substring(91, 9);
                                            ZR.KDVMATRAHI_8 = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "4" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.IPTAL_FIS_SAYISI = Line.Substring(84, 6);
                                            ZR.IPTAL_FIS_TUTARI = Line.Substring(91, 9);
                                            ZR.IPTAL_MAL_TUTARI = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "5" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.INDIRIM_TUTARI = Line.Substring(91, 9);
                                            ZR.NAKIT = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "6" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.KREDI_KARTI = Line.Substring(91, 9);
                                            ZR.DIGER_ODEMELER = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "7" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.EKIP_YEMEGI_ADEDI = Line.Substring(91, 9);
                                            ZR.EKIP_YEMEGI_TOPLAM = Line.Substring(101, 9);
                                        }
                                        else if (Line.Substring(51, 1) == "8" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.SERI_NO = Line.Substring(62, 20).Trim();
                                            ZR.Z_NO = Line.Substring(101, 9);
                                            ZR.RECEIPTNUMBER = Line.Substring(84, 6);
                                            ZR.RESTNAME = Get_RestName();

                                            // If no header has fixed a business date since the
                                            // last Z report, one is built from the first eight
                                            // characters of ZR.DATE, split 4-2-2 and joined by
                                            // hyphens; otherwise the date shared by the receipts
                                            // is used. The control is then cleared, so the next
                                            // receipt starts a new business date.
                                            if (StartFileReadBUSINESSDATECONTROL == 0)
                                            {
                                                ZR.BUSINESSDATE = ZR.DATE.Substring(0, 4) + "-" + ZR.DATE.Substring(4, 2) + "-" + ZR.DATE.Substring(6, 2);
                                            }
                                            else
                                            {
                                                ZR.BUSINESSDATE = StartFileReadBUSINESSDATE;
                                            }
                                            StartFileReadBUSINESSDATECONTROL = 0;
                                            csZRaporu zraporu = new csZRaporu();
                                            // The report is sent before the running index and the
                                            // config file are updated.
                                            zraporu.ZRaporuSendServer(ZR);
                                            // Z records do not reset Flag. The Z report's record
                                            // count is added to this total and then set back to 0.
                                            OkunanSatirSayisiToplamı = OkunanSatirSayisiToplamı + OkunanSatırSayısı;
                                            OkunanSatırSayısı = 0;

                                            // The config file is rewritten in the same way as
                                            // after a receipt, but Flag keeps its current value.
                                            File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                            FileStream fs2 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                            StreamWriter configFileWrite = new StreamWriter(fs2);
                                            int yaz = OkunanSatirSayisiToplamı;
                                            configFileWrite.WriteLine("StartIndex = " + yaz.ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                            configFileWrite.Close();
                                            fs2.Close();
                                        }
                                    }
                                    #endregion
                                    else
                                    {
                                        // An accepted record of unknown type saves the position as
                                        // one past the last saved total, and the in-memory total
                                        // moves past it as well.
                                        int GecmisteKalansatir = 1;
                                        // The skipped record was already stored in liste above but
                                        // changes no total.
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                        FileStream fs2 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                        StreamWriter configFileWrite = new StreamWriter(fs2);
                                        configFileWrite.WriteLine("StartIndex = " + (GecmisteKalansatir + OkunanSatirSayisiToplamı).ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                        OkunanSatirSayisiToplamı = OkunanSatirSayisiToplamı + GecmisteKalansatir;
                                        configFileWrite.Close();
                                        fs2.Close();
                                    }
                                }
                                else if (Line.Length>0)
                                {
                                    // A rejected non-empty line, for example one of 109 or 113
                                    // characters, is skipped the same way: the saved StartIndex
                                    // becomes the running index plus one, so an index of 40 saves
                                    // 41, and the in-memory index follows.
                                    int GecmisteKalansatir = 1;
                                    File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                    FileStream fs2 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter configFileWrite = new StreamWriter(fs2);
                                    configFileWrite.WriteLine("StartIndex = " + (GecmisteKalansatir + OkunanSatirSayisiToplamı).ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                    OkunanSatirSayisiToplamı = OkunanSatirSayisiToplamı + GecmisteKalansatir;
                                    configFileWrite.Close();
                                    fs2.Close();
                                }
                            }
                            catch (System.UnauthorizedAccessException ex)
                            {
                                // While a receipt is half read (Flag 0), the running index is
                                // saved, the partial receipt is dropped and the pass ends with
                                // break. With Flag 1, the exception is only logged and reading
                                // goes on with the next line.
                                Logger.ErrorLog("<UnauthorizedAccessException> Dosya erisiminde sorun olustu.");
                                Logger.ErrorLog("<UnauthorizedAccessException> Client.cs : Start_FileRead() : " + ex.ToString());
                                #region Burada ConfigFile guncellemesi yapılıyor
                                if (Flag == 0)
                                {
                                    // Here the config file is deleted only if it exists;
                                    // FileMode.Create then makes a new one in either case.
                                    if (File.Exists("E:\\LorbeTec\\RALMETECConfigFile.dat"))
                                    {
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                    }

                                    FileStream fs2 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter configFileWrite = new StreamWriter(fs2);
                                    int yaz = OkunanSatirSayisiToplamı;
                                    configFileWrite.WriteLine("StartIndex = " + yaz.ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                    configFileWrite.Close();
                                    fs2.Close();
                                    Flag = 1;
                                    OkunanSatırSayısı = 0;
                                    URUNLISTESI.Clear();
                                    ClearVariable();
                                    Logger.ErrorLog("<UnauthorizedAccessException> Dosya erisimindeki sorun giderildi.");
                                    // break leaves the reading loop, so the reader is closed below
                                    // and the next pass resumes from the saved index.
                                    break;
                                }


                                #endregion
                            }
                            catch (Exception ex)
                            {
                                Logger.ErrorLog("<Ex> Bağlantı koptu veya Dosya okuma esnasında hata olustu.");

                                Logger.ErrorLog("<Ex> Client.cs  : Start_FileRead() : " + ex.ToString());

                                #region Burada ConfigFile guncellemesi yapılıyor
                                // Any other per-record exception is handled the same way, except
                                // that the saved day-end value is GunSonuDegeriConfig. This is the
                                // text read from the config file at the start of the pass, not
                                // GunSonuDegeri.
                                if (Flag == 0)
                                {
                                    File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                    FileStream fs2 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter configFileWrite = new StreamWriter(fs2);
                                    int yaz = OkunanSatirSayisiToplamı;
                                    configFileWrite.WriteLine("StartIndex = " + yaz.ToString() + "\r\nSonGunSonu = " + GunSonuDegeriConfig.ToString());
                                    configFileWrite.Close();
                                    fs2.Close();
                                    Flag = 1;
                                    OkunanSatırSayısı = 0;
                                    URUNLISTESI.Clear();
                                    ClearVariable();
                                    Logger.ErrorLog("<Ex> Bağlantı Koptu. Dosya okuma esnasında hata giderildi.");
                                    // As in the handler above, break ends this pass, and the
                                    // partial receipt's count in OkunanSatırSayısı is dropped
                                    // rather than added to the index.
                                    break;
                                }


                                #endregion
                            }
                        }

                        // The reader and stream are closed once the loop ends normally or by
                        // break.
                        readerFile.Close();
                        streamFile.Close();
                    }
                    // csFailed.ReadFailedData runs on every pass that gets this far, whether or
                    // not the transaction file existed.
                    csFailed failed = new csFailed();
                    failed.ReadFailedData();
                    Logger.ErrorLog("Dosya Okuma - Guncelleme - Server Islemleri Tamamlandi...");
                }
                catch (Exception ex)
                {
                    Logger.ErrorLog("<Ex> Start_FileRead Bağlantı koptu veya Dosya okuma esnasında hata olustu Last Exception.");
                    Logger.ErrorLog("<Ex> Client.cs : Start_FileRead() : " + ex.ToString());
                    // Any exception outside the per-record handling ends up here, including bad
                    // config values and errors thrown inside a per-record catch. The config reader
                    // and stream fields are closed, the config file is deleted, and
                    // ConfigFileCreater builds it again before the while loop starts a new pass.
                    if(File.Exists("E:\\LorbeTec\\RALMETECConfigFile.dat"))
                    {                        
                        if (readerConfigFile != null)
                        {
                            readerConfigFile.Close();
                        }
                        if (streamConfigFile != null)
                        {
                            streamConfigFile.Close();
                        }
                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                    }
                    CONFIG.ConfigFileCreater();
                    Logger.ErrorLog("<Ex> Düzeltme RALMETECConfigFile.dat dosyası silinip yeniden oluşturuldu.");
                }
            }//while
        }
    }
}
