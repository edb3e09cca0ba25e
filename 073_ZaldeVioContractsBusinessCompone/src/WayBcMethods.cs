/*
 * Supplies the values for the wayBcMethod parameter of ExecuteWayBc: 54 members numbered 0 through
 * 53 with no gaps. The explicit numbers fix each member's integer value, so reordering the lines
 * does not change it. Renaming a member does change what the data contract serializer sends,
 * because it writes enums by name. default(WayBcMethods) is WayBOApplyUpdate, the member with
 * value 0.
 */
namespace ZaldeVio.Contracts.BusinessComponents;
public enum WayBcMethods
{
    WayBOApplyUpdate = 0,
    WayBOBOIDownload = 1,
    WayBOBOIFormatResponse_3 = 2,
    WayBOBOIRequest = 3,
    WayBOBOIUpload = 4,
    WayBOCloseAllPos = 5,
    WayBOOpenAllPos = 6,
    WayBORemovePOS = 7,
    WayBOLockSales = 8,
    WayDoGetPosList = 9,
    WayDoReport = 10,
    WayGetReport = 11,
    WayGetAuthorization = 12,
    WayGoForwardAU = 13,
    WayGoForwardCheck = 14,
    WayGoForwardFormatQuery = 15,
    WayGoForwardLockSales = 16,
    WayGoForwardSynch = 17,
    WaySetDayPart = 18,
    WaySetSessionProperty = 19,
    WayGetSessionProperty = 20,
    WaySynchDateTime = 21,
    WaySynchDateTimeSilent = 22,
    WayBUDataReport = 23,
    WayExecuteRemoteWF = 24,
    WayDoSTLD = 25,
    WayDoMenuItem = 26,
    WayDoDetailedSOS = 27,
    WayDoSecurityData = 28,
    WayDoSSPReport = 29,
    WayOfflineSupport = 30,
    onInitializeWFSessionCtx = 31,
    onFinalizeWFSessionCtx = 32,
    WayBOStartApplyUpdate = 33,
    WayStartApplyUpdate = 34,
    WayDoPackageStatus = 35,
    WayDoQueryResources = 36,
    WayQueryAvailableNPAuditFiles = 37,
    WayNPFListAvailableServices = 38,
    WayNPFListAvailableLogLevels = 39,
    WayFilterNPAuditFile = 40,
    WayGenerateAndFilterNPAuditFile = 41,
    WaySwitchToPrimaryProduction = 42,
    WaySwitchToFailoverProduction = 43,
    WayDoRPSComand = 44,
    WayCheckPasswordExpiration = 45,
    WayRPSCheckAvailability = 46,
    WayExecuteCustomReport = 47,
    WayExecuteReportsExtension = 48,
    WaySetPendingBinaryUpdate = 49,
    WAYSetAutomaticChangeDayOnOff = 50,
    WayValidateAutomaticChangeDayOnOff = 51,
    WayUpdateShutdown = 52,
    /// <summary>
    /// C# allows the trailing comma after the last member. A member added after this one takes 54
    /// to keep the numbering contiguous.
    /// </summary>
    WaySetXmlRpcResponse = 53,
}
