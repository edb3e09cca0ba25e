/*
 * Defines the WCF service contract: the ServiceContract attribute marks the interface, and each
 * member with OperationContract becomes an operation a client can call through a proxy or channel.
 * Only members carrying that attribute are exposed; a method added without it belongs to the C#
 * interface but not to the service. The interface extends IService, and BusinessComponentsBase
 * implements it by redeclaring each member abstract, so every signature change here must be made
 * there too. Parameter and return types must be serializable, which includes ComponentsInfo and
 * WayBcMethods from this namespace.
 */
namespace ZaldeVio.Contracts.BusinessComponents;
/// <summary>
/// With no Name or Namespace set, WCF takes the contract name from the interface name and uses its
/// default namespace, so renaming the interface changes the contract that clients bind to.
/// </summary>
[System.ServiceModel.ServiceContract]
public interface IBusinessComponents : ZaldeVio.Framework.ServiceContracts.IService
{
    [System.ServiceModel.OperationContract]
    string GetSessionContext(string name);
    /// <summary>
    /// The persist default is a C# call-site feature and does not appear in service metadata, so a
    /// client generated from that metadata has to pass persist explicitly.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool SetSessionContext(string name, string value, bool persist = false);
    /// <summary>
    /// OperationContract leaves IsOneWay false by default, so even this void operation is
    /// request-reply and the caller waits for the service to answer.
    /// </summary>
    [System.ServiceModel.OperationContract]
    void ResetQuantity();
    [System.ServiceModel.OperationContract]
    int GetQuantity();
    [System.ServiceModel.OperationContract]
    int SetQuantity(int quantity);
    [System.ServiceModel.OperationContract]
    int GetQuantityOfNonVoidLines();
    [System.ServiceModel.OperationContract]
    int GetSelectedCurrency();
    [System.ServiceModel.OperationContract]
    int IsShowInBothCurrencies();
    [System.ServiceModel.OperationContract]
    bool AddQuantityDigit(int key);
    [System.ServiceModel.OperationContract]
    string GetLastSaleView();
    [System.ServiceModel.OperationContract]
    string GetCurrentView();
    [System.ServiceModel.OperationContract]
    int GetMobileOrderStatus();
    [System.ServiceModel.OperationContract]
    int GetOrderSrc();
    [System.ServiceModel.OperationContract]
    string GetViewOrderKey();
    [System.ServiceModel.OperationContract]
    bool SetCurrentView(string view);
    [System.ServiceModel.OperationContract]
    string GetGrillModifiers(int byteIndex);
    [System.ServiceModel.OperationContract]
    string GetGrillView();
    [System.ServiceModel.OperationContract]
    bool IsGrilling();
    [System.ServiceModel.OperationContract]
    string GetSaleItem(int saleLine, int type);
    [System.ServiceModel.OperationContract]
    int GetSaleType();
    [System.ServiceModel.OperationContract]
    string GetProductDescr();
    /// <summary>
    /// WCF requires operation names within one contract to be unique, so a variant with a different
    /// parameter list gets its own name instead of a C# overload. Adding an overload under an
    /// existing name compiles, but the contract then fails to load.
    /// </summary>
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<long> GetSaleItemCompsWithSaleLine(int saleLine);
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<long> GetSaleItemComps();
    [System.ServiceModel.OperationContract]
    string GetReductionContext();
    /// <summary>
    /// The reply serializer enumerates the returned sequence while writing the message, so an
    /// exception thrown inside a lazy sequence surfaces during serialization rather than in the
    /// method body.
    /// </summary>
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> GetReportXML(string dataType);
    [System.ServiceModel.OperationContract]
    string GetPOSState();
    /// <summary>
    /// As with persist above, the "0" default exists only for C# callers compiling against this
    /// interface; it is not part of the service description.
    /// </summary>
    [System.ServiceModel.OperationContract]
    string GetTenderDescr(string productCode = "0");
    [System.ServiceModel.OperationContract]
    string ShowCalculator();
    [System.ServiceModel.OperationContract]
    bool ValidateUser(string userId, string password, int securityLevel, string keepData);
    [System.ServiceModel.OperationContract]
    string GetUserInfoWithInfoType(string userId, int infoType);
    [System.ServiceModel.OperationContract]
    string GetUserInfo(string userId);
    /// <summary>
    /// params is only a C# calling convenience; on the wire args is an ordinary string array, and a
    /// client built from metadata passes an array.
    /// </summary>
    [System.ServiceModel.OperationContract]
    string GetSysMessage(string messageId, params string[] args);
    [System.ServiceModel.OperationContract]
    string GetScreenInfo(int screenNumber);
    [System.ServiceModel.OperationContract]
    int GetServiceIndex();
    [System.ServiceModel.OperationContract]
    string FindParamInSectionConfig(string parameter, string section);
    [System.ServiceModel.OperationContract]
    string FindParamInSectionWide(string parameter, string section);
    [System.ServiceModel.OperationContract]
    string GetBusinessLimitsParam(string parameter);
    [System.ServiceModel.OperationContract]
    int GetSelIndex();
    [System.ServiceModel.OperationContract]
    int GetSizeSel();
    /// <summary>
    /// The nullable bool serializes null as a distinct value, so clients receive true, false or
    /// null.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool? StopResumeScreenTimeoutWithResume(bool resume);
    [System.ServiceModel.OperationContract]
    bool? StopResumeScreenTimeout();
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<string> ListNetworkResourcesWithTimeout(string resourceType, int timeout);
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<string> ListNetworkResources(string resourceType);
    /// <summary>
    /// timeout is an ordinary int argument passed to the service; the WCF call itself is still
    /// limited by the binding's send timeout, which can end the call first.
    /// </summary>
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<string> SndRcvMessage(string destination, int command, int payloadType, string payload, int timeout, params string[] args);
    [System.ServiceModel.OperationContract]
    string IterateProductDB(string userObj, string queryOption);
    /// <summary>
    /// ComponentsInfo has no DataContract attribute, so the serializer includes its public
    /// read-write properties. Adding or renaming a property there changes what this operation and
    /// AssociateDynamicButtons send.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool AssociateDynamicButtonsWithButtons(string screenType, int buttonCategory, int buttonWidth, string workflowName, string workflowParams, System.Collections.Generic.IEnumerable<ComponentsInfo> components, int startButton, int endButton);
    [System.ServiceModel.OperationContract]
    bool AssociateDynamicButtons(string screenType, int buttonCategory, int buttonWidth, string workflowName, string workflowParams, System.Collections.Generic.IEnumerable<ComponentsInfo> components);
    [System.ServiceModel.OperationContract]
    bool ForceCache();
    [System.ServiceModel.OperationContract]
    string GetSaleItemComponents();
    [System.ServiceModel.OperationContract]
    bool SetSizeSel();
    [System.ServiceModel.OperationContract]
    string GetManifestDate();
    [System.ServiceModel.OperationContract]
    string GetDataDir();
    [System.ServiceModel.OperationContract]
    string GetPosDbName();
    [System.ServiceModel.OperationContract]
    int GetLastAuthManagerID();
    [System.ServiceModel.OperationContract]
    int GetFPInfo(int info);
    [System.ServiceModel.OperationContract]
    string GetFPDateTime();
    [System.ServiceModel.OperationContract]
    string GetOrderKey();
    [System.ServiceModel.OperationContract]
    string GetBusinessDate(bool includeWay);
    [System.ServiceModel.OperationContract]
    string GetSaleTotalAmount();
    [System.ServiceModel.OperationContract]
    bool IsSaleRedeemableOnly();
    [System.ServiceModel.OperationContract]
    string GetSWPosList();
    [System.ServiceModel.OperationContract]
    bool IsPromoOrder();
    [System.ServiceModel.OperationContract]
    string GetCurrentDayPart();
    [System.ServiceModel.OperationContract]
    string GetExplodedSaleView();
    [System.ServiceModel.OperationContract]
    string GetNextDay(string date);
    [System.ServiceModel.OperationContract]
    string GetSaleStatus();
    [System.ServiceModel.OperationContract]
    string GetTrackSaleStatus();
    [System.ServiceModel.OperationContract]
    bool IsProductLANRAREL(long productCode);
    [System.ServiceModel.OperationContract]
    bool HasProductLANRAREL(int index);
    [System.ServiceModel.OperationContract]
    bool SetSavedManagerId();
    [System.ServiceModel.OperationContract]
    string GetSavedManagerId();
    [System.ServiceModel.OperationContract]
    string CheckPasswordExpiration(string managerId);
    [System.ServiceModel.OperationContract]
    int CheckPreviousPasswordNotAllowed(string managerId, string password);
    [System.ServiceModel.OperationContract]
    string GetMobileOrderingConfigVersion();
    [System.ServiceModel.OperationContract]
    string GetSaleTotalDueAmount();
    [System.ServiceModel.OperationContract]
    bool IsNextGenABSWithTimeOut(string abs, int timeout);
    [System.ServiceModel.OperationContract]
    bool IsNextGenABS(string abs);
    [System.ServiceModel.OperationContract]
    string GetMobileInvalidItems();
    [System.ServiceModel.OperationContract]
    int GetFVMVersion();
    [System.ServiceModel.OperationContract]
    string GetDeliverEarlierCurrentLine();
    [System.ServiceModel.OperationContract]
    int GetPrinterStatus(string rprServiceParam);
    [System.ServiceModel.OperationContract]
    bool ShowMessageOnALRIDEX(string queue, string text);
    [System.ServiceModel.OperationContract]
    string GetPaperlessLastSession();
    [System.ServiceModel.OperationContract]
    string GetPaperlessLastAccessKey();
    [System.ServiceModel.OperationContract]
    bool IsAvoidedCustomInfoByProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    bool SetAvoidedCustomInfoByProductTicket(int ticket, bool avoided);
    [System.ServiceModel.OperationContract]
    string GetCustomInfoByProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    bool IsLanrarelByProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    string GetNameByProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    string GetIndexedCompositionViewByProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    int GetProductTicketByIndex(int index);
    [System.ServiceModel.OperationContract]
    bool GetAllowCustomInfo();
    [System.ServiceModel.OperationContract]
    int GetMaxLengthCustomInfo();
    [System.ServiceModel.OperationContract]
    int GetSavedLanrarelProductTicket();
    [System.ServiceModel.OperationContract]
    int GetSelectedProductTicket();
    [System.ServiceModel.OperationContract]
    int GetEmptyCustomInfoLanrarelFromProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    bool IsValidProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    bool SaveProductTicket(int ticket);
    [System.ServiceModel.OperationContract]
    int GetProductCodeByProductTicket(int ticket);
    /// <summary>
    /// Each element of an object array must be of a type the serializer knows. Primitives and
    /// strings qualify; other types must be registered as known types, or the call fails while
    /// serializing.
    /// </summary>
    [System.ServiceModel.OperationContract]
    string SetSaleIndex(params object[] args);
    [System.ServiceModel.OperationContract]
    string GetTinInfoFromSale();
    [System.ServiceModel.OperationContract]
    bool GetShowFiscalInformation();
    [System.ServiceModel.OperationContract]
    bool GetWasModified();
    [System.ServiceModel.OperationContract]
    bool? SetPrintFiscalInformation(bool printInfo);
    [System.ServiceModel.OperationContract]
    string GetPrintFiscalInformation();
    [System.ServiceModel.OperationContract]
    string CalculateDonationValue(long productCode, string tempPrice, string type);
    [System.ServiceModel.OperationContract]
    string GetPromotionSteps(string promotionId);
    [System.ServiceModel.OperationContract]
    string GetOfferSteps(string offerId, string customerId);
    [System.ServiceModel.OperationContract]
    string GetGlobalPromotions(string customerId);
    [System.ServiceModel.OperationContract]
    string ValidateBarcodeOffer(string customerId);
    [System.ServiceModel.OperationContract]
    string ValidateOffer(string customerId);
    [System.ServiceModel.OperationContract]
    string GetFormattedGrillView();
    [System.ServiceModel.OperationContract]
    string GetProductName(long productCode, int nameType);
    [System.ServiceModel.OperationContract]
    bool ProductContainsTag(long productCode, string tag);
    [System.ServiceModel.OperationContract]
    string GetOSDateAndTime();
    /// <summary>
    /// WCF uses the interface's parameter names as element names in the message, so renaming args
    /// here changes the message shape. The different name in BusinessComponentsBase matters only
    /// for C# named arguments.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool ExecuteCoreBc(string cmd, params object[] args);
    /// <summary>
    /// The data contract serializer writes an enum by member name, so both ends need the same
    /// WayBcMethods names. A cast int that matches no member cannot be serialized, and the call
    /// fails.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool ExecuteWayBc(int np61ContextId, WayBcMethods wayBcMethod, params object[] args);
    [System.ServiceModel.OperationContract]
    string GetLastSaleViewWithTransactionKindMask(int transactionKindMask);
    [System.ServiceModel.OperationContract]
    string GetCurrentViewWithTransactionKindMask(int transactionKindMask);
    [System.ServiceModel.OperationContract]
    string GetGrillModifiersWithItemIndex(int byteIndex, int itemIndex);
    [System.ServiceModel.OperationContract]
    string GetProductDescrWithProductCode(long productCode);
    [System.ServiceModel.OperationContract]
    string ShowCalculatorWithMessage(string message);
    [System.ServiceModel.OperationContract]
    string ShowCalculatorWithMessageAndFormat(string message, string format);
    [System.ServiceModel.OperationContract]
    bool ForceCacheWithProductCode(long productCode);
    [System.ServiceModel.OperationContract]
    string GetSaleItemComponentsWithSaleLine(int saleLine);
    [System.ServiceModel.OperationContract]
    bool SetSizeSelWithSizeSelection(int sizeSelection);
    [System.ServiceModel.OperationContract]
    string GetExplodedSaleViewWithTransactionKind(int transactionKind);
    /// <summary>
    /// All eight parameters are strings, so the compiler cannot catch two arguments given in the
    /// wrong order; the service receives them exactly as placed.
    /// </summary>
    [System.ServiceModel.OperationContract]
    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> GetReportXMLWithOptions(string dataType, string script, string flags, string custParams, string podType, string serviceList, string posList, string repDate);
    /// <summary>
    /// The ShowMessageOnALRIDEX operations follow the same unique-name rule as above, each suffix
    /// naming the parameter it adds, up to the seven-parameter form at the end.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool ShowMessageOnALRIDEXWithFont(string queue, string text, string font);
    [System.ServiceModel.OperationContract]
    bool ShowMessageOnALRIDEXWithFontColor(string queue, string text, string font, string color);
    [System.ServiceModel.OperationContract]
    bool ShowMessageOnALRIDEXWithFontColorExpiration(string queue, string text, string font, string color, string expiration);
    [System.ServiceModel.OperationContract]
    bool ShowMessageOnALRIDEXWithFontColorExpirationDisplayedTime(string queue, string text, string font, string color, string expiration, string displayedTime);
    /// <summary>
    /// This is the widest ShowMessageOnALRIDEX overload. Every extra display attribute is passed as a
    /// string, so the service decides the format of each one.
    /// </summary>
    [System.ServiceModel.OperationContract]
    bool ShowMessageOnALRIDEXWithFontColorExpirationDisplayedTimeNotDisplayedTime(string queue, string text, string font, string color, string expiration, string displayedTime, string notDisplayedTime);
}
