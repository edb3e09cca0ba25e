/*
 * Reads an end-of-day text file of fixed-width, pipe-separated records and turns each Z report in
 * it into a filled ZR object that is sent on when its closing record arrives. A small history file
 * holds two values between runs: a running count of accepted lines, and the end-of-day marker of
 * the last file handled. The file is only read again when the marker returned for the current file
 * differs from the stored one. A second method looks at one line of a list and updates the shared
 * item, void, promotion and discount lists and running totals. Both methods work only through
 * fields of the partial Client class, so their results are left in that shared state rather than
 * returned.
 */
using System;
using System.IO;
using System.Collections;
using System.Net.Sockets;
using System.ServiceProcess;
namespace LorbeTec
{
    /// <devdoc>
    /// LorbeTec servisi
    /// </devdoc>
    public partial class Client : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Runs in three steps: load StartIndex and SonGunSonu from the history file, return early
        /// if the file's end-of-day marker is unchanged, then scan the file and send every Z report
        /// found. Each report's closing record also rewrites the history file, so a later call with
        /// the same file skips it.
        /// </summary>
        public void OnlyZRaporu_For_ReadHistoryRALMETECFile()
        {
            try
            {
                Logger.ErrorLog(" + OnlyZRaporu_For_ReadHistoryRALMETECFile()");
                Logger.ErrorLog("File Path : " + destinationFileNameAfterEOD);

                // The config file is prepared first because the history file below is seeded from
                // RALMETECConfigFile.dat when it does not exist yet.
                CONFIG.ConfigFileCreater();
                // When the end-of-day file is missing, nothing is read and only the entry and exit
                // lines are logged.
                if (File.Exists(destinationFileNameAfterEOD))
                {
                    // The history file is created once by copying the config file. After that it
                    // is only rewritten when a report is sent.
                    if (!File.Exists(@"E:\LorbeTec\HistoryConfigFile.dat"))
                    {
                        if (File.Exists(@"E:\LorbeTec\RALMETECConfigFile.dat"))
                        {
                            File.Copy(@"E:\LorbeTec\RALMETECConfigFile.dat", @"E:\LorbeTec\HistoryConfigFile.dat");

                        }
                    }
                    if (File.Exists(@"E:\LorbeTec\HistoryConfigFile.dat"))
                    {
                        int i = 1; string StartIndex = ""; string SonGunSonu = "";
                        try
                        {
                            Stream HistoryConfigFileStream = new FileStream(@"E:\LorbeTec\HistoryConfigFile.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                            StreamReader srHCF = new StreamReader(HistoryConfigFileStream);

                            // The i < 3 test stops the loop after two lines, so any further lines
                            // in the history file are ignored.
                            while ((Line = srHCF.ReadLine()) != null && i < 3)
                            {
                                // A line without '=' makes Split('=')[1] throw. The catch below
                                // logs it and the value stays empty.
                                if (i == 1) { StartIndex = Line.Split('=')[1].Trim(); }
                                if (i == 2) { SonGunSonu = Line.Split('=')[1].Trim(); }
                                i++;

                            }

                            srHCF.Close();
                            HistoryConfigFileStream.Close();
                            Logger.ErrorLog(@"E:\LorbeTec\HistoryConfigFile.dat Degerleri --> StartIndex : " + StartIndex + ", SonGunSonu : " + SonGunSonu);
                            HistoryFirstFileSonGunSonu = SonGunSonu;
                            // SonGunSonu is stored before StartIndex is converted. A non-numeric
                            // StartIndex therefore still leaves the marker in place, and only the
                            // count is lost to the catch.
                            OkunanSatirSayisiToplamı = Convert.ToInt32(StartIndex);

                        }
                        catch (Exception se)
                        {
                            Logger.ErrorLog("EX :  OnlyZRaporu_For_ReadHistoryRALMETECFile : " + se.ToString());
                        }

                        csControls Control = new csControls();
                        // Comparing markers stops the same end-of-day file from being sent twice.
                        // A file whose marker matches the stored one is not opened at all.
                        string Gelen_SonGunSonu = Control.returnSonGunSonu(destinationFileNameAfterEOD);
                        if (Gelen_SonGunSonu != HistoryFirstFileSonGunSonu)
                        {
                            Stream RALMETECFile = new FileStream(destinationFileNameAfterEOD, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            // The second Seek moves the position back to offset 0, so reading
                            // always starts at the beginning of the file. For StartIndex 5 the
                            // first call moves to 560 and the second back to 0. Its only lasting
                            // effect is that a non-numeric StartIndex throws here and the outer
                            // catch ends the method.
                            RALMETECFile.Seek(112 * Convert.ToInt32(StartIndex), SeekOrigin.Begin);
                            RALMETECFile.Seek(112 * Convert.ToInt32(0), SeekOrigin.Begin);
                            StreamReader sr = new StreamReader(RALMETECFile);
                            // Reading stops at end of file or at the first empty line, so records
                            // after a blank line are never seen.
                            while ((Line = sr.ReadLine()) != null && Line.Length > 0)
                            {

                                try
                                {
                                    // Because && binds tighter than ||, lines of 110 or 112
                                    // characters pass whatever their type. Lines of 111 characters
                                    // pass only when they hold "|E|" or "|Z|".
                                    if (Line.Length == 110 || Line.Length == 112 || Line.Length == 111 && (Line.Contains("|E|") || Line.Contains("|Z|")))
                                    {
                                        // Every accepted line is kept in liste, whether or not it
                                        // is a Z record.
                                        liste.Add(Line);
                                        if (Line.Contains("|Z|"))
                                        {
                                            // OkunanSatırSayısı counts the accepted lines since
                                            // the last report was sent. It is added to the running
                                            // total when the closing record arrives.
                                            OkunanSatırSayısı++;
                                            //Z İŞLEMİ BAŞLANGIÇ
                                            if (Line.Substring(51, 1) == "0" && Line.Substring(52, 1) == "0")
                                            {
                                                // Characters 51 and 52 name the record type within a
                                                // Z report. "00" is the header, giving the branch
                                                // (chars 0–3), the POS (chars 5–7), the date and the
                                                // report totals.
                                                ZR.BRANCH_CODE = Line.Substring(0, 4);
                                                ZR.POS_ID = Line.Substring(5, 3);

                                                // When GetZDate returns text, DATE is 8 characters
                                                // from position 18 of that text plus 6 characters
                                                // from position 26 of the line. That is the same
                                                // 14-character width as the fallback, which takes
                                                // the line's characters 18–31.
                                                string GelenDateValue = GetZDate(destinationFileNameAfterEOD);
                                                if (GelenDateValue != "")
                                                {
                                                    ZR.DATE = GelenDateValue.Substring(18, 8) + Line.Substring(26, 6);
                                                }
                                                else
                                                {
                                                    ZR.DATE = Line.Substring(18, 14);
                                                }

                                                // Amounts are kept as the raw 9-character
                                                // substrings. They are not parsed or trimmed here.
                                                ZR.Z_KDV_TUTARI = Line.Substring(101, 9);
                                                ZR.Z_TUTARI = Line.Substring(91, 9);

                                            }
                                            else if ((Line.Substring(51, 1) == "1" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Record "10" carries the sales receipt count in
                                                // characters 101–109.
                                                ZR.SATIS_FIS_SAYISI = Line.Substring(101, 9);
                                            }

                                            else if ((Line.Substring(51, 1) == "2" && Line.Substring(52, 1) == "0"))
                                            {
                                                ZR.HM_VALUE = "0";
                                                // Record "20" is read by splitting on '|' instead of
                                                // by position. A line with fewer than 14 fields
                                                // throws here, and the per-line catch skips it.
                                                string[] Arr = Line.Split('|');
                                                ZR.CUMTOTAL = Arr[12];
                                                ZR.CUMVATTOTAL = Arr[13];
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Records "30" to "37" fill the eight VAT slots in
                                                // order. Each gives a rate (chars 84–89), a tax
                                                // amount (91–99) and a base (101–109).
                                                ZR.KDVORANI_1 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_1 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_1 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "1"))
                                            {
                                                ZR.KDVORANI_2 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_2 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_2 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "2"))
                                            {
                                                ZR.KDVORANI_3 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_3 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_3 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "3"))
                                            {
                                                ZR.KDVORANI_4 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_4 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_4 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "4"))
                                            {
                                                ZR.KDVORANI_5 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_5 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_5 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "5"))
                                            {
                                                ZR.KDVORANI_6 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_6 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_6 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "6"))
                                            {
                                                ZR.KDVORANI_7 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_7 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_7 = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "3" && Line.Substring(52, 1) == "7"))
                                            {
                                                ZR.KDVORANI_8 = Line.Substring(84, 6);
                                                ZR.KDVTUTARI_8 = Line.Substring(91, 9);
                                                ZR.KDVMATRAHI_8 = Line.Substring(101, 9);
                                            }


                                            else if ((Line.Substring(51, 1) == "4" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Record "40" holds the voided-receipt count, the
                                                // voided receipt amount and the voided goods amount.
                                                ZR.IPTAL_FIS_SAYISI = Line.Substring(84, 6);
                                                ZR.IPTAL_FIS_TUTARI = Line.Substring(91, 9);
                                                ZR.IPTAL_MAL_TUTARI = Line.Substring(101, 9);

                                            }
                                            else if ((Line.Substring(51, 1) == "5" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Record "50" holds the discount amount and the cash
                                                // total.
                                                ZR.INDIRIM_TUTARI = Line.Substring(91, 9);
                                                ZR.NAKIT = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "6" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Record "60" holds the card total and the
                                                // other-payments total.
                                                ZR.KREDI_KARTI = Line.Substring(91, 9);
                                                ZR.DIGER_ODEMELER = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "7" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Record "70" holds the staff meal count and its
                                                // total.
                                                ZR.EKIP_YEMEGI_ADEDI = Line.Substring(91, 9);
                                                ZR.EKIP_YEMEGI_TOPLAM = Line.Substring(101, 9);
                                            }
                                            else if ((Line.Substring(51, 1) == "8" && Line.Substring(52, 1) == "0"))
                                            {
                                                // Record "80" closes a report and triggers the send.
                                                // All fields read from earlier records must already
                                                // be set by then. Nothing in this method clears ZR
                                                // between reports, so a field missing from one
                                                // report keeps its value from the previous one.
                                                ZR.SERI_NO = Line.Substring(62, 20).Trim();
                                                ZR.Z_NO = Line.Substring(101, 9);
                                                ZR.RECEIPTNUMBER = Line.Substring(84, 6);
                                                ZR.RESTNAME = Get_RestName();
                                                // With the control flag at 0, the business date is
                                                // built from DATE. For example, a DATE starting
                                                // "12345678" gives "1234-56-78". Otherwise the date
                                                // set before the file was read is used.
                                                if (StartFileReadBUSINESSDATECONTROL == 0)
                                                { ZR.BUSINESSDATE = ZR.DATE.Substring(0, 4) + "-" + ZR.DATE.Substring(4, 2) + "-" + ZR.DATE.Substring(6, 2); }
                                                else
                                                { ZR.BUSINESSDATE = StartFileReadBUSINESSDATE; }
                                                // The flag is cleared after the first report, so any
                                                // later reports in the same pass take their business
                                                // date from their own DATE.
                                                StartFileReadBUSINESSDATECONTROL = 0;
                                                csZRaporu ZRSendServer = new csZRaporu();
                                                ZRSendServer.ZRaporuSendServer(ZR);
                                                Logger.ErrorLog("Satışsız Gün Sonu Yapıldı... (OnlyZRaporu_For_ReadHistoryRALMETECFile)");
                                                // The running total now covers every accepted line
                                                // up to and including this closing record.
                                                OkunanSatirSayisiToplamı = OkunanSatirSayisiToplamı + OkunanSatırSayısı;
                                                // The history file is deleted and created again with
                                                // FileMode.Create, so only the two new values remain
                                                // in it.
                                                File.Delete(@"E:\LorbeTec\HistoryConfigFile.dat");
                                                Stream HistoryConfigFile = new FileStream(@"E:\LorbeTec\HistoryConfigFile.dat", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                                                StreamWriter swriterHCF = new StreamWriter(HistoryConfigFile);
                                                int OkunanSatirSayisiToplamı_SonHal = OkunanSatirSayisiToplamı;
                                                // The file is written as "StartIndex = N" and
                                                // "SonGunSonu = X", which is the layout the loop
                                                // above parses. Because the current marker is
                                                // stored, the next call with this file skips it.
                                                swriterHCF.WriteLine("StartIndex = " + OkunanSatirSayisiToplamı_SonHal.ToString()
                                                + "\r\nSonGunSonu = " + Gelen_SonGunSonu.ToString());
                                                swriterHCF.Close();
                                                HistoryConfigFile.Close();
                                                // Flag is set to 1 once any report has been sent in
                                                // this pass.
                                                Flag = 1;
                                                // The per-report count is reset so the next report's
                                                // lines are added to the total from zero.
                                                OkunanSatırSayısı = 0;
                                            }
                                            //Z İŞLEMİ BİTİŞ

                                        }
                                        else
                                        {
                                            // Accepted lines that are not Z records still count
                                            // toward the line total.
                                            OkunanSatırSayısı++;
                                        }

                                    }

                                }
                                catch (Exception e)
                                {
                                    // A bad line is only logged, and reading continues with the
                                    // next line. Any ZR fields it had already set stay set.
                                    Logger.ErrorLog(" * OnlyZRaporu_For_ReadHistoryRALMETECFile() Hata! ");
                                    Logger.ErrorLog(e.Message);
                                }
                            }//end while

                            //Dosya Kapatma İslemleri...
                            sr.Close();
                            RALMETECFile.Close();

                        }
                    }
                }
                Logger.ErrorLog(" - OnlyZRaporu_For_ReadHistoryRALMETECFile()");

            }
            catch (Exception ec)
            {
                // Failures outside the per-line try land here: opening the files, the end-of-day
                // marker lookup, or a non-numeric StartIndex. They end the method after logging.
                Logger.ErrorLog("<Exception> Bağlantı koptu veya  Dosya Okuma esnasında hata olustu Last Exception.");
                Logger.ErrorLog("<Exception> Client.cs  : OnlyZRaporu_For_ReadHistoryRALMETECFile() : " + ec.ToString());
            }

        }
        /// <summary>
        /// Classifies line i of satir by its type marker ("|I|", "|D|" or "|C|") and updates the
        /// class-level lists URUNLER, URUNEKSI and PROMOSYON and the totals TOPLAMURUNFIYATI,
        /// BINDIRIMI, CINDIRIMI and CINDIRIMIKDVSIZ. There is no catch here, so a conversion error
        /// goes up to the caller.
        /// </summary>
        public void SatiralariIncele(ArrayList satir, int i)
        {
            Logger.ErrorLog(" + SatiralariIncele(ArrayList satir, int i)");
            Logger.ErrorLog("" + satir[i].ToString());

            // UrunVarmi is a string flag: "1" means a match was found, and "0" or "" means none.
            string UrunVarmi = "0";

            #region Ürün Satır Analizi
            if (satir[i].ToString().Contains("|I|"))
            {
                // Character 52 "1" marks an item sale. Whether or not URUNLER is empty, the line
                // is appended and its 9-digit price at 101 is added to TOPLAMURUNFIYATI.
                if (satir[i].ToString().Substring(52, 1) == "1")
                {
                    UrunVarmi = "0";

                    if (URUNLER.Count == 0)
                    {
                        URUNLER.Add(satir[i].ToString());
                        // Convert.ToInt32 throws on non-digit text in characters 101–109.
                        TOPLAMURUNFIYATI = TOPLAMURUNFIYATI + Convert.ToInt32((satir[i].ToString().Substring(101, 9)));
                    }

                    else
                        if (UrunVarmi != "1")
                        {
                            URUNLER.Add(satir[i].ToString());
                            TOPLAMURUNFIYATI = TOPLAMURUNFIYATI + Convert.ToInt32((satir[i].ToString().Substring(101, 9)));
                        }
                }

                // Character 52 "2" marks a void. The loop matches it to at most one sold item,
                // identified by the 20 characters at 62.
                if (satir[i].ToString().Substring(52, 1) == "2")
                {

                    bool VarMi = false;
                    // TempList collects the lines that survive this void and then replaces
                    // URUNLER.
                    ArrayList TempList = new ArrayList();
                    for (int j = 0; j < URUNLER.Count; j++)
                    {


                        // A void is matched to the first sold item with the same 20-character field
                        // at 62, and the 6-digit quantity at 84 is compared. When the quantities
                        // differ, the stored quantity is reduced by the voided quantity. Later
                        // items of the same product are kept as they are.
                        if (!VarMi && URUNLER[j].ToString().Substring(62, 20) == satir[i].ToString().Substring(62, 20)
                            && URUNLER[j].ToString().Substring(84, 6) == satir[i].ToString().Substring(84, 6))
                        {
                            // On a match with an equal quantity, the price is subtracted and the
                            // item is not copied to TempList, so it drops out of URUNLER.
                            TOPLAMURUNFIYATI = TOPLAMURUNFIYATI - Convert.ToInt32((satir[i].ToString().Substring(101, 9)));
                            VarMi = true;
                        }

                        else
                            if (!VarMi && URUNLER[j].ToString().Substring(62, 20) == satir[i].ToString().Substring(62, 20)
                                && URUNLER[j].ToString().Substring(84, 6) != satir[i].ToString().Substring(84, 6))
                            {
                                // On a match with a different quantity, the price is still
                                // subtracted, but the stored line is kept with its quantity
                                // reduced.
                                TOPLAMURUNFIYATI = TOPLAMURUNFIYATI - Convert.ToInt32((satir[i].ToString().Substring(101, 9)));
                                Logger.ErrorLog("Parametre 1 : " + URUNLER[j].ToString().Substring(84, 6) + ", Parametre 2 : " + satir[i].ToString().Substring(84, 6));
                                // Quantities are parsed as Int16, so a 6-digit value above 32767
                                // throws OverflowException. For example, stored 000003 minus
                                // voided 000001 gives 2.
                                short Toplam = Convert.ToInt16(Convert.ToInt16(URUNLER[j].ToString().Substring(84, 6)) - Convert.ToInt16(satir[i].ToString().Substring(84, 6)));
                                Boolean Mod = false;
                                // A negative difference is made positive, and Mod records the sign
                                // so it can be carried in the line instead.
                                if (Toplam < 0)
                                {
                                    Toplam = Math.Abs(Toplam);
                                    Mod = true;
                                }
                                string AdetYerleri = "";
                                // Pads to six digits. A result of 2 has length 1, so five zeros
                                // are added to give "000002".
                                for (int k = 0; k < 6 - Convert.ToString(Toplam).Length; k++)
                                {
                                    AdetYerleri = AdetYerleri + "0";
                                }
                                string s = (string)URUNLER[j];
                                // The rebuilt line is 84 characters, then the 6-digit quantity,
                                // then characters 90–109, which is 110 characters in all. Anything
                                // past position 109 in the stored line is dropped.
                                s = s.Substring(0, 84) + AdetYerleri + Toplam.ToString() + s.Substring(90, 20);
                                if (Mod == true)
                                {
                                    // When the difference was negative, every '+' in the line
                                    // becomes '-', not just a sign field.
                                    s = s.Replace('+', '-');
                                }
                                URUNLER[j] = s;
                                TempList.Add(s);
                                VarMi = true;
                            }
                            else
                            {
                                // Lines that are not matched are copied through unchanged, and
                                // this includes later items of the same product.
                                TempList.Add(URUNLER[j].ToString());

                            }
                    }

                    // Clearing first does not affect TempList, because URUNLER is then pointed at
                    // it. A line that matched with an equal quantity is left out of TempList, so
                    // it is removed from URUNLER.
                    URUNLER.Clear();
                    URUNLER = TempList;
                    UrunVarmi = "";
                    // A void that matched no sold item is kept in URUNEKSI instead, so a later '+'
                    // discount line can offset it.
                    if (VarMi == false)
                    {
                        TempList = new ArrayList();

                        if (URUNEKSI.Count == 0)
                        {
                            URUNEKSI.Add(satir[i].ToString());
                        }
                        else
                        {
                            UrunVarmi = "0";
                            // Voids of the same 20-character product are merged into one entry by
                            // adding their quantities. For example, 000002 plus 000003 gives
                            // "000005".
                            for (int k = 0; k < URUNEKSI.Count; k++)
                            {
                                if (URUNEKSI[k].ToString().Substring(62, 20) == satir[i].ToString().Substring(62, 20))
                                {

                                    Logger.ErrorLog("Parametre 1 : " + URUNEKSI[k].ToString().Substring(84, 6) + ", Parametre 2 : " + satir[i].ToString().Substring(84, 6));
                                    short Toplam = Convert.ToInt16(Convert.ToInt16(URUNEKSI[k].ToString().Substring(84, 6)) + Convert.ToInt16(satir[i].ToString().Substring(84, 6)));
                                    string AdetYerleri = "";
                                    for (int j = 0; j < 6 - Convert.ToString(Toplam).Length; j++)
                                    {
                                        AdetYerleri = AdetYerleri + "0";
                                    }
                                    string s = (string)URUNEKSI[k];
                                    s = s.Substring(0, 84) + AdetYerleri + Toplam.ToString() + s.Substring(90, 20);
                                    URUNEKSI[k] = s;
                                    UrunVarmi = "1";
                                    // Only the first matching URUNEKSI entry is updated.
                                    break;
                                }
                                else
                                {
                                    UrunVarmi = "0";
                                }
                            }

                            // When no entry matched, the void is added as a new entry.
                            if (UrunVarmi != "1")
                            {
                                URUNEKSI.Add(satir[i].ToString());
                            }
                        }
                    }
                }
            }
            //Indirimsiz Urun Sonu
            #endregion
            #region KIRMIZI - BIN TOPLAM AL
            if (satir[i].ToString().Contains("|D|"))
            {
                // BINDIRIMI is replaced, not added to, so only the last "|D|" line's amount is
                // kept.
                BINDIRIMI = Convert.ToInt32((satir[i].ToString().Substring(101, 9)));
            }
            #endregion

            #region YESIL - PROMOSYON VE DISCOUNT
            //GELEN SATIRIN TİPİNE BAKILIYOR
            if (satir[i].ToString().Contains("|C|"))
            {
                // A '-' at position 83 marks a promotion line. It is always stored in PROMOSYON so
                // that a later '+' line can reverse it.
                if (satir[i].ToString().Substring(83, 1) == "-")
                {
                    //Yesilleri biriktirmek icin ekleniyor
                    UrunVarmi = "0";
                    if (UrunVarmi != "1")
                    {
                        PROMOSYON.Add(satir[i]);
                    }

                    // The discount is added once for each URUNLER item whose 19 characters at 63
                    // match, and only when the line's quantity field is "000000". Two matching
                    // items therefore add it twice.
                    for (int j = 0; j < URUNLER.Count; j++)
                    {
                        if (URUNLER[j].ToString().Substring(63, 19) == satir[i].ToString().Substring(63, 19) && satir[i].ToString().Substring(84, 6) == "000000")
                        {
                            CINDIRIMI = CINDIRIMI + Convert.ToDecimal(satir[i].ToString().Substring(101, 9));
                            // The pre-tax amount is worked out from this line alone. For example,
                            // a line of 1000 with CONCESIKDV 8 adds 920.
                            CINDIRIMIKDVSIZ = CINDIRIMIKDVSIZ + Convert.ToDecimal(Convert.ToDecimal(satir[i].ToString().Substring(101, 9)) * (100 - CONCESIKDV) / 100);

                        }
                    }

                    // The return skips the '+' branch. Nothing follows the "|C|" block anyway.
                    return;
                }
                else
                    if (satir[i].ToString().Substring(83, 1) == "+")
                    {
                        //GELEN SATIR -- ""+|C|80B9..." ise

                        for (int j = 0; j < PROMOSYON.Count; j++)
                        {
                            // A '+' line reverses the discount once for each PROMOSYON entry that
                            // matches on the same 19 characters, using the same pre-tax formula
                            // with the sign flipped.
                            if (PROMOSYON[j].ToString().Substring(63, 19) == satir[i].ToString().Substring(63, 19) && satir[i].ToString().Substring(84, 6) == "000000")
                            {
                                CINDIRIMI = CINDIRIMI - Convert.ToDecimal(satir[i].ToString().Substring(101, 9));
                                CINDIRIMIKDVSIZ = CINDIRIMIKDVSIZ - Convert.ToDecimal(Convert.ToDecimal(satir[i].ToString().Substring(101, 9)) * (100 - CONCESIKDV) / 100);

                            }
                        }
                        UrunVarmi = "0";


                        bool VarMi = false;
                        if (UrunVarmi != "1")
                        {

                            // URUNEKSI is matched on the 19 characters at 63, which is narrower
                            // than the 20 at 62 used for voids. Every match is handled, because
                            // the loop has no break.
                            for (int j = 0; j < URUNEKSI.Count; j++)
                            {


                                if (URUNEKSI[j].ToString().Substring(63, 19) == satir[i].ToString().Substring(63, 19)
                                    && URUNEKSI[j].ToString().Substring(84, 6) == satir[i].ToString().Substring(84, 6))
                                {
                                    // A match with an equal quantity only marks the line as
                                    // handled. The stored void is left as it is.
                                    VarMi = true;
                                }

                                else
                                    if (URUNEKSI[j].ToString().Substring(63, 19) == satir[i].ToString().Substring(63, 19)
                                        && URUNEKSI[j].ToString().Substring(84, 6) != satir[i].ToString().Substring(84, 6))
                                    {
                                        // A match with a different quantity reduces the stored
                                        // void's quantity by this line's quantity, rebuilt to 110
                                        // characters as in the void path.
                                        VarMi = true;
                                        Logger.ErrorLog("Parametre 1 : " + URUNEKSI[j].ToString().Substring(84, 6) + ", Parametre 2 : " + satir[i].ToString().Substring(84, 6));
                                        short Toplam = Convert.ToInt16(Convert.ToInt16(URUNEKSI[j].ToString().Substring(84, 6)) - Convert.ToInt16(satir[i].ToString().Substring(84, 6)));
                                        string AdetYerleri = "";
                                        for (int k = 0; k < 6 - Convert.ToString(Toplam).Length; k++)
                                        {
                                            AdetYerleri = AdetYerleri + "0";
                                        }
                                        string s = (string)URUNEKSI[j];
                                        s = s.Substring(0, 84) + AdetYerleri + Toplam.ToString() + s.Substring(90, 20);
                                        URUNEKSI[j] = s;
                                    }
                            }

                            UrunVarmi = "";
                            if (VarMi == false)
                            {
                                // With no matching void, the line joins URUNLER, with each '$'
                                // turned into a space, so that later voids can match it.
                                URUNLER.Add(satir[i].ToString().Replace('$', ' '));
                            }



                        }
                    }
            }
        }
        #endregion
    }
}
