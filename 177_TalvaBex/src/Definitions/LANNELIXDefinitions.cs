namespace TalvaBex.Definitions
{
    /// <summary>
    /// Constants of the POS-side ECF API as the adapter passes them to and compares them with the
    /// driver. Where a constant stands for a driver value (result codes, transaction states and
    /// types, tender types, drawer query) it takes that value; the others only need to be
    /// distinct.
    /// </summary>
    public static class LANNELIXDefinitions
    {
        public enum FcuErrors
        {
            ERR_SUCCESS = 0
        }

        public enum FCUstatus
        {
            FCU_OK = 0
        }

        /// <summary>
        /// Driver results the adapter reacts to, as the FCU reports them (ERROR_CODE_FCU).
        /// </summary>
        public enum FcuInformationErrors
        {
            ERROR_SUCCESS = 0,
            ERROR_CUSTOMER_DISPLAY_FAILED = (int)ERROR_CODE_FCU.ERR_CUS_DISP,
            ERROR_END_OF_DAY_IN_PROGRESS = (int)ERROR_CODE_FCU.WAIT_FOR_NEXT_DAY,
            ERROR_ZREPORT_NOT_DONE = (int)ERROR_CODE_FCU.ERR_INCOMPLETE_REPORT,
            ERROR_PRINTER_BUSY = (int)ERROR_CODE_FCU.ERROR_PRINTER_BUSY,
            ERROR_NO_SPACE = (int)ERROR_CODE_FCU.ERR_FREE_SPACE,
            ERR_PRINTER_NOT_CONNECTED = (int)ERROR_CODE_FCU.ERROR_PRINTER_CONNECTION,
            ERR_COVER_OPEN = (int)ERROR_CODE_FCU.ERR_COVERS_OPEN,
            ERR_POWER_CABLE = 0xE201,
            ERR_NO_PAPER = 0xE202
        }

        /// <summary>
        /// Selectors of ECFGetInfo (the adapter's own callers pass 1 for the subtotal and 11 for
        /// the Z number).
        /// </summary>
        public enum Flags
        {
            FLAG_RECEIPTNUMBER = 0,
            FLAG_GETTOTAL = 1,
            FLAG_GETGRANDTOTAL = 2,
            FLAG_SERIALNO = 3,
            FLAG_MSTVATVAL = 4,
            FLAG_MODEL = 5,
            FLAG_NONFISCALOPEN = 6,
            FLAG_LTC_ERRORS = 7,
            FLAG_X_IN_PROGRESS = 8,
            // 9 is answered by ECFGetInfo itself
            FLAG_ACTIVEDOCUMENT = 10,
            FLAG_ZNUMBER = 11,
            FLAG_DRAWER = 12,
            FLAG_ACTIVEENTRY = 13,
            FLAG_DOCUMENTOPEN = 14,
            FLAG_FISCALDOCUMENT = 15,
            FLAG_BALANCEDUE = 16,
            FLAG_ACTIVESTATE = 17,
            FLAG_GET_PRINTER_STATUS = 18
        }

        /// <summary>
        /// FCUState.Flag holds the flag character the FCU sends: 'E' once the day is closed by a Z
        /// report (as ActionLib's LastZReport reads it).
        /// </summary>
        public enum FcuFlags
        {
            FLAG_DAYSYNCED = 'E'
        }

        /// <summary>
        /// FCUState.TransactionState values (TRANSACTION_STATE).
        /// </summary>
        public enum FcuTransactionStates
        {
            STATE_OPEN = (int)TRANSACTION_STATE.MONITOR,
            STATE_SALE = (int)TRANSACTION_STATE.RECEIPT,
            STATE_SUBTOTAL = (int)TRANSACTION_STATE.TOTAL,
            STATE_PAYMENT = (int)TRANSACTION_STATE.RECIPT_ENDING
        }

        /// <summary>
        /// FCUState.TransactionType values (TRANSACTION_TYPE).
        /// </summary>
        public enum FcuTransactionTypes
        {
            TYPE_ZREPORT = (int)TRANSACTION_TYPE.Z_REPORT
        }

        public enum FcuDocumentTypes
        {
            TYPE_NON_FISCAL = (int)TRANSACTION_TYPE.NON_FISCAL
        }

        public enum FcuReceiptTypes
        {
            TYPE_RECEIPT = 0,
            TYPE_EINVOICE,
            TYPE_EARCHIVE,
            TYPE_DINERROOM
        }

        /// <summary>
        /// Tender types (TenderType).
        /// </summary>
        public enum FcuPaymentTypes
        {
            PAYMENT_CASH = (int)TenderType.Cash,
            PAYMENT_CREDITCARD = (int)TenderType.CreditCard,
            PAYMENT_FOREIGN = (int)TenderType.ForeignCurrency,
            PAYMENT_COUPON = (int)TenderType.Other,
            PAYMENT_CHANGE = 10
        }

        public enum FcuLogOperation
        {
            OPERATION_LOGOUT = 0,
            OPERATION_LOGIN = 1
        }

        /// <summary>
        /// Pick-up/loan modes of fcuOpenPickUpLoan.
        /// </summary>
        public enum FcuEndLogInOut
        {
            INCOME_MODE = 0,
            EMERGENCY_MODE = 1
        }

        public enum FcuAddTotalCommand
        {
            TOTAL_CASH = 0
        }

        public enum FcuAddTotalProcess
        {
            PROCESS_ONLY_ADD = 0
        }

        public enum FcuCloseDocFlags
        {
            FLAG_SAVE = 0
        }

        /// <summary>
        /// fcuDrawer's drawer number 0 reads the drawer state.
        /// </summary>
        public enum FcuControlDrawerFlags
        {
            FLAG_DRAWER_CHECK_OPEN = 0
        }

        public enum FcuDiscountOptions
        {
            DISCOUNT_TYPE_MAIN_DEPT = 0
        }

        /// <summary>
        /// Field widths of the receipt texts.
        /// </summary>
        public enum FcuFieldLength
        {
            FLENGTH_CUSTOMER_IDNO = 11,
            FLENGTH_CUSTOMER_NAME = 42,
            FLENGTH_PUBLIC_LINE = 42
        }
    }
}
