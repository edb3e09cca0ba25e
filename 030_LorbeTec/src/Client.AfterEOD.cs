/*
 * Replays the after-end-of-day journal file named by destinationFileNameAfterEOD from a saved line
 * index, and turns its fixed-width records into receipt headers and Z report data that go to
 * csHeader and csZRaporu. A two-line config file holds the start index and an end-of-day value.
 * The journal is replayed only when that value matches the one csControls returns for it, and the
 * config is rewritten after each E line and each unrecognised valid-length line so a later run
 * resumes after them. Records from a B line to its E line build one receipt in class fields shared
 * across lines: product lists, discount and payment totals, counters and the Baslik header. The E
 * line sends the header for receipt types 1 to 5, passes the raw lines in liste to the matching
 * line processor, then clears the state for the next receipt, while Z lines fill ZR piece by piece
 * and send it on their 8/0 line.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Timers;
using System.IO;
using System.Collections;

namespace LorbeTec
{
    public partial class Client : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its results are the calls to HeaderSendServer,
        /// ZRaporuSendServer and the LineProsesingFor methods, the rewritten config file and the
        /// log entries. Any exception outside the per-line handler is logged by the outer catch and
        /// ends the run.
        /// </summary>
        public void AfterEOD_ReadHistoryRALMETECFile()
        {
            try
            {
                // The + and - prefixes in these log lines mark entry into and exit from this
                // method.
                Logger.ErrorLog(" + AfterEOD_ReadHistoryRALMETECFile()");
                Logger.ErrorLog("File Path : " + destinationFileNameAfterEOD);

                #region --- Checking Config ---

                // Called on every run, even when the journal file does not exist.
                CONFIG.ConfigFileCreater();

                #endregion

                #region --- RALMETEC Okuma ---

                // A missing journal file skips all reading, so only the entry and exit log lines
                // are written.
                if (File.Exists(destinationFileNameAfterEOD))
                {
                    int sira = 1;
                    string StartIndex = "";
                    string SonGunSonu = "";
                    #region Section : Get StartIndex and SonGunSonu

                    try
                    {
                        // The config is expected as two lines, "StartIndex = n" then "SonGunSonu =
                        // v", the same layout written after each E line. FileShare.ReadWrite lets
                        // it be opened while another handle has it open for writing.
                        Stream fss = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        StreamReader swss = new StreamReader(fss);

                        // The loop reads a line before it tests sira, so at most three lines are
                        // read and the third is ignored. A line without '=' makes Split(...)[1]
                        // throw, and the catch below only logs that.
                        while ((Line = swss.ReadLine()) != null && sira < 3)
                        {
                            if (sira == 1)
                            {
                                StartIndex = Line.Split('=')[1].Trim();
                            }
                            if (sira == 2)
                            {
                                SonGunSonu = Line.Split('=')[1].Trim();
                            }
                            sira++;
                        }
                        swss.Close();
                        fss.Close();

                        Logger.ErrorLog("E:\\LorbeTec\\RALMETECConfigFile.dat Degerleri --> StartIndex : " + StartIndex + ", SonGunSonu : " + SonGunSonu);

                        // Set before StartIndex is parsed, so it holds the saved value even when
                        // the index is not a number.
                        HistoryFirstFileSonGunSonu = SonGunSonu;
                        // OkunanSatirSayisiToplamı starts from the saved index and is the running
                        // count written back later. An empty or non-numeric StartIndex throws
                        // here, and the exception is only logged.
                        OkunanSatirSayisiToplamı = Convert.ToInt32(StartIndex);

                    }
                    catch (Exception ex) { Logger.ErrorLog("EX : " + ex.ToString()); }

                    #endregion

                    csControls controls = new csControls();
                    // Replay goes ahead only when the value csControls returns for the journal
                    // file equals the saved SonGunSonu. Otherwise nothing is read or sent and the
                    // config is left untouched.
                    if (controls.returnSonGunSonu(destinationFileNameAfterEOD) == SonGunSonu)
                    {
                        #region RALMETEC'lerden Okuma Yapiliyor...

                        // Opened with FileShare.ReadWrite, so the journal can still be written by
                        // others while it is read.
                        Stream fileReadd = File.Open(destinationFileNameAfterEOD, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // The byte offset treats every journal line as 112 bytes, so StartIndex
                        // counts lines. Example: StartIndex 250 seeks to byte 28000. StartIndex is
                        // parsed again here, so an empty value throws a FormatException that
                        // reaches the outer catch, and no line is read.
                        fileReadd.Seek(112 * Convert.ToInt32(StartIndex), SeekOrigin.Begin);

                        // The reader is created after the seek, so its first ReadLine starts at
                        // that offset.
                        StreamReader read = new StreamReader(fileReadd);

                        // this.Line is a class field shared with the config read above. Every
                        // branch below reads fixed columns from it.
                        while ((this.Line = read.ReadLine()) != null)
                        {
                            try
                            {
                                #region SatırSayısı

                                // The first empty line ends the whole loop, not just this record,
                                // so anything after it waits for a later run.
                                if (Line.Length > 0) { }
                                else { break; }

                                // && binds tighter than ||, so any line of 110 or 112 characters
                                // passes, while a 111-character line passes only if it holds "|E|"
                                // or "|Z|". Lines of other lengths fall to the empty else and are
                                // neither counted nor checkpointed.
                                if (Line.Length == 110 || Line.Length == 112 || Line.Length == 111 && (Line.Contains("|E|") || Line.Contains("|Z|")))
                                {
                                    #region okunan bütün satırlar liste arayüzüne aktarılıyor
                                    // liste keeps every accepted raw line of the current receipt,
                                    // B through E, and is handed whole to the line processor on E.
                                    liste.Add(Line);
                                    #endregion
                                    #region "B" Fitisi Okundu
                                    if (Line.Contains("|B|"))
                                    {
                                        Logger.ErrorLog("RALMETEC'de B Satırı Okunuyor...");
                                        // A B line starts a new receipt, so promo codes, the
                                        // product and deleted lists and the quantity total are
                                        // reset here. Discount and payment totals are not reset in
                                        // this branch.
                                        PROMOCODE = "";
                                        PROMOCODE_ENCRYPTED = "";
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        URUNLISTESI.Clear();
                                        SILINEN.Clear();
                                        SatirSayisi = 0;
                                        #region CheckNumberIsZero
                                        // FISTIPI is the one-character type at column 50. It picks
                                        // the numbering below and later the E branch, which sends
                                        // types 1 to 5 as Sale, SaleCancel, Mgr_Crew, Refund and
                                        // RefundCancel.
                                        FISTIPI = Line.Substring(50, 1);
                                        // checknumber keeps the last five digits of the ten-digit
                                        // field at column 33. Example: 0000123456 gives 23456,
                                        // while 0000200000 gives 0 and falls to the fallback
                                        // below.
                                        int checknumber = (Convert.ToInt32(Line.Substring(33, 10))) % 100000;
                                        if (checknumber == 0)
                                        {
                                            // Columns 26 to 30 are the first five digits of the
                                            // HHMMSS begin time used further down, so a zero check
                                            // number becomes 100000 plus those digits. Example:
                                            // time 143025 gives 14302 and a check number of
                                            // 114302.
                                            int CheckNumberL = Convert.ToInt32(Line.Substring(26, 5));
                                            checknumber = (100000) + CheckNumberL;
                                        }

                                        // Types 4 and 5 do not use the receipt's own document
                                        // number. DOC_PTR comes from the running counters RefundNo
                                        // and RefundCancelNo, offset by 1000000 and 100000.
                                        // Example: type 4 with RefundNo 7 and check number 23456
                                        // gives DOC_PTR 1000007 and CHECK_NUM 1023456, and
                                        // RefundNo becomes 8.
                                        if (FISTIPI == "4")
                                        {
                                            Baslik.DOC_PTR = (1000000) + (Convert.ToInt32(RefundNo));
                                            RefundNo++;
                                            Baslik.CHECK_NUM = (1000000) + checknumber;
                                        }
                                        else if (FISTIPI == "5")
                                        {
                                            Baslik.DOC_PTR = (100000) + (Convert.ToInt32(RefundCancelNo));
                                            RefundCancelNo++;
                                            Baslik.CHECK_NUM = (100000) + checknumber;
                                        }
                                        else
                                        {
                                            // Other types use the six-digit number at column 84,
                                            // the same field kept in FISNO for USER_DOC_NUMBER on
                                            // E.
                                            Baslik.DOC_PTR = Convert.ToInt32(Line.Substring(84, 6));
                                            Baslik.CHECK_NUM = checknumber;
                                        }
                                        #endregion
                                        Baslik.POS_ID = Convert.ToInt16(Line.Substring(5, 3));//PosID
                                        Baslik.DATETIMESECOND = Line.Substring(18, 14);
                                        Baslik.TRANSACTION_DATE = TarihConvert(Line);//TransactionDate
                                        Baslik.CASHIER_ID = Convert.ToInt16(Line.Substring(57, 4));//Cashierid
                                        FISNO = Line.Substring(84, 6);
                                        // Builds an HHMMSS integer from columns 26 to 31. Example:
                                        // 143025 gives 14*10000 + 30*100 + 25 = 143025. Leading
                                        // zeros drop, so 091500 gives 91500.
                                        Baslik.TRAN_BEGIN_TIME = Convert.ToInt32((Convert.ToInt32(Line.Substring(26, 2))) * 10000 + (Convert.ToInt32(Line.Substring(28, 2))) * 100 + Convert.ToInt32(Line.Substring(30, 2)));
                                        // Btime keeps the raw six-character begin time for the
                                        // ZamanFarki duration calls on E.
                                        Btime = Line.Substring(26, 6);
                                        Baslik.REST_NAME = Get_RestName();
                                        Baslik.CHECK_NUMISG = Convert.ToInt32(Line.Substring(33, 10));
                                        // VOID_FLAG repeats the receipt type as a number. A
                                        // non-digit type at column 50 throws here, and the
                                        // per-line catch skips the rest of this B line.
                                        Baslik.VOID_FLAG = Convert.ToInt16(FISTIPI);
                                        // While StartFileReadBUSINESSDATECONTROL is 0, this B line
                                        // fixes StartFileReadBUSINESSDATE. Every later receipt
                                        // reuses it as BUSINESS_DATE until a Z 8/0 line sets the
                                        // control back to 0.
                                        if (StartFileReadBUSINESSDATECONTROL == 0)
                                        {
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
                                    #region "VADE" Fiş Tipi Okundu
                                    else if (Line.Contains("|V|"))
                                    {
                                        // TOPLAMKDV takes the nine digits at column 101 as a whole
                                        // number with no implied decimal point, so 000001800 gives
                                        // 1800. A later V line in the same receipt replaces it.
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        TOPLAMKDV = Convert.ToDecimal(Line.Substring(101, 9));
                                    }
                                    #endregion
                                    #region "I" Fiş Tipi Okundu
                                    else if (Line.Substring(48, 1) == "I")
                                    {
                                            Baslik.TAX_PERCENT = Convert.ToInt16(Line.Substring(54, 2)); 
                                            OkunanSatırSayısı++;
                                            Flag = 0;
                                            buldu = "";
                                            #region yeni harcama operasyonu geldiğinde
                                            if (Line.Substring(52, 1) == "1")
                                            {
                                                buldu = "0";

                                                #region yeni ürün listeye ekleme

                                                // Both arms append, so every add line goes into
                                                // URUNLISTESI as its own entry, even for a repeated
                                                // product.
                                                if (URUNLISTESI.Count == 0)
                                                {
                                                    URUNLISTESI.Add(Line); //Operasyon operasyon ürünler listeye ekleniyor.
                                                }
                                                else if (buldu != "1")
                                                {
                                                    URUNLISTESI.Add(Line); //Operasyon operasyon ürünler listeye ekleniyor.
                                                }

                                                #endregion

                                                // The quantity at column 84 is added to SatirSayisi
                                                // as Int16. A value above 32767 throws
                                                // OverflowException, and the per-line catch drops
                                                // the line.
                                                SatirSayisi = (short)(SatirSayisi + Convert.ToInt16(Convert.ToInt16((Line.Substring(84, 6))))); //urun sayısı listeye ekleniyor.
                                                CONCESI = Convert.ToDecimal(Line.Substring(91, 9));
                                                // "00" is handled on its own because TrimStart('0')
                                                // would leave an empty string, which
                                                // Convert.ToDecimal rejects. Example: "08" becomes
                                                // 8, later used as the rate in the ex-VAT line
                                                // discount.
                                                if (Line.Substring(54, 2) != "00")
                                                    CONCESIKDV = Convert.ToDecimal((Line.Substring(54, 2)).TrimStart('0'));
                                                else
                                                    CONCESIKDV = 0;
                                                // These fields keep the values of the most recent
                                                // add line only, and each add overwrites them.
                                                CONCESIURUNKODU = Convert.ToDecimal(Line.Substring(62, 19));
                                                CONCESIURUNSAYISI = Convert.ToDecimal(Line.Substring(84, 6));
                                            }

                                            #endregion
                                            #region silindiği zaman ürünler düşülecek

                                            else if (Line.Substring(52, 1) == "2")
                                            {
                                                // buldu is set to "0" just before the test, so every
                                                // remove line is recorded in SILINEN, where a later
                                                // C + line looks it up.
                                                buldu = "0";
                                                if (buldu != "1")
                                                {
                                                    SILINEN.Add(Line);
                                                }
                                                int control = 0;
                                                ArrayList tempUrunLast = new ArrayList();
                                                // Rebuilds URUNLISTESI by matching the 20-character
                                                // code at column 62. An entry with the same code and
                                                // the same quantity is left out, which removes it.
                                                // The same code with another quantity is kept with
                                                // the difference as its new quantity, and other
                                                // entries are copied unchanged.
                                                for (int t = 0; t < URUNLISTESI.Count; t++)
                                                {
                                                    if (URUNLISTESI[t].ToString().Substring(62, 20) == Line.Substring(62, 20) && URUNLISTESI[t].ToString().Substring(84, 6) == Line.Substring(84, 6))
                                                    {
                                                        control = 1;
                                                    }
                                                    else if (URUNLISTESI[t].ToString().Substring(62, 20) == Line.Substring(62, 20) && URUNLISTESI[t].ToString().Substring(84, 6) != Line.Substring(84, 6))
                                                    {
                                                        // Example: stored 000005 minus removed 000002 gives
                                                        // acc 3, padded to 000003. A larger removal gives a
                                                        // negative acc such as -2, which pads to 0000-2, the
                                                        // form the C + branch cuts at the minus sign.
                                                        Int16 acc = Convert.ToInt16(Convert.ToInt16(URUNLISTESI[t].ToString().Substring(84, 6)) - Convert.ToInt16(Line.Substring(84, 6)));
                                                        string quantity = "";
                                                        for (int i = 0; i < 6 - Convert.ToString(acc).Length; i++)
                                                        {
                                                            quantity += "0";
                                                        }
                                                        string fileAc = (string)URUNLISTESI[t];
                                                        // The entry is rebuilt from columns 0 to 83, the
                                                        // six-character quantity and 20 characters from
                                                        // column 90. It is therefore 110 characters long and
                                                        // keeps the price at column 91 that E reads.
                                                        fileAc = fileAc.Substring(0, 84) + quantity + acc.ToString() + fileAc.Substring(90, 20);

                                                        URUNLISTESI[t] = fileAc;
                                                        tempUrunLast.Add(fileAc);

                                                        control = 1;
                                                    }
                                                    else
                                                    {
                                                        tempUrunLast.Add(URUNLISTESI[t].ToString());
                                                    }
                                                }
                                                URUNLISTESI.Clear();
                                                URUNLISTESI = tempUrunLast;
                                                buldu = "";
                                                // SatirSayisi drops by the removed quantity only if
                                                // an entry with that code was found. An unmatched
                                                // remove changes only SILINEN.
                                                if (control == 1)
                                                {
                                                    SatirSayisi = Convert.ToInt16(SatirSayisi - Convert.ToInt16(Convert.ToInt16((Line.Substring(84, 6)))));
                                                }
                                            }
                                            #endregion
                                            linecount = URUNLISTESI.Count;
                                    }
                                    #endregion
                                    #region Ürün başına Fiyat Düşüm "C" Okundu
                                    else if (Line.Substring(48, 1) == "C") //urun basına fiyat dusum
                                    {
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // Column 83 is the sign: - applies a per-product discount
                                        // and + reverses one. Any other sign only counts the line.
                                        if (Line.Substring(83, 1) == "-")
                                        {
                                            ArrayList tempUrun = new ArrayList();
                                            for (int t = 0; t < URUNLISTESI.Count; t++)
                                            {
                                                // Here the product code is matched on the 19
                                                // characters from column 63. A discount with a
                                                // quantity edits or drops matching entries, while
                                                // one with quantity 000000 adds its amount to the
                                                // line discounts and keeps the entry.
                                                if (URUNLISTESI[t].ToString().Substring(63, 19) == Line.Substring(63, 19) && Line.Substring(84, 6) != "000000") //miktarı olanlarsa
                                                {
                                                    // An equal quantity reaches this empty block and is
                                                    // never added to tempUrun, so that entry leaves the
                                                    // list.
                                                    if (URUNLISTESI[t].ToString().Substring(84, 6) == Line.Substring(84, 6))
                                                    {
                                                        //fiyat dusumleri guncellenmiyor
                                                    }
                                                    else if (URUNLISTESI[t].ToString().Substring(84, 6) != Line.Substring(84, 6))
                                                    {
                                                        Int16 acc = Convert.ToInt16(Convert.ToInt16(URUNLISTESI[t].ToString().Substring(84, 6)) - Convert.ToInt16(Line.Substring(84, 6)));
                                                        string quantity = "";
                                                        for (int i = 0; i < 6 - Convert.ToString(acc).Length; i++)
                                                        {
                                                            quantity += "0";
                                                        }
                                                        string fileAc = (string)URUNLISTESI[t];
                                                        fileAc = fileAc.Substring(0, 84) + quantity + acc.ToString() + fileAc.Substring(90, 20);

                                                        URUNLISTESI[t] = fileAc;
                                                        tempUrun.Add(fileAc);
                                                    }
                                                }
                                                else if (URUNLISTESI[t].ToString().Substring(63, 19) == Line.Substring(63, 19) && Line.Substring(84, 6) == "000000") //miktarı 0 olanlarsa
                                                {
                                                    // Runs once per matching entry, so a code present
                                                    // twice adds the discount twice. The ex-VAT figure
                                                    // uses CONCESIKDV, the rate of the most recent add
                                                    // line.
                                                    CINDIRIMI = CINDIRIMI + Convert.ToDecimal(Line.Substring(101, 9));
                                                    // The ex-VAT figure adds only this line's discount.
                                                    // Example: with two 10.00 discounts at rate 8, each
                                                    // adds 9.20.
                                                    CINDIRIMIKDVSIZ = CINDIRIMIKDVSIZ + (Convert.ToDecimal(Line.Substring(101, 9)) * (100 - CONCESIKDV) / 100);
                                                    tempUrun.Add(URUNLISTESI[t].ToString());
                                                }
                                                else if (URUNLISTESI[t].ToString().Substring(63, 19) != Line.Substring(63, 19))
                                                {
                                                    // Entries with another code are copied unchanged.
                                                    tempUrun.Add(URUNLISTESI[t].ToString());
                                                }
                                            }
                                            URUNLISTESI.Clear();
                                            URUNLISTESI = tempUrun;
                                            linecount = URUNLISTESI.Count;
                                            // SatirSayisi drops by the discount quantity even when
                                            // no entry matched. A quantity of 000000 leaves it
                                            // unchanged.
                                            SatirSayisi = Convert.ToInt16(SatirSayisi - Convert.ToInt16(Convert.ToInt16((Line.Substring(84, 6))))); //indirim uygulanan ürün satırları toplam satırdan düşülüyor.
                                            // PINDIRIMI keeps the decimal sum and TOPLAM_SATIR_IND
                                            // the same amounts as Int32. Nine digits stay below
                                            // 2147483647, so that conversion cannot overflow.
                                            PINDIRIMI = PINDIRIMI + Convert.ToDecimal(Line.Substring(101, 9));
                                            TOPLAM_SATIR_IND = TOPLAM_SATIR_IND + Convert.ToInt32(Line.Substring(101, 9));
                                        }
                                        else if (Line.Substring(83, 1) == "+")//yanlışlıkla "-" urun fiyat dusumunden "+" fiyat dusumune basıldıgında
                                        {
                                            // A reversal applies only for a code found in SILINEN.
                                            // Each matching SILINEN entry applies the whole
                                            // reversal again, so two matches add the quantity back
                                            // twice.
                                            for (int k = 0; k < SILINEN.Count; k++)
                                            {
                                                if (Line.Substring(63, 19) == SILINEN[k].ToString().Substring(63, 19))
                                                {
                                                    SatirSayisi = (short)(SatirSayisi + Convert.ToInt16(Convert.ToInt16((Line.Substring(84, 6)))));
                                                    PINDIRIMI = PINDIRIMI - Convert.ToDecimal(Line.Substring(101, 9));
                                                    TOPLAM_SATIR_IND = TOPLAM_SATIR_IND - Convert.ToInt32(Line.Substring(101, 9));
                                                    ArrayList tempUrun = new ArrayList();
                                                    for (int t = 0; t < URUNLISTESI.Count; t++)
                                                    {
                                                        if (URUNLISTESI[t].ToString().Substring(63, 19) == Line.Substring(63, 19) && Line.Substring(84, 6) != "000000") //miktarı olanlarsa
                                                        {
                                                            {
                                                                // acc2 may hold the padded negative form, such as
                                                                // 0000-2. Cutting from the '-' gives -2, which
                                                                // Convert.ToInt16 can parse. Example: 0000-2 plus a
                                                                // reversal quantity of 000003 gives 1, stored as
                                                                // 000001.
                                                                string acc2 = URUNLISTESI[t].ToString().Substring(84, 6);
                                                                if (acc2.Contains("-"))
                                                                {
                                                                    acc2 = acc2.Substring(acc2.IndexOf('-'));
                                                                }
                                                                Int16 acc = Convert.ToInt16(Convert.ToInt16(acc2) + Convert.ToInt16(Line.Substring(84, 6)));
                                                                string quantity = "";
                                                                for (int i = 0; i < 6 - Convert.ToString(acc).Length; i++)
                                                                {
                                                                    quantity += "0";
                                                                }
                                                                string fileAc = (string)URUNLISTESI[t];
                                                                fileAc = fileAc.Substring(0, 84) + quantity + acc.ToString() + fileAc.Substring(90, 20);

                                                                URUNLISTESI[t] = fileAc;
                                                                tempUrun.Add(fileAc);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Entries with another code, and any entry when the
                                                            // reversal quantity is 000000, are copied unchanged.
                                                            tempUrun.Add(URUNLISTESI[t].ToString());
                                                        }
                                                    }
                                                    URUNLISTESI.Clear();
                                                    URUNLISTESI = tempUrun;
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Belge Bazlı Fiyat Düşüm "D" Okundu
                                    else if (Line.Contains("|D|"))
                                    {
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // DINDIRIMI keeps only the latest D line's amount, while
                                        // TOPLAM_BELGE_IND adds up every D line.
                                        DINDIRIMI = Convert.ToDecimal(Line.Substring(101, 9));
                                        TOPLAM_BELGE_IND = TOPLAM_BELGE_IND + Convert.ToInt32(Line.Substring(101, 9));
                                    }
                                    #endregion
                                    #region "Payments" Ödemeler Okundu
                                    else if (Line.Contains("|P|"))
                                    {
                                        // The amount comes from column 101 and the two-digit
                                        // payment type from column 54. NAME1 ends up holding the
                                        // type of the receipt's last payment line.
                                        string TENDERED = Line.Substring(101, 9);
                                        string PAYTYPE = Line.Substring(54, 2);
                                        Baslik.NAME1 = PAYTYPE;
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // sayac makes Ptime the time of the first payment line.
                                        // The E branches for types 1 to 5 set sayac back to 0, and
                                        // type 1 uses Ptime to split keying time from paying time.
                                        if (sayac == 0)
                                        {
                                            Ptime = Convert.ToString(Line.Substring(26, 6));
                                            sayac = 1;
                                        }
                                        // The sign at column 83 adds (+) or subtracts (-) the
                                        // amount. Any other sign leaves every total unchanged.
                                        if (Line.Substring(83, 1) == "+")
                                        {
                                            // Type 00 goes to ToplamNakitOdeme and types 01 to 09
                                            // to Pay1 to Pay9, and any other code lands in Pay3.
                                            // Example: + lines of 01 for 500 and 01 for 200, then
                                            // a - line of 01 for 200, leave Pay1 at 500.
                                            if (PAYTYPE == "00")
                                            {
                                                ToplamNakitOdeme = ToplamNakitOdeme + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "01")
                                            {
                                                Pay1 = Pay1 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "02")
                                            {
                                                Pay2 = Pay2 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "03")
                                            {
                                                Pay3 = Pay3 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "04")
                                            {
                                                Pay4 = Pay4 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "05")
                                            {
                                                Pay5 = Pay5 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "06")
                                            {
                                                Pay6 = Pay6 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "07")
                                            {
                                                Pay7 = Pay7 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "08")
                                            {
                                                Pay8 = Pay8 + Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "09")
                                            {
                                                Pay9 = Pay9 + Convert.ToInt32(TENDERED);
                                            }
                                            else
                                            {
                                                Pay3 = Pay3 + Convert.ToInt32(TENDERED);
                                            }
                                        }
                                        else if (Line.Substring(83, 1) == "-")
                                        {
                                            // Mirrors the + table, so a - line cancels an earlier
                                            // + line of the same type and amount.
                                            if (PAYTYPE == "00")
                                            {
                                                ToplamNakitOdeme = ToplamNakitOdeme - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "01")
                                            {
                                                Pay1 = Pay1 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "02")
                                            {
                                                Pay2 = Pay2 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "03")
                                            {
                                                Pay3 = Pay3 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "04")
                                            {
                                                Pay4 = Pay4 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "05")
                                            {
                                                Pay5 = Pay5 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "06")
                                            {
                                                Pay6 = Pay6 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "07")
                                            {
                                                Pay7 = Pay7 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "08")
                                            {
                                                Pay8 = Pay8 - Convert.ToInt32(TENDERED);
                                            }
                                            else if (PAYTYPE == "09")
                                            {
                                                Pay9 = Pay9 - Convert.ToInt32(TENDERED);
                                            }
                                            else
                                            {
                                                Pay3 = Pay3 - Convert.ToInt32(TENDERED);
                                            }
                                        }

                                    }
                                    #endregion
                                    #region Campaing Promo Code "X" Okundu
                                    else if (Line.Contains("|X|"))
                                    {
                                        Logger.ErrorLog("RALMETEC'de X Satırı Okunuyor...");
                                        OkunanSatırSayısı++;
                                        Flag = 0;
                                        // Column 52 picks the slot: 1 fills PROMOCODE and 2 fills
                                        // PROMOCODE_ENCRYPTED, each with 20 characters from column
                                        // 62. Both are cleared on the next B line and after E.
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
                                    #region "E" Fiş Tipi Okundu ve Tamamlandı
                                    else if (Line.Contains("|E|"))
                                    {
                                        Logger.ErrorLog("RALMETEC'de E Satırı Okunuyor...");
                                        // The E line closes the receipt: its own line is counted,
                                        // then the receipt's count is added to the running total
                                        // that becomes the saved start index below.
                                        OkunanSatırSayısı++;
                                        // Example: a saved index of 250 and a receipt of 9 counted
                                        // lines give 259, so a later run seeks past this receipt.
                                        OkunanSatirSayisiToplamı = OkunanSatirSayisiToplamı + OkunanSatırSayısı;
                                        Flag = 0;
                                        URUNFIYATTOPLAMI = 0;
                                        #region toplam urun fiyatlar hesaplanıyor
                                        // Sums quantity times price over the remaining product
                                        // entries, reading the quantity at column 84 and the price
                                        // at column 91 as plain whole numbers. Example: 000002
                                        // times 000001500 adds 3000.
                                        for (int i = 0; i < URUNLISTESI.Count; i++)
                                        {
                                            URUNFIYATTOPLAMI = URUNFIYATTOPLAMI + Convert.ToDecimal(URUNLISTESI[i].ToString().Substring(84, 6)) * Convert.ToDecimal(URUNLISTESI[i].ToString().Substring(91, 9));
                                        }

                                        #endregion
                                        #region Variables Setting

                                        // MUSTERIDENALINAN is the E line's amount at column 101.
                                        // Types 1, 4 and 5 build their totals from it, while type
                                        // 2 uses URUNFIYATTOPLAMI.
                                        MUSTERIDENALINAN = Convert.ToDecimal(Line.Substring(101, 9));
                                        MALINO = Line.Substring(65, 8);
                                        // Example: MALINO 00012345 and FISNO 000078 give
                                        // USER_DOC_NUMBER 1234578.
                                        Baslik.USER_DOC_NUMBER = MALINO.TrimStart('0').ToString() + FISNO.TrimStart('0').ToString();
                                        Etime = Convert.ToString(Line.Substring(26, 6));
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
                                        Baslik.BRANCH_CODE = Convert.ToInt16(Line.Substring(0, 4));
                                        Baslik.TS = Convert.ToInt16(0);
                                        // POS_TYPE takes the nine characters at column 91 as
                                        // Int16. A value above 32767 throws here, before anything
                                        // is sent.
                                        Baslik.POS_TYPE = Convert.ToInt16(Line.Substring(91, 9));
                                        Baslik.Z_NO = Line.Substring(84, 6).TrimStart('0');

                                        #endregion
                                        #region Satış

                                        // Only type 1 measures real keying and pay durations. The
                                        // other types pass "000000" for both ends.
                                        if (FISTIPI == "1")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki(Btime, Ptime);
                                            Baslik.PAY_DURATION = ZamanFarki(Ptime, Etime);
                                            Baslik.CUSTOMER_CODE = "0";
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(MUSTERIDENALINAN);
                                            // Net is the received amount minus TOPLAMKDV. Example:
                                            // 11800 received with 1800 VAT gives 10000.
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(MUSTERIDENALINAN - TOPLAMKDV);
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(DINDIRIMI);
                                            // The discount without VAT is the VAT amount * 92 /
                                            // 100, a fixed 8% share, for types 1, 2, 4 and 5.
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(CINDIRIMI);
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(CINDIRIMIKDVSIZ);
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(TOPLAMKDV);
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);
                                            // CUSTOMER_CODE 2 marks a receipt whose product list
                                            // ended empty while SatirSayisi still holds a
                                            // quantity. DOC_DISCOUNT then becomes the negated sum
                                            // of the C, D and P discount totals. Example:
                                            // CINDIRIMI 100, DINDIRIMI 50 and PINDIRIMI 200 give
                                            // -350.
                                            if (linecount == 0 && SatirSayisi != 0)
                                            {
                                                Baslik.CUSTOMER_CODE = "2"; //miktar belirtilmeyen durum
                                                Baslik.DOC_DISCOUNT = Convert.ToDecimal(-(CINDIRIMI + DINDIRIMI + PINDIRIMI));
                                            }
                                            // PAY_CASH is the sum of the cash payment lines, not
                                            // the received amount.
                                            Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);
                                            csHeader Header1 = new csHeader();
                                            // The header is sent before the line processor runs,
                                            // and liste is cleared only after it returns, so the
                                            // processor sees every raw line from B to E.
                                            Header1.HeaderSendServer(Baslik, "Sale");
                                            sayac = 0;

                                            LineProsesingForSale(liste, Baslik.POS_TYPE);
                                        }

                                        #endregion

                                        #region İptal

                                        else if (FISTIPI == "2")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.CUSTOMER_CODE = "0";
                                            // A cancel takes its gross from the product sum, and
                                            // its net subtracts the D, C and VAT totals from that
                                            // sum. Example: 3000 of products, D 100, C 200 and VAT
                                            // 400 give 2300.
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(URUNFIYATTOPLAMI);
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(URUNFIYATTOPLAMI - DINDIRIMI - CINDIRIMI - TOPLAMKDV);
                                            // Convert.ToInt32 on a decimal rounds to the nearest
                                            // whole number with ties to even, so an ex-VAT
                                            // discount of 9.20 is sent as 9.
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);
                                            Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);
                                            csHeader Header2 = new csHeader();
                                            Header2.HeaderSendServer(Baslik, "SaleCancel");
                                            sayac = 0;

                                            LineProsesingForSaleCancel(liste, Baslik.POS_TYPE);

                                        }

                                        #endregion

                                        #region Manager
                                        else if (FISTIPI == "3")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            // Manager receipts send zero gross and net with
                                            // CUSTOMER_CODE 1, and DOC_DISCOUNT equals the
                                            // VAT-inclusive figure without the 92/100 step.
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
                                            csHeader Header3 = new csHeader();
                                            Header3.HeaderSendServer(Baslik, "Mgr_Crew");
                                            sayac = 0;

                                            LineProsesingForMgr_Crew(liste, Baslik.POS_TYPE);
                                        }
                                        #endregion

                                        #region Refund
                                        else if (FISTIPI == "4")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.CUSTOMER_CODE = "0";
                                            // Refund values are negated, including TOTAL_QUANTITY,
                                            // and PAY_CASH is the negated received amount rather
                                            // than the cash total. Example: 11800 received with
                                            // 1800 VAT gives a gross of -11800 and a net of
                                            // -10000.
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(-(MUSTERIDENALINAN));
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(-(MUSTERIDENALINAN - TOPLAMKDV));
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(-(Convert.ToInt32(DINDIRIMI)));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(-(Convert.ToInt32(CINDIRIMI)));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(-(Convert.ToInt32(CINDIRIMIKDVSIZ)));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(-(Convert.ToInt32(TOPLAMKDV)));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = -(SatirSayisi);
                                            // Convert.ToByte('R') stores the character code 82 as
                                            // STATUS. Every other type sends 0.
                                            Baslik.STATUS = Convert.ToByte('R');
                                            Baslik.PAY_CASH = Convert.ToDecimal(-(Convert.ToDecimal(MUSTERIDENALINAN)));
                                            csHeader Header4 = new csHeader();
                                            Header4.HeaderSendServer(Baslik, "Refund");
                                            sayac = 0;
                                            LineProsesingForRefund(liste, Baslik.POS_TYPE);
                                        }
                                        #endregion    

                                        #region RefundCancel
                                        else if (FISTIPI == "5")
                                        {
                                            Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.PAY_DURATION = ZamanFarki("000000", "000000");
                                            Baslik.CUSTOMER_CODE = "0";
                                            Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(MUSTERIDENALINAN);
                                            // For type 5 the gross, net value and cash are all
                                            // positive.
                                            Baslik.TOT_NET_VALUE = Convert.ToDecimal(MUSTERIDENALINAN - TOPLAMKDV);
                                            Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                            Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                            Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                            Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                            Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                            Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                            Baslik.TOTAL_QUANTITY = SatirSayisi;
                                            Baslik.STATUS = Convert.ToByte(0);
                                            // PAY_CASH uses the received amount, as refunds do,
                                            // but without the sign change.
                                            Baslik.PAY_CASH = Convert.ToDecimal((MUSTERIDENALINAN));
                                            csHeader Header5 = new csHeader();
                                            Header5.HeaderSendServer(Baslik, "RefundCancel");
                                            sayac = 0;

                                            LineProsesingForRefundCancel(liste, Baslik.POS_TYPE);
                                        }
                                        #endregion


                                        // These steps run for any E line, even when the type is
                                        // none of 1 to 5 and nothing was sent.
                                        PROMOCODE = "";
                                        PROMOCODE_ENCRYPTED = "";

                                        #region Clearing variables for Next Document

                                        liste.Clear();
                                        URUNLISTESI.Clear();

                                        // The config is deleted and recreated with the new index
                                        // and GunSonuDegeri, in the two-line layout that the start
                                        // of this method parses.
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");

                                        FileStream fss = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                        StreamWriter swss = new StreamWriter(fss);

                                        int RALMETECStartIndex = OkunanSatirSayisiToplamı;

                                        // Example: after a receipt ends at a total of 259, the
                                        // file holds "StartIndex = 259" and then "SonGunSonu = "
                                        // followed by GunSonuDegeri.
                                        swss.WriteLine("StartIndex = " + RALMETECStartIndex + "\r\nSonGunSonu = " + GunSonuDegeri);

                                        swss.Close();
                                        fss.Close();

                                        // Flag stays 1 only until the next B, V, I, C, D, P or X
                                        // line, since each of those branches sets it back to 0.
                                        Flag = 1;
                                        OkunanSatırSayısı = 0;
                                        URUNLISTESI.Clear();
                                        ClearVariable();
                                        #endregion
                                    }
                                    #endregion
                                    #region "Z" Fiş Tipi Okundu ve Tamamlandı
                                    else if (Line.Contains("|Z|"))
                                    {
                                        // Z lines are counted into OkunanSatırSayısı but do not
                                        // write the config. Within this loop, that count is added
                                        // to the saved index at the next E line.
                                        OkunanSatırSayısı++;

                                        //Read Z Report from Continuously log file for SQL records.
                                        #region SQL datas each Z
                                        if (Line.Substring(51, 1) == "0" && Line.Substring(52, 1) == "0")
                                        {
                                            ZR.BRANCH_CODE = Line.Substring(0, 4);
                                            ZR.POS_ID = Line.Substring(5, 3);

                                            // When GetZDate returns a non-empty string, its
                                            // characters 18 to 25 give the date and the line's own
                                            // time at column 26 completes it. Otherwise the line's
                                            // 14 characters from column 18 are used as they stand.
                                            string EODFileNameMainZReader = GetZDate(destinationFileNameAfterEOD);
                                            if (EODFileNameMainZReader != "")
                                            {
                                                ZR.DATE = EODFileNameMainZReader.Substring(18, 8) + Line.Substring(26, 6);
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
                                            ZR.HM_VALUE = "0";
                                            // This section is read by splitting on '|' and taking
                                            // fields 12 and 13, not by fixed columns.
                                            string[] cumLift = Line.Split('|');
                                            ZR.CUMTOTAL = cumLift[12];
                                            ZR.CUMVATTOTAL = cumLift[13];
                                        }

                                        else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "0")
                                        {
                                            // Sections 3/0 to 3/7 fill up to eight numbered slots
                                            // with rate, amount and base. A slot with no line
                                            // keeps whatever ZR already held.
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
                                            // 8/0 carries the serial, the Z number and the receipt
                                            // number, and triggers the send of everything gathered
                                            // in ZR.
                                            ZR.SERI_NO = Line.Substring(62, 20).Trim();
                                            ZR.Z_NO = Line.Substring(101, 9);
                                            ZR.RECEIPTNUMBER = Line.Substring(84, 6);
                                            ZR.RESTNAME = Get_RestName();

                                            // If no B line has set a business date since the last
                                            // Z, one is built from the first eight characters of
                                            // ZR.DATE with hyphens after the fourth and sixth.
                                            // Otherwise the date fixed by the first receipt is
                                            // used.
                                            if (StartFileReadBUSINESSDATECONTROL == 0)
                                            {
                                                ZR.BUSINESSDATE = ZR.DATE.Substring(0, 4) + "-" + ZR.DATE.Substring(4, 2) + "-" + ZR.DATE.Substring(6, 2);
                                            }
                                            else
                                            {
                                                ZR.BUSINESSDATE = StartFileReadBUSINESSDATE;
                                            }
                                            // Resetting the control makes the next B line start a
                                            // new business date.
                                            StartFileReadBUSINESSDATECONTROL = 0;
                                            csZRaporu Header6 = new csZRaporu();
                                            Header6.ZRaporuSendServer(ZR);
                                        }
                                      
                                        #endregion
                                    }
                                    #endregion
                                    else
                                    {
                                        // Any other valid-length line moves the saved index and the
                                        // running total one past it.
                                        int temp = 1;
                                        // Unlike E, this writes OkunanSatirSayisiToplamı straight
                                        // away and leaves OkunanSatırSayısı and the receipt state
                                        // untouched, so an open receipt continues on the next
                                        // line.
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");

                                        FileStream fss = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                        StreamWriter swss = new StreamWriter(fss);

                                        int RALMETECStartIndex = temp + OkunanSatirSayisiToplamı;

                                        swss.WriteLine("StartIndex = " + RALMETECStartIndex + "\r\nSonGunSonu = " + GunSonuDegeri);
                                        Logger.ErrorLog("Z SONRASI : StartIndex = " + RALMETECStartIndex + "\r\nSonGunSonu = " + GunSonuDegeri);
                                        OkunanSatirSayisiToplamı = RALMETECStartIndex;
                                        swss.Close();
                                        fss.Close();
                                    }

                                }
                                else { }
                                #endregion
                            }

                            catch (Exception ex)
                            {
                                // A failing line is logged and skipped, and any fields it set
                                // before the exception keep their values. Reading continues with
                                // the next line.
                                Logger.ErrorLog(" * AfterEOD_ReadHistoryRALMETECFile() Hata! ");
                                Logger.ErrorLog(ex.Message);
                                continue;
                            }

                        }
                        // Reached at end of file or at the first empty line, and both streams are
                        // closed here.
                        read.Close();
                        fileReadd.Close();
                        #endregion
                    }
                }

                #endregion

                Logger.ErrorLog(" - AfterEOD_ReadHistoryRALMETECFile()");
            }

            catch (Exception ex)
            {
                // Errors outside the per-line handler, such as a failed open or seek, end the run
                // after logging.
                Logger.ErrorLog("<Exception> Bağlantı koptu veya  Dosya Okuma esnasında hata olustu Last Exception.");
                Logger.ErrorLog("<Exception> Client.cs  : AfterEOD_ReadHistoryRALMETECFile() : " + ex.ToString());
            }

        }
    }
}
