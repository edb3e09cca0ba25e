/*
 * Most of this class turns the IBusinessComponents contract into calls on IBusinessObjectCaller.
 * Each method sends a fixed command name and its own arguments through Call and gets a string
 * back. Methods declared to return string hand that reply back unchanged. Methods with int or bool
 * results parse it with TryParse, and collection or nullable results use the TryConvertTo
 * extension. Every failed conversion goes to EvaluateConversion, which logs the raw reply together
 * with the lazily computed node name and then throws FormatException. The session methods use
 * SessionContextCaller instead, and ExecuteCoreBc and ExecuteWayBc use their own callers, so all
 * imports must be in place before any of these methods runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Newtonsoft.Json;
using ZaldeVio.Contracts.BusinessComponents;
using ZaldeVio.Framework;
using ZaldeVio.Lib.NP6HttpBridge;
using ZaldeVio.Plugin.BusinessComponents.Callers;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.BusinessComponents.Extensions;

namespace ZaldeVio.Plugin.BusinessComponents
{
    /// <summary>
    /// MEF registers this class under the IBusinessComponents contract. The container fills the
    /// [Import] properties below only after the constructor has run, so nothing in the constructor
    /// can use them.
    /// </summary>
    [Export(typeof(IBusinessComponents))]
    public class BusinessComponentsPlugin : BusinessComponentsBase
    {
        #region fields
        /// <summary>
        /// Holds the factory for NodeName and runs it at most once. Whatever is computed on the
        /// first read is kept, so a later change to PluginContext.NodeName is not picked up.
        /// </summary>
        readonly Lazy<string> _nodeName;
        #endregion

        #region properties
        /// <summary>
        /// The first read runs GetNodeName, which dereferences PluginContext. If that read happens
        /// before PluginContext is imported, the Lazy created with a factory caches the resulting
        /// exception and rethrows it on every later read as well.
        /// </summary>
        public string NodeName => _nodeName.Value;

        #region Composition
        /// <summary>
        /// Receives the command name and arguments for nearly every method below and returns the
        /// raw string reply that those methods pass on or parse.
        /// </summary>
        [Import]
        public IBusinessObjectCaller BusinessObjectCaller { get; set; }

        /// <summary>
        /// Used only by ExecuteCoreBc, which returns this caller's bool directly without any
        /// parsing.
        /// </summary>
        [Import]
        public ICoreBusinessComponentCaller CoreBusinessComponentCaller { get; set; }

        /// <summary>
        /// Used only by ExecuteWayBc, which passes the context id through and turns the enum
        /// argument into a string.
        /// </summary>
        [Import]
        public IWayBusinessComponentCaller WayBusinessComponentCaller { get; set; }

        /// <summary>
        /// Backs GetSessionContext and SetSessionContext. Nothing else in the class touches it.
        /// </summary>
        [Import]
        public ISessionContextCaller SessionContextCaller { get; set; }

        /// <summary>
        /// Read only inside GetNodeName, and only once, because of the Lazy wrapper.
        /// </summary>
        [Import]
        public IPluginContext PluginContext { get; set; }

        /// <summary>
        /// The constructor assigns EmptyLogger here, so EvaluateConversion has a logger to write to
        /// even if no ILogger is imported. An import that is satisfied replaces that default
        /// through this setter.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        #endregion

        /// <summary>
        /// Exposes the descriptor table held by Logs, the same class that defines
        /// ErrorConvertingBusinessObjectResult, which EvaluateConversion writes.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable => Logs.GetTable();
        #endregion

        #region constructors

        public BusinessComponentsPlugin()
        {
            // Only the factory delegate is stored here. GetNodeName is not called now, which
            // matters because PluginContext is still null at this point.
            _nodeName = new Lazy<string>(GetNodeName);
            // Gives Logger a non-null default before composition happens, so a missing logger
            // import does not turn a conversion failure into a NullReferenceException.
            Logger = EmptyLogger.Instance;
        }
        #endregion

        /// <summary>
        /// Lowercases the context's node name using invariant culture, so "POS01" becomes "pos01"
        /// whatever the machine's culture is. A null, empty or whitespace-only name gives an empty
        /// string instead of throwing.
        /// </summary>
        private string GetNodeName()
        {
            if (!string.IsNullOrWhiteSpace(PluginContext.NodeName)) return PluginContext.NodeName.ToLower(CultureInfo.InvariantCulture);
            return string.Empty;
        }

        /// <summary>
        /// Delegates to SessionContextCaller.Get with no conversion and no error check, so its
        /// reply is returned as is.
        /// </summary>
        public override string GetSessionContext(string name)
        {
            return SessionContextCaller.Get(name);
        }

        /// <summary>
        /// Passes persist through unchanged. It defaults to false when the caller omits it, and the
        /// bool reply is not checked here.
        /// </summary>
        public override bool SetSessionContext(string name, string value, bool persist = false)
        {
            return SessionContextCaller.Set(name, value, persist);
        }

        #region

        /// <summary>
        /// Sends the command and discards any reply, so no conversion error can come from this
        /// method.
        /// </summary>
        public override void ResetQuantity()
        {
            BusinessObjectCaller.Call("resetQuantity");
        }

        /// <summary>
        /// Shows the int pattern used throughout this class. A reply of " 7 " parses to 7, because
        /// int.TryParse with the current culture allows surrounding whitespace and a sign. A reply
        /// of "7.0", "" or null fails, and EvaluateConversion throws before the zero held in
        /// quantity could be returned.
        /// </summary>
        public override int GetQuantity()
        {
            var boResult = BusinessObjectCaller.Call("getQuantity");
            var conversionResult = int.TryParse(boResult, out var quantity);
            // quantity.GetType() always gives System.Int32 here, because quantity is an int. It
            // only names the target type in the log entry and in the exception message.
            EvaluateConversion(conversionResult, boResult, quantity.GetType());
            return quantity;
        }

        /// <summary>
        /// The return value is whatever the reply parses to, not the quantity passed in. If the
        /// reply reports a different value, that value is what comes back.
        /// </summary>
        public override int SetQuantity(int quantity)
        {
            var boResult = BusinessObjectCaller.Call("setQuantity", quantity);
            var conversionResult = int.TryParse(boResult, out var newQuantity);
            EvaluateConversion(conversionResult, boResult, newQuantity.GetType());
            return newQuantity;
        }

        public override int GetQuantityOfNonVoidLines()
        {
            var boResult = BusinessObjectCaller.Call("getQuantityOfNonVoidLines");
            var conversionResult = int.TryParse(boResult, out var quantityOfNonVoidLines);
            EvaluateConversion(conversionResult, boResult, quantityOfNonVoidLines.GetType());
            return quantityOfNonVoidLines;
        }

        public override int GetSelectedCurrency()
        {
            var boResult = BusinessObjectCaller.Call("GetSelectedCurrency");
            var conversionResult = int.TryParse(boResult, out var selectedCurrency);
            EvaluateConversion(conversionResult, boResult, selectedCurrency.GetType());
            return selectedCurrency;
        }

        /// <summary>
        /// Despite the Is prefix, the reply is parsed as an int. Integer text such as "1" works,
        /// while "True" fails the parse and throws FormatException.
        /// </summary>
        public override int IsShowInBothCurrencies()
        {
            var boResult = BusinessObjectCaller.Call("isShowInBothCurrencies");
            var conversionResult = int.TryParse(boResult, out var isShowInBothCurrencies);
            EvaluateConversion(conversionResult, boResult, isShowInBothCurrencies.GetType());
            return isShowInBothCurrencies;
        }

        /// <summary>
        /// Shows the bool pattern. bool.TryParse accepts "True" or "false" in any letter case with
        /// surrounding whitespace. Replies such as "1" or "yes" fail, so EvaluateConversion throws
        /// instead of returning false.
        /// </summary>
        public override bool AddQuantityDigit(int key)
        {
            var boResult = BusinessObjectCaller.Call("addQuantityDigit", key);
            var conversionResult = bool.TryParse(boResult, out var addQuantityDigit);
            EvaluateConversion(conversionResult, boResult, addQuantityDigit.GetType());
            return addQuantityDigit;
        }

        /// <summary>
        /// String-returning methods like this one do no parsing and never call EvaluateConversion.
        /// Whatever Call returns, including an empty reply, reaches the caller unchanged.
        /// </summary>
        public override string GetLastSaleView()
        {
            return BusinessObjectCaller.Call("getLastSaleView");
        }

        public override string GetCurrentView()
        {
            return BusinessObjectCaller.Call("getCurrentView");
        }

        public override int GetMobileOrderStatus()
        {
            var boResult = BusinessObjectCaller.Call("GetMobileOrderStatus");
            var conversionResult = int.TryParse(boResult, out var mobileOrderStatus);
            EvaluateConversion(conversionResult, boResult, mobileOrderStatus.GetType());
            return mobileOrderStatus;
        }

        public override int GetOrderSrc()
        {
            var boResult = BusinessObjectCaller.Call("GetOrderSrc");
            var conversionResult = int.TryParse(boResult, out var orderSrc);
            EvaluateConversion(conversionResult, boResult, orderSrc.GetType());
            return orderSrc;
        }

        public override string GetViewOrderKey()
        {
            return BusinessObjectCaller.Call("GetViewOrderKey");
        }

        /// <summary>
        /// Returns the parsed bool from the reply, not the view that was sent. A reply that cannot
        /// be parsed throws rather than being treated as false.
        /// </summary>
        public override bool SetCurrentView(string view)
        {
            var boResult = BusinessObjectCaller.Call("setCurrentView", view);
            var conversionResult = bool.TryParse(boResult, out var currentView);
            EvaluateConversion(conversionResult, boResult, currentView.GetType());
            return currentView;
        }

        /// <summary>
        /// Sends only byteIndex. GetGrillModifiersWithItemIndex sends the same command with
        /// itemIndex added after it.
        /// </summary>
        public override string GetGrillModifiers(int byteIndex)
        {
            return BusinessObjectCaller.Call("getGrillModifiers", byteIndex);
        }

        public override string GetGrillView()
        {
            return BusinessObjectCaller.Call("getGrillView");
        }

        public override bool IsGrilling()
        {
            var boResult = BusinessObjectCaller.Call("isGrilling");
            var conversionResult = bool.TryParse(boResult, out var isGrilling);
            EvaluateConversion(conversionResult, boResult, isGrilling.GetType());
            return isGrilling;
        }

        /// <summary>
        /// Both ints are sent in the order saleLine, then type, and the reply is returned unparsed.
        /// </summary>
        public override string GetSaleItem(int saleLine, int type)
        {
            return BusinessObjectCaller.Call("getSaleItem", saleLine, type);
        }

        public override int GetSaleType()
        {
            var boResult = BusinessObjectCaller.Call("getSaleType");
            var conversionResult = int.TryParse(boResult, out var saleType);
            EvaluateConversion(conversionResult, boResult, saleType.GetType());
            return saleType;
        }

        public override string GetProductDescr()
        {
            return BusinessObjectCaller.Call("getProductDescr");
        }

        /// <summary>
        /// Sends the same command as GetSaleItemComps, with saleLine added. Because the out value
        /// is nullable, typeof supplies the type for the error message rather than calling GetType
        /// on a result that may be null.
        /// </summary>
        public override IEnumerable<long>? GetSaleItemCompsWithSaleLine(int saleLine)
        {
            var boResult = BusinessObjectCaller.Call("getSaleItemComps", saleLine);
            // Whether the reply counts as convertible is decided entirely by the TryConvertTo
            // extension. A false result from it is the only thing that triggers the exception in
            // the next step.
            var conversionResult = boResult.TryConvertTo(out IEnumerable<long>? saleItemComps);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<long>));
            return saleItemComps;
        }

        public override IEnumerable<long>? GetSaleItemComps()
        {
            var boResult = BusinessObjectCaller.Call("getSaleItemComps");
            var conversionResult = boResult.TryConvertTo(out IEnumerable<long>? saleItemComps);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<long>));
            return saleItemComps;
        }

        public override string GetReductionContext()
        {
            return BusinessObjectCaller.Call("getReductionContext");
        }

        /// <summary>
        /// Sends only dataType. GetReportXMLWithOptions sends the same command with seven more
        /// strings, and both go through the same conversion to IEnumerable&lt;XElement&gt;.
        /// </summary>
        public override IEnumerable<XElement>? GetReportXML(string dataType)
        {
            var boResult = BusinessObjectCaller.Call("getReportXML", dataType);
            var conversionResult = boResult.TryConvertTo(out IEnumerable<XElement>? reportXML);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<XElement>));
            return reportXML;
        }

        public override string GetPOSState()
        {
            return BusinessObjectCaller.Call("getPOSState");
        }

        /// <summary>
        /// When the caller omits productCode, the string "0" is sent, so the command always
        /// receives exactly one argument.
        /// </summary>
        public override string GetTenderDescr(string productCode = "0")
        {
            return BusinessObjectCaller.Call("getTenderDescr", productCode);
        }

        public override string ShowCalculator()
        {
            return BusinessObjectCaller.Call("showCalculator");
        }

        /// <summary>
        /// All four arguments are sent in declaration order. A reply that is not bool text throws
        /// FormatException instead of returning false, so callers must handle the exception
        /// separately from a failed validation.
        /// </summary>
        public override bool ValidateUser(string userId,
            string password,
            int securityLevel,
            string keepData)
        {
            var boResult = BusinessObjectCaller.Call("validateUser", userId, password,
                securityLevel, keepData);
            var conversionResult = bool.TryParse(boResult, out var validateUser);
            EvaluateConversion(conversionResult, boResult, validateUser.GetType());
            return validateUser;
        }

        /// <summary>
        /// Sends the same command as GetUserInfo, with infoType added after userId.
        /// </summary>
        public override string GetUserInfoWithInfoType(string userId, int infoType)
        {
            return BusinessObjectCaller.Call("getUserInfo", userId, infoType);
        }

        public override string GetUserInfo(string userId)
        {
            return BusinessObjectCaller.Call("getUserInfo", userId);
        }

        public override string GetSysMessage(string messageId, params string[] args)
        {
            // Builds one flat array with messageId first. For example, messageId "M1" with args
            // ["a","b"] becomes ["M1","a","b"], so args are sent as separate arguments and not as
            // one nested array.
            return BusinessObjectCaller.Call("getSysMessage", new object[] { messageId }.Concat(args).ToArray());
        }

        public override string GetScreenInfo(int screenNumber)
        {
            return BusinessObjectCaller.Call("getScreenInfo", screenNumber);
        }

        /// <summary>
        /// Same int pattern as GetQuantity. An empty or non-numeric reply throws, and zero is never
        /// returned as a fallback.
        /// </summary>
        public override int GetServiceIndex()
        {
            var boResult = BusinessObjectCaller.Call("getServiceIndex");
            var conversionResult = int.TryParse(boResult, out var serviceIndex);
            EvaluateConversion(conversionResult, boResult, serviceIndex.GetType());
            return serviceIndex;
        }

        /// <summary>
        /// Both strings are sent as given, parameter first and section second.
        /// FindParamInSectionWide uses the same order with a different command.
        /// </summary>
        public override string FindParamInSectionConfig(string parameter, string section)
        {
            return BusinessObjectCaller.Call("findParamInSectionConfig", parameter, section);
        }

        public override string FindParamInSectionWide(string parameter, string section)
        {
            return BusinessObjectCaller.Call("findParamInSectionWide", parameter, section);
        }

        public override string GetBusinessLimitsParam(string parameter)
        {
            return BusinessObjectCaller.Call("getBusinessLimitsParam", parameter);
        }

        public override int GetSelIndex()
        {
            var boResult = BusinessObjectCaller.Call("getSelIndex");
            var conversionResult = int.TryParse(boResult, out var selIndex);
            EvaluateConversion(conversionResult, boResult, selIndex.GetType());
            return selIndex;
        }

        public override int GetSizeSel()
        {
            var boResult = BusinessObjectCaller.Call("getSizeSel");
            var conversionResult = int.TryParse(boResult, out var sizeSel);
            EvaluateConversion(conversionResult, boResult, sizeSel.GetType());
            return sizeSel;
        }

        /// <summary>
        /// Sends resume to the same command that StopResumeScreenTimeout sends with no arguments.
        /// Both convert the reply to bool? through TryConvertTo and pass typeof(bool?) for error
        /// reporting.
        /// </summary>
        public override bool? StopResumeScreenTimeoutWithResume(bool resume)
        {
            var boResult = BusinessObjectCaller.Call("stopResumeScreenTimeout", resume);
            var conversionResult = boResult.TryConvertTo(out bool? stopResumeScreenTimeout);
            EvaluateConversion(conversionResult, boResult, typeof(bool?));
            return stopResumeScreenTimeout;
        }

        public override bool? StopResumeScreenTimeout()
        {
            var boResult = BusinessObjectCaller.Call("stopResumeScreenTimeout");
            var conversionResult = boResult.TryConvertTo(out bool? stopResumeScreenTimeout);
            EvaluateConversion(conversionResult, boResult, typeof(bool?));
            return stopResumeScreenTimeout;
        }

        /// <summary>
        /// Sends the same command as ListNetworkResources, with timeout added after resourceType.
        /// </summary>
        public override IEnumerable<string>? ListNetworkResourcesWithTimeout(string resourceType, int timeout)
        {
            var boResult = BusinessObjectCaller.Call("listNetworkResources",
                resourceType, timeout);
            var conversionResult = boResult.TryConvertTo(out IEnumerable<string>? listNetworkResources);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<string>));
            return listNetworkResources;
        }

        public override IEnumerable<string>? ListNetworkResources(string resourceType)
        {
            var boResult = BusinessObjectCaller.Call("listNetworkResources", resourceType);
            var conversionResult = boResult.TryConvertTo(out IEnumerable<string>? listNetworkResources);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<string>));
            return listNetworkResources;
        }

        public override IEnumerable<string>? SndRcvMessage(string destination, int command, int payloadType,
            string payload, int timeout, params string[] args)
        {
            // Unlike GetSysMessage, args is not merged into a flat array here. It is handed to
            // Call as one more argument after timeout.
            var boResult = BusinessObjectCaller.Call("sndRcvMessage", destination, command, payloadType, payload,
                timeout, args);
            var conversionResult = boResult.TryConvertTo(out IEnumerable<string>? sndRcvMessage);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<string>));
            return sndRcvMessage;
        }

        public override string IterateProductDB(string userObj, string queryOption)
        {
            return BusinessObjectCaller.Call("iterateProductDB", userObj, queryOption);
        }

        public override bool AssociateDynamicButtonsWithButtons(string screenType, int buttonCategory, int buttonWidth,
            string workflowName, string workflowParams, IEnumerable<ComponentsInfo> components, int startButton,
            int endButton)
        {
            // Both AssociateDynamicButtons overloads send the same wrapper command. This one adds
            // startButton and endButton after components, and components is passed as a single
            // object, not expanded.
            var associateDynamicButtonsResult = BusinessObjectCaller.Call("associateDynamicButtonsWrapper", screenType,
                buttonCategory, buttonWidth, workflowName, workflowParams, components, startButton, endButton);
            var conversionResult = bool.TryParse(associateDynamicButtonsResult, out var dynamicButtonsWithButtons);
            EvaluateConversion(conversionResult, associateDynamicButtonsResult, dynamicButtonsWithButtons.GetType());
            return dynamicButtonsWithButtons;
        }

        public override bool AssociateDynamicButtons(string screenType, int buttonCategory, int buttonWidth, string workflowName,
            string workflowParams, IEnumerable<ComponentsInfo> components)
        {
            // Sends the same six leading arguments as AssociateDynamicButtonsWithButtons, without
            // the start and end buttons.
            var associateDynamicButtonsResult = BusinessObjectCaller.Call("associateDynamicButtonsWrapper", screenType,
                buttonCategory, buttonWidth, workflowName, workflowParams, components);
            var conversionResult = bool.TryParse(associateDynamicButtonsResult, out var associateDynamicButtons);
            EvaluateConversion(conversionResult, associateDynamicButtonsResult, associateDynamicButtons.GetType());
            return associateDynamicButtons;
        }

        /// <summary>
        /// Sends no product code. ForceCacheWithProductCode sends the same command with the code
        /// added.
        /// </summary>
        public override bool ForceCache()
        {
            var boResult = BusinessObjectCaller.Call("forceCache");
            var conversionResult = bool.TryParse(boResult, out var forceCache);
            EvaluateConversion(conversionResult, boResult, forceCache.GetType());
            return forceCache;
        }

        public override string GetSaleItemComponents()
        {
            return BusinessObjectCaller.Call("getSaleItemComponents");
        }

        /// <summary>
        /// Takes no selection, so only the command is sent. SetSizeSelWithSizeSelection adds the
        /// index, and both parse a bool reply.
        /// </summary>
        public override bool SetSizeSel()
        {
            var boResult = BusinessObjectCaller.Call("setSizeSel");
            var conversionResult = bool.TryParse(boResult, out var setSizeSel);
            EvaluateConversion(conversionResult, boResult, setSizeSel.GetType());
            return setSizeSel;
        }

        public override string GetManifestDate()
        {
            return BusinessObjectCaller.Call("getManifestDate");
        }

        public override string GetDataDir()
        {
            return BusinessObjectCaller.Call("getDataDir");
        }

        public override string GetPosDbName()
        {
            return BusinessObjectCaller.Call("getPosDbName");
        }

        /// <summary>
        /// Same int pattern. The parsed value is named lastAuthManagerId, but the value is taken
        /// from the reply as a number, unlike GetSavedManagerId, which returns the raw string.
        /// </summary>
        public override int GetLastAuthManagerID()
        {
            var boResult = BusinessObjectCaller.Call("getLastAuthManagerID");
            var conversionResult = int.TryParse(boResult, out var lastAuthManagerId);
            EvaluateConversion(conversionResult, boResult, lastAuthManagerId.GetType());
            return lastAuthManagerId;
        }

        /// <summary>
        /// Sends info as an int and parses the reply as an int. Non-integer text throws.
        /// </summary>
        public override int GetFPInfo(int info)
        {
            var boResult = BusinessObjectCaller.Call("getFPInfo", info);
            var conversionResult = int.TryParse(boResult, out var fpInfo);
            EvaluateConversion(conversionResult, boResult, fpInfo.GetType());
            return fpInfo;
        }

        public override string GetFPDateTime()
        {
            return BusinessObjectCaller.Call("getFPDateTime");
        }

        public override string GetOrderKey()
        {
            return BusinessObjectCaller.Call("getOrderKey");
        }

        public override string GetBusinessDate(bool includeWay)
        {
            // The flag is sent as text produced by the ToLowerString extension, whereas methods
            // such as StopResumeScreenTimeoutWithResume pass their bool argument as is.
            return BusinessObjectCaller.Call("getBusinessDate", includeWay.ToLowerString());
        }

        public override string GetSaleTotalAmount()
        {
            return BusinessObjectCaller.Call("getSaleTotalAmount");
        }

        public override bool IsSaleRedeemableOnly()
        {
            var boResult = BusinessObjectCaller.Call("isSaleRedeemableOnly");
            var conversionResult = bool.TryParse(boResult, out var saleIsRedeemableOnly);
            EvaluateConversion(conversionResult, boResult, saleIsRedeemableOnly.GetType());
            return saleIsRedeemableOnly;
        }

        public override string GetSWPosList()
        {
            return BusinessObjectCaller.Call("getSWPosList");
        }

        public override bool IsPromoOrder()
        {
            var boResult = BusinessObjectCaller.Call("isPromoOrder");
            var conversionResult = bool.TryParse(boResult, out var isPromoOrder);
            EvaluateConversion(conversionResult, boResult, isPromoOrder.GetType());
            return isPromoOrder;
        }

        public override string GetCurrentDayPart()
        {
            return BusinessObjectCaller.Call("getCurrentDayPart");
        }

        public override string GetExplodedSaleView()
        {
            return BusinessObjectCaller.Call("getExplodedSaleView");
        }

        public override string GetNextDay(string date)
        {
            return BusinessObjectCaller.Call("getNextDay", date);
        }

        public override string GetSaleStatus()
        {
            return BusinessObjectCaller.Call("getSaleStatus");
        }

        public override string GetTrackSaleStatus()
        {
            return BusinessObjectCaller.Call("GetTrackSaleStatus");
        }

        public override bool IsProductLANRAREL(long productCode)
        {
            // The product code is sent as an invariant-culture string, not as a long.
            // ProductContainsTag and GetProductName do the same, while CalculateDonationValue and
            // GetProductDescrWithProductCode pass the long directly.
            var boResult = BusinessObjectCaller.Call("isProductLANRAREL",
                productCode.ToInvariantString());
            var conversionResult = bool.TryParse(boResult, out var isProductLANRAREL);
            EvaluateConversion(conversionResult, boResult, isProductLANRAREL.GetType());
            return isProductLANRAREL;
        }

        public override bool HasProductLANRAREL(int index)
        {
            // Takes an int index instead of a product code, so no string formatting is needed
            // before the call.
            var boResult = BusinessObjectCaller.Call("hasProductLANRAREL", index);
            var conversionResult = bool.TryParse(boResult, out var hasProductLANRAREL);
            EvaluateConversion(conversionResult, boResult, hasProductLANRAREL.GetType());
            return hasProductLANRAREL;
        }

        public override bool SetSavedManagerId()
        {
            var boResult = BusinessObjectCaller.Call("setSavedManagerId");
            var conversionResult = bool.TryParse(boResult, out var savedManagerId);
            EvaluateConversion(conversionResult, boResult, savedManagerId.GetType());
            return savedManagerId;
        }

        public override string GetSavedManagerId()
        {
            return BusinessObjectCaller.Call("getSavedManagerId");
        }

        public override string CheckPasswordExpiration(string managerId)
        {
            return BusinessObjectCaller.Call("checkPasswordExpiration", managerId);
        }

        /// <summary>
        /// The reply is parsed as an int, not a bool. Integer text is required, and anything else
        /// throws FormatException.
        /// </summary>
        public override int CheckPreviousPasswordNotAllowed(string managerId, string password)
        {
            var boResult = BusinessObjectCaller.Call("checkPreviousPasswordNotAllowed",
                managerId, password);
            var conversionResult = int.TryParse(boResult, out var passwordNotAllowed);
            EvaluateConversion(conversionResult, boResult, passwordNotAllowed.GetType());
            return passwordNotAllowed;
        }

        public override string GetMobileOrderingConfigVersion()
        {
            return BusinessObjectCaller.Call("GetMobileOrderingConfigVersion");
        }

        public override string GetSaleTotalDueAmount()
        {
            return BusinessObjectCaller.Call("getSaleTotalDueAmount");
        }

        public override bool IsNextGenABSWithTimeOut(string abs, int timeout)
        {
            // Sends the same command as IsNextGenABS, with timeout added after abs.
            var boResult = BusinessObjectCaller.Call("isNextGenABS", abs, timeout);
            var conversionResult = bool.TryParse(boResult, out var isNextGenABS);
            EvaluateConversion(conversionResult, boResult, isNextGenABS.GetType());
            return isNextGenABS;
        }

        public override bool IsNextGenABS(string abs)
        {
            var boResult = BusinessObjectCaller.Call("isNextGenABS", abs);
            var conversionResult = bool.TryParse(boResult, out var isNextGenABS);
            EvaluateConversion(conversionResult, boResult, isNextGenABS.GetType());
            return isNextGenABS;
        }

        public override string GetMobileInvalidItems()
        {
            return BusinessObjectCaller.Call("getMobileInvalidItems");
        }

        public override int GetFVMVersion()
        {
            var boResult = BusinessObjectCaller.Call("getFVMVersion");
            var conversionResult = int.TryParse(boResult, out var fvmVersion);
            EvaluateConversion(conversionResult, boResult, fvmVersion.GetType());
            return fvmVersion;
        }

        public override string GetDeliverEarlierCurrentLine()
        {
            return BusinessObjectCaller.Call("getDeliverEarlierCurrentLine");
        }

        /// <summary>
        /// The parameter is sent as given. The status comes back as an int parsed from the reply,
        /// and non-integer text throws.
        /// </summary>
        public override int GetPrinterStatus(string rprServiceParam)
        {
            var boResult = BusinessObjectCaller.Call("getPrinterStatus", rprServiceParam);
            var conversionResult = int.TryParse(boResult, out var printerStatus);
            EvaluateConversion(conversionResult, boResult, printerStatus.GetType());
            return printerStatus;
        }

        public override bool ShowMessageOnALRIDEX(string queue, string text)
        {
            // The base form of the command, with only queue and text. The overloads further down
            // append font, color, expiration, displayedTime and notDisplayedTime, in that order.
            var boResult = BusinessObjectCaller.Call("showMessageOnALRIDEX", queue, text);
            var conversionResult = bool.TryParse(boResult, out var showMessage);
            EvaluateConversion(conversionResult, boResult, showMessage.GetType());
            return showMessage;
        }

        public override string GetPaperlessLastSession()
        {
            return BusinessObjectCaller.Call("getPaperlessLastSession");
        }

        public override string GetPaperlessLastAccessKey()
        {
            return BusinessObjectCaller.Call("getPaperlessLastAccessKey");
        }

        public override bool IsAvoidedCustomInfoByProductTicket(int ticket)
        {
            // The product-ticket methods that follow all send the ticket as an int and use the
            // same command name as their own method name. They differ only in whether the reply is
            // returned raw, parsed as bool, or parsed as int.
            var boResult = BusinessObjectCaller.Call("IsAvoidedCustomInfoByProductTicket", ticket);
            var conversionResult = bool.TryParse(boResult, out var isAvoidedCustomInfoByProductTicket);
            EvaluateConversion(conversionResult, boResult, isAvoidedCustomInfoByProductTicket.GetType());
            return isAvoidedCustomInfoByProductTicket;
        }

        public override bool SetAvoidedCustomInfoByProductTicket(int ticket, bool avoided)
        {
            // Sends ticket and then avoided, in that order. The returned bool is parsed from the
            // reply, not echoed from avoided.
            var boResult = BusinessObjectCaller.Call("SetAvoidedCustomInfoByProductTicket", ticket, avoided);
            var conversionResult = bool.TryParse(boResult, out var setAvoidedCustomInfoByProductTicket);
            EvaluateConversion(conversionResult, boResult, setAvoidedCustomInfoByProductTicket.GetType());
            return setAvoidedCustomInfoByProductTicket;
        }

        public override string GetCustomInfoByProductTicket(int ticket)
        {
            return BusinessObjectCaller.Call("GetCustomInfoByProductTicket", ticket);
        }

        public override bool IsLanrarelByProductTicket(int ticket)
        {
            var boResult = BusinessObjectCaller.Call("IsLanrarelByProductTicket", ticket);
            var conversionResult = bool.TryParse(boResult, out var isLanrarelByProductTicket);
            EvaluateConversion(conversionResult, boResult, isLanrarelByProductTicket.GetType());
            return isLanrarelByProductTicket;
        }

        public override string GetNameByProductTicket(int ticket)
        {
            return BusinessObjectCaller.Call("GetNameByProductTicket", ticket);
        }

        public override string GetIndexedCompositionViewByProductTicket(int ticket)
        {
            return BusinessObjectCaller.Call("GetIndexedCompositionViewByProductTicket", ticket);
        }

        /// <summary>
        /// Maps an index to a ticket. The reply must be integer text, or FormatException is thrown.
        /// </summary>
        public override int GetProductTicketByIndex(int index)
        {
            var boResult = BusinessObjectCaller.Call("GetProductTicketByIndex", index);
            var conversionResult = int.TryParse(boResult, out var productTicketByIndex);
            EvaluateConversion(conversionResult, boResult, productTicketByIndex.GetType());
            return productTicketByIndex;
        }

        public override bool GetAllowCustomInfo()
        {
            var boResult = BusinessObjectCaller.Call("GetAllowCustomInfo");
            var conversionResult = bool.TryParse(boResult, out var allowCustomInfo);
            EvaluateConversion(conversionResult, boResult, allowCustomInfo.GetType());
            return allowCustomInfo;
        }

        public override int GetMaxLengthCustomInfo()
        {
            var boResult = BusinessObjectCaller.Call("GetMaxLengthCustomInfo");
            var conversionResult = int.TryParse(boResult, out var maxLengthCustomInfo);
            EvaluateConversion(conversionResult, boResult, maxLengthCustomInfo.GetType());
            return maxLengthCustomInfo;
        }

        public override int GetSavedLanrarelProductTicket()
        {
            var boResult = BusinessObjectCaller.Call("GetSavedLanrarelProductTicket");
            var conversionResult = int.TryParse(boResult, out var savedLanrarelProductTicket);
            EvaluateConversion(conversionResult, boResult, savedLanrarelProductTicket.GetType());
            return savedLanrarelProductTicket;
        }

        public override int GetSelectedProductTicket()
        {
            var boResult = BusinessObjectCaller.Call("GetSelectedProductTicket");
            var conversionResult = int.TryParse(boResult, out var selectedProductTicket);
            EvaluateConversion(conversionResult, boResult, selectedProductTicket.GetType());
            return selectedProductTicket;
        }

        public override int GetEmptyCustomInfoLanrarelFromProductTicket(int ticket)
        {
            var boResult = BusinessObjectCaller.Call("GetEmptyCustomInfoLanrarelFromProductTicket", ticket);
            var conversionResult = int.TryParse(boResult, out var emptyCustomInfoLanrarelFromProductTicket);
            EvaluateConversion(conversionResult, boResult, emptyCustomInfoLanrarelFromProductTicket.GetType());
            return emptyCustomInfoLanrarelFromProductTicket;
        }

        public override bool IsValidProductTicket(int ticket)
        {
            var boResult = BusinessObjectCaller.Call("IsValidProductTicket", ticket);
            var conversionResult = bool.TryParse(boResult, out var isValidProductTicket);
            EvaluateConversion(conversionResult, boResult, isValidProductTicket.GetType());
            return isValidProductTicket;
        }

        public override bool SaveProductTicket(int ticket)
        {
            var boResult = BusinessObjectCaller.Call("SaveProductTicket", ticket);
            var conversionResult = bool.TryParse(boResult, out var saveProductTicket);
            EvaluateConversion(conversionResult, boResult, saveProductTicket.GetType());
            return saveProductTicket;
        }

        public override int GetProductCodeByProductTicket(int ticket)
        {
            var boResult = BusinessObjectCaller.Call("GetProductCodeByProductTicket", ticket);
            var conversionResult = int.TryParse(boResult, out var productCodeByProductTicket);
            EvaluateConversion(conversionResult, boResult, productCodeByProductTicket.GetType());
            return productCodeByProductTicket;
        }

        public override string SetSaleIndex(params object[] args)
        {
            // The args array is passed straight through as Call's argument list, so its elements
            // arrive as separate arguments with their order kept.
            return BusinessObjectCaller.Call("setSaleIndex", args);
        }

        public override string GetTinInfoFromSale()
        {
            return BusinessObjectCaller.Call("getTinInfoFromSale");
        }

        public override bool GetShowFiscalInformation()
        {
            var boResult = BusinessObjectCaller.Call("getShowFiscalInformation");
            var conversionResult = bool.TryParse(boResult, out var showFiscalInformation);
            EvaluateConversion(conversionResult, boResult, showFiscalInformation.GetType());
            return showFiscalInformation;
        }

        public override bool GetWasModified()
        {
            var boResult = BusinessObjectCaller.Call("getWasModified");
            var conversionResult = bool.TryParse(boResult, out var wasModified);
            EvaluateConversion(conversionResult, boResult, wasModified.GetType());
            return wasModified;
        }

        public override bool? SetPrintFiscalInformation(bool printInfo)
        {
            // Converts through TryConvertTo to bool?, whereas GetPrintFiscalInformation returns
            // the raw reply string without any conversion.
            var boResult = BusinessObjectCaller.Call("setPrintFiscalInformation", printInfo);
            var conversionResult = boResult.TryConvertTo(out bool? setPrintFiscalInformation);
            EvaluateConversion(conversionResult, boResult, typeof(bool?));
            return setPrintFiscalInformation;
        }

        public override string GetPrintFiscalInformation()
        {
            return BusinessObjectCaller.Call("getPrintFiscalInformation");
        }

        public override string CalculateDonationValue(long productCode, string tempPrice, string type)
        {
            // productCode goes in as a long, not as the invariant string used by GetProductName,
            // and tempPrice and type are sent unchanged.
            return BusinessObjectCaller.Call("calculateDonationValue", productCode, tempPrice, type);
        }

        public override string GetPromotionSteps(string promotionId)
        {
            return BusinessObjectCaller.Call("getPromotionSteps", promotionId);
        }

        public override string GetOfferSteps(string offerId, string customerId)
        {
            return BusinessObjectCaller.Call("getOfferSteps", offerId, customerId);
        }

        public override string GetGlobalPromotions(string customerId)
        {
            return BusinessObjectCaller.Call("getGlobalPromotions", customerId);
        }

        public override string ValidateBarcodeOffer(string customerId)
        {
            return BusinessObjectCaller.Call("validateBarcodeOffer", customerId);
        }

        public override string ValidateOffer(string customerId)
        {
            return BusinessObjectCaller.Call("validateOffer", customerId);
        }

        public override string GetFormattedGrillView()
        {
            return BusinessObjectCaller.Call("getFormattedGrillView");
        }

        public override string GetProductName(long productCode, int nameType)
        {
            // The product code is formatted with invariant culture before sending. nameType
            // follows it as an int.
            return BusinessObjectCaller.Call("getProductName", productCode.ToInvariantString(), nameType);
        }

        public override bool ProductContainsTag(long productCode, string tag)
        {
            // Formatted the same way as in IsProductLANRAREL, as an invariant-culture string.
            var productCodeString = productCode.ToInvariantString();
            var boResult = BusinessObjectCaller.Call("productContainsTag", productCodeString, tag);
            var conversionResult = bool.TryParse(boResult, out var productContainsTag);
            EvaluateConversion(conversionResult, boResult, productContainsTag.GetType());
            return productContainsTag;
        }

        public override string GetOSDateAndTime()
        {
            return BusinessObjectCaller.Call("getOSDateAndTime");
        }

        #region Other Callers
        public override bool ExecuteCoreBc(string cmd, params object[] args)
        {
            // The command name and arguments go to the core caller unchanged, and its bool is
            // returned without any string conversion or EvaluateConversion check.
            return CoreBusinessComponentCaller.Call(cmd, args);
        }

        public override bool ExecuteWayBc(int np61ContextId, WayBcMethods wayBcMethod, params object[] args)
        {
            // The enum is sent by name through ToString. A value that no enum member defines would
            // be sent as its digits instead of a name.
            return WayBusinessComponentCaller.Call(np61ContextId, wayBcMethod.ToString(), args);
        }
        #endregion
        #endregion

        #region Overloads

        public override string GetLastSaleViewWithTransactionKindMask(int transactionKindMask)
        {
            // Sends the same command as GetLastSaleView, with the mask as its only argument.
            // GetCurrentViewWithTransactionKindMask follows the same shape.
            return BusinessObjectCaller.Call("getLastSaleView", transactionKindMask);
        }

        public override string GetCurrentViewWithTransactionKindMask(int transactionKindMask)
        {
            return BusinessObjectCaller.Call("getCurrentView", transactionKindMask);
        }

        public override string GetGrillModifiersWithItemIndex(int byteIndex, int itemIndex)
        {
            return BusinessObjectCaller.Call("getGrillModifiers", byteIndex, itemIndex);
        }

        public override string GetProductDescrWithProductCode(long productCode)
        {
            // Unlike GetProductName, the long is passed directly rather than as an
            // invariant-culture string.
            return BusinessObjectCaller.Call("getProductDescr", productCode);
        }

        public override string ShowCalculatorWithMessage(string message)
        {
            // A null message is replaced with an empty string, so the command always receives one
            // argument in the first position.
            return BusinessObjectCaller.Call("showCalculator", message ?? string.Empty);
        }

        public override string ShowCalculatorWithMessageAndFormat(string message, string format)
        {
            // Only message is replaced when null. format is sent exactly as given, even if it is
            // null.
            return BusinessObjectCaller.Call("showCalculator", message ?? string.Empty, format);
        }

        public override bool ForceCacheWithProductCode(long productCode)
        {
            // Sends the same command as ForceCache, with the long product code passed directly,
            // and parses the reply as a bool.
            var boResult = BusinessObjectCaller.Call("forceCache", productCode);
            var conversionResult = bool.TryParse(boResult, out var forceCache);
            EvaluateConversion(conversionResult, boResult, forceCache.GetType());
            return forceCache;
        }

        public override string GetSaleItemComponentsWithSaleLine(int saleLine)
        {
            // Sends the same command as GetSaleItemComponents, with saleLine added. The reply is
            // returned unparsed.
            return BusinessObjectCaller.Call("getSaleItemComponents", saleLine);
        }

        public override bool SetSizeSelWithSizeSelection(int sizeSelection)
        {
            var boResult = BusinessObjectCaller.Call("setSizeSel", sizeSelection);
            var conversionResult = bool.TryParse(boResult, out var setSizeSel);
            EvaluateConversion(conversionResult, boResult, setSizeSel.GetType());
            return setSizeSel;
        }

        public override string GetExplodedSaleViewWithTransactionKind(int transactionKind)
        {
            return BusinessObjectCaller.Call("getExplodedSaleView", transactionKind);
        }

        public override IEnumerable<XElement>? GetReportXMLWithOptions(string dataType, string script, string flags, string custParams,
            string podType, string serviceList, string posList, string repDate)
        {
            // All eight strings are sent positionally in declaration order, so the order of the
            // parameters here decides what the command receives.
            var boResult = BusinessObjectCaller.Call("getReportXML", dataType, script, flags, custParams,
                podType, serviceList, posList, repDate);
            var conversionResult = boResult.TryConvertTo(out IEnumerable<XElement>? reportXml);
            EvaluateConversion(conversionResult, boResult, typeof(IEnumerable<XElement>));
            return reportXml;
        }

        public override bool ShowMessageOnALRIDEXWithFont(string queue, string text, string font)
        {
            // Each WithFont… overload appends its extra strings after queue and text, in the order
            // named in the method name, and parses a bool reply the same way.
            var boResult = BusinessObjectCaller.Call("showMessageOnALRIDEX", queue, text, font);
            var conversionResult = bool.TryParse(boResult, out var showMessage);
            EvaluateConversion(conversionResult, boResult, showMessage.GetType());
            return showMessage;
        }

        public override bool ShowMessageOnALRIDEXWithFontColor(string queue, string text, string font, string color)
        {
            var boResult = BusinessObjectCaller.Call("showMessageOnALRIDEX", queue, text, font, color);
            var conversionResult = bool.TryParse(boResult, out var showMessage);
            EvaluateConversion(conversionResult, boResult, showMessage.GetType());
            return showMessage;
        }

        public override bool ShowMessageOnALRIDEXWithFontColorExpiration(string queue, string text, string font, string color, string expiration)
        {
            var boResult = BusinessObjectCaller.Call("showMessageOnALRIDEX", queue, text, font, color, expiration);
            var conversionResult = bool.TryParse(boResult, out var showMessage);
            EvaluateConversion(conversionResult, boResult, showMessage.GetType());
            return showMessage;
        }

        public override bool ShowMessageOnALRIDEXWithFontColorExpirationDisplayedTime(string queue, string text, string font, string color, string expiration, string displayedTime)
        {
            var boResult = BusinessObjectCaller.Call("showMessageOnALRIDEX", queue, text, font, color, expiration, displayedTime);
            var conversionResult = bool.TryParse(boResult, out var showMessage);
            EvaluateConversion(conversionResult, boResult, showMessage.GetType());
            return showMessage;
        }

        /// <summary>
        /// The showMessageOnALRIDEX overloads each append one more optional argument in a fixed order:
        /// font, color, expiration, displayedTime, notDisplayedTime. Each overload sends all the
        /// arguments before its last one.
        /// </summary>
        public override bool ShowMessageOnALRIDEXWithFontColorExpirationDisplayedTimeNotDisplayedTime(string queue, string text, string font, string color, string expiration, string displayedTime, string notDisplayedTime)
        {
            // Sends all seven arguments, the longest form of the command.
            var boResult = BusinessObjectCaller.Call("showMessageOnALRIDEX", queue, text, font, color, expiration, displayedTime, notDisplayedTime);
            var conversionResult = bool.TryParse(boResult, out var showMessage);
            EvaluateConversion(conversionResult, boResult, showMessage.GetType());
            return showMessage;
        }
        #endregion

        /// <summary>
        /// Central failure path for every typed method. [CallerMemberName] fills memberName with
        /// the calling method's name, for example "GetQuantity", so call sites pass only the first
        /// three arguments.
        /// </summary>
        private void EvaluateConversion(bool conversionResult, string boResult, Type type, [CallerMemberName] string memberName = "")
        {
            // A successful conversion returns immediately, so the logger and NodeName are touched
            // only when a conversion fails.
            if (conversionResult) return;
            // The error is logged before the throw, so the raw reply is recorded even if the
            // caller catches the FormatException. Reading NodeName here may run GetNodeName for
            // the first time.
            Logger.Write(Logs.ErrorConvertingBusinessObjectResult, new object[] { NodeName, memberName, boResult, type });
            // For example, a reply of "abc" from GetQuantity produces a message naming member
            // GetQuantity, value abc and type System.Int32. Because the method throws, callers
            // never see the default value left in the out variable.
            throw new FormatException("Node: {0}. There was an error converting the '{1}' helper result. Value: {2}. Type: {3}".Fmt(NodeName, memberName, boResult, type));
        }
    }
}
