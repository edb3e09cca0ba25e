/*
 * Declares an abstract base class that extends ServiceBase and implements IBusinessComponents by
 * redeclaring every interface operation as public abstract. The class holds no fields and no code
 * of its own, so all behaviour, state and call ordering come from the subclass that overrides
 * these members. C# requires an abstract class to supply every member of the interfaces it lists.
 * A signature added to or changed in IBusinessComponents without the matching change here
 * therefore stops this class from compiling.
 */
namespace ZaldeVio.Contracts.BusinessComponents;
/// <summary>
/// Because the class is abstract it cannot be instantiated; a subclass that leaves any one of these
/// members unoverridden must itself be declared abstract.
/// </summary>
public abstract class BusinessComponentsBase : ZaldeVio.Framework.ServiceContracts.ServiceBase, IBusinessComponents, ZaldeVio.Framework.ServiceContracts.IService
{
    public abstract string GetSessionContext(string name);
    /// <summary>
    /// The default false for persist is inserted at the call site from the static type the caller
    /// uses. IBusinessComponents declares the same default, so calls through either type agree only
    /// while both declarations keep the same value.
    /// </summary>
    public abstract bool SetSessionContext(string name, string value, bool persist = false);
    public abstract void ResetQuantity();
    public abstract int GetQuantity();
    public abstract int SetQuantity(int quantity);
    public abstract int GetQuantityOfNonVoidLines();
    public abstract int GetSelectedCurrency();
    public abstract int IsShowInBothCurrencies();
    public abstract bool AddQuantityDigit(int key);
    public abstract string GetLastSaleView();
    public abstract string GetCurrentView();
    public abstract int GetMobileOrderStatus();
    public abstract int GetOrderSrc();
    public abstract string GetViewOrderKey();
    public abstract bool SetCurrentView(string view);
    public abstract string GetGrillModifiers(int byteIndex);
    public abstract string GetGrillView();
    public abstract bool IsGrilling();
    public abstract string GetSaleItem(int saleLine, int type);
    public abstract int GetSaleType();
    public abstract string GetProductDescr();
    /// <summary>
    /// This member and the next are separate abstract members under distinct names, like the other
    /// With… variants further down. A subclass overrides each one on its own, and keeping their
    /// shared behaviour consistent is up to that subclass.
    /// </summary>
    public abstract System.Collections.Generic.IEnumerable<long> GetSaleItemCompsWithSaleLine(int saleLine);
    public abstract System.Collections.Generic.IEnumerable<long> GetSaleItemComps();
    public abstract string GetReductionContext();
    /// <summary>
    /// If an override returns a lazily evaluated sequence, its code runs only when the caller or a
    /// serializer enumerates the result, so exceptions surface then rather than at the call.
    /// </summary>
    public abstract System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> GetReportXML(string dataType);
    public abstract string GetPOSState();
    /// <summary>
    /// The default productCode is the string "0", not null or empty; a caller that omits the
    /// argument passes "0".
    /// </summary>
    public abstract string GetTenderDescr(string productCode = "0");
    public abstract string ShowCalculator();
    public abstract bool ValidateUser(string userId, string password, int securityLevel, string keepData);
    public abstract string GetUserInfoWithInfoType(string userId, int infoType);
    public abstract string GetUserInfo(string userId);
    /// <summary>
    /// With params, a caller that passes no extra strings gets an empty args array, but a caller
    /// that passes an explicit null gets args as null, so an override sees both cases.
    /// </summary>
    public abstract string GetSysMessage(string messageId, params string[] args);
    public abstract string GetScreenInfo(int screenNumber);
    public abstract int GetServiceIndex();
    public abstract string FindParamInSectionConfig(string parameter, string section);
    public abstract string FindParamInSectionWide(string parameter, string section);
    public abstract string GetBusinessLimitsParam(string parameter);
    public abstract int GetSelIndex();
    public abstract int GetSizeSel();
    /// <summary>
    /// The nullable return lets an override answer null as well as true or false, so callers test
    /// HasValue before reading the value.
    /// </summary>
    public abstract bool? StopResumeScreenTimeoutWithResume(bool resume);
    public abstract bool? StopResumeScreenTimeout();
    public abstract System.Collections.Generic.IEnumerable<string> ListNetworkResourcesWithTimeout(string resourceType, int timeout);
    public abstract System.Collections.Generic.IEnumerable<string> ListNetworkResources(string resourceType);
    /// <summary>
    /// SndRcvMessage has five fixed parameters before the params tail, so any extra strings in a
    /// call come after the timeout.
    /// </summary>
    public abstract System.Collections.Generic.IEnumerable<string> SndRcvMessage(string destination, int command, int payloadType, string payload, int timeout, params string[] args);
    public abstract string IterateProductDB(string userObj, string queryOption);
    /// <summary>
    /// This takes the same parameters as AssociateDynamicButtons plus a start and an end button.
    /// Each ComponentsInfo in components carries colour, bitmap and title strings and a ParamValues
    /// list.
    /// </summary>
    public abstract bool AssociateDynamicButtonsWithButtons(string screenType, int buttonCategory, int buttonWidth, string workflowName, string workflowParams, System.Collections.Generic.IEnumerable<ComponentsInfo> components, int startButton, int endButton);
    public abstract bool AssociateDynamicButtons(string screenType, int buttonCategory, int buttonWidth, string workflowName, string workflowParams, System.Collections.Generic.IEnumerable<ComponentsInfo> components);
    public abstract bool ForceCache();
    public abstract string GetSaleItemComponents();
    public abstract bool SetSizeSel();
    public abstract string GetManifestDate();
    public abstract string GetDataDir();
    public abstract string GetPosDbName();
    public abstract int GetLastAuthManagerID();
    public abstract int GetFPInfo(int info);
    public abstract string GetFPDateTime();
    public abstract string GetOrderKey();
    public abstract string GetBusinessDate(bool includeWay);
    public abstract string GetSaleTotalAmount();
    public abstract bool IsSaleRedeemableOnly();
    public abstract string GetSWPosList();
    public abstract bool IsPromoOrder();
    public abstract string GetCurrentDayPart();
    public abstract string GetExplodedSaleView();
    public abstract string GetNextDay(string date);
    public abstract string GetSaleStatus();
    public abstract string GetTrackSaleStatus();
    public abstract bool IsProductLANRAREL(long productCode);
    public abstract bool HasProductLANRAREL(int index);
    public abstract bool SetSavedManagerId();
    public abstract string GetSavedManagerId();
    public abstract string CheckPasswordExpiration(string managerId);
    public abstract int CheckPreviousPasswordNotAllowed(string managerId, string password);
    public abstract string GetMobileOrderingConfigVersion();
    public abstract string GetSaleTotalDueAmount();
    public abstract bool IsNextGenABSWithTimeOut(string abs, int timeout);
    public abstract bool IsNextGenABS(string abs);
    public abstract string GetMobileInvalidItems();
    public abstract int GetFVMVersion();
    public abstract string GetDeliverEarlierCurrentLine();
    public abstract int GetPrinterStatus(string rprServiceParam);
    public abstract bool ShowMessageOnALRIDEX(string queue, string text);
    public abstract string GetPaperlessLastSession();
    public abstract string GetPaperlessLastAccessKey();
    public abstract bool IsAvoidedCustomInfoByProductTicket(int ticket);
    public abstract bool SetAvoidedCustomInfoByProductTicket(int ticket, bool avoided);
    public abstract string GetCustomInfoByProductTicket(int ticket);
    public abstract bool IsLanrarelByProductTicket(int ticket);
    public abstract string GetNameByProductTicket(int ticket);
    public abstract string GetIndexedCompositionViewByProductTicket(int ticket);
    public abstract int GetProductTicketByIndex(int index);
    public abstract bool GetAllowCustomInfo();
    public abstract int GetMaxLengthCustomInfo();
    public abstract int GetSavedLanrarelProductTicket();
    public abstract int GetSelectedProductTicket();
    public abstract int GetEmptyCustomInfoLanrarelFromProductTicket(int ticket);
    public abstract bool IsValidProductTicket(int ticket);
    public abstract bool SaveProductTicket(int ticket);
    public abstract int GetProductCodeByProductTicket(int ticket);
    /// <summary>
    /// With params object[], the compiler accepts any mix of argument types, so the types and count
    /// of args can only be checked at runtime by the override.
    /// </summary>
    public abstract string SetSaleIndex(params object[] args);
    public abstract string GetTinInfoFromSale();
    public abstract bool GetShowFiscalInformation();
    public abstract bool GetWasModified();
    /// <summary>
    /// Unlike the other setters in this class, it returns bool?, so callers may receive null as
    /// well as true or false.
    /// </summary>
    public abstract bool? SetPrintFiscalInformation(bool printInfo);
    public abstract string GetPrintFiscalInformation();
    public abstract string CalculateDonationValue(long productCode, string tempPrice, string type);
    public abstract string GetPromotionSteps(string promotionId);
    public abstract string GetOfferSteps(string offerId, string customerId);
    public abstract string GetGlobalPromotions(string customerId);
    public abstract string ValidateBarcodeOffer(string customerId);
    public abstract string ValidateOffer(string customerId);
    public abstract string GetFormattedGrillView();
    public abstract string GetProductName(long productCode, int nameType);
    public abstract bool ProductContainsTag(long productCode, string tag);
    public abstract string GetOSDateAndTime();
    /// <summary>
    /// The parameter is named objects here and args in IBusinessComponents. A call using a named
    /// argument must use the name from the static type it is made through.
    /// </summary>
    public abstract bool ExecuteCoreBc(string cmd, params object[] objects);
    /// <summary>
    /// An enum parameter accepts any int cast to WayBcMethods, so values outside the defined 0–53
    /// range reach the override unless it checks them.
    /// </summary>
    public abstract bool ExecuteWayBc(int np61ContextId, WayBcMethods wayBcMethod, params object[] args);
    /// <summary>
    /// From here to the end, each member adds one or more parameters to a member declared earlier,
    /// under a new name rather than as an overload.
    /// </summary>
    public abstract string GetLastSaleViewWithTransactionKindMask(int transactionKindMask);
    public abstract string GetCurrentViewWithTransactionKindMask(int transactionKindMask);
    public abstract string GetGrillModifiersWithItemIndex(int byteIndex, int itemIndex);
    public abstract string GetProductDescrWithProductCode(long productCode);
    public abstract string ShowCalculatorWithMessage(string message);
    public abstract string ShowCalculatorWithMessageAndFormat(string message, string format);
    public abstract bool ForceCacheWithProductCode(long productCode);
    public abstract string GetSaleItemComponentsWithSaleLine(int saleLine);
    public abstract bool SetSizeSelWithSizeSelection(int sizeSelection);
    public abstract string GetExplodedSaleViewWithTransactionKind(int transactionKind);
    /// <summary>
    /// All eight parameters are strings and positional, so swapping two arguments still compiles
    /// and only shows up as wrong behaviour at runtime.
    /// </summary>
    public abstract System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> GetReportXMLWithOptions(string dataType, string script, string flags, string custParams, string podType, string serviceList, string posList, string repDate);
    /// <summary>
    /// Each ShowMessageOnALRIDEX variant is its own abstract member, so overriding the short form
    /// does not affect the longer ones; a subclass routes them to shared code itself if it needs
    /// one behaviour.
    /// </summary>
    public abstract bool ShowMessageOnALRIDEXWithFont(string queue, string text, string font);
    public abstract bool ShowMessageOnALRIDEXWithFontColor(string queue, string text, string font, string color);
    public abstract bool ShowMessageOnALRIDEXWithFontColorExpiration(string queue, string text, string font, string color, string expiration);
    public abstract bool ShowMessageOnALRIDEXWithFontColorExpirationDisplayedTime(string queue, string text, string font, string color, string expiration, string displayedTime);
    /// <summary>
    /// The ShowMessageOnALRIDEX overloads each add one more trailing string. This one takes all of
    /// them: font, color, expiration, displayed time and not-displayed time.
    /// </summary>
    public abstract bool ShowMessageOnALRIDEXWithFontColorExpirationDisplayedTimeNotDisplayedTime(string queue, string text, string font, string color, string expiration, string displayedTime, string notDisplayedTime);
}
