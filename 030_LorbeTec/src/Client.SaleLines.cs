/*
 * Builds csLine records for one receipt from fixed-width text records, in a sale variant and a
 * sale-cancel variant, and passes each record to LinesSendServer with a kind string. Each
 * line-building method first replaces the shared lists and totals and runs SatiralariIncele over
 * every input line. It then walks URUNLER, SILINEN and PROMOSYON in that order, so line numbers
 * run on from one group to the next. Every record kind is read at the same character offsets:
 * hour, minute and second at 26, 28 and 30, VAT at 54, stock code at 62 (63 for promotions),
 * quantity at 84, price at 91 and an amount at 101. findStockCodeInPromotedProducts decides
 * whether a sale line gets the shared PROMOCODE values, and an exception in either line-building
 * method is logged and ends work on the rest of that receipt.
 */
using System;
using System.Collections;
using System.ServiceProcess;

namespace LorbeTec
{
    public partial class Client : System.ServiceProcess.ServiceBase
    {
        #region Line types

        /// <summary>
        /// Sends one receipt as lines in three groups. Product lines carry their matched discount
        /// and the promotion code, deleted-item lines go out as ItemCancel, and each promotion
        /// record yields two lines. PosType is copied unchanged onto every line. Product-line money
        /// goes out in the record's integer units, while ItemCancel lines and the second line of
        /// each promotion pair are divided by 100.
        /// </summary>
        public void LineProsesingForSale(ArrayList satir, short PosType)
        {

            // New lists are made on every call, so entries from an earlier receipt never reach
            // this one. SILINEN and URUNLISTESI are not recreated here; the next receipt's B
            // record empties them.
            URUNLER = new ArrayList();
            INDIRIMLER = new ArrayList();
            PROMOSYON = new ArrayList();
            URUNEKSI = new ArrayList();
            // Both totals start at zero for each receipt. The divisions in the product and
            // deleted-item loops read them only after the SatiralariIncele calls below have run.
            BINDIRIMI = 0;
            TOPLAMURUNFIYATI = 0;

            //Prosese baslamadan once degiskenleri temizle / başlangıç
            try
            {
                URUNEKSI.Clear();
                URUNLER.Clear();
                PROMOSYON.Clear();

                // SONSATIR holds the last line number used, so that deleted-item and promotion
                // lines continue the numbering after the products instead of restarting at 1.
                int SONSATIR;


                for (int i = 0; i < satir.Count; i++) // Main data processing loop of one check
                {

                    // SatiralariIncele receives the whole list and the current index. It is the
                    // only call between the list reset above and the loops below, so the product,
                    // discount and promotion entries those loops read come from these calls.
                    SatiralariIncele(satir, i);
                }
                //siparis urunleri fis icine islenir
                SONSATIR = 0;

                for (int i = 0; i < URUNLER.Count; i++)
                {
                    int INDIRIM = 0;
                    int URUNINDIRIMLI_FIYAT = 0;
                    int INDIRIM_YOZLASTIRMA = 0;

                    // Looks for a discount record with the same trimmed stock code as this
                    // product. Without a match, INDIRIM stays 0 and the line carries no line
                    // discount.
                    for (int needle = 0; needle < INDIRIMLER.Count; needle++)
                    {

                        // The amount fields at offset 101 are compared as raw 9-character text. A
                        // discount entry whose amount text is identical to the product's own
                        // amount is therefore passed over even when the stock code matches.
                        if (URUNLER[i].ToString().Substring(62, 20).Trim() == INDIRIMLER[needle].ToString().Substring(62, 20).Trim() && URUNLER[i].ToString().Substring(101, 9) != INDIRIMLER[needle].ToString().Substring(101, 9))
                        {
                            INDIRIM = System.Convert.ToInt32(INDIRIMLER[needle].ToString().Substring(101, 9));
                            // Only the first matching entry counts. Break ends the search, so a
                            // second discount record for the same stock code is not added.
                            break;
                        }
                    }
                    // Each line starts as a fresh csLine, and its header fields are copied from
                    // Baslik. TRAN_BEGIN_TIME below packs the two-digit fields at 26, 28 and 30 as
                    // HHMMSS, so 14, 32 and 05 give 14*10000 + 32*100 + 5 = 143205. Non-numeric
                    // text in those fields throws and ends the receipt.
                    csLine EIDCLine = new csLine();
                    EIDCLine.POS_ID = Baslik.POS_ID;
                    EIDCLine.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine.DOC_PTR = Baslik.DOC_PTR;


                    // Line number starts from 1 and increments for each row
                    EIDCLine.LINE_NUMBER = System.Convert.ToInt16(i + 1);
                    // SONSATIR tracks the latest number, so after this loop it equals the count of
                    // product lines.
                    SONSATIR = System.Convert.ToInt32(EIDCLine.LINE_NUMBER);

                    // The stock code is the 20-character field at 62 with padding trimmed, the
                    // same key used for the discount match above and for the promotion lookup
                    // below.
                    EIDCLine.STOCK_CODE = URUNLER[i].ToString().Substring(62, 20).Trim();

                    // Checking if stock code belong a promotion is happening
                    if (findStockCodeInPromotedProducts(EIDCLine.STOCK_CODE))
                    {
                        // Both values are shared fields copied as they stand. When the code is not
                        // in PromoProducts, the line's promotion fields are left as csLine starts
                        // them.
                        EIDCLine.PROMOCODE = PROMOCODE;
                        EIDCLine.PROMOCODE_ENCRYPTED = PROMOCODE_ENCRYPTED;
                    }

                    // There is no priceless subscription subset
                    EIDCLine.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(URUNLER[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(URUNLER[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(URUNLER[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine.QUANTITY = System.Convert.ToDecimal(URUNLER[i].ToString().Substring(84, 6));

                    URUNINDIRIMLI_FIYAT = 0;
                    // Gross value is the quantity at 84 times the 9-digit price at 91, for example
                    // 2 × 1500 = 3000. The multiplication is done in Int32, so the product has to
                    // fit that range.
                    URUNINDIRIMLI_FIYAT = System.Convert.ToInt32(System.Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6)) * System.Convert.ToInt32(URUNLER[i].ToString().Substring(91, 9)));

                    INDIRIM_YOZLASTIRMA = 0;
                    INDIRIM_YOZLASTIRMA = System.Convert.ToInt32(URUNINDIRIMLI_FIYAT * BINDIRIMI / TOPLAMURUNFIYATI);

                    // satirpayi is the record's own amount from offset 101, the figure the product
                    // line's value is ultimately built from.
                    int satirpayi = System.Convert.ToInt32(URUNLER[i].ToString().Substring(101, 9));
                    int urunadedi = System.Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6));

                    // The share is taken as gross minus the record's amount. As a result,
                    // TRANSACTION_VALUE below works out to that amount minus INDIRIM, and
                    // TOTAL_DISCOUNT to gross minus the amount plus INDIRIM.
                    INDIRIM_YOZLASTIRMA = URUNINDIRIMLI_FIYAT - satirpayi;

                    // Worked example: gross 3000, amount 2700 and INDIRIM 200 give a share of 300,
                    // TRANSACTION_VALUE 2500, TOTAL_DISCOUNT 500 and LINE_DISCOUNT 200. All three
                    // stay in the record's integer units, with no division by 100.
                    EIDCLine.TRANSACTION_VALUE = (decimal)Convert.ToInt32(URUNINDIRIMLI_FIYAT - INDIRIM - INDIRIM_YOZLASTIRMA);
                    EIDCLine.VAT_PERCENT = System.Convert.ToDecimal(URUNLER[i].ToString().Substring(54, 2));
                    EIDCLine.TOTAL_DISCOUNT = (decimal)Convert.ToInt32(INDIRIM + INDIRIM_YOZLASTIRMA);
                    EIDCLine.LINE_DISCOUNT = (decimal)Convert.ToInt32(INDIRIM) ;
                    EIDCLine.STATUS = System.Convert.ToByte(0);
                    EIDCLine.DRINK = "0";//"0"==Value
                    EIDCLine.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine.TS = System.Convert.ToInt16(0);
                    EIDCLine.POS_TYPE = PosType;
                    EIDCLine.Z_NO = Baslik.Z_NO;
                    EIDCLine.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine.REST_NAME = Get_RestName();
                    EIDCLine.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    if (URUNLER.Count > 0)
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(URUNLER[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine.NAME1 = Baslik.NAME1;

                    csLine postSale = new csLine();
                    // The kind string "Sale" separates these lines from the ItemCancel and
                    // SaleCancel lines built from the same record layout.
                    postSale.LinesSendServer(EIDCLine, "Sale");

                    // Reset variables
                    INDIRIM = 0;
                    URUNINDIRIMLI_FIYAT = 0;
                    INDIRIM_YOZLASTIRMA = 0;

                    // ClearVariable is called after every line is passed on, in each of the three
                    // loops of both methods.
                    ClearVariable();

                }

                // Deleted items come after the products. With three products and two deleted items
                // they take numbers 4 and 5, and SONSATIR ends at 5 for the promotion loop. No
                // discount search or promotion lookup is done for them, so INDIRIM stays 0
                // throughout.
                for (int i = 0; i < SILINEN.Count; i++)
                {
                    int INDIRIM = 0;
                    int URUNINDIRIMLI_FIYAT = 0;
                    int INDIRIM_YOZLASTIRMA = 0;

                    csLine EIDCLine = new csLine();
                    EIDCLine.POS_ID = Baslik.POS_ID;
                    EIDCLine.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine.DOC_PTR = Baslik.DOC_PTR;


                    // Line number starts from 1 and increments for each row
                    SONSATIR++;
                    EIDCLine.LINE_NUMBER = System.Convert.ToInt16(SONSATIR);
                    // Deleted items use the same layout as products: stock code at 62, quantity at
                    // 84, price at 91 and amount at 101.
                    EIDCLine.STOCK_CODE = SILINEN[i].ToString().Substring(62, 20).Trim();

                    // There is no priceless subscription subset
                    EIDCLine.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(SILINEN[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(SILINEN[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(SILINEN[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine.QUANTITY = System.Convert.ToDecimal(SILINEN[i].ToString().Substring(84, 6));

                    URUNINDIRIMLI_FIYAT = 0;
                    // Gross is computed as for products, quantity times the price at 91, in Int32.
                    URUNINDIRIMLI_FIYAT = System.Convert.ToInt32(System.Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6)) * System.Convert.ToInt32(SILINEN[i].ToString().Substring(91, 9)));

                    INDIRIM_YOZLASTIRMA = 0;
                    INDIRIM_YOZLASTIRMA = System.Convert.ToInt32(URUNINDIRIMLI_FIYAT * BINDIRIMI / TOPLAMURUNFIYATI);

                    int satirpayi = System.Convert.ToInt32(SILINEN[i].ToString().Substring(101, 9));
                    int urunadedi = System.Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6));
                    
                    // As with products, the share is gross minus the record's amount, so with
                    // INDIRIM at 0 the value below is just the amount.
                    INDIRIM_YOZLASTIRMA = URUNINDIRIMLI_FIYAT - satirpayi;
                    // Unlike product lines, these amounts are divided by 100. Quantity 1, price
                    // 1200 and amount 1000 go out as TRANSACTION_VALUE 10.00, TOTAL_DISCOUNT 2.00
                    // and LINE_DISCOUNT 0.
                    EIDCLine.TRANSACTION_VALUE = System.Convert.ToDecimal(URUNINDIRIMLI_FIYAT - INDIRIM - INDIRIM_YOZLASTIRMA) / System.Convert.ToDecimal(100);
                    EIDCLine.VAT_PERCENT = System.Convert.ToDecimal(SILINEN[i].ToString().Substring(54, 2));
                    EIDCLine.TOTAL_DISCOUNT = System.Convert.ToDecimal(INDIRIM + INDIRIM_YOZLASTIRMA) / System.Convert.ToDecimal(100);
                    EIDCLine.LINE_DISCOUNT = System.Convert.ToDecimal(INDIRIM) / System.Convert.ToDecimal(100);
                    EIDCLine.STATUS = System.Convert.ToByte(0);
                    EIDCLine.DRINK = "0";//"0"==Value
                    EIDCLine.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine.TS = System.Convert.ToInt16(0);
                    EIDCLine.POS_TYPE = PosType;
                    EIDCLine.Z_NO = Baslik.Z_NO;
                    EIDCLine.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine.REST_NAME = Get_RestName();
                    
                    EIDCLine.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    if (SILINEN.Count > 0)
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(SILINEN[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine.NAME1 = Baslik.NAME1;

                    csLine postSale = new csLine();
                    // Deleted items are passed on with the kind "ItemCancel" rather than "Sale".
                    postSale.LinesSendServer(EIDCLine, "ItemCancel");

                    // Reset variables
                    INDIRIM = 0;
                    URUNINDIRIMLI_FIYAT = 0;
                    INDIRIM_YOZLASTIRMA = 0;

                    ClearVariable();

                }

                // Each promotion record becomes two lines numbered right after SONSATIR. With
                // SONSATIR at 5, record 0 uses 6 and 7 and record 1 uses 8 and 9. Because SONSATIR
                // is not advanced here, the pair offset comes from i*2.
                for (int i = 0; i < PROMOSYON.Count; i++)
                {
                    // cmpRef and pd both start as the amount at offset 101. cmpRef is later
                    // replaced by quantity times price, while pd is kept for the second line's
                    // discounts.
                    int cmpRef = Convert.ToInt32(PROMOSYON[i].ToString().Substring(101, 9));
                    int pd = Convert.ToInt32(PROMOSYON[i].ToString().Substring(101, 9));
                    csLine EIDCLine = new csLine();
                    EIDCLine.POS_ID = Baslik.POS_ID;
                    EIDCLine.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine.DOC_PTR = Baslik.DOC_PTR;

                    // Service line number increases by 1
                    EIDCLine.LINE_NUMBER = System.Convert.ToInt16(SONSATIR + (i * 2) + 1);
                    // Promotion stock codes are read at 63 with width 19. This field starts one
                    // character later than the 62/20 field used for products and deleted items,
                    // but ends at the same position, 82.
                    EIDCLine.STOCK_CODE = PROMOSYON[i].ToString().Substring(63, 19).Trim();

                    if (findStockCodeInPromotedProducts(EIDCLine.STOCK_CODE))
                    {
                        EIDCLine.PROMOCODE = PROMOCODE;
                        EIDCLine.PROMOCODE_ENCRYPTED = PROMOCODE_ENCRYPTED;
                    }

                    // There is no priceless subscription subset
                    EIDCLine.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(26, 2)) * 10000 +
                    System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(28, 2)) * 100 +
                    System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine.QUANTITY = System.Convert.ToDecimal(PROMOSYON[i].ToString().Substring(84, 6));

                    cmpRef = 0;
                    cmpRef = System.Convert.ToInt32(System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(84, 6)) * System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(91, 9)));
                    // The first line of each pair carries the quantity but no money: value and
                    // both discounts are 0.
                    EIDCLine.TRANSACTION_VALUE = 0;
                    EIDCLine.VAT_PERCENT = System.Convert.ToDecimal(PROMOSYON[i].ToString().Substring(54, 2));
                    EIDCLine.TOTAL_DISCOUNT = 0;
                    EIDCLine.LINE_DISCOUNT = 0;
                    // Convert.ToByte on the char 'P' yields its character code, 80. This is the
                    // only kind of line here whose STATUS is not 0.
                    EIDCLine.STATUS = System.Convert.ToByte('P');
                    EIDCLine.DRINK = "0";//"0"==Value
                    EIDCLine.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine.TS = System.Convert.ToInt16(0);
                    EIDCLine.POS_TYPE = PosType;
                    EIDCLine.Z_NO = Baslik.Z_NO;
                    EIDCLine.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine.REST_NAME = Get_RestName();
                    EIDCLine.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    // The test is on URUNLER, not PROMOSYON. A receipt with promotion records but
                    // no product entries therefore sends TAX_PERCENT 0, while VAT_PERCENT still
                    // comes from the promotion record.
                    if (URUNLER.Count > 0)
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(PROMOSYON[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine.NAME1 = Baslik.NAME1;


                    csLine postSale = new csLine();
                    // The first line of the pair goes out as "Sale", like the product lines.
                    postSale.LinesSendServer(EIDCLine, "Sale");

                    // Another promotion is enabled
                    csLine EIDCLine2 = new csLine();
                    // The second line repeats the same record with negated quantity and money, so
                    // the two quantities of a pair add up to zero.
                    EIDCLine2.POS_ID = Baslik.POS_ID;
                    EIDCLine2.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine2.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine2.DOC_PTR = Baslik.DOC_PTR;
                    EIDCLine2.Z_NO = Baslik.Z_NO;
                    EIDCLine2.CHECK_NUM = Baslik.CHECK_NUM;

                    // Service line number increases by 1
                    EIDCLine2.LINE_NUMBER = System.Convert.ToInt16(SONSATIR + (i * 2) + 2);
                    // Same 63/19 stock code as the first line, so the pair gets the same promotion
                    // lookup result.
                    EIDCLine2.STOCK_CODE = PROMOSYON[i].ToString().Substring(63, 19).Trim();

                    if (findStockCodeInPromotedProducts(EIDCLine2.STOCK_CODE))
                    {
                        EIDCLine2.PROMOCODE = PROMOCODE;
                        EIDCLine2.PROMOCODE_ENCRYPTED = PROMOCODE_ENCRYPTED;
                    }

                    // There is no priceless subscription subset
                    EIDCLine2.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine2.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine2.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine2.QUANTITY = Convert.ToDecimal(-Convert.ToInt16(PROMOSYON[i].ToString().Substring(84, 6)));

                    // The negated quantity above is parsed as Int16, so a quantity text above
                    // 32767 throws and ends processing of the rest of the receipt.
                    cmpRef = 0;
                    cmpRef = System.Convert.ToInt32(System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(84, 6)) * System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(91, 9)));
                    // Example: quantity 1, price 500 and amount 500 give QUANTITY -1,
                    // TRANSACTION_VALUE -5.00, and TOTAL_DISCOUNT and LINE_DISCOUNT of -5.00 each.
                    // The value uses quantity times price, while the discounts use pd, the amount
                    // at 101.
                    EIDCLine2.TRANSACTION_VALUE = Convert.ToDecimal(-Convert.ToInt32(cmpRef)) / System.Convert.ToDecimal(100);
                    EIDCLine2.VAT_PERCENT = System.Convert.ToDecimal(PROMOSYON[i].ToString().Substring(54, 2));
                    EIDCLine2.TOTAL_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(pd)) / System.Convert.ToDecimal(100);
                    EIDCLine2.LINE_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(pd)) / System.Convert.ToDecimal(100);
                    // Convert.ToByte on the string "0" parses it to 0, unlike the char 'P' on the
                    // first line, which gives 80.
                    EIDCLine2.STATUS = System.Convert.ToByte("0");
                    EIDCLine2.DRINK = "0"; //"0"==Value
                    EIDCLine2.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine2.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine2.TS = System.Convert.ToInt16(0);
                    EIDCLine2.POS_TYPE = PosType;
                    EIDCLine2.REST_NAME = Get_RestName();
                    EIDCLine2.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine2.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    if (URUNLER.Count > 0)
                    {
                        EIDCLine2.TAX_PERCENT = System.Convert.ToInt16(PROMOSYON[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine2.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine2.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine2.NAME1 = Baslik.NAME1;

                    csLine postPrmotion = new csLine();
                    // The negated second line also goes out as "Sale".
                    postPrmotion.LinesSendServer(EIDCLine2, "Sale");
                    pd = 0;
                    cmpRef = 0;
                    ClearVariable();

                }

                // These lists are emptied only when every loop finishes. After an exception they
                // keep this receipt's entries until the next receipt's B record empties SILINEN
                // and URUNLISTESI; the other lists are made new on the next call.
                SILINEN.Clear();
                URUNEKSI.Clear();
                URUNLISTESI.Clear();
                URUNLER.Clear();
                INDIRIMLER.Clear();
                PROMOSYON.Clear();


            }
            catch (Exception e)
            {

                // Lines already passed to LinesSendServer before the exception are not withdrawn
                // here. The remaining lines are skipped, the shared lists keep their entries, and
                // the caller sees a normal return.
                Logger.ErrorLog("<Ex> Sale isleminde hata olustu. Client.cs : LineProssesingForSale() : " + e.ToString());
                return;
            }

        }
        /// <summary>
        /// Reports whether barcode appears in PromoProducts, using a linear scan that logs its
        /// entry, the incoming code and the result through Logger.ErrorLog.
        /// </summary>
        public bool findStockCodeInPromotedProducts(string barcode) {
            // Return value set to false by default
            try
            {
                Logger.ErrorLog(" + findStockCodeInPromotedProducts()");
                Logger.ErrorLog("Gelen Barkod : " + barcode);
                for (int i = 0; i < PromoProducts.Count; i++)
                {
                    // Both sides are trimmed and compared with ordinal, case-sensitive Equals.
                    // "123 " matches " 123", but codes that differ only in letter case do not.
                    if (barcode.Trim().Equals(PromoProducts[i].ToString().Trim()))
                    {
                        Logger.ErrorLog("Barkod Bulundu...");
                        // The first match returns at once, so the exit message below is logged
                        // only when nothing matched.
                        return true;
                    }
                }
                Logger.ErrorLog("Barkod Bulunamadi...");
                Logger.ErrorLog(" - findStockCodeInPromotedProducts()");
            }
            catch (Exception e)
            {
                // A null barcode or null PromoProducts throws inside the try, lands here and is
                // reported as not found, so the caller simply gets no promotion code.
                Logger.ErrorLog(" * findStockCodeInPromotedProducts() Hata!");
                Logger.ErrorLog(e.Message);
                return false;
            }
            return false;
        }

        // Sale Cancel : Gelen data parametreleri degistiginde degestirilmeli
        public void LineProsesingForSaleCancel(ArrayList satir, short PosType)
        {


            // Cancel variant of the sale method. Product and promotion lines go out as
            // "SaleCancel" with NAME1 set to "99" and no promotion-code lookup. Product lines keep
            // the proportional share of the receipt discount. Deleted items are still sent as
            // "ItemCancel", exactly as in the sale path.
            URUNLER = new ArrayList();
            INDIRIMLER = new ArrayList();
            PROMOSYON = new ArrayList();
            URUNEKSI = new ArrayList();
            // Reset per receipt, as in the sale path. The proportional share in the product loop
            // divides by TOPLAMURUNFIYATI as it stands after the SatiralariIncele calls.
            BINDIRIMI = 0;
            TOPLAMURUNFIYATI = 0;

            //Prosese baslamadan once degiskenleri temizle / başlangıç
            try
            {
                URUNEKSI.Clear();
                URUNLER.Clear();
                PROMOSYON.Clear();

                int SONSATIR;


                for (int i = 0; i < satir.Count; i++) // Aktarilan mesajin satirlar olusturuldu
                {
                    // As in the sale path, these calls are the only work between the reset and the
                    // loops that read the lists.
                    SatiralariIncele(satir, i);
                }

                //siparis urunleri fis icine islenir
                SONSATIR = 0;

                // Product lines are numbered from 1 as in the sale path, and SONSATIR ends at the
                // product count.
                for (int i = 0; i < URUNLER.Count; i++)//type==3 
                {
                    int INDIRIM = 0;
                    int URUNINDIRIMLI_FIYAT = 0;
                    int INDIRIM_YOZLASTIRMA = 0;

                    for (int needle = 0; needle < INDIRIMLER.Count; needle++)
                    {
                        // Same discount match as the sale path: equal trimmed stock code,
                        // differing amount text at 101, first match wins.
                        if (URUNLER[i].ToString().Substring(62, 20).Trim() == INDIRIMLER[needle].ToString().Substring(62, 20).Trim() && URUNLER[i].ToString().Substring(101, 9) != INDIRIMLER[needle].ToString().Substring(101, 9))
                        {
                            INDIRIM = System.Convert.ToInt32(INDIRIMLER[needle].ToString().Substring(101, 9));
                            break;
                        }
                    }
                    csLine EIDCLine = new csLine();
                    EIDCLine.POS_ID = Baslik.POS_ID;
                    EIDCLine.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine.DOC_PTR = Baslik.DOC_PTR;


                    // Line number starts from 1 and increments for each row
                    EIDCLine.LINE_NUMBER = System.Convert.ToInt16(i + 1);
                    // SONSATIR follows the latest number so deleted and promotion lines continue
                    // after the products.
                    SONSATIR = System.Convert.ToInt32(EIDCLine.LINE_NUMBER);

                    // Read the stock code
                    EIDCLine.STOCK_CODE = URUNLER[i].ToString().Substring(62, 20).Trim();

                    // There is no priceless subscription subset
                    EIDCLine.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(URUNLER[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(URUNLER[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(URUNLER[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine.QUANTITY = System.Convert.ToDecimal(URUNLER[i].ToString().Substring(84, 6));

                    URUNINDIRIMLI_FIYAT = 0;
                    // Gross is quantity times the price at 91, computed in Int32.
                    URUNINDIRIMLI_FIYAT = System.Convert.ToInt32(System.Convert.ToInt32(URUNLER[i].ToString().Substring(84, 6)) * System.Convert.ToInt32(URUNLER[i].ToString().Substring(91, 9)));
                    INDIRIM_YOZLASTIRMA = 0;
                    // The share is computed as Int32, the same as in the sale path.
                    INDIRIM_YOZLASTIRMA = System.Convert.ToInt32(URUNINDIRIMLI_FIYAT * BINDIRIMI / TOPLAMURUNFIYATI);


                    // The value and discounts are converted as Int32. They are sent in integer
                    // units, not divided by 100.
                    EIDCLine.TRANSACTION_VALUE = (decimal)Convert.ToInt32(URUNINDIRIMLI_FIYAT - INDIRIM - INDIRIM_YOZLASTIRMA);

                    // In this path the proportional share is not replaced by the record amount.
                    // Gross 3000, BINDIRIMI 600 and TOPLAMURUNFIYATI 12000 give 3000*600/12000 =
                    // 150, so with INDIRIM 200 the value above is 2650 and TOTAL_DISCOUNT is 350.
                    EIDCLine.VAT_PERCENT = System.Convert.ToDecimal(URUNLER[i].ToString().Substring(54, 2));
                    EIDCLine.TOTAL_DISCOUNT = (decimal)Convert.ToInt32(INDIRIM + INDIRIM_YOZLASTIRMA);
                    // LINE_DISCOUNT holds only the matched discount record's amount, without the
                    // proportional share.
                    EIDCLine.LINE_DISCOUNT = (decimal)Convert.ToInt32(INDIRIM);
                    EIDCLine.STATUS = System.Convert.ToByte(0);
                    EIDCLine.DRINK = "0";//"0"==Value
                    EIDCLine.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine.TS = System.Convert.ToInt16(0);
                    EIDCLine.POS_TYPE = PosType;
                    EIDCLine.Z_NO = Baslik.Z_NO;
                    EIDCLine.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine.REST_NAME = Get_RestName();
                    EIDCLine.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    if (URUNLER.Count > 0)
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(URUNLER[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine.NAME1 = "99"; //"99"== No Drink --> For Sale Cancel

                    csLine postSaleCancel = new csLine();
                    // Product lines of a cancelled receipt are passed on with the kind
                    // "SaleCancel".
                    postSaleCancel.LinesSendServer(EIDCLine, "SaleCancel");

                    // Reset variables
                    INDIRIM = 0;
                    URUNINDIRIMLI_FIYAT = 0;
                    INDIRIM_YOZLASTIRMA = 0;

                    ClearVariable();

                }

                // Deleted items are built exactly as in the sale path, including the division by
                // 100 and the share taken from the amount at 101. NAME1 comes from Baslik here,
                // not "99".
                for (int i = 0; i < SILINEN.Count; i++)//type==-4
                {
                    int INDIRIM = 0;
                    int URUNINDIRIMLI_FIYAT = 0;
                    int INDIRIM_YOZLASTIRMA = 0;

                    csLine EIDCLine = new csLine();
                    EIDCLine.POS_ID = Baslik.POS_ID;
                    EIDCLine.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine.DOC_PTR = Baslik.DOC_PTR;

                    // Line number starts from 1 and increments for each row
                    SONSATIR++;
                    EIDCLine.LINE_NUMBER = System.Convert.ToInt16(SONSATIR);
                    EIDCLine.STOCK_CODE = SILINEN[i].ToString().Substring(62, 20).Trim();

                    // There is no priceless subscription subset
                    EIDCLine.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(SILINEN[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(SILINEN[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(SILINEN[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine.QUANTITY = System.Convert.ToDecimal(SILINEN[i].ToString().Substring(84, 6));

                    URUNINDIRIMLI_FIYAT = 0;
                    URUNINDIRIMLI_FIYAT = System.Convert.ToInt32(System.Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6)) * System.Convert.ToInt32(SILINEN[i].ToString().Substring(91, 9)));
                    INDIRIM_YOZLASTIRMA = 0;
                    INDIRIM_YOZLASTIRMA = System.Convert.ToInt32(URUNINDIRIMLI_FIYAT * BINDIRIMI / TOPLAMURUNFIYATI);
                    int satirpayi = System.Convert.ToInt32(SILINEN[i].ToString().Substring(101, 9));
                    int urunadedi = System.Convert.ToInt32(SILINEN[i].ToString().Substring(84, 6));

                    // The share becomes gross minus the amount at 101, so the value below equals
                    // that amount divided by 100.
                    INDIRIM_YOZLASTIRMA = URUNINDIRIMLI_FIYAT - satirpayi;
                    // Example: quantity 1, price 1200 and amount 1000 give TRANSACTION_VALUE 10.00
                    // and TOTAL_DISCOUNT 2.00.
                    EIDCLine.TRANSACTION_VALUE = Convert.ToDecimal(URUNINDIRIMLI_FIYAT - INDIRIM - INDIRIM_YOZLASTIRMA) / System.Convert.ToDecimal(100);
                    EIDCLine.VAT_PERCENT = System.Convert.ToDecimal(SILINEN[i].ToString().Substring(54, 2));
                    EIDCLine.TOTAL_DISCOUNT = Convert.ToDecimal(INDIRIM + INDIRIM_YOZLASTIRMA) / System.Convert.ToDecimal(100);
                    EIDCLine.LINE_DISCOUNT = Convert.ToDecimal(INDIRIM) / System.Convert.ToDecimal(100);
                    EIDCLine.STATUS = System.Convert.ToByte(0);
                    EIDCLine.DRINK = "0";//"0"==Value
                    EIDCLine.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine.TS = System.Convert.ToInt16(0);
                    EIDCLine.POS_TYPE = PosType;
                    EIDCLine.Z_NO = Baslik.Z_NO;
                    EIDCLine.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine.REST_NAME = Get_RestName();
                    EIDCLine.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    if (SILINEN.Count > 0)
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(SILINEN[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine.NAME1 = Baslik.NAME1;

                    csLine postItemCancel = new csLine();
                    // Deleted items keep the "ItemCancel" kind even inside a sale cancel.
                    postItemCancel.LinesSendServer(EIDCLine, "ItemCancel");

                    // Reset variables
                    INDIRIM = 0;
                    URUNINDIRIMLI_FIYAT = 0;
                    INDIRIM_YOZLASTIRMA = 0;

                    ClearVariable();

                }

                // Two lines per promotion record, numbered SONSATIR + i*2 + 1 and + 2 as in the
                // sale path, so with SONSATIR 5 record 0 uses 6 and 7.
                for (int i = 0; i < PROMOSYON.Count; i++)
                {
                    // pd is read as Int32 from the amount field at offset 101.
                    int pd = Convert.ToInt32(PROMOSYON[i].ToString().Substring(101, 9));
                    csLine EIDCLine = new csLine();
                    EIDCLine.POS_ID = Baslik.POS_ID;
                    EIDCLine.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine.DOC_PTR = Baslik.DOC_PTR;


                    // Service line number increases by 1
                    EIDCLine.LINE_NUMBER = System.Convert.ToInt16(SONSATIR + (i * 2) + 1);
                    // Promotion stock codes use the 63/19 field here too, but no PromoProducts
                    // lookup is made for cancel lines.
                    EIDCLine.STOCK_CODE = PROMOSYON[i].ToString().Substring(63, 19).Trim();

                    // There is no priceless subscription subset
                    EIDCLine.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine.QUANTITY = System.Convert.ToDecimal(PROMOSYON[i].ToString().Substring(84, 6));

                    // First line of the pair: zero value and discounts, with the quantity taken as
                    // it stands.
                    EIDCLine.TRANSACTION_VALUE = 0;
                    EIDCLine.VAT_PERCENT = System.Convert.ToDecimal(PROMOSYON[i].ToString().Substring(54, 2));
                    EIDCLine.TOTAL_DISCOUNT = 0;
                    EIDCLine.LINE_DISCOUNT = 0;
                    // The char 'P' converts to 80 for STATUS, as in the sale path.
                    EIDCLine.STATUS = System.Convert.ToByte('P');
                    EIDCLine.DRINK = "0";//"0"==Value
                    EIDCLine.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine.TS = System.Convert.ToInt16(0);
                    EIDCLine.POS_TYPE = PosType;
                    EIDCLine.Z_NO = Baslik.Z_NO;
                    EIDCLine.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine.REST_NAME = Get_RestName();
                    EIDCLine.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    // As in the sale path, the test is on URUNLER, so promotion lines get
                    // TAX_PERCENT 0 when the receipt has no product entries.
                    if (URUNLER.Count > 0)
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(PROMOSYON[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine.NAME1 = "99"; //"99"== No Drink --> For Sale Cancel

                    csLine postSaleCancel = new csLine();
                    // The first promotion line is passed on with the kind "SaleCancel".
                    postSaleCancel.LinesSendServer(EIDCLine, "SaleCancel");

                    // Another promotion is enabled
                    csLine EIDCLine2 = new csLine();
                    EIDCLine2.POS_ID = Baslik.POS_ID;
                    EIDCLine2.DATETIMESECOND = Baslik.DATETIMESECOND;
                    EIDCLine2.TRANSACTION_DATE = Baslik.TRANSACTION_DATE;
                    EIDCLine2.DOC_PTR = Baslik.DOC_PTR;

                    // Service line number increases by 1
                    EIDCLine2.LINE_NUMBER = System.Convert.ToInt16(SONSATIR + (i * 2) + 2);
                    EIDCLine2.STOCK_CODE = PROMOSYON[i].ToString().Substring(63, 19).Trim();

                    // There is no priceless subscription subset
                    EIDCLine2.SUBST_CODE = "0";

                    // service start time from POS
                    EIDCLine2.TRAN_BEGIN_TIME = System.Convert.ToInt32(

                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(26, 2)) * 10000 +
                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(28, 2)) * 100 +
                          System.Convert.ToInt32(PROMOSYON[i].ToString().Substring(30, 2)));

                    // Page 0
                    EIDCLine2.PAGE_NUMBER = System.Convert.ToByte(0);

                    // number of products
                    EIDCLine2.QUANTITY = Convert.ToDecimal(-Convert.ToInt16(PROMOSYON[i].ToString().Substring(84, 6)));

                    // The value here is the negated amount at 101, not quantity times price, and
                    // neither it nor the discounts below are divided by 100. Amount 500 gives -500
                    // for the value and both discounts, against -5.00 in the sale path. The
                    // quantity above is again parsed as Int16.
                    EIDCLine2.TRANSACTION_VALUE = Convert.ToDecimal(-Convert.ToDecimal(PROMOSYON[i].ToString().Substring(101, 9)));
                    EIDCLine2.VAT_PERCENT = System.Convert.ToDecimal(PROMOSYON[i].ToString().Substring(54, 2));
                    EIDCLine2.TOTAL_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(pd));
                    EIDCLine2.LINE_DISCOUNT = Convert.ToDecimal(-Convert.ToInt32(pd));
                    // Parses "0" to 0, so the second line's STATUS is 0.
                    EIDCLine2.STATUS = System.Convert.ToByte("0");
                    EIDCLine2.DRINK = "0"; //"0"==Value
                    EIDCLine2.DRINK_VALUE = (decimal)System.Convert.ToInt16(0);
                    EIDCLine2.BRANCH_CODE = Baslik.BRANCH_CODE;
                    EIDCLine2.TS = System.Convert.ToInt16(0);
                    EIDCLine2.POS_TYPE = PosType;
                    EIDCLine2.Z_NO = Baslik.Z_NO;
                    EIDCLine2.CHECK_NUM = Baslik.CHECK_NUM;
                    EIDCLine2.REST_NAME = Get_RestName();
                    EIDCLine2.BUSINESS_DATE = Baslik.BUSINESS_DATE;
                    EIDCLine2.CHECK_NUMISG = Baslik.CHECK_NUMISG;

                    if (URUNLER.Count > 0)
                    {
                        EIDCLine2.TAX_PERCENT = System.Convert.ToInt16(PROMOSYON[i].ToString().Substring(54, 2));
                    }
                    else
                    {
                        EIDCLine2.TAX_PERCENT = System.Convert.ToInt16(0);
                    }
                    EIDCLine2.VOID_FLAG = Baslik.VOID_FLAG;
                    EIDCLine2.NAME1 = "99"; //"99"== No Drink --> For Sale Cancel

                    csLine postPromotion = new csLine();
                    // The negated second line also goes out as "SaleCancel".
                    postPromotion.LinesSendServer(EIDCLine2, "SaleCancel");
                    pd = 0;

                    ClearVariable();
                }

                // Emptied only after all three loops finish, as in the sale path.
                SILINEN.Clear();
                URUNEKSI.Clear();
                URUNLISTESI.Clear();
                URUNLER.Clear();
                INDIRIMLER.Clear();
                PROMOSYON.Clear();


            }
            catch (Exception e)
            {
                // Logs the full exception text and returns. Lines already passed on stay passed
                // on, and the lists keep this receipt's entries.
                Logger.ErrorLog("<Ex> SaleCancel Isleminde Hata Olustu. Client.cs : LineProsesingForSaleCancel() : " + e.ToString());
                return;
            }

        }
        #endregion
    }
}
