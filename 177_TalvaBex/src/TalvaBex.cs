/*
 * Declares the shared types through which .NET code talks to a fiscal printer and its EFTPOS side
 * over COM. Enums name transaction types and states, terminal states, user roles and tender types,
 * and a uint enum lists the device error codes grouped by the source each comment names.
 * IFiscalPrinter is the main COM interface: all but two of its methods return an int and hand
 * results back through out parameters, and those two take such an int and turn it into text or an
 * ErrorInformation. IFiscalPrinterObj lets a COM client reach that interface, and IObservable and
 * IObserver describe state-change notification. The structs use fixed-size inline string and array
 * buffers, so their field order and sizes define the unmanaged layout passed across the interop
 * boundary.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Management;

namespace TalvaBex
{
    /// <summary>
    /// RECEIPT through CATALOG are the small values 1 to 5, while LOAN through Z_REPORT take the
    /// character codes of their letters: LOAN is 76, NON_FISCAL 78, PICKUP 80, TICKET 84, X_REPORT
    /// 88 and Z_REPORT 90. UNKNOWN is '[', code 91, one past 'Z'. A field of this type that is
    /// never set reads 0, which matches no member.
    /// </summary>
    public enum TRANSACTION_TYPE
    {
        RECEIPT = (int)'\x0001',
        INVOICE = (int)'\x0002',
        RETURN = (int)'\x0003',
        DIPLOMATIC = (int)'\x0004',
        CATALOG = (int)'\x0005',
        LOAN = (int)'L',
        NON_FISCAL = (int)'N',
        PICKUP = (int)'P',
        TICKET = (int)'T',
        X_REPORT = (int)'X',
        Z_REPORT = (int)'Z',
        UNKNOWN = (int)'[',
    };

    /// <summary>
    /// GROSS_SALES is 0, so it is also what an uninitialized field of this type holds. UNKNOWN is
    /// the char '\x0002' cast to int, which is 2, the value right after ABORT_TRANSACTION.
    /// </summary>
    public enum TRANSACTION_ATTRIBUTE
    {
        GROSS_SALES = 0,
        ABORT_TRANSACTION = 1,
        UNKNOWN = (int)'\x0002'
    };

    /// <summary>
    /// Values 1 through 9 come from single-character escapes, and there is no 0 member, so a
    /// default value of this type matches none of the names.
    /// </summary>
    public enum TRANSACTION_STATE
    {
        MONITOR = (int)'\x0001',
        RECEIPT = (int)'\x0002',
        NONFISCAL = (int)'\x0003',
        TOTAL = (int)'\x0004',
        BLOCKED = (int)'\x0005',
        RECIPT_ENDING = (int)'\x0006',
        REPORT = (int)'\x0007',
        SERVICE = (int)'\x0008',
        PICKUP_LOAN = (int)'\x0009',
        /// <summary>
        /// In C# '\x0099' is a hexadecimal escape, so UNKNOWN is 0x99, which is 153, not 99;
        /// comparing against a decimal 99 will not match it.
        /// </summary>
        UNKNOWN = (int)'\x0099'
    };

    /// <summary>
    /// Numbered 1 to 4 with no 0 member, so an uninitialized value of this type is 0 and equals
    /// none of the names.
    /// </summary>
    public enum LANNELIX_STATE
    {
        TERMINAL_CLOSED = 1,
        SALES = 2,
        SUPERVISOR_MENU = 3,
        SERVICE = 4
    };

    /// <summary>
    /// Numbering starts at 16, so the four sources are 16 to 19; casting any int outside that range
    /// to this type gives a value that no member names, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum EVENT_SOURCE
    {
        TERMINAL = 16,
        USER = 17,
        AUTHORIZED_SERVICE = 18,
        OUT_OF_SYSTEM = 19
    };

    /// <summary>
    /// NONE is 0 and so is the default. fcuLogin and fcuAddUser declare their user-type parameter
    /// as a plain int, so a USER_TYPE value needs an explicit cast to int to fill it.
    /// </summary>
    public enum USER_TYPE
    {
        NONE = 0,
        CASHIER = 1,
        SUPERVISOR = 2,
        TECHNICIAN = 3,
        ADMIN = 4,
        EFTPOS_TECHNICIAN = 5,
        SYSTEM_USER = 6,
        UNKNOWN = 7
    };

    /// <summary>
    /// NOT_SEND is the 0 member, so a FLAG field that is never assigned reads as NOT_SEND rather
    /// than SEND.
    /// </summary>
    public enum FLAG
    {
        SEND = 1,
        NOT_SEND = 0
    };


    /// <summary>
    /// No explicit values: NewTransaction is 0 and InfoMessage is 1, so inserting a member before
    /// InfoMessage would shift its number.
    /// </summary>
    public enum EftposCommandType
    {
        NewTransaction,
        InfoMessage
    }

    

    /// <summary>
    /// Values are explicit and skip 3 and 6, so casting 3 or 6 to this type gives an unnamed value.
    /// Cash is 0 and therefore the default. The fcuTender methods take their tender type as an int,
    /// so a TenderType needs an int cast there.
    /// </summary>
    public enum TenderType
    {
        Cash = 0,
        CreditCard = 1,
        ForeignCurrency = 2,
        OfflineCreditCard = 4,
        AuthorizationOnly = 5,
        CashBack = 7,
        AuthorizedPayment = 8,
        Other = 9
    }       

    /// <summary>
    /// The underlying type is uint while the IFiscalPrinter methods return int, so comparing a
    /// result with these members needs an explicit cast; every value here is below 0x10000, so the
    /// cast leaves the number unchanged. The groups mostly occupy their own ranges, such as 0x7xx
    /// for FCC and 0x20xx for IHC, but the MFC and IDM groups both use the 0x9xx block.
    /// </summary>
    public enum ERROR_CODE_FCU : uint
    {
        ERR_NAK = 0x00000015,
        /// <summary>
        /// 0xFFF6 lies in the same 0xFFxx block as the printer codes but above every one of them.
        /// </summary>
        ERR_WRONG_STATE = 0xFFF6,

        // These error codes are coming from FM
        ERR_FISCAL_BLOCKED          =   0b00000000000000000000000100000000,
        /// <summary>
        /// In this group the low byte runs 0x00 to 0x09 and then jumps to 0x10, so 0x0A to 0x0F are
        /// unused; the same jump recurs from 0x19 to 0x20 and from 0x29 to 0x30, and 0x124 is
        /// skipped between ERR_APP_EXECUTABLE and ERR_MAX_LOGIN_REQ.
        /// </summary>
        ERR_FISCAL_MODE             =   0b00000000000000000000000100000001,
        ERR_FISCAL_MESSAGE_SIZE     =   0b00000000000000000000000100000010,
        ERR_FISCAL_MESSAGE          =   0b00000000000000000000000100000011,
        ERR_MAX_SERVICE_RETRY       =   0b00000000000000000000000100000100,
        ERR_NO_SERVICE_REQUEST      =   0b00000000000000000000000100000101,
        ERR_KEY_NOTVALID            =   0b00000000000000000000000100000110,
        ERR_INVALID_SERVER_CERT     =   0b00000000000000000000000100000111,
        ERR_NO_REMOTE_CERT          =   0b00000000000000000000000100001000,
        ERR_CERT_LOAD               =   0b00000000000000000000000100001001,
        ERR_PKCS11_LOAD             =   0b00000000000000000000000100010000,
        ERR_SMART_CARD_PIN          =   0b00000000000000000000000100010001,
        ERR_PKCS11_ENGINE           =   0b00000000000000000000000100010010,
        ERR_PIN_READ                =   0b00000000000000000000000100010011,
        ERR_PIN_INTEGRITY           =   0b00000000000000000000000100010100,
        ERR_APP_SIGN                =   0b00000000000000000000000100010101,
        ERR_INVALID_CERT            =   0b00000000000000000000000100010110,
        ERR_USER_PASS               =   0b00000000000000000000000100010111,
        ERR_USER_NOT_FOUND          =   0b00000000000000000000000100011000,
        ERR_USER_FULL               =   0b00000000000000000000000100011001,
        ERR_INVALID_USER_TYPE       =   0b00000000000000000000000100100000,
        ERR_INVALID_USER_NAME       =   0b00000000000000000000000100100001,
        ERR_UNAUTHORIZED            =   0b00000000000000000000000100100010,
        ERR_APP_EXECUTABLE          =   0b00000000000000000000000100100011,
        ERR_MAX_LOGIN_REQ           =   0b00000000000000000000000100100101,
        ERR_USER_EXIST              =   0b00000000000000000000000100100110,
        ERR_WEAK_PASSWORD           =   0b00000000000000000000000100100111,
        ERR_CUS_DISP                =   0b00000000000000000000000100101000,
        ERR_KYBRD                   =   0b00000000000000000000000100101001,
        ERR_LANNELIX_REGISTRATION        =   0b00000000000000000000000100110000,
        ERR_CERT_FILE_MISSING       =   0b00000000000000000000000100110001,
        ERR_SECURE_IC_COMM          =   0b00000000000000000000000100110010,
        ERR_PADDING_SIZE            =   0b00000000000000000000000100110011,
        ERR_RSA_SIGN                =   0b00000000000000000000000100110100,
        ERR_SMART_PIN               =   0b00000000000000000000000100110101,
        ERR_SMART_CARD_BLOCKED      =   0b00000000000000000000000100110110,
        ERR_SC_LAST_PIN             =   0b00000000000000000000000100110111,
        ERR_Z_NOT_FOUND             =   0b00000000000000000000000100111000,
        /// <summary>
        /// Still under the FM comment, the SSL, parameter-update and EFT codes move to the 0x600
        /// block, with the three EFT codes starting at 0x650.
        /// </summary>
        ERR_SSL_INITIALIZE          =   0b00000000000000000000011000000000,
        ERR_SSL_CONNECT             =   0b00000000000000000000011000000001,
        ERR_UNKNOWN_TYPE            =   0b00000000000000000000011000000010,
        ERR_SSL_BIND                =   0b00000000000000000000011000000011,
        ERR_GMP_PARAM_UPDATE        =   0b00000000000000000000011000000100,
        ERR_EFT_AUTHO               =   0b00000000000000000000011001010000,
        ERR_EFT_TENDER              =   0b00000000000000000000011001010001,
        ERR_EFT_SLIP                =   0b00000000000000000000011001010010,

        // These error codes are coming from IFC
        ERR_SERIAL_CRC          =   0b00000000000000000000100000000000,
        ERR_SERIAL_TIMEOUT      =   0b00000000000000000000100000000001,
        ERR_SERIAL_SEND         =   0b00000000000000000000100000000010,
        ERR_SERIAL_PORTNO       =   0b00000000000000000000100000000011,
        ERR_SERIAL_OPEN         =   0b00000000000000000000100000000100,
        ERR_SERIAL_READ         =   0b00000000000000000000100000000101,
        ERR_SERIAL_CORRUPT      =   0b00000000000000000000100000000110,
        ERR_DATA_SIZE_OVERRUN   =   0b00000000000000000000100000000111,
        ERR_PARAM_SIZE          =   0b00000000000000000000100000001000,
        /// <summary>
        /// ERR_SERIAL_CONNECTION is 0x8BF, far from the 0x800 to 0x809 run around it, and
        /// ERR_TCP_SEND after it carries that run on at 0x809; lookups by value do not depend on
        /// declaration order.
        /// </summary>
        ERR_SERIAL_CONNECTION   =   0b00000000000000000000100010111111,
        ERR_TCP_SEND            =   0b00000000000000000000100000001001,
		/// <summary>
		/// ERR_NOT_SUPPORTED is 0x850, also outside the consecutive serial run.
		/// </summary>
		ERR_NOT_SUPPORTED		=	0b00000000000000000000100001010000,

        //These error codes are coming from FCC
        ERR_VAT_MISMATCH       =    0b00000000000000000000011100000000,
        ERR_NEGATIVE_VAT_TOT    =   0b00000000000000000000011100000001,
        ERR_NEG_OR_ZERO_TND       = 0b00000000000000000000011100000010,
        ERR_HEADER_SIZE         =   0b00000000000000000000011100000011,
        ERR_NEED_TENDER         =   0b00000000000000000000011100000100,
        ERR_NOT_LOGGED_IN       =   0b00000000000000000000011100000101,
        ERR_SLIP_TRANSACTON     =   0b00000000000000000000011100000110,
        ERR_RECEIPT_TRANSACTON  =   0b00000000000000000000011100000111,
        ERR_OPEN_TRANSACTION    =   0b00000000000000000000011100001000,
        ERR_INCOMPLETE_REPORT   =   0b00000000000000000000011100001001,
        ERR_NO_RECEIPT_HEADER   =   0b00000000000000000000011100010000,
        ERR_NO_VAT              =   0b00000000000000000000011100010001,
        ERR_DIFFIE_HELLMAN      =   0b00000000000000000000011100010010,
        ERR_EJ_CHANGED          =   0b00000000000000000000011100010011,
        ERR_TENDER_TYPE         =   0b00000000000000000000011100010100,
        ERR_TENDER_AMOUNT       =   0b00000000000000000000011100010101,

        //These error codes are coming from MFC
        ERR_FM_STATUS               =   0b00000000000000000000100100000000,
        ERR_FM_TEMPERED             =   0b00000000000000000000100100000001,
        ERR_FM_SECTION_EMPTY        =   0b00000000000000000000100100000010,
        ERR_FM_SALES_MISSMATCH      =   0b00000000000000000000100100000011,
        ERR_FM_VAT_MISSMATCH        =   0b00000000000000000000100100000100,
        ERR_FM_WRITE                =   0b00000000000000000000100100000101,
        ERR_FM_SEARCH_TIMEOUT       =   0b00000000000000000000100100000110,
        ERR_FM_SEARCH_NOTFOUND      =   0b00000000000000000000100100000111,
        ERR_FM_CRC                  =   0b00000000000000000000100100001000,
        ERR_FM_NOT_EMPTY            =   0b00000000000000000000100100001001,
        ERR_FM_READ                 =   0b00000000000000000000100100010000,
        ERR_FIS_MEM_MISMATCH        =   0b00000000000000000000100100010001,
        ERR_FM_NOT_INITED           =   0b00000000000000000000100100010010,
        ERR_FISCAL_TIME             =   0b00000000000000000000100100010011,
        ERR_FM_FULL                 =   0b00000000000000000000100100010100,
        ERR_FM_SEARCH_ERR           =   0b00000000000000000000100100010101,
        ERR_FM_NOT_CONNECTED        =   0b00000000000000000000100100010110,
        ERR_FM_COMM                 =   0b00000000000000000000100100010111,

        //These error codes are coming from IDM
        ERR_DM_CRC                  =   0b00000000000000000000100101011000,
        ERR_DM_WRITE                =   0b00000000000000000000100101011001,
        ERR_MRAM_WRITE              =   0b00000000000000000000100101100000,
        ERR_DM_SEARCH_NOTFOUND      =   0b00000000000000000000100101100001,
        ERR_DM_INVALID_PARAM        =   0b00000000000000000000100101100010,
        ERR_EVENT_COMM              =   0b00000000000000000000100101110000,
        ERR_EVENT_NOT_INITED        =   0b00000000000000000000100101110001,
        ERR_EVENT_DATE              =   0b00000000000000000000100101110010,
        ERR_EVENT_CRC               =   0b00000000000000000000100101110011,
        ERR_NEED_EJ_CHECK           =   0b00000000000000000000100101110100,
        ERR_EJ_VAR_HASH             =   0b00000000000000000000100101110101,
        ERR_PARAM_CORRUPTED         =   0b00000000000000000000100101110110,
        ERR_ETH_DOWN                =   0b00000000000000000000100101110111,
        ERR_EL_LOW_BATTERY          =   0b00000000000000000000100101111000,
        ERR_FM_LOW_BATTERY          =   0b00000000000000000000100101111001,

        //These error codes are coming from PGM
        ERROR_DB_NOTCONNECTED    =   0b00000000000000000000101000000000,
        ERROR_DB_INITIALIZED     =   0b00000000000000000000101000000001,
        ERROR_DB_NOTINITIALIZED  =   0b00000000000000000000101000000010,
        ERROR_DB_TABLECREATION   =   0b00000000000000000000101000000011,
        ERROR_DB_INSERTRECORD    =   0b00000000000000000000101000000100,
        ERROR_DB_INVALID_STMNT   =   0b00000000000000000000101000000101,
        ERROR_DB_EXEC_STMNT      =   0b00000000000000000000101000000110,
        ERROR_DB_CANNOT_GET_ID   =   0b00000000000000000000101000000111,

        //These error codes are coming from Printer
        ERROR_PRINTER_CONNECTION =   0b00000000000000001111111110111111,
        ERROR_PRINTER_STATUS     =   0b00000000000000001111111110111110,
        ERROR_PRINTER_SLIP       =   0b00000000000000001111111110111101,
        ERROR_PRINTER_JAMSLIP    =   0b00000000000000001111111110111100,
        ERROR_PRINTER_MAXLINE    =   0b00000000000000001111111110111011,
        ERROR_PRINT_BARCODE      =   0b00000000000000001111111110111010,
        ERROR_PRINTER_BUSY       =   0b00000000000000001111111110111001,
        ERROR_PRINTER_NOSLIP     =   0b00000000000000001111111100000001,
        ERROR_PRINTER_ABORT_RECEIPT = 0b00000000000000001111111110111000,
        ERR_READ_TIME           =   0b00000000000000001111111100000010,
        ERR_TIME_SYNC           =   0b00000000000000001111111100000011,

        //These error codes are comming from IHC
        ERR_SABOTAGE            =   0b00000000000000000010000000000001,
        ERR_RECORD_SIZE         =   0b00000000000000000010000000000010,
        ERR_OFFSET              =   0b00000000000000000010000000000100,
        ERR_FLASH_MEM           =   0b00000000000000000010000000000101,
        ERR_NVRAM               =   0b00000000000000000010000000000110,
        ERR_NOT_INITED          =   0b00000000000000000010000000000111,
        ERR_NEGATIVE            =   0b00000000000000000010000000001000,
        ERR_TIMEOUT             =   0b00000000000000000010000000001001,
        ERR_INTEGRITY           =   0b00000000000000000010000000001010,
        ERR_COMMAND             =   0b00000000000000000010000000001011,
        ERR_COMM_BLOCK          =   0b00000000000000000010000000001100,
        ERR_NOT_FOUND           =   0b00000000000000000010000000001101,
        ERR_RTC                 =   0b00000000000000000010000000001110,
        ERR_CRC                 =   0b00000000000000000010000000001111,
        ERR_INITED              =   0b00000000000000000010000000010000,
        ERR_SERV_MODE           =   0b00000000000000000010000000010001,
        ERR_SEC_MODE            =   0b00000000000000000010000000010010,
        ERR_COVERS_OPEN         =   0b00000000000000000010000000010011,
        ERR_SD_CARD             =   0b00000000000000000010000000010100,
        ERR_NO_FM               =   0b00000000000000000010000000010101,
        ERR_FILE_SYSTEM         =   0b00000000000000000010000000010110,
        ERR_SERIAL_NUMBER       =   0b00000000000000000010000000010111,
        ERR_MEM_FULL            =   0b00000000000000000010000000011000,
        ERR_NO_RECORD           =   0b00000000000000000010000000011001,
        ERR_PARAM               =   0b00000000000000000010000000011010,
        ERR_DATA_SIZE           =   0b00000000000000000010000000011011,
        ERR_DELETE              =   0b00000000000000000010000000011100,
        ERR_OLD_DATA            =   0b00000000000000000010000000011101,
        ERR_DEV_INITED          =   0b00000000000000000010000000011110,
        ERR_INVALID_PRO         =   0b00000000000000000010000000011111,
        ERR_FREE_SPACE          =   0b00000000000000000010000000100000,
        ERR_FRAME               =   0b00000000000000000010000000100010,
        ERR_ALREADY_CONTAINS_CERT = 0b00000000000000000010000000100001,

        /// <summary>
        /// WAIT_FOR_NEXT_DAY is 0x139, right after ERR_Z_NOT_FOUND (0x138) in the FM block, even
        /// though it is declared among other groups.
        /// </summary>
        WAIT_FOR_NEXT_DAY       =   0b00000000000000000000000100111001,
        
        //These error codes are coming from DEM
        ERROR_EJ_NOTCONNECTED	=   0b00000000000000000000001100000000,
        ERROR_EJ_INITIALIZED	=   0b00000000000000000000001100000001,
        ERROR_EJ_NOTINITIALIZED =   0b00000000000000000000001100000010,
        ERROR_EJ_FILENOTFOUND	=   0b00000000000000000000001100000011,
        ERROR_EJ_WRITERECORD	=   0b00000000000000000000001100000100,
        ERROR_EJ_READRECORD	    =   0b00000000000000000000001100000101,
        ERROR_EJ_CRC32          =   0b00000000000000000000001100000110,
        ERROR_EJ_RECORDNOTFOUND =   0b00000000000000000000001100000111,
        ERROR_EJ_WRONGDATA		=   0b00000000000000000000001100001000,
        ERROR_EJ_MISMATCH		=   0b00000000000000000000001100001001,
        ERROR_EJ_TIMEOUT        =   0b00000000000000000000001100001010,
        ERROR_EJ_FINALISED      =   0b00000000000000000000001100001011,
        ERROR_EJ_COMMUNICATION  =   0b00000000000000000000001100001100,
        ERROR_EJ_FULL			=   0b00000000000000000000001100001101,
        ERROR_EJ_INTEGRITY		=   0b00000000000000000000001100001110,
        
        //These error codes are coming from DEL
        ERROR_EVENT_NO_RECORD   =   0b00000000000000000000101100000000,
        ERROR_EVENT_FILE_DELETED=   0b00000000000000000000101100000001,
        ERROR_EVENT_FILE_CANNOT_OPEN=0b00000000000000000000101100000010,
        ERROR_EVENT_LOG_READ =      0b00000000000000000000101100000011,
        
        //Thess error codes are defined locally to main header
		ERR_EFT_MSG_FAILED      =   0b00000000000000001110111100000000,
		ERR_EFT_PROCESS_FAILED  =   0b00000000000000001110111100000001,
		ERR_EFT_MISSING_TAG     =   0b00000000000000001110111100000010,
		ERR_EFT_UNEXPECTED_RESPONSE =0b00000000000000001110111100000011,
		ERR_EFT_DEVICE_MATCH    =   0b00000000000000001110111100000100,
		ERR_EFT_UNEXPECTED_DATA_LEN =0b00000000000000001110111100000101,
		ERR_EFT_MSGP_PARSE      =   0b00000000000000001110111100000110,
        ERR_SLIP_NOT_EXISTS     =   0b00000000000000001110111100000111,
        ERR_SLIP_CANNOT_OPENED  =   0b00000000000000001110111100001000,
        ERR_EFT_NEED_INFO       =   0b00000000000000001110111100001001,

        // Raised by the driver's device matching; their values are placeholders, not the device's.
        FCU_ERR_SYSTEM          =   0xE101,
        FCU_ERR_DEV_SIGNATURE   =   0xE102,
        FCU_ERR_DEV_CERT        =   0xE103,
        FCU_ERR_DEV_DIFFIE_HELMAN = 0xE104,
    };

    /// <summary>
    /// The Guid fixes the COM interface identifier that clients bind to, so changing it breaks
    /// existing clients. Under COM the declaration order of members sets the vtable layout, so
    /// reordering members or inserting one anywhere but the end shifts the slots that existing
    /// clients call. COM has no overloading, so the two fcuTender and two eftPayment overloads are
    /// exported to a type library under decorated names.
    /// </summary>
    [Guid("2C85B77F-F92B-46E2-9812-9199B5B71091")]
    public interface IFiscalPrinter
    {
        int fcuOpen();

        int fcuClose();

        /// <summary>
        /// Receipt is a struct passed by value, so the method works on a copy; changes it makes are
        /// not visible to the caller, and the new number comes back only through receiptNo.
        /// </summary>
        int fcuOpenReceipt(Receipt receipt, out int receiptNo);

        int fcuOpenReceiptNonFiscal(out int nReceiptNo);

        int fcuOpenDocument(Document doc, out int documentNo);

        int fcuCloseDoc(int nType);

        int fcuCancelDoc();

        /// <summary>
        /// The line total comes back through nTotal, leaving the int return value separate from it;
        /// quantity, price and discount are all plain ints.
        /// </summary>
        int fcuItem(
                int nOperation, string strItemCode, string strItemText, int nQuantity,
                int nUnitPrice, int nVATIndex, int nIsWeight, string strUnitType,
                int nDiscount, string strDiscountText, int nDiscountType, int nDeptNo, out int nTotal
        );

        int fcuGetVatDistributionsByDepartment(out DeptVatDistributions dv);

        int fcuItemDiscount(
                        int nOperation, int nDiscount, string strDiscountText,
                        int nDiscountType, int nVATIndex, out int nTotal
        );

        int fcuTotalDiscount(
            int nOperation, int nDiscount, string strDiscountText, int nDiscountType, out int nTotal
        );

        int fcuSubtotal(out int nTotal);


        int fcuTender(int nTender, string strText, int nTenderType, out int nBalance);

        /// <summary>
        /// Takes the same inputs as the int form of fcuTender and also returns an EftPayment;
        /// fcuTenderWithCashBack adds nCashBack on top of these.
        /// </summary>
        int fcuTender2(
            int tender, string text, int tenderType, out int balance, out EftPayment payment
        );

        int fcuTenderWithCashBack(
                    int tender, string text, int tenderType,
                    int nCashBack, out int balance, out EftPayment payment
        );

        /// <summary>
        /// This overload takes its inputs bundled in a Tender and, unlike the int form, returns an
        /// authorization code string alongside the balance and EftPayment.
        /// </summary>
        int fcuTender(Tender tender, out int nBalance, out string strAuthorizationCode, out EftPayment payment);

        int fcuFreeText(string strText);

        int fcuFreeTextBlock(string blockText);

        int fcuBarcode(string strData);

        int fcuLogoPrint(int nLogoNumber);

        int fcuSaveLogo(int nLogoNumber, string strFilePath);

        int fcuZ();

        int fcuZFile(int zNo, string fileName);

        int fcuX();

        int fcuFM(int nType, string strStart, string strEnd);

        int fcuFMReceipt(int nType, string strStart, string strEnd);

        int fcuGetFMReceipt(int nType, string strStart, string strEnd, int nStartIndex, out FMReceiptReport report);

        int fcuDrawer(int nDrawer, out int nStatus);

        int fcuEJReport(int nReportType, int nDetailType, string strStart, string strEnd);

        int fcuEJCopy(int nType, string strStart, string strStartDoc,
                                            string strEnd, string strEndDoc);

        /// <summary>
        /// Takes the same range arguments as fcuEJCopy plus a file path for the output.
        /// </summary>
        int fcuEJDump(int nType, string strStart, string strStartDoc,
                                        string strEnd, string strEndDoc, string strFilePath);

        /// <summary>
        /// Returns two tables, one for the current day and one for the next day, while
        /// fcuSetVATTable accepts a single table.
        /// </summary>
        int fcuGetVATTable(out VatTable currentDay, out VatTable nextDay);

        int fcuSetVATTable(VatTable vats);

        int fcuGetVats(out DepartmentVatTable current, out DepartmentVatTable nextDay);

        int fcuSetVats(DepartmentVatTable vats);

        /// <summary>
        /// Same shape as fcuGetVats and fcuSetVats: two DepartmentVatTable values out, one in.
        /// </summary>
        int fcuGetDepartmentInfo(out DepartmentVatTable current, out DepartmentVatTable nextDay);

        int fcuSetDepartmentInfo(DepartmentVatTable vats);

        /// <summary>
        /// Date and time travel as a string here and in fcuSetTime and fcuGetTime; this declaration
        /// does not fix the format.
        /// </summary>
        int fcuTimeAdjust(string strDateTime);

        int fcuGetTime(out string strDateTime);

        int fcuLogin(int nUserType, string strUserId, string strUserName, string userPassword);

        int fcuLogout();

        int fcuAppVersions(
                    out string strVerFiscal, out string strVerEvent, out string strVerMemory
        );
        int fcuAppVersions2(out AppVersion appVer);

        int fcuSetReceiptHeader(int nLine, string strLine);

        int fcuGetReceiptHeader(int nLine, out string strLine);

        int fcuServiceModeRequest(string strTechId, out string strKey);

        int fcuServiceModeVerify(string strVerificationCode);

        int fcuServiceModeExit();

        int fcuStorageTest(out string strStatus);

        int fcuInitialize(string strPIN, int nFPType);

        int fcuFiscal();

        int fcuSetTime(string strDateTime);

        int fcuMatchDevice(int nDeviceType, int nConnectionType,
                                            int nBaudRate, int nPortNumber);

        int fcuIntegrity(int nOperation, int nMemory);

        int fcuRecoverSabotage();

        /// <summary>
        /// The totals are long here while most amounts elsewhere in this interface are int, so
        /// values above int.MaxValue (2,147,483,647) can be passed.
        /// </summary>
        int fcuNewFiscalMemory(int nZNo, long nTotalSales, long nTotalVAT);

        int fcuNewFiscalBoard(string strPIN, int nFPType);

        int fcuSetOwnerInfo(string strStoreId, string strTerminalId, string strTaxId, string strAltitude, string strLongitude);

        int fcuGetOwnerInfo(out string strStoreId, out string strTerminalId, out string strTaxId, out string strAltitude, out string strLongitude);

        int fcuSetTSMInfo(string strPrimaryIP, string strPrimaryPort, string strSecondaryIP, string strSecondaryPort);

		int fcuGetTSMInfo(out string strPrimaryIP, out string strPrimaryPort, out string strSecondaryIP, out string strSecondaryPort);

        /// <summary>
        /// bool parameters on a COM interface method marshal as VARIANT_BOOL by default, unlike the
        /// 4-byte BOOL used for the bool fields of the structs below.
        /// </summary>
        int fcuLogReportPrint(bool isInterval, int nFirstDay, int nLastDay, bool isLongReport);

        int fcuGetLogs(int nDayIndex, int nStartIndex, int nLogCount, out EventLogReport log);

        int fcuEJBegin();

        int fcuEJEnd();
        int fcuGetSecurityInfo(out string securityInfoStr);
        int fcuSetIp(bool useDHCP, string ip, string subnetMask, string network, string gateWay);
        int fcuSetFooter(int line, string footer);

        int fcuUploadSoftwarePackage(string filePath);

		int fcuOpenPickUpLoan(int nType);

		int fcuAddPickUpLoanAmount(int nCurrency, int nCount, int nAmount, string description);

		int fcuVoidPickUpLoan();

		int fcuClosePickUpLoan();

        int fcuDisplayCustomerMessage(int nLine, string strMessage);

        /** function to get current state
        */
        int fcuGetInfo(out  FCUState state);

        int fcuPrinterStatus(out string strStatus);

        int fcuPrintDiagnogistics();

        int fcuParamUpdate();

        int fcuSoftwareUpdate();

        int fcuCheckRestoreHealth();

        int fcuResetParameters();

		int fcuResetUsers();

		int fcuAddUser(int nType, string strUserName, string strPassWord);

		int fcuDeleteUser(string strUserName);

		int fcuChangePassword(string strUserName, string strPassWord);

        int fcuGetUsers(out string strUsers);

        int fcuGetDeviceCert(string fileName);

        int fcuTSMTest(int nType);

        int fcuPublicKeyNotify();

        int fcuReceiptParameterLoad();

		///******************************** EFTPOS Interface**********************/
        int eftPayment(Tender tender, int transactionType, int acquirerID, int installmentCount, out EftPayment payment, out InfoMsg info, out long balance, out string authenticationCode);
        
        /// <summary>
        /// This overload starts from an InfoMsg instead of a Tender and amounts, and returns the
        /// same payment, balance and code outputs plus a new InfoMsg.
        /// </summary>
        int eftPayment(InfoMsg response, out InfoMsg info, out EftPayment payment, out long balance, out string authenticationCode);
        
        /// <summary>
        /// eftRefund and eftVoid take the same four ints, so which method is called, not the
        /// arguments, decides the operation.
        /// </summary>
        int eftRefund(
                int acquirerID, int stanID, int batchNo,  int amount
        );

        int eftVoid(
                int acquirerID, int stanID, int batchNo,  int amount
        );

        int eftInfoRequest(InfoMsg request, out InfoMsg response);

        int eftBankList(out BankListHolder banks);

        int eftEOD(int acquirerID);

		int eftPrintSecondCopy(int nSlipType);
		int eftConfigure(int ecrOptions, int acquireId, string tsmIp, int tsmPort);

        ///******************************** EFTPOS Interface**********************/
        
        int fcuBeginOrder(int nOrderType, out int nOrderId);

        int fcuAddItem(int nOrderId, Item item);

        /// <summary>
        /// Takes only an entry id, with no order id, unlike fcuAddItem.
        /// </summary>
        int fcuRemoveItem(int nEntryId);

        int fcuUpdateItemCollection(int nOrderId, ItemList itemList);

        int fcuAddItemDiscount(
                    int nOrderId, int nEntryId, string strItemCode,
                    int nDiscount
        );

        int fcuAddTotalDiscount(int nOrderId, int nEntryId, int nDiscount);

        int fcuUpdateItemDiscount(
                    int nOrderId, int nEntryId, string strItemCode,
                    int nDiscount
        );

        int
        fcuUpdateTotalDiscount(
                    int nOrderId, int nEntryId, int nDiscount
        );

        /*! Adds Tender to list.*/
        int fcuAddTender(
                    int nOrderId, int nTender, string strText,
                    int nTenderType
        );

        /*! Updates tendered total.*/
        int fcuUpdateTenderTotal(
                    int nOrderId, int nTender, string strText,
                    int nTenderType
        );

        int fcuGetOpenOrders(out OrderList orders);

        /*! Gets authorized eft payments*/
        int fcuGetAuthorizedEftPayments(out AuthorizedPaymentList payments);

        int fcuGetMissingItems(int nOrderId, out ItemList itemList);

        /// <summary>
        /// Takes the same parameters as fcuItem, in the same order, with a leading nEntryId.
        /// </summary>
        int fcuRegisteredItem(int nEntryId, int nOperation, string strItemCode, string strItemText, int nQuantity,
int nUnitPrice, int nVATIndex, int nIsWeight, string strUnitType, int nDiscount, string strDiscountText, int nDiscountType, int nDeptNO, out int nTotal);

        /// <summary>
        /// Takes the same parameters as fcuItemDiscount with a leading nEntryId.
        /// </summary>
        int fcuRegisteredItemDiscount(
 int nEntryId, int nOperation, int nDiscount, string strDiscountText, int nDiscountType, int nVATIndex, out int nTotal);

        /// <summary>
        /// The amount is only an out value, so the caller receives it instead of supplying it,
        /// unlike eftVoid, which takes the amount as input.
        /// </summary>
        int eftVoidByAuthorizationCode(string strAuthorizationCode, out int amount);

        int fcuCloseCompletedOrder(CompletedOrderInfo orderInfo);

        /// <summary>
        /// Returns void, so this method reports nothing through a return value; the text comes back
        /// only through errorString.
        /// </summary>
        void fcuErrorCodeAsString(int error, out string errorString);

        /// <summary>
        /// The outcome comes back through nreturnVal in addition to the method's own int return
        /// value.
        /// </summary>
        int fcuSetMealVoucherDepartmentInfo(int ndepartmentFlag, int nvat, out int nreturnVal);

        int fcuGetMealVoucherDepartmentInfo(out int ndepartmentFlag, out int nvat);

        int fcuReboot();

        int fcuCloseDoc2();

        int fcuEftPermission(int nAmount);

        int fcuMatchDeviceManuel();

        int fcuPrintBlockLines(string strText);

        int fcuOpen2();

        /// <summary>
        /// A byte[] parameter marshals to COM as a SAFEARRAY by default; size is passed next to it
        /// as a separate int.
        /// </summary>
        int fcuPrintBlockText(Byte[] arr, int size);

        /// <summary>
        /// Returns the document serial as a string, while fcuOpenReceipt and fcuOpenDocument return
        /// int numbers.
        /// </summary>
        int fcuOpenReceiptInvoice(ReceiptInvoice receiptInvoice, out string docSerialNo);

        int fcuSetMerchantInfo(MerchantInfo merchantInfo);

        int fcuGetFiscalReport(DateInfo dateInfo, int type, string fileName);

        int fcuGetReceiptDocumentReport(DateInfo startDate, DateInfo endDate, int documentType, int reportType, string fileName);

        int fcuGetPaymentRemaining(int tenderType, out int remainingBalance);

        int fcuTSMDiagnostic(int printReport, out TSMInfo tsmInfo);

        int fcuSmartSoftwareUpdate(string packageFilePath);

        int fcuPrintCopyLastDocument();

        /// <summary>
        /// Also void; the details arrive in an ErrorInformation whose strings are capped at the
        /// sizes declared on that struct.
        /// </summary>
        void fcuGetErrorDetails(int error, out ErrorInformation errorDetail);

		int fcuResetMemory(int type);
	}


	/// <summary>
	/// A separate Guid-tagged interface whose single member returns an IFiscalPrinter, giving a COM
	/// client a way to reach the printer interface from an object that exposes this one.
	/// </summary>
	[Guid("FE8E0943-D1A0-44A9-8065-3F848AF69E64")]
	public interface IFiscalPrinterObj
	{
		IFiscalPrinter getFiscalPrinter();
	}

    /// <summary>
    /// Declared without an access modifier, so it is internal to the assembly, while IObserver is
    /// public. notifyObservers takes no argument, so the IState handed to update has to come from
    /// the implementing object.
    /// </summary>
    interface IObservable
    {
        void registerObserver(IObserver o);

        void unRegisterObserver(IObserver o);

        void notifyObservers();
    }
    
	public interface IObserver
	{
        void update(IState newState);
	}
	/// <summary>
	/// A C# struct without a StructLayout attribute is laid out sequentially for marshaling, so the
	/// field order here is the unmanaged layout. ByValTStr embeds each string as a fixed inline
	/// buffer of SizeConst characters including the terminating null, so at most 15, 15, 127 and
	/// 511 characters fit, and longer strings are truncated. With the default ANSI character set
	/// that makes 672 bytes of text.
	/// </summary>
	public struct ErrorInformation
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string ID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string code;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string message;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
		public string detail;
	}

    /// <summary>
    /// Internal, not public. ByValArray with SizeConst 12 embeds a fixed array of 12 elements
    /// inline after userType rather than a pointer to one.
    /// </summary>
    struct User
    {
        public int userType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public char[] username;
    };

    ///Tags for receipt type
    public struct Receipt
    {
        /// <summary>
        /// Fields marshal in declaration order. The bool fields marshal by default as a 4-byte
        /// Win32 BOOL, and date embeds a whole DateInfo inline, so the size of Receipt depends on
        /// that struct as well.
        /// </summary>
        public int type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string taxNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string referanceNumber;

        public DateInfo date;

        public int invoiceAmount;

        public bool isTransportDocument;

        public int commission;
        /// <summary>
        /// The field name has no effect on the marshaled layout; only its position and type do.
        /// </summary>
        public int commissinDepartmentIndex;
        public bool isPrintSecondCopy;

        /// <summary>
        /// 512 characters including the terminator, the largest buffer in this struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string invoiceInformation;

        public int orderId;
    };

    public struct ReceiptInvoice
    {
        /// <summary>
        /// A const is static, not an instance field, so MAX_HEADER_SIZE takes no space in the
        /// marshaled layout and the struct begins with type.
        /// </summary>
        public const int MAX_HEADER_SIZE = 400;
        public int type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string taxNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string nameSurname;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string businessName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 160)]
        public string address;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string taxOffice;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string relatedDocumentNo;

        /// <summary>
        /// relatedDocumentDate is a 16-character string, not a DateInfo as in Receipt.date.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string relatedDocumentDate;

        public int withHoldingRate;

        public int additionalCopyCount;
    }

    /// <summary>
    /// Its first five string fields repeat those of ReceiptInvoice from taxNumber through taxOffice
    /// with the same sizes (16, 40, 40, 160, 20), so values copied between the two are truncated
    /// the same way; mersisNumber and phoneNumber add 20 characters each.
    /// </summary>
    public struct MerchantInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string taxNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string nameSurname;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string businessName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 160)]
        public string address;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string taxOffice;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string mersisNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string phoneNumber;

        public int signType;
    }

    /// <summary>
    /// ByValArray with SizeConst 128 embeds 128 shorts inline, 256 bytes, before testVal, so under
    /// sequential layout testVal begins at byte offset 256.
    /// </summary>
    internal struct MyStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public short[] s1;
        public int testVal;
    }
}
