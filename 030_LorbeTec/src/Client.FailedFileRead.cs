/*
 * Replays a fixed-width record file from a saved position. Each receipt is built from its B line
 * through its E line, and each Z report from its Z lines; the result is sent to the server as a
 * header plus line list, or as a Z report. Failed_Start_FileRead reads StartIndex and SonGunSonu
 * from the config file, seeks 112 bytes per record already handled, and routes each accepted line
 * by its marker into shared class fields such as Baslik, ZR, URUNLISTESI, SILINEN, liste, the
 * payment buckets and the discount totals. An E line or the 8-0 Z line sends what was built and
 * rewrites the config file, so the next pass starts after it. Flag is 0 while a receipt is open;
 * the catch blocks use it to rewind to the last closed receipt and stop the pass.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.IO;
using System.Collections;


namespace LorbeTec
{
    public partial class Client : ServiceBase
    {
        #region Hatali Dosya Okuma
        /// <summary>
        /// Sistemde Yedeklenmiş Dosya Kopyalarının Okunması için Yardımcı Method
        /// </summary>
        public void Failed_Start_FileRead()
        {
            // The outer try covers config parsing and opening the record file. An exception that
            // the per-line handlers do not catch, such as a malformed config value, reaches the
            // final catch, which deletes the config file and creates it again.
            try
            {
                CONFIG.ConfigFileCreater();//Config.RALMETECStartIndex Kontrolunu Yapiyor

                RALMETECFileLockedStateControl();
                
                // When the record file is missing, the method does nothing: it writes no config
                // and changes no state.
                if (File.Exists(destinationFileName))
                {
                    
                    Int32 configSatiri = 1;
                    // Both slots start empty. A config file with a single line leaves the second
                    // slot as "", and an empty first slot makes the Convert.ToInt32 below throw
                    // FormatException, which lands in the outer catch.
                    String[] linesConfigFile = new String[] { "", "" };
                    // The reader and the stream are class fields, so the outer catch can close
                    // them before it deletes the file.
                    streamConfigFile = new FileStream("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    readerConfigFile = new StreamReader(streamConfigFile);
                    // ReadLine runs before the counter test, so a third line is read and then
                    // dropped when the loop ends. A line without '=' makes Split(...)[1] throw
                    // IndexOutOfRangeException, which is handled by the outer catch.
                    while ((Line = readerConfigFile.ReadLine()) != null && configSatiri < 3)
                    {
                        if (configSatiri == 1)
                        {
                            linesConfigFile[0] = Line.Split('=')[1].Trim();
                        }
                        if (configSatiri == 2)
                        {
                            linesConfigFile[1] = Line.Split('=')[1].Trim();
                        }
                        configSatiri++;
                    }
                    // The config file is closed before any record is processed, because each
                    // finished receipt or Z report deletes and rewrites it.
                    readerConfigFile.Close();
                    streamConfigFile.Close();
                    // OkunanSatirSayisiToplamı is the running count of records already handled. It
                    // is the value written back as StartIndex after each closed receipt or Z
                    // report.
                    OkunanSatirSayisiToplamı = Convert.ToInt32(linesConfigFile[0]);

                    csControls gunsonu = new csControls();
                    // The business-day check receives the previous SonGunSonu value and the record
                    // file path. Its kontrol result becomes the SonGunSonu value in every config
                    // write below.
                    gunsonu.DayOfBusinessControl(linesConfigFile[1], destinationFileName);
                    GunSonuDegeri = gunsonu.kontrol;
                    // An empty result is stored as "0", so the SonGunSonu line written later
                    // always has a value after '='.
                    if (GunSonuDegeri == "")
                    {
                        GunSonuDegeri = "0";
                    }

                    // FileShare.ReadWrite lets the program that produces the records keep writing
                    // while this pass reads.
                    Stream streamOfRecord_req = File.Open(destinationFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    // Every record is taken to fill 112 bytes: 110 characters plus a two-byte line
                    // break. StartIndex 25 therefore seeks to byte 2800, the start of record 26. A
                    // record of another byte length before that point moves every later read by
                    // the difference.
                    streamOfRecord_req.Seek(112 * System.Convert.ToInt32(linesConfigFile[0]), SeekOrigin.Begin);
                    StreamReader readerOfRecord_req = new StreamReader(streamOfRecord_req);
                    // Reading stops at end of file or at the first empty line, whichever comes
                    // first.
                    while ((Line = readerOfRecord_req.ReadLine()) != null && Line.Length > 0)
                    {
                        // Each record has its own try. An error on one line is logged, and reading
                        // goes on unless a receipt is open.
                        try
                        {
                            // && binds tighter than ||. So 110- and 112-character lines are always
                            // accepted, while 111-character lines are accepted only with an |E| or
                            // |Z| marker. Other non-empty lines go to the skip branch at the
                            // bottom.
                            if (Line.Length == 110 || Line.Length == 112 || Line.Length == 111 && (Line.Contains("|E|") || Line.Contains("|Z|")))
                            {
                                // liste gathers every accepted line, in order, until an E line
                                // hands it to the line-processing method and clears it. Accepted Z
                                // lines are added too and stay there until the next E line.
                                liste.Add(Line);
                                // Markers are tested in this order: |B| anywhere in the line, |V|
                                // anywhere, the kind character at column 48 (I, then C), then |D|,
                                // |P|, |X|, |E| and |Z|. A line that matches an earlier test never
                                // reaches a later one.
                                if (Line.Contains("|B|"))
                                {
                                    Logger.ErrorLog("RALMETEC'de B Satırı Okunuyor...");

                                    // A B line opens a new receipt. The promo codes, the product
                                    // list, the deleted-line list and the quantity total are reset
                                    // first, so no value from the previous receipt carries over.
                                    PROMOCODE = "";
                                    PROMOCODE_ENCRYPTED = "";
                                    // OkunanSatırSayısı counts the records of the open receipt. It
                                    // is added to the running total only when the receipt closes,
                                    // so an interrupted receipt is read again from its B line.
                                    OkunanSatırSayısı++;
                                    // Flag 0 marks a receipt as open. The catch blocks rewind the
                                    // saved position only while it is 0.
                                    Flag = 0;
                                    URUNLISTESI.Clear();
                                    SILINEN.Clear();
                                    SatirSayisi = 0;

                                    // Column 50 holds the receipt type. The E handling maps 1 to
                                    // Sale, 2 to SaleCancel, 3 to Mgr_Crew, 4 to Refund and 5 to
                                    // RefundCancel.
                                    FISTIPI = Line.Substring(50, 1);
                                    // Only the last five digits of the ten-digit field at column
                                    // 33 are kept. For example, "0000123456" gives 23456.
                                    int tempC = Convert.ToInt32(Line.Substring(33, 10))%100000;
                                    
                                    // When those five digits are all zero, the first five digits
                                    // of the HHMMSS time at column 26 are used, plus 100000. For
                                    // example, time "143025" gives 14302 and a check number of
                                    // 114302.
                                    if (tempC == 0)
                                    {
                                        int tempD = Convert.ToInt32(Line.Substring(26, 5));
                                        tempC = 100000 + tempD;
                                    }
                                    if (FISTIPI == "4")
                                    {
                                        // Refunds take DOC_PTR from their own counter offset by
                                        // 1000000, so RefundNo 7 gives 1000007. The counter
                                        // advances once per refund B line, and CHECK_NUM gets the
                                        // same offset.
                                        Baslik.DOC_PTR = 1000000 + Convert.ToInt32(RefundNo);
                                        RefundNo++;
                                        Baslik.CHECK_NUM = 1000000 + tempC;
                                    }
                                    else if (FISTIPI == "5")
                                    {
                                        // Refund cancels use a separate counter offset by 100000.
                                        // For example, RefundCancelNo 3 gives DOC_PTR 100003.
                                        Baslik.DOC_PTR = 100000 + Convert.ToInt32(RefundCancelNo);
                                        RefundCancelNo++;
                                        Baslik.CHECK_NUM = 100000 + tempC;
                                    }
                                    else
                                    {
                                        // All other types take DOC_PTR straight from the six-digit
                                        // receipt number at column 84, the same field that is kept
                                        // in FISNO.
                                        Baslik.DOC_PTR = Convert.ToInt32(Line.Substring(84, 6));
                                        Baslik.CHECK_NUM = tempC; 
                                    }
                                    // POS_ID, the cashier and the times are fixed-width columns. A
                                    // non-numeric field throws FormatException, which is handled
                                    // by the per-line catch.
                                    Baslik.POS_ID = Convert.ToInt16(Line.Substring(5, 3));
                                    Baslik.DATETIMESECOND = Line.Substring(18, 14);
                                    Baslik.TRANSACTION_DATE = TarihConvert(Line);
                                    Baslik.CASHIER_ID = Convert.ToInt16(Line.Substring(57, 4));
                                    FISNO = Line.Substring(84, 6);
                                    // HH, MM and SS at columns 26, 28 and 30 are combined as
                                    // HH*10000 + MM*100 + SS. So "143025" becomes the integer
                                    // 143025.
                                    Baslik.TRAN_BEGIN_TIME = Convert.ToInt32((Convert.ToInt32(Line.Substring(26, 2)) * 10000) + (Convert.ToInt32(Line.Substring(28, 2)) * 100) + (Convert.ToInt32(Line.Substring(30, 2))));
                                    // Btime keeps the same six characters as text. It is the start
                                    // point for the duration fields set at the E line.
                                    Btime = Line.Substring(26, 6);
                                    Baslik.REST_NAME = Get_RestName();
                                    // CHECK_NUMISG keeps the full ten-digit value, unlike
                                    // CHECK_NUM, which is reduced above.
                                    Baslik.CHECK_NUMISG = Convert.ToInt32(Line.Substring(33, 10));
                                    // VOID_FLAG is the receipt type digit itself, for example 4
                                    // for a refund.
                                    Baslik.VOID_FLAG = Convert.ToInt16(FISTIPI);

                                    // While the control is 0, the first B line sets the business
                                    // date, and every later receipt reuses that date until the Z
                                    // handling sets the control back to 0. This holds even when a
                                    // later receipt has a later transaction date.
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
                                else if (Line.Contains("|V|"))
                                {
                                    OkunanSatırSayısı++;
                                    Flag = 0;
                                    // The V line carries the receipt's total VAT at column 101. It
                                    // is assigned rather than added, so only the last V line of a
                                    // receipt counts.
                                    TOPLAMKDV = Convert.ToDecimal(Line.Substring(101, 9));


                                }
                                else if (Line.Substring(48, 1) == "I")
                                {

                                    Baslik.TAX_PERCENT = Convert.ToInt16(Line.Substring(54, 2));
                                    OkunanSatırSayısı++;
                                    Flag = 0;
                                    buldu = "";
                                    // Column 52 separates a sale line ("1") from a deleted line
                                    // ("2"). A sale line is always appended to URUNLISTESI, and
                                    // its quantity is added to SatirSayisi.
                                    if (Line.Substring(52, 1) == "1")
                                    {
                                        buldu = "0";
                                        if (URUNLISTESI.Count == 0)
                                        {
                                            URUNLISTESI.Add(Line);
                                            
                                        }
                                        else if (buldu != "1") { URUNLISTESI.Add(Line); }

                                        // The six-digit quantity at column 84 is converted to
                                        // Int16. A quantity above 32767 throws OverflowException,
                                        // which is handled by the per-line catch.
                                        SatirSayisi += Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6)));
                                        // The CONCESI fields hold the values of the most recent
                                        // sale line. CONCESIKDV is the VAT rate that the C-line
                                        // discount handling later uses.
                                        CONCESI = Convert.ToDecimal(Line.Substring(91, 9));
                                        // "00" is handled separately because TrimStart('0') would
                                        // leave an empty string, and Convert.ToDecimal rejects
                                        // that. "08" becomes 8, and "18" stays 18.
                                        if (Line.Substring(54, 2) != "00")
                                        {
                                            CONCESIKDV = Convert.ToDecimal(Line.Substring(54, 2).TrimStart('0'));
                                        }
                                        else { CONCESIKDV = 0; }
                                        CONCESIURUNKODU = Convert.ToDecimal(Line.Substring(62, 19));
                                        CONCESIURUNSAYISI = Convert.ToDecimal(Line.Substring(84, 6));
                                        
                                    }
                                    // A deleted line is recorded in SILINEN, which '+' C lines
                                    // search later, and is then taken out of URUNLISTESI.
                                    if (Line.Substring(52, 1) == "2")
                                    {
                                        buldu = "0";

                                        if (buldu != "1") { SILINEN.Add(Line); }

                                        // counter becomes 1 when any list entry has the same
                                        // 20-character product code at column 62. Only then is the
                                        // deleted quantity taken off SatirSayisi.
                                        int counter = 0;
                                        ArrayList URUNLISTESI1 = new ArrayList();
                                        // URUNLISTESI is rebuilt into a new list. An entry with
                                        // the same code and the same quantity is left out. An
                                        // entry with the same code and a different quantity is
                                        // kept, with the deleted quantity subtracted. Entries with
                                        // other codes are copied unchanged.
                                        for (int i = 0; i < URUNLISTESI.Count; i++)
                                        {
                                            if (URUNLISTESI[i].ToString().Substring(62, 20) == Line.Substring(62, 20) && URUNLISTESI[i].ToString().Substring(84, 6) == Line.Substring(84, 6))
                                            {
                                                counter = 1;
                                            }
                                            else if (URUNLISTESI[i].ToString().Substring(62, 20) == Line.Substring(62, 20) && URUNLISTESI[i].ToString().Substring(84, 6) != Line.Substring(84, 6))
                                            {
                                                // The new quantity is the old one minus the deleted
                                                // one. For example, "000005" minus "000002" gives 3.
                                                Int16 urun = Convert.ToInt16(Convert.ToInt16(URUNLISTESI[i].ToString().Substring(84, 6)) - Convert.ToInt16(Line.Substring(84, 6)));
                                                String v = "";
                                                // The result is left-padded with zeros to six
                                                // characters, so 3 becomes "000003". A negative
                                                // result such as -3 becomes "0000-3", which the '+'
                                                // correction later reads by cutting at the '-'.
                                                for (int j = 0; j < 6 - Convert.ToString(urun).Length; j++)
                                                {
                                                    v += "0";
                                                }
                                                String yeniEleman = (String)URUNLISTESI[i];
                                                // The entry is rebuilt from its first 84 characters,
                                                // the new six-character quantity and the 20
                                                // characters from column 90. The stored entry is
                                                // therefore 110 characters long, even if the source
                                                // line was longer.
                                                yeniEleman = yeniEleman.Substring(0, 84) + v + urun.ToString() + yeniEleman.Substring(90, 20);

                                                URUNLISTESI[i] = yeniEleman;

                                                URUNLISTESI1.Add(yeniEleman);
                                                counter = 1;
                                            }
                                            else
                                            {
                                                URUNLISTESI1.Add(URUNLISTESI[i].ToString());
                                            }
                                        }
                                        URUNLISTESI.Clear();
                                        // From here on, URUNLISTESI refers to the rebuilt list, so
                                        // later lines of the receipt see the reduced quantities.
                                        URUNLISTESI = URUNLISTESI1;
                                        buldu = "";
                                        if (counter == 1)
                                        {
                                            SatirSayisi = Convert.ToInt16(SatirSayisi - Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6))));
                                        }
                                    }
                                    // linecount is the number of product entries left after
                                    // deletions. It becomes NOF_LINES in the header.
                                    linecount = URUNLISTESI.Count;


                                }
                                else if (Line.Substring(48, 1) == "C")
                                {
                                    // C lines adjust single items. Column 83 holds the sign: '-'
                                    // for a discount or removal, '+' to reverse one.
                                    OkunanSatırSayısı++;
                                    Flag = 0;
                                    #region "Ürün Indirim"
                                    // For '-', the product is matched on 19 characters from column
                                    // 63, one column later than the I-line match. A non-zero
                                    // quantity removes or reduces matching entries the way a
                                    // deletion does. A zero quantity keeps the entry and books the
                                    // amount at column 101 as a line discount.
                                    if (Line.Substring(83, 1) == "-")
                                    {
                                        ArrayList URUNLISTESI1 = new ArrayList();
                                        for (int i = 0; i < URUNLISTESI.Count; i++)
                                        {
                                            if (URUNLISTESI[i].ToString().Substring(63, 19) == Line.Substring(63, 19) && Line.Substring(84, 6) != "000000")
                                            {
                                                // Equal quantities add nothing to the new list, so
                                                // that entry is dropped.
                                                if (URUNLISTESI[i].ToString().Substring(84, 6) == Line.Substring(84, 6))
                                                {
                                                }
                                                else if (URUNLISTESI[i].ToString().Substring(84, 6) != Line.Substring(84, 6))
                                                {
                                                    Int16 urun = Convert.ToInt16(Convert.ToInt16(URUNLISTESI[i].ToString().Substring(84, 6)) - Convert.ToInt16(Line.Substring(84, 6)));
                                                    String v = "";
                                                    for (int j = 0; j < 6 - Convert.ToString(urun).Length; j++)
                                                    {
                                                        v += "0";
                                                    }
                                                    String yeniEleman = (String)URUNLISTESI[i];
                                                    yeniEleman = yeniEleman.Substring(0, 84) + v + urun.ToString() + yeniEleman.Substring(90, 20);
                                                    URUNLISTESI[i] = yeniEleman;
                                                    URUNLISTESI1.Add(yeniEleman);
                                                }
                                            }
                                            else if (URUNLISTESI[i].ToString().Substring(63, 19) == Line.Substring(63, 19) && Line.Substring(84, 6) == "000000")
                                            {
                                                // CINDIRIMI grows once for each matching entry. With
                                                // CONCESIKDV 8, a discount of 100 adds 100 here and
                                                // 92 to CINDIRIMIKDVSIZ.
                                                CINDIRIMI += Convert.ToDecimal(Line.Substring(101, 9));
                                                // Each call adds the VAT-free share of this line's
                                                // discount only.
                                                CINDIRIMIKDVSIZ += Convert.ToDecimal(Convert.ToDecimal(Line.Substring(101, 9)) * (100 - CONCESIKDV) / 100);
                                                URUNLISTESI1.Add(URUNLISTESI[i].ToString());
                                            }
                                            else if (URUNLISTESI[i].ToString().Substring(63, 19) != Line.Substring(63, 19))
                                            {
                                                URUNLISTESI1.Add(URUNLISTESI[i].ToString());
                                            }

                                        }

                                        URUNLISTESI.Clear();

                                        URUNLISTESI = URUNLISTESI1;
                                        // linecount is refreshed from the rebuilt list, so a
                                        // removed item lowers NOF_LINES.
                                        linecount = URUNLISTESI.Count;

                                        // The C line's quantity is always taken off SatirSayisi,
                                        // whether or not an entry matched. A zero quantity leaves
                                        // it unchanged.
                                        SatirSayisi = Convert.ToInt16(SatirSayisi - Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6))));
                                        // PINDIRIMI adds the amount at column 101 as a decimal,
                                        // and TOPLAM_SATIR_IND adds the same amount as an integer.
                                        PINDIRIMI += Convert.ToDecimal(Line.Substring(101, 9));
                                        TOPLAM_SATIR_IND += Convert.ToInt32(Line.Substring(101, 9));
                                    }
                                    else if (Line.Substring(83, 1) == "+")
                                    {
                                        // For '+', each SILINEN entry with the same 19-character
                                        // code triggers one reversal. Two matching deleted lines
                                        // therefore reverse the amount twice.
                                        for (int i = 0; i < SILINEN.Count; i++)
                                        {
                                            if (Line.Substring(63, 19) == SILINEN[i].ToString().Substring(63, 19))
                                            {
                                                // The quantity goes back onto SatirSayisi, and the
                                                // amount comes off both discount totals.
                                                SatirSayisi += Convert.ToInt16(Convert.ToInt16(Line.Substring(84, 6)));
                                                PINDIRIMI -= Convert.ToDecimal(Line.Substring(101, 9));
                                                TOPLAM_SATIR_IND -= Convert.ToInt32(Line.Substring(101, 9));

                                                ArrayList URUNLISTESI1 = new ArrayList();
                                                for (int asd = 0; asd < URUNLISTESI.Count; asd++)
                                                {
                                                    // Matching entries get the C line's quantity added
                                                    // back. Entries dropped earlier are no longer in the
                                                    // list, so they are not restored.
                                                    if (URUNLISTESI[asd].ToString().Substring(63, 19) == Line.Substring(63, 19) && Line.Substring(84, 6) != "000000")
                                                    {

                                                        {
                                                            String urunv2 = URUNLISTESI[asd].ToString().Substring(84, 6);
                                                            // A padded negative quantity such as "0000-3" is cut
                                                            // from the '-' to "-3", so that Convert.ToInt16 can
                                                            // parse it. Adding 3 then gives 0, which is stored
                                                            // as "000000".
                                                            if (urunv2.Contains('-'))
                                                            { urunv2 = urunv2.Substring(urunv2.IndexOf('-')); }
                                                            Int16 urun1 = Convert.ToInt16(Convert.ToInt16(urunv2) + Convert.ToInt16(Line.Substring(84, 6)));
                                                            String v1 = "";
                                                            for (int gv = 0; gv < 6 - Convert.ToString(urun1).Length; gv++)
                                                            {
                                                                v1 += "0";
                                                            }
                                                            String yeniEleman1 = (String)URUNLISTESI[asd];
                                                            yeniEleman1 = yeniEleman1.Substring(0, 84) + v1 + urun1.ToString() + yeniEleman1.Substring(90, 20);
                                                            URUNLISTESI[asd] = yeniEleman1;
                                                            URUNLISTESI1.Add(yeniEleman1);
                                                        }
                                                   }
                                                    else
                                                    {
                                                        URUNLISTESI1.Add(URUNLISTESI[asd].ToString());
                                                    }

                                                }
                                                URUNLISTESI.Clear();

                                                // The list is swapped inside the SILINEN loop, so a
                                                // second match works on the list that the first
                                                // match produced.
                                                URUNLISTESI = URUNLISTESI1;
                                            }
                                        }
                                        
                                    }
                                    #endregion
                                }
                                else if (Line.Contains("|D|"))
                                {
                                    OkunanSatırSayısı++;
                                    Flag = 0;
                                    // DINDIRIMI is assigned, so only the last D line's amount
                                    // reaches the header's document discount. TOPLAM_BELGE_IND, by
                                    // contrast, adds up every D line.
                                    DINDIRIMI = Convert.ToDecimal(Line.Substring(101, 9));


                                    TOPLAM_BELGE_IND += Convert.ToInt32(Line.Substring(101, 9));
                                }
                                else if (Line.Contains("|P|"))
                                {
                                    // P lines carry the amount at column 101, the payment type
                                    // code at column 54 and the sign at column 83.
                                    String tempPay = Line.Substring(101, 9);
                                    String paytype = Line.Substring(54, 2);
                                    OkunanSatırSayısı++;
                                    Flag = 0;

                                    // sayac makes Ptime the time of the first P line in the
                                    // receipt. It is set back to 0 after a header of types 1 to 5
                                    // is sent. For sales, Ptime separates keying time from payment
                                    // time.
                                    if (sayac == 0) { Ptime = Convert.ToString(Line.Substring(26, 6)); sayac = 1; }
                                    // '+' adds the amount to the bucket for its type and stores
                                    // the type in NAME1, so NAME1 ends up with the last positive
                                    // payment type. Type 00 goes to the cash total.
                                    if (Line.Substring(83, 1) == "+")
                                    {
                                        Baslik.NAME1 = paytype;
                                        if (paytype == "00")
                                        {
                                            ToplamNakitOdeme += Convert.ToInt32(tempPay);
                                            
                                        }
                                        else if (paytype == "01")
                                        {
                                            Pay1 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "02")
                                        {
                                            Pay2 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "03")
                                        {
                                            Pay3 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "04")
                                        {
                                            Pay4 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "05")
                                        {
                                            Pay5 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "06")
                                        {
                                            Pay6 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "07")
                                        {
                                            Pay7 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "08")
                                        {
                                            Pay8 += Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "09")
                                        {
                                            Pay9 += Convert.ToInt32(tempPay);
                                        }
                                        else { Pay3 += Convert.ToInt32(tempPay); }

                                    }
                                    else if (Line.Substring(83, 1) == "-")
                                    {
                                        if (paytype == "00")
                                        {
                                            ToplamNakitOdeme -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "01")
                                        {
                                            Pay1 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "02")
                                        {
                                            Pay2 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "03")
                                        {
                                            Pay3 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "04")
                                        {
                                            Pay4 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "05")
                                        {
                                            Pay5 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "06")
                                        {
                                            Pay6 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "07")
                                        {
                                            Pay7 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "08")
                                        {
                                            Pay8 -= Convert.ToInt32(tempPay);
                                        }
                                        else if (paytype == "09")
                                        {
                                            Pay9 -= Convert.ToInt32(tempPay);
                                        }
                                        else { Pay3 -= Convert.ToInt32(tempPay); }
                                    }

                                }
                                else if (Line.Contains("|X|"))
                                {
                                    Logger.ErrorLog("RALMETEC'de X Satırı Okunuyor...");

                                    OkunanSatırSayısı++;
                                    Flag = 0;

                                    // Column 52 selects the promo slot: "1" fills PROMOCODE and
                                    // "2" fills PROMOCODE_ENCRYPTED, each with 20 characters from
                                    // column 62. Any other value leaves both as they are.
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
                                else if (Line.Contains("|E|"))
                                {
                                    Logger.ErrorLog("RALMETEC'de E Satırı Okunuyor...");
                                    
                                    // The E line itself is counted before the receipt's count is
                                    // added to the running total, so the saved position points
                                    // just past the E line.
                                    OkunanSatırSayısı++;
                                    OkunanSatirSayisiToplamı += OkunanSatırSayısı;
                                    Flag = 0;
                                    URUNFIYATTOPLAMI = 0;
                                    // URUNFIYATTOPLAMI sums quantity times unit price over the
                                    // remaining entries. For example, "000002" at "000001250" adds
                                    // 2500. Only the sale-cancel header uses it, as the gross
                                    // value.
                                    for (int i = 0; i < URUNLISTESI.Count; i++)
                                    {
                                        URUNFIYATTOPLAMI += Convert.ToDecimal(URUNLISTESI[i].ToString().Substring(84, 6)) * Convert.ToDecimal(URUNLISTESI[i].ToString().Substring(91, 9));
                                    }
                                    // MUSTERIDENALINAN is the receipt amount at column 101 of the
                                    // E line.
                                    MUSTERIDENALINAN = Convert.ToDecimal(Line.Substring(101, 9));
                                    MALINO = Line.Substring(65, 8);
                                    // USER_DOC_NUMBER joins the field at column 65 and the B
                                    // line's receipt number, each without leading zeros. For
                                    // example, "00012345" and "000067" give "1234567".
                                    Baslik.USER_DOC_NUMBER = (MALINO.TrimStart('0') + FISNO.TrimStart('0'));

                                    Etime = Convert.ToString(Line.Substring(26, 6));
                                    // Btime, Ptime and Etime are HHMMSS strings taken from column
                                    // 26 of the B line, the first P line and the E line.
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
                                    // Branch, POS type and Z number are read from the E line's own
                                    // columns, not from the B line.
                                    Baslik.BRANCH_CODE = Convert.ToInt16(Line.Substring(0, 4));
                                    Baslik.TS = Convert.ToInt16(0);
                                    // POS_TYPE comes from column 91 of the E line and is also
                                    // passed to the line-processing method.
                                    Baslik.POS_TYPE = Convert.ToInt16(Line.Substring(91, 9));
                                    Baslik.Z_NO = Line.Substring(84, 6).TrimStart('0');

                                    // The receipt type read at the B line decides the header
                                    // values, the label sent to the server and which line method
                                    // receives liste. A type outside 1 to 5 sends nothing, but the
                                    // state is still cleared and the position is saved below.
                                    if (FISTIPI == "1")
                                    {

                                        // Only sales get real keying and payment durations. The
                                        // other types pass "000000" twice.
                                        Baslik.KEYING_DURATION = ZamanFarki(Btime, Ptime);
                                        Baslik.PAY_DURATION = ZamanFarki(Ptime, Etime);
                                        Baslik.CUSTOMER_CODE = "0";

                                        //Satis
                                        Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(MUSTERIDENALINAN);
                                        // Net value is the received amount minus the V-line VAT.
                                        // For example, 1180 and 180 give 1000.
                                        Baslik.TOT_NET_VALUE = Convert.ToDecimal(MUSTERIDENALINAN - TOPLAMKDV);  //index 101
                                        
                                        
                                        Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(DINDIRIMI);
                                        Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                        
                                        Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(CINDIRIMI);
                                        Baslik.LINE_DISCOUNTS = Convert.ToDecimal(CINDIRIMIKDVSIZ);
                                        Baslik.TOTAL_VAT = Convert.ToDecimal(TOPLAMKDV);
                                        Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                        Baslik.TOTAL_QUANTITY = SatirSayisi;
                                        Baslik.STATUS = Convert.ToByte(0);

                                        // When no product entry is left but SatirSayisi is not
                                        // zero, the header gets customer code "2". Its document
                                        // discount becomes the negated sum of the three discount
                                        // totals; for example, 100, 50 and 100 give -250.
                                        if (linecount == 0 && SatirSayisi != 0)
                                        {
                                            Baslik.CUSTOMER_CODE = "2";
                                            Baslik.DOC_DISCOUNT = Convert.ToDecimal(-(CINDIRIMI + DINDIRIMI + PINDIRIMI));
                                        }

                                        // PAY_CASH holds only type 00 payments. The other types
                                        // reach the server through PAY_1 to PAY_9.
                                        Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);

                                        csHeader cs = new csHeader();
                                        // The header is sent first, and the receipt lines follow
                                        // through the line method using liste.
                                        cs.HeaderSendServer(Baslik, "Sale");

                                        sayac = 0;

                                        LineProsesingForSale(liste, Baslik.POS_TYPE);


                                    }
                                    else if (FISTIPI == "2")
                                    {
                                        Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.PAY_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.CUSTOMER_CODE = "0";

                                        //SatisIptal
                                        Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(URUNFIYATTOPLAMI);
                                        // For a sale cancel, gross comes from the product list
                                        // instead of the E amount, and net subtracts both
                                        // discounts and the VAT. For example, 2500 - 50 - 100 -
                                        // 180 gives 2170.
                                        Baslik.TOT_NET_VALUE = Convert.ToDecimal(URUNFIYATTOPLAMI - DINDIRIMI - CINDIRIMI - TOPLAMKDV);

                                        // Convert.ToInt32 on a decimal rounds to the nearest whole
                                        // number, with halves going to the even neighbour, before
                                        // the value becomes a decimal again.
                                        Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                        // The document discount without VAT is taken as 92% of the
                                        // discount with VAT.
                                        Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                        
                                        Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                        Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                        Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                        Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                        Baslik.TOTAL_QUANTITY = SatirSayisi;
                                        Baslik.STATUS = Convert.ToByte(0);
                                        

                                        Baslik.PAY_CASH = Convert.ToDecimal(ToplamNakitOdeme);

                                        csHeader cs = new csHeader();
                                        cs.HeaderSendServer(Baslik, "SaleCancel");

                                        sayac = 0;

                                        LineProsesingForSaleCancel(liste, Baslik.POS_TYPE);
                                    }
                                    else if (FISTIPI == "3")
                                    {
                                        Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.PAY_DURATION = ZamanFarki("000000", "000000");//0
                                        // Mgr_Crew headers carry customer code "1", zero gross and
                                        // net values, and a document discount that is not scaled.
                                        Baslik.CUSTOMER_CODE = "1";

                                        //Mgr_Crew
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

                                        csHeader cs = new csHeader();
                                        cs.HeaderSendServer(Baslik, "Mgr_Crew");

                                        sayac = 0;

                                        LineProsesingForMgr_Crew(liste, Baslik.POS_TYPE);

                                    }
                                    else if (FISTIPI == "4")
                                    {
                                        Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.PAY_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.CUSTOMER_CODE = "0";
                                        //Refund
                                        Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal(-(MUSTERIDENALINAN));
                                        // Refund amounts, discounts and VAT are sent negated. For
                                        // example, a received 1180 with VAT 180 gives gross -1180
                                        // and net -1000.
                                        Baslik.TOT_NET_VALUE = Convert.ToDecimal(-(MUSTERIDENALINAN - TOPLAMKDV));

                                        Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(-Convert.ToInt32(DINDIRIMI));
                                        Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                        
                                        Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(-Convert.ToInt32(CINDIRIMI));
                                        Baslik.LINE_DISCOUNTS = Convert.ToDecimal(-Convert.ToInt32(CINDIRIMIKDVSIZ));
                                        Baslik.TOTAL_VAT = Convert.ToDecimal(-Convert.ToInt32(TOPLAMKDV));
                                        Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                        // TOTAL_QUANTITY is negated as well, while NOF_LINES stays
                                        // positive.
                                        Baslik.TOTAL_QUANTITY = -SatirSayisi;
                                        // STATUS is the character code of 'R', which is 82,
                                        // instead of the 0 used by the other types.
                                        Baslik.STATUS = Convert.ToByte('R');


                                        // A refund's PAY_CASH is the negated receipt amount, not
                                        // the cash payments total.
                                        Baslik.PAY_CASH = Convert.ToDecimal(-Convert.ToDecimal(MUSTERIDENALINAN));

                                        csHeader cs = new csHeader();
                                        cs.HeaderSendServer(Baslik, "Refund");

                                        sayac = 0;

                                        LineProsesingForRefund(liste, Baslik.POS_TYPE);
                                    }
                                    else if (FISTIPI == "5")
                                    {
                                        Baslik.KEYING_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.PAY_DURATION = ZamanFarki("000000", "000000");//0
                                        Baslik.CUSTOMER_CODE = "0";

                                        // The gross and net values both keep their sign here.
                                        Baslik.TOT_GROSS_VALUE_VAT = Convert.ToDecimal((MUSTERIDENALINAN));
                                        Baslik.TOT_NET_VALUE = Convert.ToDecimal(MUSTERIDENALINAN - TOPLAMKDV);

                                        Baslik.DOC_DISCOUNT_VAT = Convert.ToDecimal(Convert.ToInt32(DINDIRIMI));
                                        Baslik.DOC_DISCOUNT = Baslik.DOC_DISCOUNT_VAT * 92 / 100;
                                        
                                        Baslik.LINE_DISCOUNTS_VAT = Convert.ToDecimal(Convert.ToInt32(CINDIRIMI));
                                        Baslik.LINE_DISCOUNTS = Convert.ToDecimal(Convert.ToInt32(CINDIRIMIKDVSIZ));
                                        Baslik.TOTAL_VAT = Convert.ToDecimal(Convert.ToInt32(TOPLAMKDV));
                                        Baslik.NOF_LINES = Convert.ToInt16(linecount);
                                        Baslik.TOTAL_QUANTITY = SatirSayisi;
                                        Baslik.STATUS = Convert.ToByte(0);

                                        // A refund cancel's PAY_CASH is the receipt amount
                                        // unchanged, not the cash payments total.
                                        Baslik.PAY_CASH = Convert.ToDecimal(MUSTERIDENALINAN);

                                        csHeader cs = new csHeader();
                                        cs.HeaderSendServer(Baslik, "RefundCancel");

                                        sayac = 0;
                                        LineProsesingForRefundCancel(liste, Baslik.POS_TYPE);
                                    }

                                    // The receipt lists and promo codes are cleared here, so the
                                    // next B line starts empty.
                                    PROMOCODE = "";
                                    PROMOCODE_ENCRYPTED = "";
                                    liste.Clear();
                                    URUNLISTESI.Clear();


                                    // The config file is rewritten as two lines, StartIndex then
                                    // SonGunSonu, in the form the parser at the top reads, so a
                                    // later pass seeks just past this receipt. File.Delete does
                                    // not fail when the file is missing.
                                    File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                    FileStream fs32 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter sw47 = new StreamWriter(fs32);
                                    int gd = OkunanSatirSayisiToplamı;
                                    sw47.WriteLine("StartIndex = " + gd.ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                    sw47.Close();
                                    fs32.Close();
                                    

                                    // Flag 1 tells the catch blocks that no receipt is open.
                                    Flag = 1;

                                    OkunanSatırSayısı = 0;
                                    URUNLISTESI.Clear();
                                    ClearVariable();
                                }
                                else if (Line.Contains("|Z|"))
                                {
                                    // Z lines are counted but leave Flag unchanged. Only the 8-0
                                    // line sends the report; the earlier Z lines just fill ZR.
                                    OkunanSatırSayısı++;

                                    // Columns 51 and 52 name the Z section. Section 0-0 carries
                                    // branch, POS, date and totals.
                                    if (Line.Substring(51, 1) == "0" && Line.Substring(52, 1) == "0")
                                    {
                                        ZR.BRANCH_CODE = Line.Substring(0, 4);
                                        ZR.POS_ID = Line.Substring(5, 3);
                                        // When GetZDate returns text, its eight characters at
                                        // column 18 give the date and this line's column 26 gives
                                        // the time. Otherwise the line's own 14 characters from
                                        // column 18 are used. Both give a 14-character ZR.DATE.
                                        String getZDateValue = GetZDate(destinationFileName);
                                        if (getZDateValue != "")
                                        {
                                            ZR.DATE = getZDateValue.Substring(18, 8) + Line.Substring(26, 6);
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
                                        // The cumulative totals are read by position among the
                                        // '|'-separated fields, 12 and 13, instead of by fixed
                                        // columns.
                                        String[] parçala = Line.Split('|');
                                        ZR.CUMTOTAL = parçala[12];
                                        ZR.CUMVATTOTAL = parçala[13];
                                    }
                                    else if (Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "0")
                                    {
                                        // Section 3 holds up to eight VAT groups, one for each
                                        // column-52 value from 0 to 7, each with a rate, a VAT
                                        // amount and a base.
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
                                        // Section 4 holds the cancelled receipt count and amounts,
                                        // and sections 5 to 7 hold the discount, payment and crew
                                        // meal totals, each in fixed columns.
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
                                        // Section 8-0 completes ZR with serial number, Z number
                                        // and receipt number, then sends the report and saves the
                                        // position.
                                        ZR.SERI_NO = Line.Substring(62, 20).Trim();
                                        ZR.Z_NO = Line.Substring(101, 9);
                                        ZR.RECEIPTNUMBER = Line.Substring(84, 6);

                                        ZR.RESTNAME = Get_RestName();
                                        
                                        if (StartFileReadBUSINESSDATECONTROL == 0)
                                        {
                                            // When no B line has set a business date since the
                                            // last Z report, the date is built from the first
                                            // eight digits of ZR.DATE, turning yyyyMMdd into
                                            // yyyy-MM-dd.
                                            ZR.BUSINESSDATE = ZR.DATE.Substring(0, 4) + "-" + ZR.DATE.Substring(4, 2) + "-" + ZR.DATE.Substring(6, 2);
                                        }
                                        else
                                        {
                                            ZR.BUSINESSDATE = StartFileReadBUSINESSDATE;
                                        }

                                        // The control is reset, so the next B line fixes a new
                                        // business date.
                                        StartFileReadBUSINESSDATECONTROL = 0;

                                        csZRaporu cs = new csZRaporu();
                                        // The report is sent before the position is saved, so a
                                        // failure inside the send leaves the saved position before
                                        // these Z lines.
                                        cs.ZRaporuSendServer(ZR);

                                        // Z lines move the saved position only here, after the
                                        // report is sent, so a partly read Z block is read again
                                        // in full. The Z report's record count is then set back to 0.
                                        OkunanSatirSayisiToplamı += OkunanSatırSayısı;
                                        OkunanSatırSayısı = 0;
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                        FileStream fs32 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                        StreamWriter sw47 = new StreamWriter(fs32);
                                        int gd = OkunanSatirSayisiToplamı;
                                        sw47.WriteLine("StartIndex = " + gd.ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                        sw47.Close();
                                        fs32.Close();
                                    }
                                }
                                else
                                {
                                        // A line of valid length with no known marker writes
                                        // StartIndex as one past the running total. The total
                                        // itself and the receipt count stay unchanged, so several
                                        // such lines in a row write the same value.
                                        int BuFonksiyonunOkunmasıKontrolu = 1;
                                        File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                        FileStream fs32 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                        StreamWriter sw47 = new StreamWriter(fs32);
                                        sw47.WriteLine("StartIndex = " + (BuFonksiyonunOkunmasıKontrolu + OkunanSatirSayisiToplamı) + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                        sw47.Close();
                                        fs32.Close();
                                 }
                            }
                            else if (Line.Length > 0)
                            {
                                    int BuFonksiyonunOkunmasıKontrolu = 1;
                                    File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                    FileStream fs32 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                    StreamWriter sw47 = new StreamWriter(fs32);
                                    sw47.WriteLine("StartIndex = " + (BuFonksiyonunOkunmasıKontrolu + OkunanSatirSayisiToplamı) + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                    sw47.Close();
                                    fs32.Close();
                            }
                        }
                        catch (UnauthorizedAccessException k_2)
                        {
                            // Both handlers log the error first, and a rewind follows only while a
                            // receipt is open.
                            Logger.ErrorLog("<UnauthorizedAccessException> Dosya erisiminde sorun olustu.");
                            Logger.ErrorLog("<UnauthorizedAccessException> Client.cs : Failed_Start_FileRead() : " + k_2.ToString());
                            // Only when a receipt is open, the position is reset to the last
                            // completed receipt and the partial state is dropped, and reading
                            // stops until the next pass reads the receipt again.
                            if (Flag == 0)
                            {
                                if (File.Exists("E:\\LorbeTec\\RALMETECConfigFile.dat") == true)
                                {
                                    File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                }
                                
                                FileStream fs4 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                StreamWriter sw7 = new StreamWriter(fs4);
                                // The saved position is the total before the open receipt, so the
                                // next pass starts again at its B line.
                                sw7.WriteLine("StartIndex = " + OkunanSatirSayisiToplamı.ToString() + "\r\nSonGunSonu = " + GunSonuDegeri.ToString());
                                sw7.Close();
                                fs4.Close();

                                Flag = 1;
                                OkunanSatırSayısı = 0;
                                URUNLISTESI.Clear();
                                ClearVariable();
                                Logger.ErrorLog("<UnauthorizedAccessException> Dosya erisimindeki sorun giderildi");
                                // break leaves the line loop, and the reader and stream are closed
                                // right after it.
                                break;
                            }
                        }
                        catch (Exception h)
                        {
                            Logger.ErrorLog("<Ex> Bağlantı koptu veya Dosya Okuma esnasında hata olustu  >> ");
                            Logger.ErrorLog("<Ex> Client.cs  : Failed_Start_FileRead() : " + h.ToString());
                            // This handler performs the same rewind, but writes SonGunSonu from
                            // the config value read at the start instead of GunSonuDegeri. When
                            // Flag is 1, the error is only logged and reading continues with the
                            // next line.
                            if (Flag == 0)
                            {
                                File.Delete("E:\\LorbeTec\\RALMETECConfigFile.dat");
                                FileStream fs42 = File.Open("E:\\LorbeTec\\RALMETECConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                StreamWriter sw73 = new StreamWriter(fs42);
                                sw73.WriteLine("StartIndex = " + OkunanSatirSayisiToplamı.ToString() + "\r\nSonGunSonu = " + linesConfigFile[1].ToString());
                                sw73.Close();
                                fs42.Close();

                                Flag = 1;
                                OkunanSatırSayısı = 0;
                                URUNLISTESI.Clear();
                                ClearVariable();
                                Logger.ErrorLog("<Ex> Bağlantı Koptu... Dosya okuma esnasındaki hata giderildi.  >> ");
                                break;
                            }
                        }
                    }
                    readerOfRecord_req.Close();
                    streamOfRecord_req.Close();
                    
                }
            }
            catch (Exception j)
            {
                Logger.ErrorLog("<Ex>  Failed_Start_FileRead : Bağlantı koptu veya Dosya Okuma esnasında hata olustu Last Exception.");
                Logger.ErrorLog("<Ex> Client.cs  : Failed Start_FileRead() : " + j.ToString());
                if (File.Exists("E:\\LorbeTec\\RALMETECConfigFile.dat") == true)
                {
                    // The config reader and stream are class fields. They are closed first because
                    // an error while parsing can leave them open when the delete runs.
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
                // ConfigFileCreater is called again after the delete; it is the same call that
                // begins each pass.
                CONFIG.ConfigFileCreater();
                Logger.ErrorLog("<Ex> Düzeltme RALMETECConfigFile.dat dosyası silinip yeniden oluşturuldu.");
                
            }
        }
        #endregion
    }
}
