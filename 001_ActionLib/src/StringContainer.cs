/*
 * Holds the lookup keys for interface text; each key is a string starting with '#' that code
 * passes to StringGenerator.translateString, as Util does with the PRINT_OPTION keys and
 * SetSectionVats does with NONE. The keys are static fields rather than constants, so their values
 * are read at run time. Some names share a key, and each such pair translates to the same text.
 */
using System;
using JaltaNex;
using System.Windows.Controls;
using ActionLib.Controls;
using JaltaNex.Action;

namespace ActionLib
{
    /// <summary>
    /// all strings defined localy
    /// </summary>
    public class StringContainer
    {
        /// <summary>
        /// Key for the device type prompt, whose choices follow as CASH_REGISTER and EFT_POS.
        /// </summary>
        public static String DEVICE_TYPE = "#devicetype";
        //type sector
        public static String CASH_REGISTER = "#cashregister";
        public static String EFT_POS = "#eftpos";
        //action buttons
        public static String SELECT = "#select";

        /// <summary>
        /// Keys for the two kinds of connection: a serial RS232 link and a USB link.
        /// </summary>
        public static String RS232 = "#rs232";
        public static String USB = "#usb";
        //dlg_EnterIP
        public static String STORE_ID = "#storeid";
        /// <summary>
        /// Field labels for the setup dialog: store and terminal ids, tax id, position, and the
        /// address and port of the primary and secondary servers.
        /// </summary>
        public static String TERMINAL_ID = "#terminalid";
        public static String TAX_ID = "#taxid";
        /// <summary>
        /// This field's key is "#latitude"; the key, not the field name, decides the text shown.
        /// </summary>
        public static String ALTIDUTE = "#latitude";
        public static String LONGITUDE = "#longitude";
        public static String PRIMARY_IP = "#primaryip";
        public static String PRIMARY_PORT = "#primaryport";
        public static String SECONDARY_IP = "#secondaryip";
        public static String SECONDARY_PORT = "#secondaryport";
        public static String SECURTY_FLAG = "#securityflag";

        /// <summary>
        /// Key text keeps its own casing, such as "#SABOTAGE" in capitals next to the lowercase
        /// "#unknown".
        /// </summary>
        public static String SABOTAGE = "#SABOTAGE";
        public static String UNKNOWN = "#unknown";
        public static String LOG_LOW_BATTERY = "#loglowbattery";

        //tampering status strings
        public static string NON_FISCAL_MODE = "#nonfiscalmode";
        /// <summary>
        /// Tampering keys. TAMPER_OPENED ("#tamperopened") here and TAMPER_OPEN ("#tamperopen")
        /// under printer status are separate keys, as are FM_REMOVED and FM_NOT_PRESENT.
        /// </summary>
        public static string DATE_TIME_ERROR = "#datetimeerror";
        public static string EVENT_LOG_NOT_INIT = "#eventlognotinited";
        public static string DM_INTEGRITY_ERROR = "#DMIntegrityerror";
        public static string EVENT_INTEGRITY_ERROR = "#eventlogintegrityerror";
        public static string EVENT_LOGS_DELETED = "#eventlogsdeleted";
        public static string EVENTS = "#events";
        public static string TAMPER_OPENED = "#tamperopened";
        public static string FM_MESH_ERROR_EL = "#fmMeshErrorEL";
        public static string EVENT_MESH_TEMPERED = "#eventmeshtempered";
        public static string FM_REMOVED = "#FMRemoved";
        public static string SD_REMOVED = "#SDRemoved";
        public static string CURRENT_ENVIRONMENT = "#currentenvironment";
        //printer status strings
        public static String TAMPER_OPEN = "#tamperopen";
        public static String FM_NOT_PRESENT = "#fmnotpresent";
        public static String SD_NOT_PRESENT = "#sdnotpresent";
        public static String FM_STATUS = "#fmstatus";
        public static String MESH_TAMPERED = "#meshtampered";
        //device status
        public static String BATTERY_LOW = "#batterylow";
        /// <summary>
        /// Device-status keys, listed next to identity items such as the PIN code, serial number
        /// and certificate.
        /// </summary>
        public static String INTEGRITY_ERROR = "#integrityerror";
        public static String FM_NOT_INITED = "#fmnotinited";
        public static String SOFT_ERROR = "#softerror";
        public static String PINCODE = "#pincode";
        public static String SERIALNO = "#serialno";
        public static String CERTIFICATE = "#certificate";

        public static String NO_ERROR = "#noerror";
        public static String KEY = "#key";
        public static String SECURITY_STRING = "#SECURITYSTRING";
        public static String SERVICE_MODE = "#servicemode";
        public static String DEVICE_IN_TRAINING_MODE = "#deviceintrainingmode";

        /// <summary>
        /// Labels for documents and counters. TOTAL shares "#total" with STATE_TOTAL below.
        /// </summary>
        public static String STATE = "#state";
        public static String TYPE = "#type";
        public static String ATTRIBUTE = "#attribute";
        public static String FLAG = "#flag";
        public static String DOCUMENT_NUMBER = "#documentnumber";
        public static String TOTAL = "#total";
        public static String VAT_TOTAL = "#totalvat";
        public static String BALANCE = "#balance";
        public static String Z_NO = "#zno";
        public static String EJ_NO = "#ejno";
        public static String IPV4 = "#ipv4";
        public static String IPV6 = "#ipv6";
        public static String SECT1_RECORD_COUNT = "#FMSection1RecordCount";
        public static String SECT2_RECORD_COUNT = "#FMSection2RecordCount";

        /// <summary>
        /// Status labels for fiscal mode, printer type, customer display state and training mode.
        /// </summary>
        public static String FISCAL_MODE = "#FiscalMode";
        public static String FPTYPE = "#fpType";
        public static String CUST_DISP_STATE = "#custDispState";
        public static String TRAINING_MODE = "#TrainingMode";

        /// <summary>
        /// Labels for component versions, system date, battery voltage, unique ids, printer status
        /// and the TSM diagnostic.
        /// </summary>
        public static string FISCAL_VERSION = "#fiscalversion";
        public static string EVENT_VERSION = "#eventversion";
        public static string MEMORY_VERSION = "#memoryversion";
        public static string SECUREIC_VERSION = "#secureicversion";
        public static string KERNEL_VERSION = "#kernelversion";
        public static string SYSTEM_DATE = "#systemdate";
        public static string BATTERY_VOLTAGE = "#batteryvoltage";
        public static string EVENTLOG_UNIQUEID = "#eventloguniqueId";
        public static string FM_UNIQUEID = "#FMuniqueId";
        public static string PRINTER_STATUS = "#printerstatus";
        public static string TSM_DIAGNOSTIC = "#tsmdiagnostic";

        public static string ALL = "#all";

        /// <summary>
        /// Choices for report source and output: the memory areas, summary or detailed form, saving
        /// to USB or disk, and daily or monthly periods.
        /// </summary>
        public static string DAILY_MEMORY = "#dailymemory";
        public static string FISCAL_MEMORY = "#fiscalmemory";
        public static string EVENTLOG = "#eventlog";
        public static string EJ = "#ej";
        public static string SUMMARY = "#summary";
        public static string DETAILED = "#detailed";
        public static string SUMMARY_TYPE = "#summaryType";
        public static string DETAILED_TYPE = "#detailedType";
        public static string SAVE_USB = "#saveUSB";
        public static string SAVE_DISK = "#saveDisk";
        /// <summary>
        /// SetSectionVats translates this key for the first combo choice, which marks a department
        /// whose rate matches no defined rate.
        /// </summary>
        public static string NONE = "#none";
        public static string DAILY = "#daily";
        public static string MONTHLY = "#monthly";
        public static string PRINT_REPORT = "#printreport";
        public static string SAVE_REPORT = "#savereport";
        public static string PRINT_SHOW_INFO = "#printandshowinfo";
        public static string ONLY_SHOW_INFO = "#onlyshowinfo";

        //access levels
        public static string CASHIER = "#cashier";
        public static string SUPERVISOR = "#supervisor";
        //states
        public static string STATE_MONITOR = "#monitor";
        /// <summary>
        /// Machine-state keys. STATE_RECEIPT and RECEIPT both hold "#receipt", and NON_FISCAL and
        /// STATE_NON_FISCAL both hold "#nonfiscal", so each pair translates to the same text.
        /// </summary>
        public static string STATE_RECEIPT = "#receipt";
        public static string RECEIPT = "#receipt";
        public static string NON_FISCAL = "#nonfiscal";
        public static string STATE_NON_FISCAL = "#nonfiscal";
        public static string STATE_TOTAL = "#total";
        public static string STATE_BLOCKED = "#blocked";
        public static string STATE_RECEIPT_ENDING = "#receiptending";
        public static string STATE_REPORT = "#report";
        public static string STATE_SERVICE = "#service";
        //document attributes
        public static string INVOICE = "#invoice";
        /// <summary>
        /// Document attribute keys; RETURN_DOCUMENT and RETURN are two separate keys.
        /// </summary>
        public static string RETURN_DOCUMENT = "#returndocument";
        public static string RETURN = "#return";
        public static string DIPLOMATIC = "#diplomatic";
        public static string CATALOG = "#catalog";
        //reports
        public static string X_REPORT = "#xreport";
        public static string Z_REPORT = "#zreport";
        public static string GROSS_SALES = "#grosssales";
        public static string ABORT_TRANSACTION = "#aborttransaction";
        //error strings
        public static string DRAWER_STATE = "#drawerstate";

        /// <summary>
        /// Labels for the drawer, cover, knife, temperature and paper sensors, followed by the
        /// values each one can report.
        /// </summary>
        public static string CASH_DRAWER_OPEN = "#cashdraweropen";
        public static string CASH_DRAWERS_CLOSED = "#cashdrawersclosed";
        public static string COVER_STATE = "#coverstate";

        public static string RECEIPT_AND_CASSETTE_DOOR_CLOSED = "#receiptAndCassetteDoorClosed";
        public static string SLIP_JAM_STATE = "#slipJamState";

        public static string RECEIPT_CASSETTE_DOOR_OPEN = "#receiptorcassettedooropen";

        public static string KNIFE_STATE = "#knifestate";

        public static string TEMP_VOLT_ERROR = "#tempVoltError";

        public static string PAPER_STATE_1 = "#paperstate1";
        public static string PAPER_STATE_2 = "#paperstate2";
        public static string PAPER_OUT_STATE = "#paper_out_state";
        public static string RECEIPT_SLIP_SELECTED = "#receipt_slip_selected";
        public static string WAITING_FOR_SLIP = "#waiting_for_slip";
        public static string SLIP_LEADING_EDGE_STATE = "#slip_leading_edge_state";
        public static string SLIP_TRAILING_EDGE_STATE = "#slip_trailing_edge_state";

        public static string SLIP_JAM = "#slipjam";
        public static string KNIFE_ERROR = "#knife_error";
        public static string UNRECOVERABLE_ERROR = "#unrecoverable_error";
        public static string PAPER_ADEQUATE = "#paper_adequate";
        public static string PAPER_LOW = "#paperlow";
        public static string PAPER_PRESENT = "#paperpresent";
        public static string PAPER_OUT = "#paperout";

        public static string SLIP_PAPER_SELECTED = "#slip_paper_selected";
        public static string RECEIPT_PAPER_SELECTED = "#receipt_paper_selected";

        public static string NOT_WAITING = "#notwaiting";
        public static string WAITING = "#waiting";
        public static string NO_PAPER = "#nopaper";


        /// <summary>
        /// Network status labels for local addressing, the TSM primary and secondary endpoints, and
        /// whether each is reachable.
        /// </summary>
        public static string ETHERNET_STATUS = "#ethernet_status";
        public static string CONFIGURATION = "#configuration";
        public static string LOCAL_IP = "#local_ip";
        public static string LOCAL_NETMASK = "#local_netmask";
        public static string LOCAL_GATEWAY = "#local_gateway";
        public static string TSM_PRIMARY_IP = "#tsm_primary_ip";
        public static string TSM_PRIMARY_PORT = "#tsm_primary_port";
        public static string TSM_PRIMARY_REACHABLE = "#tsm_primary_reachable";
        public static string TSM_SECONDARY_IP = "#tsm_secondary_ip";
        public static string TSM_SECONDARY_PORT = "#tsm_secondary_port";
        public static string TSM_SECONDARY_REACHABLE = "#tsm_secondary_reachable";
        public static string MAC_ADDRESS = "#mac_address";
        public static string ETHERNET_CONNECTED = "#ethernet_connected";
        public static string ETHERNET_NOT_CONNECTED = "#ethernet_not_connected";
        public static string FISCAL_REPORTING_TIME = "#fiscal_reporting_time";
        public static string REACHABLE = "#reachable";
        public static string NOT_REACHABLE = "#not_reachable";
        
        /// <summary>
        /// Print-style keys. Util.getPrintOptions lists them as normal, double-wide, double-height,
        /// compressed and emphasized, so its order, not the order here, sets their list indices.
        /// </summary>
        public static string PRINT_OPTION_DOUBLEHEIGHT = "#doubleheight";
        public static string PRINT_OPTION_COMPRESSED = "#compressed";
        public static string PRINT_OPTION_EMPHISIZED = "#emphized";
        public static string PRINT_OPTION_NORMAL = "#normal";
        public static string PRINT_OPTION_DOUBLEWIDE = "#doublewide";

        /// <summary>
        /// Log query labels: a single date, a range of days, or a count of the most recent entries.
        /// </summary>
        public static string DATE = "#date";
        public static string LOG_DAY_RANGE = "#logRange";
        public static string NUM_OF_LAST_LOG = "#numoflastlog";
        public static string USERS = "#users";

        public static string MARKET = "#market";
        public static string CINEMA = "#cinema";
        public static string CINEMA_MARKET = "#cinema_market";

        public static string VERIFONE = "#verifone";
        public static string INGENICO = "#ingenico";

        public static string SINGLE_DOC_SEARCH = "#singleDocSearch";
        public static string DETAILED_SEARCH = "#detailedSeach";
        public static string OLD_FISCAL_VERSION = "#oldFiscalVersion";
        public static string NEW_FISCAL_VERSION = "#newFiscalVersion";

        public static string LONG_REPORT = "#longreport";
        public static string SHORT_REPORT = "#shortreport";

        /// <summary>
        /// Keys for connection state, IP addressing mode (static or DHCP) and choosing all banks.
        /// </summary>
        public static string DISCONNECTED = "#disconnected";
        public static string CONNECTED = "#connected";

        public static string STATIC = "#staticIP";
        public static string DHCP = "#DHCP";

        public static String ALL_BANKS = "#allBanks";

        /// <summary>
        /// Labels for the time and for daily and cumulative sales and VAT totals.
        /// </summary>
        public static string TIME = "#time";
        public static string DAILY_TOTAL_SALE = "#dailyTotalSale";
        public static string DAILY_TOTAL_VAT = "#dailyTotalVat";
        public static string CUMULATIVE_SALES = "#cumulativeSales";
        public static string CUMULATIVE_VAT = "#cumulativeVat";

        /// <summary>
        /// File path label, followed by the keys for picking the last Z report or another one.
        /// </summary>
        public static string FILE_PATH = "#filePath";

        public static string LAST_Z = "#lastZ";
        public static string SPESIFIC_Z = "#spesificZ";
    }
}
