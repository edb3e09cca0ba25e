/*
 * Turns one receipt, given as a list of fixed-width text records, into line records handed one at
 * a time to csLine.LinesSendServer, for three receipt kinds tagged "Mgr_Crew", "Refund" and
 * "RefundCancel". Each of the three methods does the same steps. It resets the shared Client lists
 * and totals, then passes every record through SatiralariIncele. It then reads URUNLER,
 * INDIRIMLER, SILINEN and PROMOSYON together with the header object Baslik, and builds csLine
 * objects from fields taken at fixed character offsets. Items in URUNLER get line numbers 1 to n
 * and cancelled items in SILINEN take the numbers after them; only the Mgr_Crew path then adds
 * each promotion record as a pair of lines. The methods share these instance fields with each
 * other and with SatiralariIncele, so calls on one instance must not overlap.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using System.ServiceProcess;
using System.Threading;
using System.Configuration.Install;

namespace LorbeTec
{
    /// <summary>
    /// Timer Service sınıfı
    /// </summary>
    public partial class Client : System.ServiceProcess.ServiceBase
    {
        #region LineProsesingForMgr_Crew

        /// <summary>
        /// LineProsesingForMgr_Crew - Okunan Satırların Outbox Tablosuna Yazılması
        /// </summary>
        /// <param name="satir"></param>
        public void LineProsesingForMgr_Crew(ArrayList satir, short PosType)
        {
            // Each call starts from fresh lists and zeroed totals, so nothing sold, discounted or
            // promoted on an earlier receipt is carried into this one. SILINEN and URUNLISTESI are
            // not recreated here; the next receipt's B record empties them.
            URUNLER = new ArrayList();
            INDIRIMLER = new ArrayList();
            PROMOSYON = new ArrayList();
            URUNEKSI = new ArrayList();
            BINDIRIMI = 0;
            TOPLAMURUNFIYATI = 0;

            // Every Substring below needs records of at least 110 characters (offset 101 plus 9).
            // A shorter record, or a field holding letters, throws and ends the method at that
            // point. Lines already sent stay sent, and the final clearing is skipped.
            try
            {
                URUNEKSI.Clear();
                URUNLER.Clear();
                PROMOSYON.Clear();

                // Each index is passed together with the whole list, and every record is processed
                // before any line is built. The loops below see only what the lists and Baslik
                // hold after this pass.
                for (int i = 0; i < satir.Count; i++)
                {
                    SatiralariIncele(satir, i);
                }

                ///- Başlangıç
                int SatirNumarasi = 0;
                /// Fatura Satırlarının Atılma İşlemi
                for (int i = 0; i < URUNLER.Count; i++)
                {
                    // SatirIndirimi stays 0 unless a matching record is found in INDIRIMLER.
                    int SatirIndirimi = 0;
                    int SatirUrunTutari = 0;
                    int RP = 0;

                    // Scans for the first discount record with this item's stock code and stops at
                    // it. No record is marked as used, so two items with the same code both take
                    // the same first match.
                    for (int j = 0; j < INDIRIMLER.Count; j++)
                    {
                        // The stock codes are compared after trimming, but the amount fields at
                        // 101 are compared as raw text. A discount record whose amount text is
                        // identical to the item's own is passed over, and a different padding of
                        // the same number counts as different.
                        if (URUNLER[i].ToString().Substring(62, 20).Trim() == INDIRIMLER[j].ToString().Substring(62, 20).Trim() &&
                            URUNLER[i].ToString().Substring(101, 9) != INDIRIMLER[j].ToString().Substring(101, 9))
                        {
                            // The 9-character field is parsed with Convert.ToInt32, which accepts
                            // surrounding spaces and a sign, e.g. "000000200" gives 200.
                            SatirIndirimi = Convert.ToInt32(INDIRIMLER[j].ToString().Substring(101, 9));
                            break;
                        }
                    }

                    csLine LineValue = new csLine();
                    // All header values come from Baslik, so every line of this receipt carries
                    // the same POS, date, document, Z and check values.
                    LineValue.POS_ID = Baslik.POS_ID;
                    LineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    LineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    LineValue.DOC_PTR = Baslik.DOC_PTR;
                    // Items are numbered from 1 in list order. SatirNumarasi keeps the last number
                    // so the cancelled lines can continue from it, and it stays 0 when URUNLER is
                    // empty.
                    LineValue.LINE_NUMBER = Convert.ToInt16(i + 1);
                    SatirNumarasi = Convert.ToInt32(LineValue.LINE_NUMBER);

                    // Characters 62 to 81 hold the stock code, with padding trimmed.
                    LineValue.STOCK_CODE = URUNLER[i].ToString().Substring(62, 20).Trim();
                    LineValue.SUBST_CODE = "0";
                    // Packs three two-digit fields into one six-digit number, e.g. "14", "05" and
                    // "09" give 14*10000 + 5*100 + 9 = 140509.
                    LineValue.TRAN_BEGIN_TIME = Convert.ToInt32
                                                (
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(26, 2)) * 10000 +
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(28, 2)) * 100 +
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(30, 2))
                                                );
                    LineValue.PAGE_NUMBER = Convert.ToByte(0);
                    // The quantity is the six characters at 84, e.g. "000002" gives 2.
                    LineValue.QUANTITY = Convert.ToDecimal(URUNLER[i].ToString().Substring(84, 6));

                    SatirUrunTutari = 0;
                    // Quantity times the 9-character field at 91, e.g. 2 * 1500 = 3000.
                    SatirUrunTutari = Convert.ToInt32
                                    (
                                        Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6)) *
                                        Convert.ToInt32(URUNLER[i].ToString().Substring(91, 9))
                                    );
                    RP = 0;
                    RP = Convert.ToInt32(SatirUrunTutari * BINDIRIMI / TOPLAMURUNFIYATI);
                    int ToplamUrunTutari = Convert.ToInt32(URUNLER[i].ToString().Substring(101, 9));
                    int BirimUrunTutari = Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6));
                    // RP is the gap between quantity times the field at 91 and the record's own
                    // amount at 101, e.g. 3000 - 2700 = 300.
                    RP = SatirUrunTutari - ToplamUrunTutari;
                    // Because RP was taken off SatirUrunTutari, this equals the field at 101 minus
                    // the matched discount, e.g. 3000 - 200 - 300 = 2500. The value stays in the
                    // record's integer units; unlike the cancelled lines, it is not divided by
                    // 100.
                    LineValue.TRANSACTION_VALUE = (Convert.ToInt32(SatirUrunTutari - SatirIndirimi - RP));

                    LineValue.VAT_PERCENT = Convert.ToDecimal(URUNLER[i].ToString().Substring(54, 2));
                    // Both reductions together, e.g. 200 + 300 = 500, while LINE_DISCOUNT below
                    // carries only the matched 200.
                    LineValue.TOTAL_DISCOUNT = (Convert.ToInt32(SatirIndirimi + RP));
                    LineValue.LINE_DISCOUNT = (Convert.ToInt32(SatirIndirimi));
                    LineValue.STATUS = Convert.ToByte(0);
                    LineValue.DRINK = "0";
                    LineValue.DRINK_VALUE = Convert.ToInt16(0);
                    LineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    LineValue.TS = Convert.ToInt16(0);
                    LineValue.POS_TYPE = PosType;
                    LineValue.Z_NO = Baslik.Z_NO;
                    LineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    LineValue.REST_NAME = Get_RestName();
                    LineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    LineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    // TAX_PERCENT reads the same two-digit field as VAT_PERCENT, converted to a
                    // short, e.g. "18" gives 18.
                    if (URUNLER.Count > 0)
                        LineValue.TAX_PERCENT = Convert.ToInt16(URUNLER[i].ToString().Substring(54, 2));
                    else
                        LineValue.TAX_PERCENT = Convert.ToInt16(0);
                    LineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    // Item and promotion lines send the fixed "99" here, while cancelled lines
                    // send Baslik.NAME1.
                    LineValue.NAME1 = "99";
                    // A fresh csLine is created only to call LinesSendServer with the filled line
                    // and the "Mgr_Crew" tag.
                    csLine LVForMgr_Crew = new csLine();
                    LVForMgr_Crew.LinesSendServer(LineValue, "Mgr_Crew");
                    SatirIndirimi = 0;
                    SatirUrunTutari = 0;
                    RP = 0;
                    ClearVariable();
                }
                /// Fatura Satırlarının Atılma İşlemi

                /// Silinen Satırların Atılma İşlemi
                for (int i = 0; i < SILINEN.Count; i++)
                {
                    // Cancelled lines are never matched against INDIRIMLER, so
                    // SilinenSatirIndirimi stays 0 throughout.
                    int SilinenSatirIndirimi = 0;
                    int SilinenSatirUrunTutari = 0;
                    int SilinenIndirim = 0;

                    csLine LineValue = new csLine();
                    LineValue.POS_ID = Baslik.POS_ID;
                    LineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    LineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    LineValue.DOC_PTR = Baslik.DOC_PTR;
                    // Numbering continues after the last item, e.g. with 3 items the first
                    // cancelled line is 4. With no items it starts at 1.
                    SatirNumarasi++;
                    LineValue.LINE_NUMBER = Convert.ToInt16(SatirNumarasi);
                    LineValue.STOCK_CODE = SILINEN[i].ToString().Substring(62, 20).Trim();
                    LineValue.SUBST_CODE = "0";
                    LineValue.TRAN_BEGIN_TIME = Convert.ToInt32(Convert.ToInt32(SILINEN[i].ToString().Substring(26, 2)) * 10000 +
                                                                Convert.ToInt32(SILINEN[i].ToString().Substring(28, 2)) * 100 +
                                                                Convert.ToInt32(SILINEN[i].ToString().Substring(30, 2)));
                    LineValue.PAGE_NUMBER = Convert.ToByte(0);
                    LineValue.QUANTITY = Convert.ToDecimal(SILINEN[i].ToString().Substring(84, 6));

                    SilinenSatirUrunTutari = 0;
                    SilinenSatirUrunTutari = Convert.ToInt32(Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6)) *
                                                             Convert.ToInt32(SILINEN[i].ToString().Substring(91, 9)));

                    SilinenIndirim = 0;
                    SilinenIndirim = Convert.ToInt32(SilinenSatirUrunTutari * BINDIRIMI / TOPLAMURUNFIYATI);
                    int SilinenTutar = Convert.ToInt32(SILINEN[i].ToString().Substring(101, 9));
                    int BirimUrunTutari = Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6));
                    // The same gap as RP on item lines, e.g. quantity 2, field at 91 of 1500 and
                    // amount 2700 give 300.
                    SilinenIndirim = SilinenSatirUrunTutari - SilinenTutar;

                    // An int divided by a decimal gives decimal division, so the amount becomes a
                    // two-decimal value, e.g. (3000 - 0 - 300) / 100 = 27.00 and 2705 would give
                    // 27.05.
                    LineValue.TRANSACTION_VALUE = (Convert.ToInt32(SilinenSatirUrunTutari - SilinenSatirIndirimi - SilinenIndirim)) / Convert.ToDecimal(100.00);

                    LineValue.VAT_PERCENT = Convert.ToDecimal(SILINEN[i].ToString().Substring(54, 2));
                    // With SilinenSatirIndirimi at 0, this is only the gap, e.g. 300 / 100 = 3.00.
                    LineValue.TOTAL_DISCOUNT = (Convert.ToInt32(SilinenSatirIndirimi + SilinenIndirim)) / Convert.ToDecimal(100.00);

                    // This is always 0.00, since SilinenSatirIndirimi is never changed.
                    LineValue.LINE_DISCOUNT = (Convert.ToInt32(SilinenSatirIndirimi)) / Convert.ToDecimal(100.00);
                    LineValue.STATUS = Convert.ToByte(0);
                    LineValue.DRINK = "0";
                    LineValue.DRINK_VALUE = Convert.ToInt16(0);
                    LineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    LineValue.TS = Convert.ToInt16(0);
                    LineValue.POS_TYPE = PosType;
                    LineValue.Z_NO = Baslik.Z_NO;
                    LineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    LineValue.REST_NAME = Get_RestName();
                    LineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    LineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    if (SILINEN.Count > 0)
                        LineValue.TAX_PERCENT = Convert.ToInt16(SILINEN[i].ToString().Substring(54, 2));
                    else
                        LineValue.TAX_PERCENT = Convert.ToInt16(0);
                    LineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    // NAME1 comes from the receipt header here, not the "99" used for item lines.
                    LineValue.NAME1 = Baslik.NAME1;
                    csLine LVForMgr_Crew = new csLine();
                    // Cancelled lines are sent under the "ItemCancel" tag rather than the
                    // receipt's own tag.
                    LVForMgr_Crew.LinesSendServer(LineValue, "ItemCancel");

                    SilinenSatirIndirimi = 0;
                    SilinenSatirUrunTutari = 0;
                    SilinenIndirim = 0;
                    ClearVariable();
                }
                /// Silinen Satırların Atılma İşlemi

                /// Promosyon Satırlarının Atılma İşlemi
                for (int i = 0; i < PROMOSYON.Count; i++)
                {
                    // GRP is the record's amount at 101. It becomes the negative discount on the
                    // second line of the pair.
                    int GRP = Convert.ToInt32(PROMOSYON[i].ToString().Substring(101, 9));
                    // PRICE is never set to anything but 0, so both lines of the pair send a
                    // TRANSACTION_VALUE of 0.
                    short PRICE = 0;

                    //Promosyon Ürünü Ekle
                    csLine PromoLineValue = new csLine();
                    PromoLineValue.POS_ID = Baslik.POS_ID;
                    PromoLineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    PromoLineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    PromoLineValue.DOC_PTR = Baslik.DOC_PTR;
                    // Each promotion takes two numbers after the items and cancelled lines. E.g.
                    // with 3 items and 2 cancelled lines, SatirNumarasi is 5, so promotion 0 uses
                    // 6 and 7 and promotion 1 uses 8 and 9.
                    PromoLineValue.LINE_NUMBER = Convert.ToInt16(SatirNumarasi + i * 2 + 1);
                    PromoLineValue.STOCK_CODE = PROMOSYON[i].ToString().Substring(62, 20).Trim();
                    PromoLineValue.SUBST_CODE = "0";
                    PromoLineValue.TRAN_BEGIN_TIME = Convert.ToInt32(Convert.ToInt32(PROMOSYON[i].ToString().Substring(26, 2)) * 10000 +
                                                                     Convert.ToInt32(PROMOSYON[i].ToString().Substring(28, 2)) * 100 +
                                                                     Convert.ToInt32(PROMOSYON[i].ToString().Substring(30, 2)));
                    PromoLineValue.PAGE_NUMBER = Convert.ToByte(0);
                    // The first line of the pair carries the promotion quantity as a positive
                    // number with zero value and zero discounts.
                    PromoLineValue.QUANTITY = Convert.ToDecimal(PROMOSYON[i].ToString().Substring(84, 6));
                    PRICE = 0;
                    PromoLineValue.TRANSACTION_VALUE = Convert.ToDecimal(0);
                    PromoLineValue.VAT_PERCENT = Convert.ToDecimal(PROMOSYON[i].ToString().Substring(54, 2));
                    PromoLineValue.TOTAL_DISCOUNT = Convert.ToDecimal(0);
                    PromoLineValue.LINE_DISCOUNT = Convert.ToDecimal(0);
                    // Convert.ToByte of a char gives its character code, so 'P' is stored as 80.
                    PromoLineValue.STATUS = Convert.ToByte('P');
                    PromoLineValue.DRINK = "0";
                    PromoLineValue.DRINK_VALUE = Convert.ToInt16(0);
                    PromoLineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    PromoLineValue.TS = Convert.ToInt16(0);
                    PromoLineValue.POS_TYPE = PosType;
                    PromoLineValue.Z_NO = Baslik.Z_NO;
                    PromoLineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    PromoLineValue.REST_NAME = Get_RestName();
                    PromoLineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    PromoLineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    // The test checks URUNLER rather than PROMOSYON. On a receipt with promotions
                    // but no items, TAX_PERCENT is 0 even though VAT_PERCENT was read from the
                    // record.
                    if (URUNLER.Count > 0)
                        PromoLineValue.TAX_PERCENT = Convert.ToInt16(PROMOSYON[i].ToString().Substring(54, 2));
                    else
                        PromoLineValue.TAX_PERCENT = Convert.ToInt16(0);
                    PromoLineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    PromoLineValue.NAME1 = "99";

                    csLine PromosLV = new csLine();
                    // The first line of the pair is sent under the same "Mgr_Crew" tag as the item
                    // lines.
                    PromosLV.LinesSendServer(PromoLineValue, "Mgr_Crew");

                    //Promosyon Ürünün İndirimi 
                    csLine PromoIndirimLineValue = new csLine();
                    PromoIndirimLineValue.POS_ID = Baslik.POS_ID;
                    PromoIndirimLineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    PromoIndirimLineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    PromoIndirimLineValue.DOC_PTR = Baslik.DOC_PTR;
                    // The second line of the pair takes the number right after the first.
                    PromoIndirimLineValue.LINE_NUMBER = Convert.ToInt16(SatirNumarasi + i * 2 + 2);
                    PromoIndirimLineValue.STOCK_CODE = PROMOSYON[i].ToString().Substring(62, 20).Trim();
                    PromoIndirimLineValue.SUBST_CODE = "0";
                    PromoIndirimLineValue.TRAN_BEGIN_TIME = Convert.ToInt32(Convert.ToInt32(PROMOSYON[i].ToString().Substring(26, 2)) * 10000 +
                                                                            Convert.ToInt32(PROMOSYON[i].ToString().Substring(28, 2)) * 100 +
                                                                            Convert.ToInt32(PROMOSYON[i].ToString().Substring(30, 2)));
                    PromoIndirimLineValue.PAGE_NUMBER = Convert.ToByte(0);
                    // The quantity is negated so the pair nets to zero units, e.g. "000001" gives
                    // -1. Parsing goes through Int16, so a field above 32767 throws.
                    PromoIndirimLineValue.QUANTITY = Convert.ToDecimal(-Convert.ToInt16(PROMOSYON[i].ToString().Substring(84, 6)));
                    PromoIndirimLineValue.TRANSACTION_VALUE = Convert.ToDecimal(-PRICE);
                    PromoIndirimLineValue.VAT_PERCENT = Convert.ToDecimal(PROMOSYON[i].ToString().Substring(54, 2));
                    // The record's amount goes in as a negative discount, e.g. an amount of 1250
                    // gives TOTAL_DISCOUNT and LINE_DISCOUNT of -1250.
                    PromoIndirimLineValue.TOTAL_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(GRP));

                    PromoIndirimLineValue.LINE_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(GRP));
                    // The string "0" parses to byte 0, so only the first line of the pair has the
                    // 'P' status.
                    PromoIndirimLineValue.STATUS = Convert.ToByte("0");
                    PromoIndirimLineValue.DRINK = "0";
                    PromoIndirimLineValue.DRINK_VALUE = Convert.ToInt16(0);
                    PromoIndirimLineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    PromoIndirimLineValue.TS = Convert.ToInt16(0);
                    PromoIndirimLineValue.POS_TYPE = PosType;
                    PromoIndirimLineValue.Z_NO = Baslik.Z_NO;
                    PromoIndirimLineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    PromoIndirimLineValue.REST_NAME = Get_RestName();
                    PromoIndirimLineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    PromoIndirimLineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    if (URUNLER.Count > 0)
                        PromoIndirimLineValue.TAX_PERCENT = Convert.ToInt16(PROMOSYON[i].ToString().Substring(54, 2));
                    else
                        PromoIndirimLineValue.TAX_PERCENT = Convert.ToInt16(0);
                    PromoIndirimLineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    PromoIndirimLineValue.NAME1 = "99";
                    csLine PromoValuesLV = new csLine();
                    PromoValuesLV.LinesSendServer(PromoIndirimLineValue, "Mgr_Crew");

                    
                    GRP = 0;
                    PRICE = 0;
                    ClearVariable();
                }
                /// Promosyon Satırlarının Atılma İşlemi
                
                SILINEN.Clear();
                // These clears run only when every line was sent without an exception. After a
                // failure the lists keep their contents until the next call resets them.
                URUNEKSI.Clear();
                URUNLISTESI.Clear();
                URUNLER.Clear();
                INDIRIMLER.Clear();
                PROMOSYON.Clear();
                ///- Bitiş
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name and swallowed, so the caller gets
                // no sign that the receipt stopped part way.
                Logger.ErrorLog("<Exception> Ekip Yemegi Isleminde Hata Olustu. Client.cs : LineProsesingForMgr_Crew() : " + ex.ToString());
            }
        }

        #endregion LineProsesingForMgr_Crew
        
        #region LineProsesingForRefund

        /// <summary>
        /// LineProsesingForRefund - Okunan Satırların Outbox Tablosuna Yazılması
        /// </summary>
        /// <param name="satir"></param>
        public void LineProsesingForRefund(ArrayList satir, short PosType)
        {
            // The reset and the SatiralariIncele pass work as in LineProsesingForMgr_Crew. The
            // line building differs in sign, status and the zero-value skip.
            URUNLER = new ArrayList();
            INDIRIMLER = new ArrayList();
            PROMOSYON = new ArrayList();
            URUNEKSI = new ArrayList();
            BINDIRIMI = 0;
            TOPLAMURUNFIYATI = 0;

            try
            {
                URUNEKSI.Clear();
                URUNLER.Clear();
                PROMOSYON.Clear();

                // Every record goes through SatiralariIncele before any refund line is built.
                for (int i = 0; i < satir.Count; i++)
                {
                    SatiralariIncele(satir, i);
                }

                ///- Başlangıç
                int reqNumber = 0;
                /// Fatura Satırlarının Atılma İşlemi
                for (int i = 0; i < URUNLER.Count; i++)
                {
                    int SatirIndirimi = 0;
                    int SatirUrunTutari = 0;
                    int RP = 0;
                    for (int j = 0; j < INDIRIMLER.Count; j++)
                    {
                        if (URUNLER[i].ToString().Substring(62, 20).Trim() == INDIRIMLER[j].ToString().Substring(62, 20).Trim() &&
                            URUNLER[i].ToString().Substring(101, 9) != INDIRIMLER[j].ToString().Substring(101, 9))
                        {
                            SatirIndirimi = Convert.ToInt32(INDIRIMLER[j].ToString().Substring(101, 9));
                            break;
                        }
                    }

                    csLine LineValue = new csLine();
                    LineValue.POS_ID = Baslik.POS_ID;
                    LineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    LineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    LineValue.DOC_PTR = Baslik.DOC_PTR;
                    // The number is taken even when the line is skipped below, so a skipped item
                    // leaves a gap in the numbering.
                    LineValue.LINE_NUMBER = Convert.ToInt16(i + 1);
                    reqNumber = Convert.ToInt32(LineValue.LINE_NUMBER);

                    LineValue.STOCK_CODE = URUNLER[i].ToString().Substring(62, 20).Trim();
                    LineValue.SUBST_CODE = "0";
                    LineValue.TRAN_BEGIN_TIME = Convert.ToInt32
                                                (
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(26, 2)) * 10000 +
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(28, 2)) * 100 +
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(30, 2))
                                                );
                    LineValue.PAGE_NUMBER = Convert.ToByte(0);
                    // Refund items carry a negative quantity, e.g. "000002" gives -2. This parse
                    // goes through Int16, so values above 32767 throw.
                    LineValue.QUANTITY = Convert.ToDecimal(-Convert.ToInt16(URUNLER[i].ToString().Substring(84, 6)));

                    SatirUrunTutari = 0;
                    // The product is negated, e.g. -(2 * 1500) = -3000.
                    SatirUrunTutari = Convert.ToInt32
                                    (
                                        -(Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6)) *
                                        Convert.ToInt32(URUNLER[i].ToString().Substring(91, 9)))
                                    );
                    RP = 0;
                    RP = Convert.ToInt32(SatirUrunTutari * BINDIRIMI / TOPLAMURUNFIYATI);
                    int ToplamUrunTutari = Convert.ToInt32(URUNLER[i].ToString().Substring(101, 9));
                    int BirimUrunTutari = Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6));
                    // With the negative product, the gap is a sum, e.g. -3000 + 2700 = -300.
                    RP = SatirUrunTutari + ToplamUrunTutari;
                    // This works out to minus the amount at 101 minus the matched discount, e.g.
                    // -3000 - 200 - (-300) = -2900.
                    LineValue.TRANSACTION_VALUE = (Convert.ToInt32(SatirUrunTutari - SatirIndirimi - RP));
                    // An item whose value works out to exactly 0 is not sent and ClearVariable is
                    // not called for it, e.g. an amount of 0 with no matched discount.
                    if (LineValue.TRANSACTION_VALUE != 0)
                    {
                        LineValue.VAT_PERCENT = Convert.ToDecimal(URUNLER[i].ToString().Substring(54, 2));
                        // Both discounts are negated, e.g. TOTAL_DISCOUNT is -(200 + (-300)) = 100
                        // and LINE_DISCOUNT is -200.
                        LineValue.TOTAL_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(SatirIndirimi + RP));
                        LineValue.LINE_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(SatirIndirimi));
                        // The character 'R' is stored as its code, 82.
                        LineValue.STATUS = Convert.ToByte('R');
                        LineValue.DRINK = "0";
                        LineValue.DRINK_VALUE = Convert.ToInt16(0);
                        LineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                        LineValue.TS = Convert.ToInt16(0);
                        LineValue.POS_TYPE = PosType;
                        LineValue.Z_NO = Baslik.Z_NO;
                        LineValue.CHECK_NUM = Baslik.CHECK_NUM;
                        LineValue.REST_NAME = Get_RestName();
                        LineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                        LineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                        if (URUNLER.Count > 0)
                            LineValue.TAX_PERCENT = Convert.ToInt16(URUNLER[i].ToString().Substring(54, 2));
                        else
                            LineValue.TAX_PERCENT = Convert.ToInt16(0);
                        LineValue.VOID_FLAG = Baslik.VOID_FLAG;
                        LineValue.NAME1 = "99";
                        csLine LVForRefund = new csLine();
                        // Refund item lines use the "Refund" tag.
                        LVForRefund.LinesSendServer(LineValue, "Refund");

                        SatirIndirimi = 0;
                        SatirUrunTutari = 0;
                        RP = 0;
                        ClearVariable();
                    }
                }
                /// Fatura Satırlarının Atılma İşlemi

                /// Silinen Satırların Atılma İşlemi
                for (int i = 0; i < SILINEN.Count; i++)
                {
                    int SilinenSatirIndirimi = 0;
                    int SilinenSatirUrunTutari = 0;
                    int SilinenIndirim = 0;

                    csLine LineValue = new csLine();
                    LineValue.POS_ID = Baslik.POS_ID;
                    LineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    LineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    LineValue.DOC_PTR = Baslik.DOC_PTR;
                    // Counting continues from the last item index, including any skipped
                    // zero-value items, e.g. with 3 items the first cancelled line is 4 even if
                    // item 2 was skipped.
                    reqNumber++;
                    LineValue.LINE_NUMBER = Convert.ToInt16(reqNumber);
                    LineValue.STOCK_CODE = SILINEN[i].ToString().Substring(62, 20).Trim();
                    LineValue.SUBST_CODE = "0";
                    LineValue.TRAN_BEGIN_TIME = Convert.ToInt32(Convert.ToInt32(SILINEN[i].ToString().Substring(26, 2)) * 10000 +
                                                                Convert.ToInt32(SILINEN[i].ToString().Substring(28, 2)) * 100 +
                                                                Convert.ToInt32(SILINEN[i].ToString().Substring(30, 2)));
                    LineValue.PAGE_NUMBER = Convert.ToByte(0);
                    // Cancelled lines on a refund keep a positive quantity and the same amount
                    // rules as on other receipts, with amounts divided by 100.
                    LineValue.QUANTITY = Convert.ToDecimal(SILINEN[i].ToString().Substring(84, 6));

                    SilinenSatirUrunTutari = 0;
                    SilinenSatirUrunTutari = Convert.ToInt32(Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6)) *
                                                             Convert.ToInt32(SILINEN[i].ToString().Substring(91, 9)));

                    SilinenIndirim = 0;
                    SilinenIndirim = Convert.ToInt32(SilinenSatirUrunTutari * BINDIRIMI / TOPLAMURUNFIYATI);
                    int SilinenTutar = Convert.ToInt32(SILINEN[i].ToString().Substring(101, 9));
                    int BirimUrunTutari = Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6));
                    SilinenIndirim = SilinenSatirUrunTutari - SilinenTutar;

                    // Decimal division by 100, e.g. (3000 - 0 - 300) / 100 = 27.00.
                    LineValue.TRANSACTION_VALUE = (Convert.ToInt32(SilinenSatirUrunTutari - SilinenSatirIndirimi - SilinenIndirim)) / Convert.ToDecimal(100.00);

                    LineValue.VAT_PERCENT = Convert.ToDecimal(SILINEN[i].ToString().Substring(54, 2));
                    LineValue.TOTAL_DISCOUNT = (Convert.ToInt32(SilinenSatirIndirimi + SilinenIndirim)) / Convert.ToDecimal(100.00);

                    LineValue.LINE_DISCOUNT = (Convert.ToInt32(SilinenSatirIndirimi)) / Convert.ToDecimal(100.00);
                    LineValue.STATUS = Convert.ToByte(0);
                    LineValue.DRINK = "0";
                    LineValue.DRINK_VALUE = Convert.ToInt16(0);
                    LineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    LineValue.TS = Convert.ToInt16(0);
                    LineValue.POS_TYPE = PosType;
                    LineValue.Z_NO = Baslik.Z_NO;
                    LineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    LineValue.REST_NAME = Get_RestName();
                    LineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    LineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    if (SILINEN.Count > 0)
                        LineValue.TAX_PERCENT = Convert.ToInt16(SILINEN[i].ToString().Substring(54, 2));
                    else
                        LineValue.TAX_PERCENT = Convert.ToInt16(0);
                    LineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    LineValue.NAME1 = Baslik.NAME1;
                    csLine LVForRefund = new csLine();
                    // Cancelled lines are sent under the "ItemCancel" tag, as on the other receipt
                    // kinds.
                    LVForRefund.LinesSendServer(LineValue, "ItemCancel");

                    SilinenSatirIndirimi = 0;
                    SilinenSatirUrunTutari = 0;
                    SilinenIndirim = 0;
                    ClearVariable();
                }
                /// Silinen Satırların Atılma İşlemi
                
                SILINEN.Clear();
                // Refunds send no promotion lines. Whatever PROMOSYON holds is only cleared here,
                // and only on success.
                URUNEKSI.Clear();
                URUNLISTESI.Clear();
                URUNLER.Clear();
                INDIRIMLER.Clear();
                PROMOSYON.Clear();
                ///- Bitiş
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed; lines sent before the failure are not undone.
                Logger.ErrorLog("<Ex> Refund Isleminde Hata Olustu. Client.cs : LineProsesingForRefund() : " + ex.ToString());
            }
        }
        #endregion LineProsesingForRefund

        #region LineProsesingForRefundCancel

        /// <summary>
        /// LineProsesingForRefundCancel - Okunan Satırların Outbox Tablosuna Yazılması
        /// </summary>
        /// <param name="satir"></param>
        public void LineProsesingForRefundCancel(ArrayList satir, short PosType)
        {
            // The reset and the SatiralariIncele pass work as in the other two methods.
            URUNLER = new ArrayList();
            INDIRIMLER = new ArrayList();
            PROMOSYON = new ArrayList();
            URUNEKSI = new ArrayList();
            BINDIRIMI = 0;
            TOPLAMURUNFIYATI = 0;

            try
            {
                URUNEKSI.Clear();
                URUNLER.Clear();
                PROMOSYON.Clear();

                for (int i = 0; i < satir.Count; i++)
                {
                    // Every record goes through SatiralariIncele before any line is built.
                    SatiralariIncele(satir, i);
                }

                ///- Başlangıç
                int SatirNumarasi = 0;
                /// Fatura Satırlarının Atılma İşlemi
                for (int i = 0; i < URUNLER.Count; i++)
                {
                    int SatirIndirimi = 0;
                    int SatirUrunTutari = 0;
                    int RP = 0;

                    for (int j = 0; j < INDIRIMLER.Count; j++)
                    {
                        if (URUNLER[i].ToString().Substring(62, 20).Trim() == INDIRIMLER[j].ToString().Substring(62, 20).Trim() &&
                            URUNLER[i].ToString().Substring(101, 9) != INDIRIMLER[j].ToString().Substring(101, 9))
                        {
                            SatirIndirimi = Convert.ToInt32(INDIRIMLER[j].ToString().Substring(101, 9));
                            break;
                        }
                    }

                    csLine LineValue = new csLine();
                    LineValue.POS_ID = Baslik.POS_ID;
                    LineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    LineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    LineValue.DOC_PTR = Baslik.DOC_PTR;
                    // Items are numbered 1 to n with no skipping, so cancelled lines start at n +
                    // 1.
                    LineValue.LINE_NUMBER = Convert.ToInt16(i + 1);
                    SatirNumarasi = Convert.ToInt32(LineValue.LINE_NUMBER);

                    LineValue.STOCK_CODE = URUNLER[i].ToString().Substring(62, 20).Trim();
                    LineValue.SUBST_CODE = "0";
                    LineValue.TRAN_BEGIN_TIME = Convert.ToInt32
                                                (
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(26, 2)) * 10000 +
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(28, 2)) * 100 +
                                                    Convert.ToInt32(URUNLER[i].ToString().Substring(30, 2))
                                                );
                    LineValue.PAGE_NUMBER = Convert.ToByte(0);
                    // Unlike LineProsesingForRefund, quantities and amounts here keep the sign
                    // they have in the record.
                    LineValue.QUANTITY = Convert.ToDecimal(URUNLER[i].ToString().Substring(84, 6));

                    SatirUrunTutari = 0;
                    SatirUrunTutari = Convert.ToInt32
                                    (
                                        Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6)) *
                                        Convert.ToInt32(URUNLER[i].ToString().Substring(91, 9))
                                    );
                    RP = 0;
                    RP = Convert.ToInt32(SatirUrunTutari * BINDIRIMI / TOPLAMURUNFIYATI);
                    int ToplamUrunTutari = Convert.ToInt32(URUNLER[i].ToString().Substring(101,9));
                    int BirimUrunTutari = Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6));
                    RP = SatirUrunTutari - ToplamUrunTutari;
                    // The calculation is the same as in the Mgr_Crew path, e.g. amount 2700 with
                    // discount 200 gives 2500 in the record's integer units.
                    LineValue.TRANSACTION_VALUE = (Convert.ToInt32(SatirUrunTutari - SatirIndirimi - RP));

                    LineValue.VAT_PERCENT = Convert.ToDecimal(URUNLER[i].ToString().Substring(54,2));
                    LineValue.TOTAL_DISCOUNT = (Convert.ToInt32(SatirIndirimi + RP));
                    LineValue.LINE_DISCOUNT = (Convert.ToInt32(SatirIndirimi));
                    LineValue.STATUS = Convert.ToByte(0);
                    LineValue.DRINK = "0";
                    LineValue.DRINK_VALUE = Convert.ToInt16(0);
                    LineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    LineValue.TS = Convert.ToInt16(0);
                    LineValue.POS_TYPE = PosType;
                    LineValue.Z_NO = Baslik.Z_NO;
                    LineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    LineValue.REST_NAME = Get_RestName();
                    LineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    LineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    if (URUNLER.Count > 0)
                        LineValue.TAX_PERCENT = Convert.ToInt16(URUNLER[i].ToString().Substring(54, 2));
                    else
                        LineValue.TAX_PERCENT = Convert.ToInt16(0);
                    LineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    LineValue.NAME1 = "99";
                    csLine LVForMgr_Crew = new csLine();
                    // Only the tag passed to LinesSendServer differs from the Mgr_Crew item lines.
                    LVForMgr_Crew.LinesSendServer(LineValue, "RefundCancel");

                    SatirIndirimi = 0;
                    SatirUrunTutari = 0;
                    RP = 0;
                    ClearVariable();
                }
                /// Fatura Satırlarının Atılma İşlemi


                /// Silinen Satırların Atılma İşlemi
                for (int i = 0; i < SILINEN.Count; i++)
                {
                    int SilinenSatirIndirimi = 0;
                    int SilinenSatirUrunTutari = 0;
                    int SilinenIndirim = 0;

                    csLine LineValue = new csLine();
                    LineValue.POS_ID = Baslik.POS_ID;
                    LineValue.DATETIMESECOND = Baslik.DATETIMESECOND;
                    LineValue.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    LineValue.DOC_PTR = Baslik.DOC_PTR;
                    // Numbering continues after the last item, e.g. 4 after 3 items.
                    SatirNumarasi++;
                    LineValue.LINE_NUMBER = Convert.ToInt16(SatirNumarasi);
                    LineValue.STOCK_CODE = SILINEN[i].ToString().Substring(62, 20).Trim();
                    LineValue.SUBST_CODE = "0";
                    LineValue.TRAN_BEGIN_TIME = Convert.ToInt32(Convert.ToInt32(SILINEN[i].ToString().Substring(26, 2)) * 10000 +
                                                                Convert.ToInt32(SILINEN[i].ToString().Substring(28, 2)) * 100 +
                                                                Convert.ToInt32(SILINEN[i].ToString().Substring(30, 2)));
                    LineValue.PAGE_NUMBER = Convert.ToByte(0);
                    LineValue.QUANTITY = Convert.ToDecimal(SILINEN[i].ToString().Substring(84, 6));

                    SilinenSatirUrunTutari = 0;
                    SilinenSatirUrunTutari = Convert.ToInt32(Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6)) *
                                                             Convert.ToInt32(SILINEN[i].ToString().Substring(91, 9)));

                    SilinenIndirim = 0;
                    SilinenIndirim = Convert.ToInt32(SilinenSatirUrunTutari * BINDIRIMI / TOPLAMURUNFIYATI);
                    int SilinenTutar = Convert.ToInt32(SILINEN[i].ToString().Substring(101, 9));
                    int BirimUrunTutari = Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6));
                    SilinenIndirim = SilinenSatirUrunTutari - SilinenTutar;

                    // As on the other paths, the cancelled amount is divided by 100 into a
                    // decimal, e.g. 2700 becomes 27.00.
                    LineValue.TRANSACTION_VALUE = (Convert.ToInt32(SilinenSatirUrunTutari - SilinenSatirIndirimi - SilinenIndirim)) / Convert.ToDecimal(100.00);

                    LineValue.VAT_PERCENT = Convert.ToDecimal(SILINEN[i].ToString().Substring(54, 2));
                    LineValue.TOTAL_DISCOUNT = (Convert.ToInt32(SilinenSatirIndirimi + SilinenIndirim)) / Convert.ToDecimal(100.00);

                    LineValue.LINE_DISCOUNT = (Convert.ToInt32(SilinenSatirIndirimi)) / Convert.ToDecimal(100.00);
                    LineValue.STATUS = Convert.ToByte(0);
                    LineValue.DRINK = "0";
                    LineValue.DRINK_VALUE = Convert.ToInt16(0);
                    LineValue.BRANCH_CODE = Baslik.BRANCH_CODE;
                    LineValue.TS = Convert.ToInt16(0);
                    LineValue.POS_TYPE = PosType;
                    LineValue.Z_NO = Baslik.Z_NO;
                    LineValue.CHECK_NUM = Baslik.CHECK_NUM;
                    LineValue.REST_NAME = Get_RestName();
                    LineValue.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    LineValue.CHECK_NUMISG = Baslik.CHECK_NUMISG;
                    if (SILINEN.Count > 0)
                        LineValue.TAX_PERCENT = Convert.ToInt16(SILINEN[i].ToString().Substring(54, 2));
                    else
                        LineValue.TAX_PERCENT = Convert.ToInt16(0);
                    LineValue.VOID_FLAG = Baslik.VOID_FLAG;
                    LineValue.NAME1 = Baslik.NAME1;
                    csLine LVForMgr_Crew = new csLine();
                    // Cancelled lines use the "ItemCancel" tag here too.
                    LVForMgr_Crew.LinesSendServer(LineValue, "ItemCancel");

                    SilinenSatirIndirimi = 0;
                    SilinenSatirUrunTutari = 0;
                    SilinenIndirim = 0;
                    ClearVariable();
                }
                /// Silinen Satırların Atılma İşlemi
                
                SILINEN.Clear();
                // There is no promotion loop on this path. PROMOSYON is only emptied, and the
                // lists are cleared only when no exception occurred.
                URUNEKSI.Clear();
                URUNLISTESI.Clear();
                URUNLER.Clear();
                INDIRIMLER.Clear();
                PROMOSYON.Clear();
                ///- Bitiş
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown, so the caller continues as if the
                // receipt had been handled.
                Logger.ErrorLog("<Exception> RefundCancel Isleminde Hata Olustu. Client.cs : LineProsesingForRefundCancel() : " + ex.ToString());
            }
        }

        #endregion LineProsesingForRefundCancel
    }
}
