/*
 * Declares the COM-visible ILorrevex interface and the enums that go with it. The interface lists
 * the device operations a COM client can call: opening and closing the day, starting and ending
 * sales and non-fiscal documents, adding and cancelling items, totals, tendering, reports, status
 * and error queries, and port and store setup. Most methods return an Int32 and send other results
 * back through out parameters. Many operations come as a plain method and an Ex3 variant that
 * takes more fields. The enums give names to fixed integer codes for errors, close types, message
 * types, tenders, tender operations, ioctl commands, discounts and pickup or loan transactions.
 */
using System;
using System.Runtime.InteropServices;
using TalvaBex.Definitions;

namespace dorlaVia
{
    /// <summary>
    /// COM clients bind to this interface through the fixed Guid and call its methods by their
    /// position in the declaration. Changing the Guid, reordering members or changing a signature
    /// breaks clients that are already built against it.
    /// </summary>
    [ComVisible(true)]
    [Guid("86DD0EA8-FDF9-4373-AA55-B63777BF2F4C")]
    public interface ILorrevex
    {
        uint NewPOSGetVersion(string Area);
        /// <summary>
        /// Returns void, so this method gives its results only through the two out parameters.
        /// </summary>
        void CancelDocIfOpened(out Int32 totalValue, out Int32 status);
        Int32 ECFclose();
        /// <summary>
        /// The transaction status type comes from TalvaBex.Definitions and is not defined in this
        /// file.
        /// </summary>
        Int32 CloseDoc(RALMETEC.RALMETECTrxType TrxStatus);
        Int32 ECFSetDateTime(String DateTime, Int32 SetGet);
        Int32 ECFGetDateTime(out String DateTime, Int32 SetGet);
        Int32 ECFDaylightSavings(String DaySav, Int32 SetGet);
        Int32 ECFGetProp(String Retstr);
        Int32 ECFReset();
        Int32 ECFGetLastError(out String ErrorMsg);
        Int32 ECFdireto(String StrInput, String StrOutput);
        /// <summary>
        /// One call returns three values: the string result and two flags.
        /// </summary>
        Int32 ECFStatusRead(out String Return, out Int32 nFlag, out Int32 sodFlag);
        Int32 ECFOperatorShiftEx3(Int32 NewOperatorId, String OperatorName, Int32 ManagerOnDuty, Int64 InitialAmount, String TenderName);
        Int32 ECFOperatorShift(String NewOperator);
        Int32 ECFBeginOfDay();
        Int32 ECFEndOfDay();
        Int32 ECFXreport();
        Int32 ECFDmpMem(String FromDR, String ToDR, Int32 TypeDmp);
        Int32 ECFBeginNFprintEx3(Int32 Mode, String StoreName, Int32 POSnumber, Int64 ReceiptNumber, Int32 DTMajor, Int32 DTMinor);
        Int32 ECFBeginNFprint();
        Int32 ECFEndNFprintEx3();
        Int32 ECFEndNFprint();
        Int32 ECFNFprintEx3(Int64 PLU, String NameProd, String LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int32 SalePromoQty, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags);
        Int32 ECFNFprint(String Linha);
        Int32 ECStartFiscalReadout();
        Int32 ECFiscalReadout(String FieldName, String RetVal);
        Int64 ECFGetInfo(Int32 param);
        Int32 ECFBeginOfSaleEx3(String LinesSepBy0x0a, Int32 PosId, Int32 OperatorId, String OperatorName, Int64 ReceiptNumber, Int64 FiscalReceiptNumber, Int32 SaleType, Int32 TransactionId, Int32 DTMajor, Int32 DTMinor);
        Int32 ECFBeginOfSale(String LinesSepBy0x0a);
        /// <summary>
        /// Returns the receipt number, sale total and sale discount through out parameters,
        /// alongside the Int32 result.
        /// </summary>
        Int32 ECFEndOfSaleEx3(out Int64 ReceiptNumberLorrevex, out Int64 saleTotalLorrevex, out Int64 saleDiscountLorrevex);
        Int32 ECFEndOfSale(String LinesSepBy0x0a);
        /// <summary>
        /// GeneralFlags is Int64 here, while the other Ex3 item methods take it as UInt32.
        /// </summary>
        Int32 ECFSaleEx3(Int64 PLU, String NameProd, String LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, Int64 GeneralFlags);
     
      

        Int32 ECFSale(Int64 CodProd, String NameProd, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex);
        Int32 ECFTotalSaleEx3(Int64 Value, Int64 DiscountValue, Int64 DiscountPercent, Int64 TaxValue, Int32 SaleType, Int32 SpecialTrans, Int32 ManagerId, Int64 ReduceCoupon);
        Int32 ECFTotalSale(Int64 Value, Int64 DiscountValue);
        Int32 ECFTenderingEx3(Int32 TenderOperation, Int32 TenderTypeIndex, Int32 TenderType, String TenderName, Int64 TenderValue, Int64 TenderValueFC, String TenderNotice, String StrAux, Int64 EuroValue, Int32 GiftCertificatesID);
        Int32 ECFTendering(Int32 TenderType, Int64 Value, String StrAux);
        /// <summary>
        /// Returns eight values through out parameters in one call, alongside the Int32 result.
        /// </summary>
        Int32 ECFInitialize3(out Int32 ic_Action, out Int32 ic_ShouldVoid, out Int32 ic_OpenSale, out Int32 ic_SaleCount, out Int32 ic_SeqNo, out Int64 ic_Value, out Int64 ic_TenderAmount, out Int32 ic_FiscalState);
        Int32 ECFCancelCoupomEx3(Int32 SaleOpen, Int64 ReceiptNumber, Int64 FiscalReceiptNumber, Int64 SaleTotal);
        Int32 ECFCancelCoupom();
        Int32 ECFNewCancelCoupon(Int32 SaleOpen, Int64 ReceiptNumber, Int64 FiscalReceiptNumber, Int64 SaleTotal, Int64 SaleDiscount);
        Int32 ECFCancelLastItemEx3(Int64 PLU, String NameProd, String LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags);
        Int32 ECFBankCheckPrint(Int32 CodBan, Int64 Value, String Towho, String Cidade, String Data, String Comment2LinesSepBy0x0a);
        Int32 ECFPrintValidation(String Text);
        Int32 ECFOperationEx(Int32 Type, UInt32 Flags, String Param1, String Param2, String Param3, String Param4);
        Int32 ECFSkimEx3(Int32 OperatorId, String OperatorName, Int32 ManagerOnDuty, Int64 SkimAmount, String SkimCurrency, String SkimAmountFC);
        Int32 ECFPromoItemEx3(Int64 PLU, String NameProd, String LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags);
        /// <summary>
        /// Unlike ECFSaleEx3, this method takes SalePromoQty between DiscountVal and TotPrice, so
        /// callers that pass arguments by position must follow this order.
        /// </summary>
        Int32 ECFSaleWithPromoEx3(Int64 PLU, String NameProd, String LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal,Int32 SalePromoQty, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags);
        Int32 ECFIoctlEx3(Int32 Mask, Int32 TurnOn);
        /// <summary>
        /// Both totals are Int32 here, while the other amount parameters in this interface are
        /// Int64.
        /// </summary>
        Int32 ECFEndOfTransactionEx3(Int32 SaleTotal, Int32 VatTotal);
        Int32 POScash(Int32 Comando);
        Int32 POScashTerm();
        Int32 OpenPort();
        /// <summary>
        /// Takes a window handle as a raw IntPtr.
        /// </summary>
        Int32 SetHWND(IntPtr HWND);
        /// <summary>
        /// vatRates is marshalled as a pointer to an Int32 array, and SizeConst sets its length to
        /// eight elements.
        /// </summary>
        void ReadStoreDBParameters(
            Int32 StoreNo,
            Int32 RegNo,
            String szDOB,
            String szPodType,
            String fcuSerNo,
            String _printerHeader,
            String _printerFooter,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] Int32[] vatRates);
        Int32 VerifyItemsVAT();
    }

    /// <summary>
    /// The explicit values match these error names to numeric codes, so any code not listed here
    /// has no name.
    /// </summary>
    internal enum FiscalErrorsEnum
    {
        ERR_TIMEOUT = 22,
        ERR_TEMP_VOLTAGE = 69,
        ERR_PAPER_OUT = 71,
        ERR_COVER_OPEN = 73,
    }

    /// <summary>
    /// CloseType gives names to the three ways a document can be closed, numbered 0 to 2.
    /// </summary>
    public enum CloseType
    {
        FiscalReceipt = 0,
        NonFiscalReceipt = 1,
        SlipPrinting = 2,
    }

    public enum MessageTypes
    {
        /// <summary>
        /// OK
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// INFO
        /// </summary>
        INFO = 1,

        /// <summary>
        /// ERROR
        /// </summary>
        ERROR = 2,
    }

    /// <summary>
    /// Exposed to COM along with the interface. The values skip 4 to 8, so Other is 9.
    /// </summary>
    [ComVisible(true)]
    public enum TenderTypes
    {
        /// <summary>
        /// NAKIT
        /// </summary>
        Cash = 0,

        /// <summary>
        /// KREDI KARTI
        /// </summary>
        CreditCard = 1,

        ForeignCurrency = 2,

        /// <summary>
        /// DIGER
        /// </summary>
        RestourantPayment = 3,
        Other = 9
    }

    public enum TenderOperations
    {
        COUPON = 0,
        CHANGE = 1,
        NORMAL = 2,
        EXCESS = 3
    }

    /// <summary>
    /// The values run from 0 to 7 and are not powers of two, so they name single commands and
    /// cannot be combined with bitwise OR.
    /// </summary>
    public enum Ioctls
    {
        ccCloseDocIfOpened = 0,
        ccCancelSaleIfOpened = 1,
        ccIsFiscalOpened = 2,
        ccIsFiscalOpenediIfOpenedCloseIt = 3,
        ccIsNonFiscalOpened = 4,
        ccCloseNonFiscaliIfOpenedCloseIt = 5,
        ccOpenSaleIfNecessary = 6,
        ccOpenNonFiscalIfNecessary = 7
    }

    /// <summary>
    /// NoDiscount is 0, so a default DiscountTypes value means no discount.
    /// </summary>
    public enum DiscountTypes
    {
        NoDiscount = 0,
        AmountDiscount = 1,
        PercentDiscount = 2
    }

    public enum PickUpLoanTransactionType
    {
        PickUp = 0,
        Loan = 1
    }
}
