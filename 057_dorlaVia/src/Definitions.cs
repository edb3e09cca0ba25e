/*
 * Shared global state for the program. It holds the non-fiscal receipt accumulator, VAT tables
 * built from NewPOS store data and read from the fiscal printer, per-transaction flags, fixed
 * FisManTR file paths, user-facing messages in Turkish, and integer codes used as results and
 * modes. It also reads and writes key=value lines in FisManTR.ini. Whether a real fiscal printer
 * exists is worked out on first request and then cached. ClearFlags resets the per-transaction
 * flags between sales.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using dorlaVia.Kzr;
using TalvaBex.Serializable;


namespace dorlaVia
{
    //Definitions
    //--------------
    /// <summary>
    /// Contains all definitions
    /// </summary>
    
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B8839143-C86F-4809-BA52-B82CE7B6E0B5")]
    [ComVisible(true)]
    public static class Definitions
    {
        public static dorlaVia.Kzr.KzrDataHolder dh = null;
        public static TalvaBex.Serializable.ZReportData zrd = null;
        /// <summary>
        /// Created lazily by getNonFiscalReceiptInst and replaced with a fresh object by
        /// clearSalesInNonFiscalReceiptInst.
        /// </summary>
        private static NonFiscalReceipt nonFiscalReceiptInst;

        public static string promoCode = "";
        public static string generatedPromoCode = "";
        public static bool isSaleOpen = false;

        
        private static bool checkFiscalPrinter = true;
        private static bool _existFiscalPrinter = false;
        public static IntPtr NewPOSHWND;
        /// <summary>
        /// A const so that it can be passed as an attribute argument, as Fatura's StringValidator
        /// does.
        /// </summary>
        public const string illegalCharacters = " ~!@#$%^&*()[]{}/;'\"|\\";
        public static string szPodType;

        /// <summary>
        /// Zeroes the day's totals but keeps store id, register number, Z number and the VAT rate
        /// list. The field is dereferenced directly, so getNonFiscalReceiptInst must have created
        /// it first. Each KDV entry keeps its rate, and its base and amount are set to 0; for
        /// example, rate 18 with base 500 becomes 18, 0, 0. The same list object is reused, so
        /// anyone holding it sees the zeroed values. The new object brings every other counter,
        /// total and date back to its default.
        /// </summary>
        public static void clearSalesInNonFiscalReceiptInst()
        {

            String _storeid = Definitions.nonFiscalReceiptInst.storeid;
            String _registerNo = Definitions.nonFiscalReceiptInst.registerNo;
            int _Z_NO = Definitions.nonFiscalReceiptInst.Z_NO;

            var ModifiedKdvData = Definitions.nonFiscalReceiptInst.KdvData;

            for (int i = 0; i < ModifiedKdvData.Count; i++)
            {
                ModifiedKdvData[i].KDVMATRAHI = 0;
                ModifiedKdvData[i].KDVTUTAR = 0;

                        
            }
            nonFiscalReceiptInst = new NonFiscalReceipt
            {
                storeid = _storeid,
                registerNo = _registerNo,
                Z_NO = _Z_NO,
                KdvData = ModifiedKdvData
            };

           
        }

        /// <summary>
        /// Lazy creation; the same instance is returned until clearSalesInNonFiscalReceiptInst
        /// replaces it.
        /// </summary>
        public static NonFiscalReceipt getNonFiscalReceiptInst()
        {
            if (nonFiscalReceiptInst == null)
            {
                nonFiscalReceiptInst = new NonFiscalReceipt();
                

            }
            return nonFiscalReceiptInst;


        }
       
        public static TalvaBex.DepartmentVatTable CurrentDeptVatTable;
        public static TalvaBex.DepartmentVatTable NextDayDeptVatTable;

        public static TalvaBex.VatTable VatTableFromNewPOS;
        public static TalvaBex.DepartmentVatTable DepartmentVatTableFromNewPos;

        /// <summary>
        /// Evaluated on the first read only, then cached. It is false only when the control file
        /// exists and FISCALEMULATION reads as true. The &amp;&amp; means the ini is read only when
        /// the control file is present. A missing key returns "", which Convert.ToBoolean rejects
        /// with an exception. The flag is then not cleared, so the next read tries again.
        /// </summary>
        public static bool ExistFiscalPrinter
        {
            get {

                if (checkFiscalPrinter) {
                    _existFiscalPrinter = (File.Exists("/FisManTR/config/NonFiscalModeControlFile.txt") && Convert.ToBoolean(getFisManTRIniParam("FISCALEMULATION")) == true) ? false : true;
                    checkFiscalPrinter = false;
                }
            
                return _existFiscalPrinter;
            }
        }


        public static string ZInfoPath = @"/FisManTR/DATA/ZInfo.xml";
        public static string InvoiceFullPath = @"/FisManTR/DATA/Invoice.xml";

        public static string FisManTRIniPath = @"/FisManTR/config/FisManTR.ini";
        public static bool isInvoiceActive = false;
        public static int TransactionId = 0;
        public static string CheckerName;
        public static TransactionTypes TransactionType = TransactionTypes.Receipt;

        public static string NormalPrintLine = "00";
        public static string BoldPrintLine = "20";
        public static string ReverseBoldAndCenterLine = "74";
        public static string DoubleheightBoldCenterLine = "34";

        /// <summary>
        /// Returns the first line that contains the key anywhere as a substring, with "key="
        /// removed and whitespace trimmed; for example, "FISCALEMULATION=true " gives "true". It
        /// returns "" when no line matches. A missing ini file throws from File.ReadAllLines.
        /// </summary>
        public static string getFisManTRIniParam(string key)
        {
            foreach (string line in File.ReadAllLines(FisManTRIniPath))
            {
                if (line.Contains(key))
                {
                    return line.Replace(key+"=","").Trim();
                }
            }
            return "";
        }
        /// <summary>
        /// Unlike the getter, it matches on "key=", and it replaces only the first such line. If no
        /// line matches, the file is rewritten unchanged and no line is added. It always returns
        /// "".
        /// </summary>
        public static string setFisManTRIniParam(string key,string value)
        {

            string[] lines = File.ReadAllLines(FisManTRIniPath);

            for (int i=0;i<lines.Length;i++)
            {
                
                if (lines[i].Contains(key + "="))
                {                    
                    lines[i] = key + "=" + value;
                    break;                   
                }
            }

            File.WriteAllLines(FisManTRIniPath, lines);


            return "";
        }

        public static string EFTFilePath = @"E:/EFT.OK";
        public static string PromoFilePath = @"/FisManTR/config/PROMO.DAT";

        public static bool isKiosk = false;
        //Constants
        //---------
        public const string OrderIdTitle = "Sipariş Numaranız";
        public static string tempKZRFilePath = "/FisManTR/tmp/TempKzrFile.xml";
        public static int Get = 0;
        public static int Set = 1;
        /// <summary>
        /// Result codes returned by methods such as Fatura.setFatura and stored in Error.
        /// </summary>
        public static int EC_Success = 0;
        public static int EC_Error = -1;
        public static int MODE_SELL = 0;
        public static int MODE_VOID = 1;
        public static int NORMALITEM = 0;
        public static int WEIGHTITEM = 1;
        public static int PRINTER_FISCAL = 0;
        public static int PRINTER_NON_FISCAL = 1;
        public static string KIOSK_POD_NUMBER = "5";

        public static int Discount = 0;
        public static int DiscountVoid = 1;

        public static bool cancelledRcpt = false;


        public static int TRANSACTION_ID_REFUND = 14;
        public static int PRINTER_NO_OF_COLUMNS = 40;
        public static int MAX_HEADER_LINES = 16;

        public static string receiptHeader = "";
        public static string receiptFooter = "";

        public static string PrinterErrorMsg = "Yazıcı Hatası!" + "\n" + "Lütfen aşağıdaki noktaları kontrol edin" + "\n" + "- Yazıcı bağlantıları" + "\n" + "- Eğer yazıcının güç kablosunu çekip taktıysanız" + "\n" + "En az 1 dakika bekleyiniz!!!";
        public static string OperationErrorMsg = "Tanımlanmamış bir hata ile karşılaşıldı!" + "\n" + "İşlem Tamamlanamadı." + "\n" + "Lütfen teknik servis ile iletişime geçiniz...";
        public static string CreditCardPaymentErrorMsg = "Kredi Kartı Ödeme Hatası!" + "\n" + "Muhtemel Hata Sebepleri:" + "\n" + "-EFT POS Bağlantı Hatası" + "\n" + "-Onay Alma Hatası";

        public static int TRANSACTION_ID_WASTEENTRY = 10;
        public static int OrderIdToPrint = 0;
        public static int ReceiptNumber = 0;
        public static bool IsPromo = false;


        //Flags
        //----
        public static void ClearFlags()
        {
            TransactionType = TransactionTypes.Receipt;
            cancelledRcpt = false;
            OrderIdToPrint = 0;
            IsPromo = false;
        }
    }
}
