using TalvaBex;

namespace ActionLib
{
    // Values that the actions pass to or compare with the TalvaBex driver (177). Where 177 already
    // numbers a value (FM_INTERVAL_TYPE, ERROR_CODE, TRANSACTION_STATE), it is taken from there; the
    // others follow the option order of the actions' combo boxes and the driver's own range checks.

    /// <summary>Fiscal memory report bounds (FMReport); fcuFMReceipt/fcuFMReport take the index.</summary>
    public enum FMReportType
    {
        BY_NO = (int)FM_INTERVAL_TYPE.FM_INTERVAL_ZNO,
        BY_DATE = (int)FM_INTERVAL_TYPE.FM_INTERVAL_DATE
    }

    /// <summary>First digit of fcuEJReport (0 or 1), in the order of the EJReport combo box.</summary>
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

    /// <summary>Report type digit of fcuGetFiscalReport, in the order of PeriodicReport's options.</summary>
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
    /// FCUState.TransactionState values in which a document is open (CancelOpenedDoc). 177 has no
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
}
