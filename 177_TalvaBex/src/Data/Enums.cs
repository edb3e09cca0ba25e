namespace TalvaBex
{
    /// <summary>
    /// Kind of interval for the fiscal memory reports: Z numbers or dates.
    /// </summary>
    public enum FM_INTERVAL_TYPE
    {
        FM_INTERVAL_ZNO = 0,
        FM_INTERVAL_DATE = 1
    }

    /// <summary>
    /// Drawer state as the FCU reports it.
    /// </summary>
    public enum DRAWER_ID
    {
        DRAWER_ID_CLOSED = 0,
        DRAWER_ID_OPEN = 1
    }

    // Values the supervisor/technician actions (001) pass to or compare with the driver. Where the
    // driver already numbers a value (FM_INTERVAL_TYPE, ERROR_CODE, TRANSACTION_STATE), it is taken
    // from there; the others follow the option order of the actions' combo boxes and the driver's
    // own range checks.

    /// <summary>Fiscal memory report bounds; fcuFMReceipt/fcuFMReport take the index.</summary>
    public enum FMReportType
    {
        BY_NO = (int)FM_INTERVAL_TYPE.FM_INTERVAL_ZNO,
        BY_DATE = (int)FM_INTERVAL_TYPE.FM_INTERVAL_DATE
    }

    /// <summary>First digit of fcuEJReport (0 or 1).</summary>
    public enum EJReportType
    {
        SUMMARY = 0,
        DETAILED = 1
    }

    /// <summary>fcuEJReport's detail type: 0 gives Z-number bounds, 1 date bounds.</summary>
    public enum EJDetailType
    {
        BY_ZNO = 0,
        BY_DATE = 1
    }

    /// <summary>Report type digit of fcuGetFiscalReport.</summary>
    public enum LANNELIXReportType
    {
        PRINT_REPORT = 0,
        SAVE_REPORT = 1
    }

    /// <summary>printReport of fcuTSMDiagnostic.</summary>
    public enum TSMReportType
    {
        DISPLAY_REPORT = 0,
        PRINT_AND_DISPLAY_REPORT = 1
    }

    public enum LANNELIX_Status
    {
        OK = (int)ERROR_CODE.EC_ERR_NO_ERROR
    }

    public enum LANNELIXError
    {
        INVALID_PARAM = (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER
    }

    /// <summary>
    /// FCUState.TransactionState values in which a document is open. TRANSACTION_STATE has no
    /// refund state, so Refund gets a value of its own that the driver never reports.
    /// </summary>
    public enum SwitchState
    {
        Normal_Sales = (int)TRANSACTION_STATE.RECEIPT,
        Multi = (int)TRANSACTION_STATE.NONFISCAL,
        Sales = (int)TRANSACTION_STATE.TOTAL,
        Cancel = (int)TRANSACTION_STATE.RECIPT_ENDING,
        PickupLoan = (int)TRANSACTION_STATE.PICKUP_LOAN,
        Refund = 0x0A
    }

    /// <summary>Ethernet link of the TSM diagnostic (1 digit).</summary>
    public enum TSMEthernetConnectionStatus
    {
        TSM_ETHERNET_NOT_CONNECTED = 0,
        TSM_ETHERNET_CONNECTED = 1
    }

    /// <summary>Address configuration of the TSM diagnostic (1 digit).</summary>
    public enum TSMConfigType
    {
        TSM_CONF_STATIC = 0,
        TSM_CONF_DHCP = 1
    }

    /// <summary>Whether a TSM server answered the diagnostic (1 digit).</summary>
    public enum IpReachableStatus
    {
        IP_NOT_REACHABLE = 0,
        IP_REACHABLE = 1
    }
}
