using TalvaBex.Param;

namespace TalvaBex.Command
{
    /// <summary>
    /// Each member is sent to the register as a single command byte, so every value must stay
    /// within 0x00 to 0xFF and match the code the register firmware expects.
    /// </summary>
    public enum FPCOMMAND_ID : byte
    {
        /// <summary>
        /// Values are grouped by purpose rather than sorted numerically, so check the whole enum
        /// before adding a code to avoid an accidental clash.
        /// </summary>
        BEGIN_PICKUP_LOAN = 0x41,
        ADD_PICKUP_LOAN_AMOUNT = 0x43,
        VOID_PICKUP_LOAN = 0x44,
        END_PICKUP_LOAN = 0x45,
        DISPLAY_CUSTOMER_MESSAGE = 0xC4,

        BEGIN_FISCAL_RECEIPT = 0x10,		                  /**< Kurumsal Satış Belgesi Başlatma komutu */
        BEGIN_FISCAL_DOCUMENT = 0x11,							 /**< Z ve X raporlarında, Rapor başlangıcı */
        BEGIN_NON_FISCAL = 0x70,                              /**< Fiş (mali olmayan belge) başlatma komutu */

        PRINT_REC_ITEM = 0x20,			/**< Satış Belgesine 1 satırlık mal bilgisi yazdırır (İnchDoubleArray etki etmez) */
        PRINT_REC_ITEM_VOID = 0x21,		/**< Satış Belgesinden 1 satırlık mal bilgisi iptal eder (İnchDoubleArray etki etmez) */
        PRINT_REC_ITEM_ADJUSTMENT = 0x22,	/**< Satış Belgesine 1 satırlık mal bilgisi ile indirim/artırımı uygular (İnchDoubleArray etki etmez) */
        PRINT_REC_SUB_TOTAL_ADJUSTMENT = 0x23,	/**< Satış Belgesine sub-total için indirim/artırımı yazdırır (İnchDoubleArray etki etmez) */

        PRINT_REC_ITEM_ADJUSTMENT_VOID = 0x24, /**< Satış Belgesinden ind/artırımı ile oluşan yazıları iptal eder. */
        PRINT_REC_SUB_TOTAL_ADJUSTMENT_VOID = 0x25,

        PRINT_REC_SUB_TOTAL = 0x26,		/**< Satış Belgesine ara toplam bilgisi yazdırır (İnchDoubleArray etki etmez) */
        PRINT_REC_VOID = 0x27,			/**< Mali belgeyi iptal eder */

        PRINT_REC_MESSAGE = 0x30,		/**< Satış Belgesine serbest metin yazdırır */

        PRINT_REC_TOTAL = 0x40,			/**< Satış Belgesinde toplam bilgisini ödeme bilgisi ile yazdırır (İnchDoubleArray etki etmez) */
        END_FISCAL_RECEIPT = 0x50,              /**< Mali Belge (Z ve X haric) transaction'ini sonlandırır */
        END_FISCAL_DOCUMENT = 0x51,

        PRINT_NORMAL = 0x71,
        END_NON_FISCAL = 0x72,			/**< Fiş (mali olmayan belge) transaction'ini sonlandırır */
        PRINT_Z_REPORT = 0x60,
        GET_INFO = 0xA5,
        PRINT_X_REPORT = 0x61,
        PRINT_PERIODIC_TOTALS_REPORT = 0x62,
        PRINT_PERIODIC_RECEIPT_REPORT = 0x63,
        GET_FISCAL_REPORT = 0x69,
        GET_RECEIPT_DOCUMENT_REPORT = 0x6A,
        GET_PERIODIC_RECEIPT_REPORT = 0xC9,

        CHECK_DRAWER = 0xA4,
        OPEN_DRAWER = 0xA3,
        PRINT_EJ_REPORT = 0x64,
        PRINT_EJ_COPY = 0x65,
        EJ_DUMP = 0xDB,
        GET_TIME = 0xA9,

        SERVICE_MODE_REQUEST = 0x90,
        SERVICE_MODE_VERIFY = 0x91,
        SERVICE_MODE_EXIT = 0x92,
        LOGIN = 0xB0,
        GET_APP_VERSIONS = 0xA8,
        GET_VAT_TABLE = 0xB9,
        SET_VAT_TABLE = 0xB8,
        SET_VAT = 0xA0,
        GET_VAT = 0xA1,
        SET_VAT_DEPT_INFO = 0xBA,
        GET_VAT_DEPT_INFO = 0xBB,

        MEALVOUCHER_VAT_DEPT_INFO = 0xC8,

        SET_HEADER = 0xA2,
        GET_HEADER = 0xA6,
        GET_PRINTER_STATUS = 0xA7,

        INITILIZE = 0x80,
        LOAD_SECUREIC = 0x8C,
        REGISTER_LANNELIX_TO_GMP = 0x88,
        SWITCH_FISCAL_MODE = 0x9B,
        SET_TIME = 0x76,
        TIME_ADJUST = 0x78,

        RECOVER_SABOTAGE = 0x93,
        NEW_FISCAL_MEMORY = 0x82,

        NEW_FISCAL_BOARD = 0x84,
        GET_LANNELIX_PARAMATERS = 0x97,
        SET_LANNELIX_PARAMS = 0x81,

        GET_COMM_PARAMATERS = 0x99,
        SET_COMM_PARAMATERS = 0x98,
        PRINT_LOG_REPORT = 0x9A,
        GET_LOGS = 0xAD,
        WAIT_MATCHING_REQ = 0x94,
        WAIT_EFTPOS_MATCHING_REQ = 0x95,

        INTEGRITY_RECOVER = 0x55,
        INTEGRITY_CHECK = 0x56,

        START_NEW_EJ = 0x9E,
        END_CURRENT_EJ = 0x9F,
        GET_SECURITY_INFO = 0x8A,
        LOGOUT = 0xB1,
        SAVE_LOGO = 0xC1,

        PRINT_DIAGNOGISTIGS = 0x66,
        SOFTWARE_UPDATE = 0x9D,
        SMART_SOFTWARE_UPDATE = 0xAE,
        PARAM_UPDATE = 0x75,

        CHECK_RESTORE_HEALTH = 0x86,
        RESET_PARAMETERS = 0x87,
        RESET_USERS = 0xD6,
        DELETE_USER = 0xB4,
        ADD_USER = 0xB3,
        LIST_USERS = 0xC2,
        CHANGE_USER_PASSWORD = 0xB2,
        /// <summary>
        /// This shares the value 0x15 with the control byte that conventionally signals a negative
        /// acknowledgement.
        /// </summary>
        NAK = 0x15,
        WAIT_NEW_SESSION_MATCHING = 0xAA,

        GET_Z_AS_FILE = 0xBE,
        GET_DEVICE_CERT = 0xBF,
        TSM_TEST = 0xAF,
        PUBLIC_KEY_NOTIFY = 0x8D,
        RECEIPT_PARAMETER_LOAD = 0x8E,

        REBOOT = 0xC6,
        /** EFT Kom.dan gelen komutlar. */
        EFTPERMISSION = 0x4F,		/**< EFT Bankaya bağlanma izni */
        /// <summary>
        /// EFT commands sit in the same byte space as fiscal commands, so a new EFT code must not
        /// reuse a fiscal value.
        /// </summary>
        GET_PAYMENT_REMAINING = 0xE2,	/**< EFT Ödeme için kalan Tutar */
        EFT_EOD = 0x46,				/**< EFT Mali Olmayan Belge Girişi */
        EFT_PRINT_COPY = 0x49,		/**< EFT Fiş/Slip Tekrarlama */
        EFT_BANK_LIST = 0xE0,
        EFT_INFO_REQ = 0xE1,
        EFT_VOID_REFUND = 0x48,		/**< EFT Ödeme Boz */
        EFT_TENDER = 0x47,		    /**< EFT Ödeme Al */
        /// <summary>
        /// EFT_REFUND and EFT_INFO_REQ both equal 0xE1, so the two names are interchangeable, and a
        /// switch with a case for each does not compile.
        /// </summary>
        EFT_REFUND = 0xE1,		/**< EFT Para iadelemek için geri ödeme alma. */
        EFT_CONFIGURE = 0x52,

        SET_IP = 0x8B,
        SET_FOOTER = 0xBD,
        GET_VAT_DIST_BY_DEPT = 0x28,
        PRINT_FREE_TEXT_BLOCK = 0x31,
        PRINT_BLOCK_LINES = 0x32,

        BEGIN_ORDER = 0x12,
        ADD_ITEM = 0x13,
        REMOVE_ITEM = 0x14,

        /// <summary>
        /// A single command that covers adding, removing and listing items, per the note.
        /// </summary>
        UPDATE_ITEM_COLLECTION = 0x1C,		/**< addItemCollection, removeItemCollection ve items metodlarının toplamı*/

        ADD_ITEM_DISCOUNT = 0x16,
        ADD_TOTAL_DISCOUNT = 0x17,
        UPDATE_ITEM_DISCOUNT = 0x18,
        UPDATE_TOTAL_DISCOUNT = 0x19,

        ADD_TENDER = 0x1A,

        /// <summary>
        /// A single command that covers adding tenders and updating tender totals, per the note.
        /// </summary>
        UPDATE_TENDER_TOTALS = 0x1B,		/**< addTender ve updateTenders metodlarının toplamı */

        GET_OPEN_ORDERS = 0xF0,
        GET_AUTHORIZED_EFTPAYMENTS = 0xF1,
        GET_MISSING_ITEMS = 0xF2,
        EFT_VOID_BY_AUTHORIZATION_CODE = 0xF3,

        CLOSE_COMPLETED_ORDER = 0x1D,
        SET_MERCHANT_INVOICE_INFO = 0x1E,
        BEGIN_RECEIPT_INVOICE = 0x1F,

        TSM_DIAGNOSTIC = 0xCA,
        PRINT_LAST_COPY = 0x77,
        RESET_MEMORY = 0xD7,

        // Names the code uses that this version of the enum lacked. The values are placeholders
        // chosen only to be distinct; they are NOT the device's command codes.
        ADD_COIN = 0x01,
        ADVANCE_ADD_DISC = 0x02,
        ADVANCE_ADD_TEND = 0x03,
        ADVANCE_FIN = 0x04,
        ADVANCE_ITEM_DISC = 0x05,
        ADVANCE_ITEM_LIST_CMD = 0x06,
        ADVANCE_START = 0x07,
        ADVANCE_UPD_ADD_DISC = 0x08,
        ADVANCE_UPD_ADD_TEND = 0x09,
        ADVANCE_UPD_ITEM_DISC = 0x0A,
        ADV_CHK_DOC_OPEN = 0x0B,
        ADV_ITEM_LIST_FETCH = 0x0C,
        AUTH_TRXS_RMV = 0x0D,
        CANCEL_DOCUMENT = 0x0E,
        CANCEL_LOAN_TOTAL = 0x0F,
        CHANGE_USER_PASS = 0x29,
        CLEAR_FSCPRM = 0x2A,
        CLOSE_DOCUMENT_1 = 0x2B,
        CLOSE_DOCUMENT_2 = 0x2C,
        CLOSE_LOAN_CMD = 0x2D,
        CRITICAL_HEALTH = 0x2E,
        DATE_TIME_ADJUST = 0x2F,
        DEFAULTS = 0x33,
        DUMP_EJ = 0x34,
        EFT_AUTH_TRXS = 0x35,
        EFT_MATCH = 0x36,
        EFT_TRX_END = 0x37,
        EFT_VOID = 0x38,
        EJ_BEGIN = 0x39,
        EJ_END = 0x3A,
        ERR = 0x3B,
        FACTORY_ADMIN_RESET = 0x3C,
        FILE_FISCAL_REPORT = 0x3D,
        FILE_NEW_CERTIFICATE = 0x3E,
        FILE_RECEIPT_DOCUMENT_REPORT = 0x3F,
        FILE_Z_REPORT = 0x42,
        FISCAL = 0x4A,
        GET_BANK_PUBLIC = 0x4B,
        GET_DATE_TIME = 0x4C,
        GET_DEP_INFO = 0x4D,
        GET_DEP_VAT = 0x4E,
        GET_DRAWER_STATUS = 0x53,
        GET_EVENT_LOG = 0x54,
        GET_PRINTIER_STATE = 0x57,
        GET_SEC_INFO = 0x58,
        GET_STATE = 0x59,
        GET_STORE_INFO = 0x5A,
        GET_TSM_INFO = 0x5B,
        GET_USERS = 0x5C,
        GET_VAT_RATES = 0x5D,
        INITIALISE = 0x5E,
        INITIALISE_FB = 0x5F,
        INITIALISE_FM = 0x67,
        INITIALISE_STORE_INFO = 0x68,
        INITIALISE_TSM_INFO = 0x6B,
        ITEM = 0x6C,
        ITEM_DISC = 0x6D,
        LANNELIX_REG = 0x6E,
        LOAD_SECURITY_PARAM = 0x6F,
        MEAL_COUPON = 0x73,
        OPEN_DOCUMENT = 0x74,
        OPEN_DRAWER_EFT_PERMISSION = 0x79,
        OPEN_INVOICE = 0x7A,
        OPEN_LOAN_TOTAL = 0x7B,
        OPEN_RECEIPT = 0x7C,
        OPEN_RECEIPT_INV = 0x7D,
        PARAM_REQUEST = 0x7E,
        PRINT_CD_TEXT = 0x7F,
        PRINT_COPY_LAST_DOCUMENT = 0x83,
        PRINT_EVENTLOG_REPORT = 0x85,
        RECEIPT_PARAMS = 0x89,
        REG_ITEM = 0x8F,
        REG_ITEM_DISC = 0x96,
        REG_TOTAL_DISC = 0x9C,
        REPAIR_FIRMWARE = 0xAB,
        RETRIVE_EJ = 0xAC,
        REVIEW_CART = 0xB5,
        SELF_INTEG = 0xB6,
        SELF_TT = 0xB7,
        SEND_SIGN_INFO = 0xBC,
        SERVICE_EXIT = 0xC0,
        SERVICE_REQUEST = 0xC3,
        SERVICE_VERIFY = 0xC5,
        SET_DATE_TIME = 0xC7,
        SET_DEP_INFO = 0xCB,
        SET_DEP_VAT = 0xCC,
        SET_ETH_INFO = 0xCD,
        SET_VAT_RATES = 0xCE,
        SUBTOTAL = 0xCF,
        SW_UPDATE_CHUNK_UPLOAD = 0xD0,
        SW_UPDATE_REQUEST = 0xD1,
        TEXT = 0xD2,
        TEXT_BLOCK = 0xD3,
        TOTAL_DISC = 0xD4,
        UPLOAD_LOGO = 0xD5,
        X_REPORT = 0xD8,
        Z_REPORT = 0xD9,
        MATCH_DEVICE = 0xDA,
    }
}
