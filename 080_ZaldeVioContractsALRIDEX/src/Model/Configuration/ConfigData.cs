/*
 * Turns an XML configuration message into display settings for the order monitor. Parse finds the
 * Command element and collects its Param children. Every Fill method then looks settings up by
 * name in that same list through GetConfigParamValue, which returns a default when a name is
 * absent or unreadable, or when a hex colour is malformed. Results are written into sub-objects
 * the constructor creates once; Parse sets their properties and does not swap the objects, except
 * for MultipleSides.Sides. Image values are prefixed with ImagesBasePath. Step order inside Parse
 * matters, because later steps read or overwrite zoom levels, the summary mode and the footer side
 * status set by earlier ones.
 */
using System.Xml.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    using System;
    using Framework;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Xml.XPath;

    /// <summary>
    /// Callers construct it with the image base path, call Parse, and then read the public
    /// properties and GetZoomParameters. Until Parse has found a Command element, _monitorType is
    /// null, and IsRegularMonitor, IsParkedMonitor and IsCustomerMonitor throw a
    /// NullReferenceException when they call ToUpper on it.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// These are compared against the upper-cased monitorType value, so the configuration may
        /// spell the type in any letter case. REGULAR is also the default when the parameter is
        /// missing.
        /// </summary>
        private const string RegularMonitorTypeDescription = "REGULAR";
        private const string ParkedMonitorTypeDescription = "PARKED";
        private const string CustomerMonitorTypeDescription = "CUSTOMER";

        /// <summary>
        /// Absolute XPath that Parse uses to find the element whose Param children hold every
        /// setting read in this class.
        /// </summary>
        private const string CommandTag = "/Command";

        //Zoom parameters group
        private const string RowsTag = "rows{0}";
        /// <summary>
        /// Tags containing {0} take a suffix. For the layout and font tags the suffix is the zoom
        /// level, so rows2 holds the rows at level 2 and the empty suffix gives the base tag for
        /// level 0. For the two TouchScreen_button tags the suffix is the button number, starting
        /// at 1.
        /// </summary>
        private const string ColumnsTag = "columns{0}";
        private const string HeldCellTag = "heldCells{0}";
        private const string BunCellsTag = "bunCells{0}";
        private const string OrderItemFontTag = "orderItemFont{0}";
        private const string OrderItemVoidedFontTag = "orderItemVoidedFont{0}";
        private const string CellFooterFontTag = "cellFooterFont{0}";
        private const string CellHeaderFontTag = "cellHeaderFont{0}";
        private const string GrillItemFontTag = "grillItemFont{0}";
        private const string GrillItemVoidedFontTag = "grillItemVoidedFont{0}";
        private const string TouchScreenButtonClickTag = "TouchScreen_button{0}_Click";
        private const string TouchScreenButtonImageTag = "TouchScreen_button{0}_image";

        /// <summary>
        /// Each setting is a Param element with a name attribute and a value attribute. Names are
        /// compared after trimming and the comparison is case-sensitive, so a tag must be spelled
        /// exactly as in these constants.
        /// </summary>
        private const string ParamElementName = "Param";

        private const string BackColorTag = "backColor";
        private const string ShowTitleBarTag = "showTitleBar";
        private const string TimeFormatTag = "timeFormat";
        private const string DTConsumerMonitorTag = "dtConsumerMonitor";
        private const string BumpOnlyFirstTag = "bumpOnlyFirst";
        private const string ShowCursorTag = "showCursor";
        private const string MonitorTypeTag = "monitorType";
        private const string AutomationAlridexTag = "automationALRIDEX";
        private const string NameTag = "name";

        /// <summary>
        /// Replaces the zoom columns tag when the monitor is a DT consumer monitor.
        /// FillDTConsumerMonitor reads the same tag again for DTConsumerMonitor.Columns, so one
        /// value drives both.
        /// </summary>
        private const string ColumnsDTConsumerMonitor = "columnsDTConsumerMonitor";

        /// <summary>
        /// cellFrontColor is read twice: once for the order cell font colour and once for the bun
        /// buffer item font colour. Changing it affects both.
        /// </summary>
        private const string CellBackColorTag = "cellBackColor";
        private const string CellFrontColorTag = "cellFrontColor";

        private const string BackColorRecallTag = "backColorRecall";
        /// <summary>
        /// heldCellBackColor feeds CellContent.HeldBackgroundColor and also the footer's held
        /// scroll-mode indicator background.
        /// </summary>
        private const string HeldCellBackColorTag = "heldCellBackColor";
        private const string InsertedOrderCellBackColorTag = "insertedOrderCellBackColor";
        private const string BunCellBackColorTag = "bunCellBackColor";
        private const string BunCellSelectorBackColorTag = "bunCellSelectorBackColor";
        private const string BunWasteCellBackColorTag = "bunWasteCellBackColor";
        private const string RunnerBoxFocusColorTag = "runnerBoxFocusColor";

        private const string BackColorVoidedTag = "backColorVoided";

        private const string BackColorSkipCarTag = "backColorSkipCar";

        private const string SwapOrderCellBackColorTag = "swapOrderCellBackColor";
        private const string OrderCellSelectorBackColorTag = "orderCellSelectorBackColor";

        private const string InsertedOrderImageTag = "insertedOrderImage";
        private const string MultipleInsertedOrderImageTag = "multipleInsertedOrderImage";
        
        private const string MultiCellMaxCellsPendingTag = "multiCellMaxCellsPending";
        private const string BackColorSepLineTag = "backColorSepLine";
        private const string BackColorSepMultiOrderTag = "backColorSepMultiOrder";
        private const string GroupMultiOrderTag = "groupMultiOrder";
        private const string HeldOrdersBgPictureFontColorTag = "HeldOrdersBGPictureFontColor";
        /// <summary>
        /// ppgToShow is OFF, ALL, or a list of names separated by |. FillPpgImages explains how
        /// each form selects images.
        /// </summary>
        private const string PpgToShowTag = "ppgToShow";
        private const string ValueTag = "value";

        private const string CellHeaderBackColorTag = "cellHeaderBackColor";
        private const string CellHeaderFrontColorTag = "cellHeaderFrontColor";

        private const string DisplayOnlyNumbersInOrderIdentificationTag = "displayOnlyNumbersInOrderIdentification";
        private const string DisplaySaleTypeTag = "displaySaleType";
        private const string DisplaySideIndicatorTag = "displaySideIndicator";
        private const string DisplayDestinationImageTag = "displayDestinationImage";

        private const string MultiOrderImageTag = "multiOrderImage";

        private const string HeldCellHeaderImageTag = "heldCellHeaderImage";
        private const string HeldCellHeaderMultiOrderImageTag = "heldCellHeaderMultiOrderImage";
        private const string SwapOrderImageTag = "swapOrderImage";
        private const string SwapMultiOrderImageTag = "swapMultiOrderImage";
        private const string ModifiedOrderImageTag = "modifiedOrderImage";
        private const string MultipleModifiedOrderImageTag = "multipleModifiedOrderImage";

        private const string HeaderColorRecallTag = "headerColorRecall";

        private const string BunHeaderBackColorTag = "bunHeaderBackColor";
        private const string BunHeaderFrontColorTag = "bunHeaderFrontColor";
        private const string BunHeaderFontTag = "bunHeaderFont";

        private const string SideIndicatorFrontColorDisableTag = "sideIndicatorFrontColorDisable";

        private const string CellFooterBackColorTag = "cellFooterBackColor";
        private const string CellFooterFrontColorTag = "cellFooterFrontColor";
        private const string RunnerCompleteImageTag = "runnerCompleteImage";
        private const string RecallOrderImageTag = "recallOrderImage";
        private const string OrderInitiatedImageTag = "orderInitiatedImage";

        /// <summary>
        /// The two footer threshold colours pair with firstThreshold and secondThreshold, which are
        /// read as integers with defaults 30 and 50.
        /// </summary>
        private const string BackColorAfterFirstThresholdTag = "backColorAfterFirstThreshold";
        private const string BackColorAfterSecondThresholdTag = "backColorAfterSecondThreshold";
        private const string FirstThresholdTag = "firstThreshold";
        private const string SecondThresholdTag = "secondThreshold";
        private const string StatusColorRecallTag = "statusColorRecall";

        private const string NewItemBackColorTag = "newItemBackColor";
        private const string ItemSelectedBackColorTag = "itemSelectedBackColor";
        private const string ShowItemSelectionTag = "showItemSelection";
        private const string GrillChangedAfterTotalImageTag = "grillChangedAfterTotalImage";
        
        private const string DisplayZeroQtyOnSummaryTag = "displayZeroQtyOnSummary";
        private const string DisplayTotalizatorOnTag = "displayTotalizatorOn";
        private const string SummaryCellFontTag = "summaryCellFont";

        private const string PromotionStartDateTag = "promotionStartDate";
        private const string PromotionEndDateTag = "promotionEndDate";
        private const string PromotionStartTimeTag = "promotionStartTime";
        private const string PromotionEndTimeTag = "promotionEndTime";

        private const string TimeCounterFontTag = "timeCounterFont";

        private const string FirstDTConsumerPromotionThresholdTag = "firstDTConsumerPromotionThreshold";
        private const string FirstDTConsumerPromotionThresholdFrontColorTag = "firstDTConsumerPromotionThresholdFrontColor";
        private const string FirstDTConsumerPromotionThresholdBackColorTag = "firstDTConsumerPromotionThresholdBackColor";

        private const string SecondDTConsumerPromotionThresholdTag = "secondDTConsumerPromotionThreshold";
        private const string SecondDTConsumerPromotionThresholdFrontColorTag = "secondDTConsumerPromotionThresholdFrontColor";
        private const string SecondDTConsumerPromotionThresholdBackColorTag = "secondDTConsumerPromotionThresholdBackColor";

        private const string ThirdDTConsumerPromotionThresholdTag = "thirdDTConsumerPromotionThreshold";
        private const string ThirdDTConsumerPromotionThresholdFrontColorTag = "thirdDTConsumerPromotionThresholdFrontColor";
        private const string ThirdDTConsumerPromotionThresholdBackColorTag = "thirdDTConsumerPromotionThresholdBackColor";

        private const string TimeoutDTConsumerMonitorTag = "timeoutDTConsumerMonitor";

        private const string ShowClockTag = "showClock";
        private const string AlridexStatusFontTag = "alridexStatusFont";
        private const string AlridexStatusBackColorTag = "alridexStatusBackColor";
        private const string AlridexStatusLeadingTag = "alridexStatusLeading";
        private const string TouchScreenOnFrontColorTag = "touchScreenOnFrontColor";
        private const string TouchScreenOffFrontColorTag = "touchScreenOffFrontColor";
        private const string DisplaySideStatusTag = "displaySideStatus";
        private const string SideOnFrontColorTag = "sideOnFrontColor";
        private const string SideOffFrontColorTag = "sideOffFrontColor";
        private const string ClockFontTag = "clockFont";
        private const string ClockFrontColorTag = "clockFrontColor";
        private const string ClockBackColorTag = "clockBackColor";
        private const string FailoverFrontColorTag = "failoverFrontColor";
        private const string PendingOrdersAlertFrontColorTag = "pendingOrdersAlertFrontColor";
        private const string PendingOrdersAlertBackColorTag = "pendingOrdersAlertBackColor";
        /// <summary>
        /// The held orders alert tags are also read for the footer's pending parked colours, so a
        /// parked monitor shares these two colours.
        /// </summary>
        private const string HeldOrdersAlertFrontColorTag = "heldOrdersAlertFrontColor";
        private const string HeldOrdersAlertBackColorTag = "heldOrdersAlertBackColor";
        private const string BunOrdersAlertFrontColorTag = "bunOrdersAlertFrontColor";
        private const string BunOrdersAlertBackColorTag = "bunOrdersAlertBackColor";
        private const string SummaryTabFrontColorTag = "summaryTabFrontColor";
        private const string SummaryTabBackColorTag = "summaryTabBackColor";
        private const string ParkingLocationMessageFontTag = "parkingLocationMessageFont";
        private const string ParkingLocationMessageBackgroundColorTag = "parkingLocationMessageBackgroundColor";
        private const string ParkingLocationMessageFontColorTag = "parkingLocationMessageFontColor";

        private const string TouchScreenAvailableTag = "TouchScreen_available";
        private const string TouchScreenEnableTag = "TouchScreen_enable";
        private const string TouchScreenCellClickTag = "TouchScreen_cell_Click";
        private const string TouchScreenButtonsTag = "TouchScreen_buttons";

        private const string MirrorModeFrontColorTag = "mirrorModeFrontColor";

        private const string PrioritizationHeaderColor = "prioritizationHeaderColor";

        /// <summary>
        /// Matching is case-sensitive, so this tag must appear with the lower-case "on" exactly as
        /// written, even though the constant name capitalises it.
        /// </summary>
        private const string HideProductsOnFrySummaryTabTag = "hideProductsonFrySummaryTab";

        private const string FrySummaryLANRARELSeparatorTag = "frySummaryLANRARELSeparator";

        private const string SummaryTabLANRARELFrontColorTag = "summaryTabLANRARELFrontColor";

        private const string SummaryMonitorColumnsForGrilledProductsTag = "summaryMonitorColumnsForGrilledProducts";


        /// <summary>
        /// The constant name and its string differ. The configuration has to use
        /// showFrySummaryColumnSeparator.
        /// </summary>
        private const string SummaryColumnSeparatorTag = "showFrySummaryColumnSeparator";

        private const string HeldCustomerHeaderFontTag = "heldCustomerHeaderFont";
        private const string HeldCustomerHeaderFontColorTag = "heldCustomerHeaderFontColor";
        private const string HeldCustomerHeaderBackgroundColorTag = "heldCustomerHeaderBackgroundColor";

        private const string HeldCustomerOrderFontTag = "heldCustomerOrderFont";
        private const string HeldCustomerOrderFontColorTag = "heldCustomerOrderFontColor";
        private const string HeldCustomerOrderBackgroundColorTag = "heldCustomerOrderBackgroundColor";

        private const string HeldCustomerImageTag = "heldCustomerImage";

        private const string HeldCustomerSubTotalFontTag = "heldCustomerSubTotalFont";
        private const string HeldCustomerSubTotalFontColorTag = "heldCustomerSubTotalFontColor";

        private const string HeldCustomerTaxFontTag = "heldCustomerTaxFont";
        private const string HeldCustomerTaxFontColorTag = "heldCustomerTaxFontColor";

        private const string HeldCustomerTotalFontTag = "heldCustomerTotalFont";
        private const string HeldCustomerTotalFontColorTag = "heldCustomerTotalFontColor";
        private const string HeldCustomerTotalBackgroundTag = "heldCustomerTotalBackgroundColor";

        /// <summary>
        /// sideIndicatorType is compared case-insensitively with "text" and "image" in
        /// FillMultipleSideConfig. Any other value turns both display forms off.
        /// </summary>
        private const string SideIndicatorTypeTag = "sideIndicatorType";
        private const string TextMapToMultipleSidesTag = "textMapToMultipleSides";

        private const string RunnerBoxActiveTag = "runnerBoxActive";

        private const string PresenterMonitorTag = "presenterMonitor";

        private const string TimeoutDebounceTag = "timeoutDebounce";

        /// <summary>
        /// These two tag strings carry no enhancedBumpByTouch prefix. They are therefore looked up
        /// under the plain names backgroundColor and displayMode, in the same Param list as
        /// everything else.
        /// </summary>
        private const string EnhancedBumpByTouchBackgroundColorTag = "backgroundColor";
        private const string EnhancedBumpByTouchDisplayModeTag = "displayMode";
        private const string EnhancedBumpByTouchEnableTag = "enhancedBumpByTouchEnable";

        /// <summary>
        /// Although the constant is named for the ORB order font, the zoom-indexed tag it forms is
        /// highlightFont, highlightFont1 and so on.
        /// </summary>
        private const string CellOrbOrderFontTag = "highlightFont{0}";

        private const string SaleTypeEatInTextFontColorTag = "saleTypeEatInTextFontColor";
        private const string SaleTypeTakeOutTextFontColorTag = "saleTypeTakeOutTextFontColor";
        private const string SaleTypeEatInImageTag = "saleTypeEatInImage";
        private const string SaleTypeTakeOutImageTag = "saleTypeTakeOutImage";

        private const string LanrarelHeldLanrarelCellFooterImageTag = "heldLanrarelCellFooterImage";
        private const string LanrarelReadyLanrarelCellFooterImageTag = "readyLanrarelCellFooterImage";

        private const string DeliveryEarlyCellFooterImageTag = "deliveryEarlyCellFooterImage";
        private const string DeliveryEarlyLanrarelCellFooterImageTag = "deliveryEarlyLanrarelCellFooterImage";

        //Internationalization keys
        private const string I18NKeyRecallTag = "RECALL";
        /// <summary>
        /// Each I18N key is both the Param name read from the configuration and the key stored in
        /// I18NMessages. The two fries headers are the exception.
        /// </summary>
        private const string I18NKeyPendingOrdersTag = "PENDING_ORDERS";
        private const string I18NKeyPendingBunsTag = "PENDING_BUNS";
        private const string I18NKeyPendingHeldTag = "PENDING_HELD";
        private const string I18NKeyMoreItemsTag = "ALRIDEX_MORE_ITEMS";
        private const string I18NKeyTouchscreenTag = "ALRIDEX_TOUCHSCREEN";
        private const string I18NKeyTouchscreenOnTag = "ALRIDEX_TOUCHSCREENON";
        private const string I18NKeyTouchscreenOffTag = "ALRIDEX_TOUCHSCREENOFF";
        private const string I18NKeyProductionOfflineTag = "ALRIDEX_PRODUCTIONOFFLINE";
        private const string I18NKeyKitchenSideTag = "ALRIDEX_KITCHENSIDE";
        private const string I18NKeyBunWasteRplTag = "ALRIDEX_BUN_WASTERPL";
        private const string I18NKeySideOnTag = "ALRIDEX_SIDE_ON";
        private const string I18NKeySideOffTag = "ALRIDEX_SIDE_OFF";
        private const string I18NKeyFooterRegisterTag = "ALRIDEX_FOOTER_REGISTER";
        private const string I18NKeyParkedFooterPendingHeldTag = "PARKED_FOOTER_PENDING_HELD";
        private const string I18NKeyHeldScrollModeTag = "ALRIDEX_HELD_SCROLL_MODE";
        private const string I18NKeyHeldPendingCellsToLeftTag = "ALRIDEX_HELD_PENDING_CELLS_TO_LEFT";
        private const string I18NKeyHeldPendingCellsToRightTag = "ALRIDEX_HELD_PENDING_CELLS_TO_RIGHT";
        private const string I18NKeyHeldCustomerHeader = "HELD_CUSTOMER_HEADER";
        private const string I18NKeyHeldCustomerSubTotal = "HELD_CUSTOMER_SUB_TOTAL";
        private const string I18NKeyHeldCustomerTax = "HELD_CUSTOMER_TAX";
        private const string I18NKeyHeldCustomerTotal = "HELD_CUSTOMER_TOTAL";
        private const string I18NKeyMirrorModeMsg = "ALRIDEX_MIRROR_MODE";
        private const string I18NKeyRegularFriesHeaderTag = "ALRIDEX_REGULAR_FRIES_HEADER";
        private const string I18NKeyLanrarelFriesHeaderMsg = "ALRIDEX_LANRAREL_FRIES_HEADER";
        private const string I18NKeyLabelMobileLobbyEATIN = "MSG_LABEL_MOBILE_LOBBY_EAT_IN";
        private const string I18NKeyLabelMobileLobbyTAKEOUT = "MSG_LABEL_MOBILE_LOBBY_TAKE_OUT";
        private const string I18NKeyLabelRegularDT = "MSG_LABEL_REGULAR_DT";
        private const string I18NKeyLabelMobileDT = "MSG_LABEL_MOBILE_DT";
        private const string I18NKeyLabelMobileCurbSide = "MSG_LABEL_MOBILE_CURBSIDE";

        /// <summary>
        /// Captures the digits at the very end of a Param name. FindMaxZoomFactor applies it to
        /// every Param, so any name ending in digits counts toward the number of zoom levels, not
        /// just the zoom tags.
        /// </summary>
        private static readonly Regex ZoomFactorElementRegex = new Regex(@"(\d+)$");
        /// <summary>
        /// A zero-width lookahead. It matches any name containing PPG followed, somewhere later, by
        /// Image, at any position in the name.
        /// </summary>
        private static readonly Regex PpgImageElementRegex = new Regex(@"(?=PPG.*Image)");
        /// <summary>
        /// Each of these three patterns matches a name that contains the suffix anywhere. A name
        /// containing GrillVoidImage does not contain GrillImage, so the two grill patterns select
        /// separate sets of Params.
        /// </summary>
        private static readonly Regex PodImageElementRegex = new Regex(@"(.*PODImage)");
        private static readonly Regex GrillImageElementRegex = new Regex(@"(.*GrillImage)");
        private static readonly Regex GrillVoidImageElementRegex = new Regex(@"(.*GrillVoidImage)");

        /// <summary>
        /// The three printer status times default to 60, 10 and 10. FillFooterConfig puts a default
        /// back whenever a configured value is zero or negative.
        /// </summary>
        private const string PrinterStatusMessageExpirationTimeTag = "printerStatusMessageExpirationTime";
        private const string PrinterStatusMessageDisplayedTimeTag = "printerStatusMessageDisplayedTime";
        private const string PrinterStatusMessageNotDisplayedTimeTag = "printerStatusMessageNotDisplayedTime";
        private const string PrinterStatusMessageFontTag = "printerStatusMessageFont";
        private const string FooterMessageFontTag = "footerMessageFont";
        private const string PrinterStatusMessageFontColorTag = "printerStatusMessageFontColor";
        private const string FooterMessageFontColorTag = "footerMessageFrontColor";

        private const string HideProductsonFrySummaryMonitorTag = "hideProductsonFrySummaryMonitor";

        private const string SeparateLANRARELFriesOnFrySummaryTag = "separateLANRARELFriesOnFrySummary";

        private const string MobileCurbsideImageTag = "mobileCurbsideImage";
        private const string MobileInLobbyEatInImageTag = "mobileInLobbyEatInImage";
        private const string MobileInLobbyTakeOutImageTag = "mobileInLobbyTakeOutImage";

        private const string RegularDTImageTag = "regularDTImage";
        private const string MobileDTImageTag = "mobileDTImage";

        private const string MultipleKitchenSidesTag = "MultipleKitchenSides";

        private const string SideIndicatorTextColorTag = "sideIndicatorTextColor";
        private const string SideIndicatorTextFontTag = "sideIndicatorTextFont";

        /// <summary>
        /// Prepended with no separator to each configured image value, so it must already end with
        /// whatever separator the resulting paths need.
        /// </summary>
        public readonly string ImagesBasePath;
        /// <summary>
        /// The index is the zoom level. Entry 0 holds the base values, and entry n holds the values
        /// read from tags suffixed with n. The list is cleared and rebuilt on every Parse.
        /// </summary>
        private readonly List<ZoomParameters> _zoomParameters;

        /// <summary>
        /// Both fields are set only by Parse and are read only by the derived flags below.
        /// </summary>
        private bool _isAutomationOn;
        private string _monitorType;

        /// <summary>
        /// Creates every settings sub-object up front so the Fill methods can assign properties
        /// without null checks. Apart from ImagesBasePath, no setting has a value until Parse runs.
        /// </summary>
        public ConfigData(string imagesBasePath)
        {
            ImagesBasePath = imagesBasePath;
            BumpBar = new BumpBar();
            _zoomParameters = new List<ZoomParameters>();
            CellContent = new CellContent();
            CellHeader = new CellHeader();
            CellFooter = new CellFooter();
            CellOrderItem = new CellOrderItem();
            DTConsumerMonitor = new DTConsumerMonitor();
            BunBuffer = new BunBuffer();
            Summary = new Summary();
            Footer = new Footer();
            I18NMessages = new Dictionary<string, string>();
            CustomerMonitor = new CustomerMonitor();
            MultipleSides = new MultipleSidesConfig();
        }

        public string BackgroundColor { get; set; }

        public bool ShowTitleBar { get; set; }

        public bool IsDTConsumerMonitor { get; set; }

        /// <summary>
        /// True for REGULAR and for any other type that is neither CUSTOMER nor PARKED, so an
        /// unrecognised value such as KITCHEN counts as regular. With the two flags below, exactly
        /// one of the three is true for any non-null type.
        /// </summary>
        public bool IsRegularMonitor
        {
            get
            {
                var upperMonitorType = _monitorType.ToUpper();

                return upperMonitorType == RegularMonitorTypeDescription || (upperMonitorType != CustomerMonitorTypeDescription && upperMonitorType != ParkedMonitorTypeDescription);
            }
        }

        public bool IsParkedMonitor
        {
            get
            {
                return _monitorType.ToUpper() == ParkedMonitorTypeDescription;
            }
        }

        public bool IsCustomerMonitor
        {
            get
            {
                return _monitorType.ToUpper() == CustomerMonitorTypeDescription;
            }
        }

        public int BumpOnlyFirst { get; set; }

        public bool ShowCursor { get; set; }

        /// <summary>
        /// Hidden when automation is on or the monitor is a DT consumer monitor. Both inputs are
        /// set by Parse, so before Parse this reads the field defaults and returns true.
        /// </summary>
        public bool ShowOrderElapsedTime
        {
            get { return !_isAutomationOn && !IsDTConsumerMonitor; }
        }

        /// <summary>
        /// Follows only the automation flag. A DT consumer monitor still pulses unless automation
        /// is on.
        /// </summary>
        public bool EnableArrowPulse
        {
            get { return !_isAutomationOn; }
        }

        public CellContent CellContent { get; private set; }

        public CellHeader CellHeader { get; private set; }

        public CellFooter CellFooter { get; private set; }

        public CellOrderItem CellOrderItem { get; private set; }

        public DTConsumerMonitor DTConsumerMonitor { get; private set; }

        public CustomerMonitor CustomerMonitor { get; private set; }

        /// <summary>
        /// BunBuffer and MultipleSides have public setters, unlike the other sub-objects. Parse
        /// writes into whichever instance is assigned at the time it runs.
        /// </summary>
        public BunBuffer BunBuffer { get; set; }

        public Summary Summary { get; private set; }

        public Footer Footer { get; private set; }

        public BumpBar BumpBar { get; private set; }

        /// <summary>
        /// Refilled from scratch by FillI18NMessages on each Parse. Several default texts contain a
        /// {0} placeholder that the reader has to format.
        /// </summary>
        public Dictionary<string, string> I18NMessages { get; private set; }
        
        public bool PerformanceEnabled { get; set; }

        public MultipleSidesConfig MultipleSides { get; set; }

        public string RunnerBoxActive { get; set; }

        public bool PresenterMonitor { get; set; }

        public int TimeoutDebounce { get; set; }

        public bool EnhancedBumpByTouchEnable { get; set; }

        public string EnhancedBumpByTouchDisplayMode { get; set; }

        public string EnhancedBumpByTouchBackgroundColor { get; set; }

        /// <summary>
        /// Reads the top-level flags first, because later steps depend on them. IsDTConsumerMonitor
        /// shapes the zoom levels and chooses between the DT and summary sections, and _monitorType
        /// decides whether the customer section is read. When no Command element is found it
        /// returns at once, and every setting stays as the constructor or a previous Parse left it.
        /// </summary>
        public void Parse(XElement xml)
        {
            var command = xml.XPathSelectElement(CommandTag);
            if (command == null) return;
            // The list is materialised once and shared by every Fill method. Each lookup scans it
            // from the start and takes the first Param with the matching name, so a later
            // duplicate is ignored.
            var paramElements = command.Elements(ParamElementName).ToList();

            // Because the default is a seven-character hex colour, GetConfigParamValue rejects a
            // configured value that is not one. For example, "red" or "#FFF" both fall back to the
            // default.
            BackgroundColor = GetConfigParamValue(paramElements, BackColorTag, "#000000");
            ShowTitleBar = GetConfigParamValue(paramElements, ShowTitleBarTag, false);
            IsDTConsumerMonitor = GetConfigParamValue(paramElements, DTConsumerMonitorTag, false);
            BumpOnlyFirst = GetConfigParamValue(paramElements, BumpOnlyFirstTag, 0);
            ShowCursor = GetConfigParamValue(paramElements, ShowCursorTag, false);
            _monitorType = GetConfigParamValue(paramElements, MonitorTypeTag, RegularMonitorTypeDescription);
            _isAutomationOn = GetConfigParamValue(paramElements, AutomationAlridexTag, false);
            // Kept as a string rather than a bool, with the text "false" as its default. No other
            // parsing is applied here.
            RunnerBoxActive = GetConfigParamValue(paramElements, RunnerBoxActiveTag, "false");
            PresenterMonitor = GetConfigParamValue(paramElements, PresenterMonitorTag, true);
            TimeoutDebounce = GetConfigParamValue(paramElements, TimeoutDebounceTag, 500);
            // The empty default disables the hex check in GetConfigParamValue, so any configured
            // text passes through unchanged.
            EnhancedBumpByTouchBackgroundColor = GetConfigParamValue(paramElements, EnhancedBumpByTouchBackgroundColorTag, "");
            // Only the text "true", in any letter case, enables the feature. A missing value, "1"
            // or "yes" all leave it false.
            EnhancedBumpByTouchEnable = GetConfigParamValue(paramElements, EnhancedBumpByTouchEnableTag, "false").ToLower().Equals("true");
            EnhancedBumpByTouchDisplayMode = GetConfigParamValue(paramElements, EnhancedBumpByTouchDisplayModeTag, "3");
            // Any display mode other than "1" or "2" becomes "3". For example, "0", "4" and an
            // empty string all become "3".
            EnhancedBumpByTouchDisplayMode = (EnhancedBumpByTouchDisplayMode != "1" && EnhancedBumpByTouchDisplayMode != "2") ? "3" : EnhancedBumpByTouchDisplayMode;

            // Must run before FillBunBufferConfig, which takes its item font from zoom level 0. It
            // must also run before FillSummary, which can clamp the column count of every level.
            FillZoomParametersCollection(paramElements);

            FillCellContentConfig(paramElements);
            FillCellHeaderConfig(paramElements);
            FillCellFooterConfig(paramElements);
            FillCellOrderItemConfig(paramElements);
            FillBunBufferConfig(paramElements);

            // A DT consumer monitor reads the DT section and skips the summary, so Summary keeps
            // the values it already held.
            if (IsDTConsumerMonitor)
                FillDTConsumerMonitor(paramElements);
            else
                FillSummary(paramElements);

            // FillFooterConfig has to come before FillBumpBarConfig. In cell-area summary mode the
            // bump bar step turns Footer.DisplaySideStatus off, and running the footer step
            // afterwards would undo that.
            FillFooterConfig(paramElements);
            FillBumpBarConfig(paramElements);
            FillI18NMessages(paramElements);

            // Only the CUSTOMER monitor type reads the customer section. For other types,
            // CustomerMonitor keeps its previous values.
            if (IsCustomerMonitor)
                FillCustomerMonitor(paramElements);

            FillMultipleSideConfig(paramElements);
        }

        /// <summary>
        /// Returns null when the list is empty, which is the case before Parse or when Parse found
        /// no Command. Any factor outside the list, including a negative one, makes
        /// ElementAtOrDefault return null, so the base level is returned. With levels 0 to 2, a
        /// factor of 5 yields level 0.
        /// </summary>
        public ZoomParameters GetZoomParameters(int zoomFactor)
        {
            if (!_zoomParameters.Any()) return null;

            return _zoomParameters.ElementAtOrDefault(zoomFactor) ?? _zoomParameters[0];
        }

        /// <summary>
        /// Any exception from building the configured font falls back to the given default string.
        /// Callers pass the same hard-coded default used for the base level, not the base level's
        /// configured font.
        /// </summary>
        private Font GetFont(string value, string defaultValue)
        {
            try
            {
                return new Font(value);
            }
            catch (Exception)
            {
                return new Font(defaultValue);
            }
        }

        /// <summary>
        /// Builds level 0 from the unsuffixed tags. It then builds one entry for each level from 1
        /// up to the highest trailing number found in any Param name. Each level's tag falls back
        /// to the level 0 value when absent, so only the settings that differ per zoom need to be
        /// configured.
        /// </summary>
        private void FillZoomParametersCollection(List<XElement> paramElements)
        {
            _zoomParameters.Clear();

            // A DT consumer monitor gets a single level with one row. Its columns come from
            // columnsDTConsumerMonitor instead of the columns tag.
            var maxZoomFactor = IsDTConsumerMonitor ? 0 : FindMaxZoomFactor(paramElements);

            var rows = IsDTConsumerMonitor ? 1 : GetConfigParamValue(paramElements, RowsTag.Fmt(""), 2);
            var columns = IsDTConsumerMonitor ? GetConfigParamValue(paramElements, ColumnsDTConsumerMonitor, 2) : GetConfigParamValue(paramElements, ColumnsTag.Fmt(""), 4);
            // Held cells are validated against the column count of the same level. For example,
            // heldCells 3 with columns 4 stays 3, while heldCells 5 with columns 4 becomes 2.
            var heldCells = GetValidHeldCellValue(GetConfigParamValue(paramElements, HeldCellTag.Fmt(""), 2), columns);
            var bunCells = GetConfigParamValue(paramElements, BunCellsTag.Fmt(""), 4);

            // These stay strings so each zoom level can use them as its own fallback text. They
            // are only turned into Font objects when the levels are built.
            var orderItemFont = GetConfigParamValue(paramElements, OrderItemFontTag.Fmt(""), "arial-bold-17");
            var orderItemVoidedFont = GetConfigParamValue(paramElements, OrderItemVoidedFontTag.Fmt(""), "arial-regular-17");
            var cellFooterFont = GetConfigParamValue(paramElements, CellFooterFontTag.Fmt(""), "arial-bold-13.5");
            var cellHeaderFont = GetConfigParamValue(paramElements, CellHeaderFontTag.Fmt(""), "arial-bold-12");
            var grillItemFont = GetConfigParamValue(paramElements, GrillItemFontTag.Fmt(""), "arial-bold-15");
            var grillItemVoidedFont = GetConfigParamValue(paramElements, GrillItemVoidedFontTag.Fmt(""), "arial-regular-15");
            var cellOrbOrderFont = GetConfigParamValue(paramElements, CellOrbOrderFontTag.Fmt(""), "arial-bold-18");

            // Level 0 always exists after this, which GetZoomParameters and FillBunBufferConfig
            // depend on.
            var zoomParameter = new ZoomParameters
            {
                Rows = rows,
                Columns = columns,
                HeldCells = heldCells,
                BunCells = bunCells,
                OrderItemFont = GetFont(orderItemFont, "arial-bold-17"),
                OrderItemVoidedFont = GetFont(orderItemVoidedFont, "arial-regular-17"),
                CellFooterFont = GetFont(cellFooterFont, "arial-bold-13.5"),
                CellHeaderFont = GetFont(cellHeaderFont, "arial-bold-12"),
                GrillItemFont = GetFont(grillItemFont, "arial-bold-15"),
                GrillItemVoidedFont = GetFont(grillItemVoidedFont, "arial-regular-15"),
                OrbOrderFont = GetFont(cellOrbOrderFont, "arial-bold-18")
            };

            _zoomParameters.Add(zoomParameter);
            // Runs zero times for a DT consumer monitor or when no Param name ends in digits. In
            // that case the list holds just the base level.
            for (int i = 1; i <= maxZoomFactor; i++)
            {
                var zoomFactor = i.ToString(CultureInfo.InvariantCulture);
                // This level's columns are read first so the held cell check below compares
                // against this level's own column count, not the base one.
                var zoomColumns = GetConfigParamValue(paramElements, ColumnsTag.Fmt(zoomFactor), columns);
                _zoomParameters.Add(new ZoomParameters()
                    {
                        Rows = GetConfigParamValue(paramElements, RowsTag.Fmt(zoomFactor), rows),
                        Columns = zoomColumns,
                        HeldCells = GetValidHeldCellValue(GetConfigParamValue(paramElements, HeldCellTag.Fmt(zoomFactor), heldCells), zoomColumns),
                        BunCells = GetConfigParamValue(paramElements, BunCellsTag.Fmt(zoomFactor), bunCells),
                        OrderItemFont = GetFont(GetConfigParamValue(paramElements, OrderItemFontTag.Fmt(zoomFactor), orderItemFont), "arial-bold-17"),
                        OrderItemVoidedFont = GetFont(GetConfigParamValue(paramElements, OrderItemVoidedFontTag.Fmt(zoomFactor), orderItemVoidedFont), "arial-regular-17"),
                        CellFooterFont = GetFont(GetConfigParamValue(paramElements, CellFooterFontTag.Fmt(zoomFactor), cellFooterFont), "arial-bold-13.5"),
                        CellHeaderFont = GetFont(GetConfigParamValue(paramElements, CellHeaderFontTag.Fmt(zoomFactor), cellHeaderFont), "arial-bold-12"),
                        GrillItemFont = GetFont(GetConfigParamValue(paramElements, GrillItemFontTag.Fmt(zoomFactor), grillItemFont), "arial-bold-15"),
                        GrillItemVoidedFont = GetFont(GetConfigParamValue(paramElements, GrillItemVoidedFontTag.Fmt(zoomFactor), grillItemVoidedFont), "arial-regular-15"),
                        OrbOrderFont = GetFont(GetConfigParamValue(paramElements, CellOrbOrderFontTag.Fmt(zoomFactor), cellOrbOrderFont), "arial-bold-18")
                    });
            }
        }

        /// <summary>
        /// Takes the trailing digits of every Param name, drops names without them, and converts
        /// the greatest string to a number. For example, with rows2 and columns3 present, the
        /// result is 3. A digit run above 32767 makes Convert.ToInt16 throw, and nothing here
        /// catches it.
        /// </summary>
        private static int FindMaxZoomFactor(IEnumerable<XElement> paramElements)
        {
            var zoomFactors =
                paramElements.Select(
                    el => ZoomFactorElementRegex.Match(el.Attribute(NameTag).Value).Value)
                    .Where(match => !string.IsNullOrWhiteSpace(match))
                    .ToList();

            var maxZoomFactor = 0;

            if (zoomFactors.Any())
                maxZoomFactor = Convert.ToInt16(zoomFactors.Max());

            return maxZoomFactor;
        }

        /// <summary>
        /// Keeps a value of 2 unconditionally, and otherwise keeps any value from 1 up to the
        /// column count. Everything else becomes 2. For example, 0 becomes 2, 4 with 4 columns
        /// stays 4, and 5 with 4 columns becomes 2.
        /// </summary>
        private static int GetValidHeldCellValue(int heldCells, int columns)
        {
            return (heldCells == 2 || (heldCells >= 1 && heldCells <= columns)) ? heldCells : 2;
        }

        /// <summary>
        /// Every colour here has a hex default, so any configured colour that is not a
        /// seven-character #RRGGBB string is replaced by that default. The PPG image step runs last
        /// and adds images to the same CellContent instance.
        /// </summary>
        private void FillCellContentConfig(List<XElement> paramElements)
        {
            CellContent.BackgroundColor = GetConfigParamValue(paramElements, CellBackColorTag, "#FFFFFF");
            CellContent.FontColor = GetConfigParamValue(paramElements, CellFrontColorTag, "#000000");
            CellContent.RecallBackgroundColor = GetConfigParamValue(paramElements, BackColorRecallTag, "#F6E3FC");
            CellContent.HeldBackgroundColor = GetConfigParamValue(paramElements, HeldCellBackColorTag, "#FADADA");
            CellContent.InsertedBackgroundColor = GetConfigParamValue(paramElements, InsertedOrderCellBackColorTag, "#FEE9C1");
            CellContent.RunnerBoxFocusBorderColor = GetConfigParamValue(paramElements, RunnerBoxFocusColorTag, "#00FF00");
            CellContent.VoidedBackgroundColor = GetConfigParamValue(paramElements, BackColorVoidedTag, "#A020F0");
            CellContent.SwapBackgroundColor = GetConfigParamValue(paramElements, SwapOrderCellBackColorTag, "#98FB98");
            CellContent.SelectorBackgroundColor = GetConfigParamValue(paramElements, OrderCellSelectorBackColorTag, "#F6AA26");
            // An integer setting, so the hex check does not apply. The value is passed through as
            // GetConfigParamValue produces it, with 3 used when the tag is absent.
            CellContent.MaxPendingOrdersMultiCells = GetConfigParamValue(paramElements, MultiCellMaxCellsPendingTag, 3);
            CellContent.SeparationLineBackgroundColor = GetConfigParamValue(paramElements, BackColorSepLineTag, "#8E95A7");
            CellContent.MultiOrderSeparationLineBackgroundColor = GetConfigParamValue(paramElements, BackColorSepMultiOrderTag, "#555F7B");
            CellContent.GroupMultiOrder = GetConfigParamValue(paramElements, GroupMultiOrderTag, true);
            CellContent.HeldOrdersBackgroundPictureFontColor = GetConfigParamValue(paramElements, HeldOrdersBgPictureFontColorTag, "#000000");
            FillPpgImages(paramElements);
        }

        /// <summary>
        /// Adds a CellContent PPG image for each selected Param whose name contains PPG followed by
        /// Image. The literal value OFF, compared case-sensitively, skips the step entirely.
        /// </summary>
        private void FillPpgImages(List<XElement> paramElements)
        {
            var ppgToShow = GetConfigParamValue(paramElements, PpgToShowTag, "OFF");
            if (ppgToShow == "OFF")
            {
                return;
            }

            // The list is split on |. The first entry alone decides whether all names are
            // accepted.
            var ppgsToShow = ppgToShow.Split('|');

            paramElements.Where(el => PpgImageElementRegex.IsMatch(el.Attribute(NameTag).Value))
                .ToList()
                .ForEach(el =>
                             {
                                 // The image key is the name with every occurrence of PPG and
                                 // Image removed. For example, PPGAImage gives the key A.
                                 var name = el.Attribute(NameTag).Value.Replace("PPG", "").Replace("Image", "");
                                 // If the first entry is ALL, every matching Param is used.
                                 // Otherwise the key must equal one of the listed entries exactly,
                                 // with case counted.
                                 if (ppgsToShow[0] != "ALL" && !ppgsToShow.Contains(name))
                                 {
                                     return;
                                 }

                                 // A blank value adds nothing. A non-blank value is joined to
                                 // ImagesBasePath without a separator.
                                 var value = el.Attribute(ValueTag).Value;
                                 if (!string.IsNullOrWhiteSpace(value))
                                     CellContent.AddPpgImage(name, "{0}{1}".Fmt(ImagesBasePath, value));
                             });
        }

        /// <summary>
        /// Fills the header colours, flags and images, then the POD images. Every image goes
        /// through GetImageParamValue, so a blank setting becomes an empty string and anything else
        /// becomes a path under ImagesBasePath.
        /// </summary>
        private void FillCellHeaderConfig(List<XElement> paramElements)
        {
            CellHeader.BackgroundColor = GetConfigParamValue(paramElements, CellHeaderBackColorTag, "#555F7B");
            CellHeader.FontColor = GetConfigParamValue(paramElements, CellHeaderFrontColorTag, "#FFFFFF");
            CellHeader.DisplaySaleType = GetConfigParamValue(paramElements, DisplaySaleTypeTag, true);
            CellHeader.SaleTypeEatInTextFontColor = GetConfigParamValue(paramElements, SaleTypeEatInTextFontColorTag, "#FFFFFF");
            CellHeader.SaleTypeTakeOutTextFontColor = GetConfigParamValue(paramElements, SaleTypeTakeOutTextFontColorTag, "#FFFFFF");
            string displaySideIndicator = GetConfigParamValue(paramElements, DisplaySideIndicatorTag, "false");
            // Anything except "false", in any case, turns the indicator on. This includes
            // "multiple", which FillMultipleSideConfig also checks, case-sensitively, to enable
            // multiple sides.
            CellHeader.DisplaySideIndicator = !displaySideIndicator.Equals("false", StringComparison.InvariantCultureIgnoreCase);
            CellHeader.DisplayDestinationImage = GetConfigParamValue(paramElements, DisplayDestinationImageTag, true);
            CellHeader.MultiOrderImage = GetImageParamValue(paramElements, MultiOrderImageTag, "");
            CellHeader.HeldImage = GetImageParamValue(paramElements, HeldCellHeaderImageTag, "");
            CellHeader.HeldMultiOrderImage = GetImageParamValue(paramElements, HeldCellHeaderMultiOrderImageTag, "");
            // These two are the only header images with non-empty defaults. When unconfigured they
            // still resolve to a path under ImagesBasePath.
            CellHeader.SwapOrderImage = GetImageParamValue(paramElements, SwapOrderImageTag, "swapOrderImage.png");
            CellHeader.SwapMultiOrderImage = GetImageParamValue(paramElements, SwapMultiOrderImageTag, "swapMultiOrderImage.png");
            CellHeader.ModifiedOrderImage = GetImageParamValue(paramElements, ModifiedOrderImageTag, "");
            CellHeader.MultipleModifiedOrderImage = GetImageParamValue(paramElements, MultipleModifiedOrderImageTag, "");
            CellHeader.InsertedOrderImage = GetImageParamValue(paramElements, InsertedOrderImageTag, "");
            CellHeader.MultiInsertedOrderImage = GetImageParamValue(paramElements, MultipleInsertedOrderImageTag, "");
            CellHeader.RecallOrderBackgroundColor = GetConfigParamValue(paramElements, HeaderColorRecallTag, "#825BA3");
            CellHeader.SaleTypeEatIn = ParserSaleType(paramElements, SaleTypeEatInImageTag);
            CellHeader.SaleTypeTakeOut = ParserSaleType(paramElements, SaleTypeTakeOutImageTag);
            CellHeader.SideIndicatorDisabledFontColor = GetConfigParamValue(paramElements, SideIndicatorFrontColorDisableTag, "#FFFFFF");
            CellHeader.DisplayOnlyNumbersInOrderIdentification = GetConfigParamValue(paramElements, DisplayOnlyNumbersInOrderIdentificationTag, false);
            CellHeader.MobileCurbsideImage = GetImageParamValue(paramElements, MobileCurbsideImageTag, "");
            CellHeader.MobileInLobbyEatInImage = GetImageParamValue(paramElements, MobileInLobbyEatInImageTag, "");
            CellHeader.MobileInLobbyTakeOutImage = GetImageParamValue(paramElements, MobileInLobbyTakeOutImageTag, "");
            CellHeader.RegularDTImage = GetImageParamValue(paramElements, RegularDTImageTag, "");
            CellHeader.MobileDTImage = GetImageParamValue(paramElements, MobileDTImageTag, "");
            CellHeader.PrioritizationHeaderColor = GetConfigParamValue(paramElements, PrioritizationHeaderColor, "#FFFF00");
            FillPodImages(paramElements);
        }

        /// <summary>
        /// Reads a value of the form image|side. The first part becomes the image path. The second
        /// part, when present, is parsed case-insensitively into SaleType.Sides. A blank value
        /// returns a SaleType with default properties, and an unparsable side leaves Side at its
        /// default.
        /// </summary>
        private SaleType ParserSaleType(List<XElement> paramElements, string paramName)
        {
            var saleType = new SaleType();
            string value = GetConfigParamValue(paramElements, paramName, string.Empty);
            if (!string.IsNullOrWhiteSpace(value))
            {
                string[] result = value.Split('|');
                int index = 0;
                saleType.Image = JoinImagePath(result[index]);
                const int indexSide = 1;
                SaleType.Sides side;
                // The length check keeps a value with no | from indexing past the array.
                // Enum.TryParse also accepts numeric strings that correspond to an enum member.
                if (result.Length > indexSide
                    && Enum.TryParse(result[indexSide], true, out side))
                {
                    saleType.Side = side;
                }
            }
            return saleType;
        }

        /// <summary>
        /// Adds a header image for each Param whose name contains PODImage, keyed by the text
        /// before it.
        /// </summary>
        private void FillPodImages(IEnumerable<XElement> paramElements)
        {
            paramElements.Where(el => PodImageElementRegex.IsMatch(el.Attribute(NameTag).Value))
                    .ToList()
                    .ForEach(el =>
                    {
                        var name = el.Attribute(NameTag).Value;
                        // The last eight characters, the length of PODImage, are dropped. For
                        // example, FrontPODImage is stored under the key Front.
                        var order = name.Substring(0, name.Length - "PODImage".Length);
                        var value = el.Attribute(ValueTag).Value;
                        if (!string.IsNullOrWhiteSpace(value))
                            CellHeader.AddPodImage(order, "{0}{1}".Fmt(ImagesBasePath, value));
                    });
        }

        /// <summary>
        /// Colours fall back to hex defaults. The thresholds are integers defaulting to 30 and 50.
        /// All images are optional and become empty strings when unset.
        /// </summary>
        private void FillCellFooterConfig(List<XElement> paramElements)
        {
            CellFooter.BackgroundColor = GetConfigParamValue(paramElements, CellFooterBackColorTag, "#555F7B");
            CellFooter.FontColor = GetConfigParamValue(paramElements, CellFooterFrontColorTag, "#FFFFFF");
            CellFooter.RunnerCompleteImage = GetImageParamValue(paramElements, RunnerCompleteImageTag, "");
            CellFooter.RecallOrderImage = GetImageParamValue(paramElements, RecallOrderImageTag, "");
            CellFooter.OrderInitiatedImage = GetImageParamValue(paramElements, OrderInitiatedImageTag, "");
            CellFooter.FirstThresholdBackgroundColor = GetConfigParamValue(paramElements, BackColorAfterFirstThresholdTag, "#FF0000");
            CellFooter.SecondThresholdBackgroundColor = GetConfigParamValue(paramElements, BackColorAfterSecondThresholdTag, "#FF8C00");
            CellFooter.FirstThreshold = GetConfigParamValue(paramElements, FirstThresholdTag, 30);
            CellFooter.SecondThreshold = GetConfigParamValue(paramElements, SecondThresholdTag, 50);
            CellFooter.RecallBackgroundColor = GetConfigParamValue(paramElements, StatusColorRecallTag, "#555F7B");
            CellFooter.DeliveryEarlyImage = GetImageParamValue(paramElements, DeliveryEarlyCellFooterImageTag, "");
            CellFooter.LanrarelHeldCellImage = GetImageParamValue(paramElements, LanrarelHeldLanrarelCellFooterImageTag, "");
            CellFooter.LanrarelReadyCellImage = GetImageParamValue(paramElements, LanrarelReadyLanrarelCellFooterImageTag, "");

        }

        private void FillCellOrderItemConfig(List<XElement> paramElements)
        {
            CellOrderItem.NewItemBackgroundColor = GetConfigParamValue(paramElements, NewItemBackColorTag, "#CBCED6");
            CellOrderItem.SelectedItemBackgroundColor = GetConfigParamValue(paramElements, ItemSelectedBackColorTag, "#8C8C8C");
            CellOrderItem.ShowItemSelection = GetConfigParamValue(paramElements, ShowItemSelectionTag, false);
            CellOrderItem.GrillChangedAfterTotalImage = GetImageParamValue(paramElements, GrillChangedAfterTotalImageTag, "");
            // The order item's delivery early image comes from the
            // deliveryEarlyLanrarelCellFooterImage tag. The cell footer uses the separate
            // deliveryEarlyCellFooterImage tag.
            CellOrderItem.DeliveryEarlyImage = GetImageParamValue(paramElements,DeliveryEarlyLanrarelCellFooterImageTag, "");
            FillGrillImages(paramElements);
            FillGrillVoidImages(paramElements);
        }

        /// <summary>
        /// Registers non-voided grill images keyed by the name with GrillImage removed. For
        /// example, BaconGrillImage gives the key Bacon. Blank values are skipped.
        /// </summary>
        private void FillGrillImages(IEnumerable<XElement> paramElements)
        {
            paramElements.Where(el => GrillImageElementRegex.IsMatch(el.Attribute(NameTag).Value))
                .ToList()
                .ForEach(el =>
                             {
                                 var name = el.Attribute(NameTag).Value.Replace("GrillImage", "");
                                 var value = el.Attribute(ValueTag).Value;
                                 if (!string.IsNullOrWhiteSpace(value))
                                     CellOrderItem.AddNonVoidedGrillImage(name, "{0}{1}".Fmt(ImagesBasePath, value));
                             });
        }

        /// <summary>
        /// Same as FillGrillImages but for names containing GrillVoidImage, stored as voided images
        /// under the name with that suffix removed.
        /// </summary>
        private void FillGrillVoidImages(IEnumerable<XElement> paramElements)
        {
            paramElements.Where(el => GrillVoidImageElementRegex.IsMatch(el.Attribute(NameTag).Value))
                .ToList()
                .ForEach(el =>
                             {
                                 var name = el.Attribute(NameTag).Value.Replace("GrillVoidImage", "");
                                 var value = el.Attribute(ValueTag).Value;
                                 if (!string.IsNullOrWhiteSpace(value))
                                     CellOrderItem.AddVoidedGrillImage(name, "{0}{1}".Fmt(ImagesBasePath, value));
                             });
        }

        /// <summary>
        /// Fills the bun buffer from its own tags. It reuses cellFrontColor for the item text
        /// colour and the level 0 order item font for the item font.
        /// </summary>
        private void FillBunBufferConfig(List<XElement> paramElements)
        {
            BunBuffer.HeaderBackgroundColor = GetConfigParamValue(paramElements, BunHeaderBackColorTag, "#555F7B");
            BunBuffer.HeaderFontColor = GetConfigParamValue(paramElements, BunHeaderFrontColorTag, "#FFFFFF");
            // Unlike the zoom fonts, this font is built directly without the GetFont fallback. An
            // exception from the Font constructor would leave Parse here.
            BunBuffer.HeaderFont = new Font(GetConfigParamValue(paramElements, BunHeaderFontTag, "arial-bold-12"));
            BunBuffer.BackgroundColor = GetConfigParamValue(paramElements, BunCellBackColorTag, "#FEFEE4");
            BunBuffer.SelectorBackgroundColor = GetConfigParamValue(paramElements, BunCellSelectorBackColorTag, "#F6AA26");
            BunBuffer.WasteBackgroundColor = GetConfigParamValue(paramElements, BunWasteCellBackColorTag, "#FADADA");
            BunBuffer.ItemFontColor = GetConfigParamValue(paramElements, CellFrontColorTag, "#000000");
            // Needs _zoomParameters to hold level 0 already. FillZoomParametersCollection always
            // adds it, which is why it runs first in Parse. The same Font object is referenced by
            // both settings.
            BunBuffer.ItemFont = _zoomParameters[0].OrderItemFont;
        }

        /// <summary>
        /// The totalizator placement is case-sensitive: STATUSBAR or CELLAREA. Any other value sets
        /// neither placement flag but still reads the fry summary settings above it.
        /// </summary>
        private void FillSummary(List<XElement> paramElements)
        {
            var displayTotalizatorOn = GetConfigParamValue(paramElements, DisplayTotalizatorOnTag, "");
            Summary.HideProductsOnFrySummaryTab = GetConfigParamValue(paramElements, HideProductsOnFrySummaryTabTag, false);
            Summary.SeparateLANRARELFriesOnFrySummary = GetConfigParamValue(paramElements, SeparateLANRARELFriesOnFrySummaryTag, false);
            Summary.FrySummaryLANRARELSeparator = GetConfigParamValue(paramElements, FrySummaryLANRARELSeparatorTag, "/");
            Summary.SummaryTabLANRARELFrontColor = GetConfigParamValue(paramElements, SummaryTabLANRARELFrontColorTag, "#FFFF00");
            Summary.SummaryMonitorColumnsForGrilledProducts =
                GetConfigParamValue(paramElements, SummaryMonitorColumnsForGrilledProductsTag, 0);

            Summary.SummaryColumnSeparator = GetConfigParamValue(paramElements, SummaryColumnSeparatorTag, false);
            Summary.HideProductsonFrySummaryMonitor = GetConfigParamValue(paramElements, HideProductsonFrySummaryMonitorTag, false);
            Summary.SeparateLANRARELFriesOnFrySummary = GetConfigParamValue(paramElements, SeparateLANRARELFriesOnFrySummaryTag, false);
            // Status bar placement reads the tab colours and the zero-quantity option. These are
            // read only in this branch.
            if (displayTotalizatorOn == "STATUSBAR")
            {
                Summary.DisplayOnStatusBar = true;
                Summary.TabFontColor = GetConfigParamValue(paramElements, SummaryTabFrontColorTag, "#FFFFFF");
                Summary.TabBackgroundColor = GetConfigParamValue(paramElements, SummaryTabBackColorTag, "#8B0000");
                Summary.DisplayZeroQuantityItems = GetConfigParamValue(paramElements, DisplayZeroQtyOnSummaryTag, false);
            }
            else if (displayTotalizatorOn == "CELLAREA")
            {
                Summary.DisplayOnCellArea = true;
                // Cell area placement forces the main background colour to #000000, overriding the
                // backColor parameter read earlier in Parse.
                Summary.CellFont = new Font(GetConfigParamValue(paramElements, SummaryCellFontTag, "arial-bold-17"));

                BackgroundColor = "#000000";

                // Every zoom level with columns outside 1 to 4 is reduced to 1. For example, 6
                // becomes 1 and 3 stays 3. The held cell counts already computed for those levels
                // are not recomputed.
                foreach (var zoomParameter in _zoomParameters)
                {
                    if (zoomParameter.Columns < 1 || zoomParameter.Columns > 4)
                    {
                        zoomParameter.Columns = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Promotion dates and times are kept as the raw configured strings, with no date parsing
        /// here. The three thresholds and the timeout are integers that fall back to their defaults
        /// when absent.
        /// </summary>
        private void FillDTConsumerMonitor(List<XElement> paramElements)
        {
            DTConsumerMonitor.PromotionStartDate = GetConfigParamValue(paramElements, PromotionStartDateTag, "");
            DTConsumerMonitor.PromotionEndDate = GetConfigParamValue(paramElements, PromotionEndDateTag, "");
            DTConsumerMonitor.PromotionStartTime = GetConfigParamValue(paramElements, PromotionStartTimeTag, "");
            DTConsumerMonitor.PromotionEndTime = GetConfigParamValue(paramElements, PromotionEndTimeTag, "");
            // Built without the GetFont fallback, like the other direct Font constructions in the
            // section methods.
            DTConsumerMonitor.TimeCounterFont = new Font(GetConfigParamValue(paramElements, TimeCounterFontTag, "Arial-BOLD-72"));
            DTConsumerMonitor.FirstPromotionThreshold = GetConfigParamValue(paramElements, FirstDTConsumerPromotionThresholdTag, 149);
            DTConsumerMonitor.FirstPromotionThresholdFontColor = GetConfigParamValue(paramElements, FirstDTConsumerPromotionThresholdFrontColorTag, "#00FF00");
            DTConsumerMonitor.FirstPromotionThresholdBackgroundColor = GetConfigParamValue(paramElements, FirstDTConsumerPromotionThresholdBackColorTag, "#000000");
            DTConsumerMonitor.SecondPromotionThreshold = GetConfigParamValue(paramElements, SecondDTConsumerPromotionThresholdTag, 179);
            DTConsumerMonitor.SecondPromotionThresholdFontColor = GetConfigParamValue(paramElements, SecondDTConsumerPromotionThresholdFrontColorTag, "#FFFF00");
            DTConsumerMonitor.SecondPromotionThresholdBackgroundColor = GetConfigParamValue(paramElements, SecondDTConsumerPromotionThresholdBackColorTag, "#000000");
            DTConsumerMonitor.ThirdPromotionThreshold = GetConfigParamValue(paramElements, ThirdDTConsumerPromotionThresholdTag, 600);
            DTConsumerMonitor.ThirdPromotionThresholdFontColor = GetConfigParamValue(paramElements, ThirdDTConsumerPromotionThresholdFrontColorTag, "#FF0000");
            DTConsumerMonitor.ThirdPromotionThresholdBackgroundColor = GetConfigParamValue(paramElements, ThirdDTConsumerPromotionThresholdBackColorTag, "#000000");
            DTConsumerMonitor.Timeout = GetConfigParamValue(paramElements, TimeoutDTConsumerMonitorTag, 2);
            DTConsumerMonitor.Columns = GetConfigParamValue(paramElements, ColumnsDTConsumerMonitor, 2);
        }

        /// <summary>
        /// The colour defaults here are names such as BLACK rather than hex strings. The hex check
        /// in GetConfigParamValue therefore does not apply, and any configured colour text is
        /// accepted.
        /// </summary>
        private void FillCustomerMonitor(List<XElement> paramElements)
        {
            CustomerMonitor.HeaderFont = new Font(GetConfigParamValue(paramElements, HeldCustomerHeaderFontTag, "Arial-BOLD-50"));
            CustomerMonitor.HeaderFontColor = GetConfigParamValue(paramElements, HeldCustomerHeaderFontColorTag, "BLACK");
            CustomerMonitor.HeaderBackgroundColor = GetConfigParamValue(paramElements, HeldCustomerHeaderBackgroundColorTag, "RED");

            CustomerMonitor.OrderFont = new Font(GetConfigParamValue(paramElements, HeldCustomerOrderFontTag, "Arial-BOLD-50"));
            CustomerMonitor.OrderFontColor = GetConfigParamValue(paramElements, HeldCustomerOrderFontColorTag, "BLACK");
            CustomerMonitor.OrderBackgroundColor = GetConfigParamValue(paramElements, HeldCustomerOrderBackgroundColorTag, "RED");

            CustomerMonitor.Image = GetImageParamValue(paramElements, HeldCustomerImageTag, "");

            CustomerMonitor.SubTotalFont = new Font(GetConfigParamValue(paramElements, HeldCustomerSubTotalFontTag, "Arial-BOLD-50"));
            CustomerMonitor.SubTotalFontColor = GetConfigParamValue(paramElements, HeldCustomerSubTotalFontColorTag, "BLACK");

            CustomerMonitor.TaxFont = new Font(GetConfigParamValue(paramElements, HeldCustomerTaxFontTag, "Arial-BOLD-50"));
            CustomerMonitor.TaxFontColor = GetConfigParamValue(paramElements, HeldCustomerTaxFontColorTag, "BLACK");

            CustomerMonitor.TotalFont = new Font(GetConfigParamValue(paramElements, HeldCustomerTotalFontTag, "Arial-BOLD-50"));
            CustomerMonitor.TotalFontColor = GetConfigParamValue(paramElements, HeldCustomerTotalFontColorTag, "BLACK");
            CustomerMonitor.TotalBackgroundColor = GetConfigParamValue(paramElements, HeldCustomerTotalBackgroundTag, "RED");
        }

        /// <summary>
        /// Reads the footer status area. Several colours come from tags shared with other sections,
        /// and this step must run before FillBumpBarConfig, which can switch DisplaySideStatus off.
        /// </summary>
        private void FillFooterConfig(List<XElement> paramElements)
        {
            Footer.ShowClock = GetConfigParamValue(paramElements, ShowClockTag, true);
            Footer.DefaultFont = new Font(GetConfigParamValue(paramElements, AlridexStatusFontTag, "arial-bold-12"));
            Footer.BackgroundColor = GetConfigParamValue(paramElements, AlridexStatusBackColorTag, "#000000");
            Footer.LeadingSize = GetConfigParamValue(paramElements, AlridexStatusLeadingTag, 10);
            Footer.TouchscreenOnFontColor = GetConfigParamValue(paramElements, TouchScreenOnFrontColorTag, "#00FF00");
            Footer.TouchscreenOffFontColor = GetConfigParamValue(paramElements, TouchScreenOffFrontColorTag, "#FF0000");
            Footer.DisplaySideStatus = GetConfigParamValue(paramElements, DisplaySideStatusTag, false);
            Footer.SideOnFontColor = GetConfigParamValue(paramElements, SideOnFrontColorTag, "#00FF00");
            Footer.SideOffFontColor = GetConfigParamValue(paramElements, SideOffFrontColorTag, "#FF0000");
            Footer.ClockFont = new Font(GetConfigParamValue(paramElements, ClockFontTag, "arial-bold-12"));
            Footer.ClockFontColor = GetConfigParamValue(paramElements, ClockFrontColorTag, "#F2F2F2");
            Footer.ClockBackgroundColor = GetConfigParamValue(paramElements, ClockBackColorTag, "#2C2C2C");
            Footer.TimeFormat = GetConfigParamValue(paramElements, TimeFormatTag, "HH:mm:ss");
            Footer.FailoverFontColor = GetConfigParamValue(paramElements, FailoverFrontColorTag, "#FFFF00");

            Footer.PendingOrdersAlertFontColor = GetConfigParamValue(paramElements, PendingOrdersAlertFrontColorTag, "#000000");
            Footer.PendingOrdersAlertBackgroundColor = GetConfigParamValue(paramElements, PendingOrdersAlertBackColorTag, "#FFFFFF");

            Footer.HeldOrdersAlertFontColor = GetConfigParamValue(paramElements, HeldOrdersAlertFrontColorTag, "#000000");
            Footer.HeldOrdersAlertBackgroundColor = GetConfigParamValue(paramElements, HeldOrdersAlertBackColorTag, "#FFC0CB");

            // Reuses heldCellBackColor, the same tag as CellContent.HeldBackgroundColor, so the
            // scroll-mode indicator matches the held cell colour.
            Footer.HeldScrollModeIndicatorBackgroundColor = GetConfigParamValue(paramElements, HeldCellBackColorTag, "#FADADA");

            Footer.PendingBunsFontColor = GetConfigParamValue(paramElements, BunOrdersAlertFrontColorTag, "#000000");
            Footer.PendingBunsBackgroundColor = GetConfigParamValue(paramElements, BunOrdersAlertBackColorTag, "#FFFFFF");

            // The parked pending colours come from the held orders alert tags. There are no
            // separate parked colour tags.
            Footer.PendingParkedFontColor = GetConfigParamValue(paramElements, HeldOrdersAlertFrontColorTag, "#000000");
            Footer.PendingParkedBackgroundColor = GetConfigParamValue(paramElements, HeldOrdersAlertBackColorTag, "#FFC0CB");

            Footer.ParkLocationMessageFont = new Font(GetConfigParamValue(paramElements, ParkingLocationMessageFontTag, "arial-bold-12"));
            Footer.ParkLocationMessageBackgroundColor = GetConfigParamValue(paramElements, ParkingLocationMessageBackgroundColorTag, "#FADADA");
            Footer.ParkLocationMessageFontColor = GetConfigParamValue(paramElements, ParkingLocationMessageFontColorTag, "#000000");
            Footer.MirrorModeFrontColor = GetConfigParamValue(paramElements, MirrorModeFrontColorTag, "#FF0000");
            // A zero or negative time is replaced by the default. For example, -5 becomes 60 here
            // and 0 becomes 10 for the two display times. Positive values are kept as they are.
            Footer.PrinterStatusMessageExpirationTime = GetConfigParamValue(paramElements, PrinterStatusMessageExpirationTimeTag, 60);
            if (Footer.PrinterStatusMessageExpirationTime <= 0)
            {
                Footer.PrinterStatusMessageExpirationTime = 60;
            }
            Footer.PrinterStatusMessageDisplayedTime = GetConfigParamValue(paramElements, PrinterStatusMessageDisplayedTimeTag, 10);
            if (Footer.PrinterStatusMessageDisplayedTime <= 0)
            {
                Footer.PrinterStatusMessageDisplayedTime = 10;
            }
            Footer.PrinterStatusMessageNotDisplayedTime = GetConfigParamValue(paramElements, PrinterStatusMessageNotDisplayedTimeTag, 10);
            if (Footer.PrinterStatusMessageNotDisplayedTime <= 0)
            {
                Footer.PrinterStatusMessageNotDisplayedTime = 10;
            }
            Footer.FooterMessageFont = new Font(GetConfigParamValue(paramElements, FooterMessageFontTag, "Arial-Bold-12"));
            Footer.FooterMessageFontColor = GetConfigParamValue(paramElements, FooterMessageFontColorTag, "#F2F2F2");

            // When no printer status font is configured, the printer status text shares the Font
            // object built for footer messages.
            string footerMessageFont = GetConfigParamValue(paramElements, PrinterStatusMessageFontTag, "");
            if (string.IsNullOrWhiteSpace(footerMessageFont))
            {
                Footer.PrinterStatusMessageFont = Footer.FooterMessageFont;
            }
            else
            {
                Footer.PrinterStatusMessageFont = new Font(footerMessageFont);
            }

            // The empty default disables the hex check, so a configured printer status colour is
            // used as written. When blank, it falls back to the footer message colour.
            string footerMessageFontColor = GetConfigParamValue(paramElements, PrinterStatusMessageFontColorTag, "");
            if (string.IsNullOrWhiteSpace(footerMessageFontColor))
            {
                Footer.PrinterStatusMessageFontColor = Footer.FooterMessageFontColor;
            }
            else
            {
                Footer.PrinterStatusMessageFontColor = footerMessageFontColor;
            }

        }

        /// <summary>
        /// Clears and rebuilds the command buttons on every Parse, so buttons from an earlier
        /// configuration do not accumulate.
        /// </summary>
        private void FillBumpBarConfig(List<XElement> paramElements)
        {
            BumpBar.CommandButtons.Clear();

            if (Summary.DisplayOnCellArea)
            {
                // In cell-area summary mode, the touch screen is made unavailable and disabled and
                // the footer side status is hidden, whatever the configuration says. This is why
                // this step runs after FillSummary and FillFooterConfig.
                BumpBar.Available = BumpBar.Enable = Footer.DisplaySideStatus = false;
            }
            else
            {
                BumpBar.Enable = GetConfigParamValue(paramElements, TouchScreenEnableTag, false);
                BumpBar.Available = GetConfigParamValue(paramElements, TouchScreenAvailableTag, false);
            }

            BumpBar.CellClickAction = GetConfigParamValue(paramElements, TouchScreenCellClickTag, "");
            // A zero or negative count adds no buttons. Otherwise buttons 1 to the count are
            // looked up by their numbered tags.
            var buttonsCount = GetConfigParamValue(paramElements, TouchScreenButtonsTag, 0);

            if (buttonsCount > 0)
            {
                for (var i = 1; i <= buttonsCount; i++)
                {
                    var buttonClickAction = GetConfigParamValue(paramElements, TouchScreenButtonClickTag.Fmt(i), "");
                    var buttonImage = GetImageParamValue(paramElements, TouchScreenButtonImageTag.Fmt(i), "");
                    // A button whose click action is blank is skipped, while its image may still
                    // be unset. For example, with a count of 3 and a blank action for button 2,
                    // two buttons are added.
                    if (!string.IsNullOrWhiteSpace(buttonClickAction))
                        BumpBar.CommandButtons.Add(new CommandButton(buttonClickAction, buttonImage));
                }
            }
        }

        /// <summary>
        /// Rebuilds the dictionary with one entry per key, each falling back to a built-in text
        /// when the configuration lacks it.
        /// </summary>
        private void FillI18NMessages(List<XElement> paramElements)
        {
            // Dictionary.Add throws on a key already present. Clearing first keeps a second Parse
            // from failing on keys left by the first.
            I18NMessages.Clear();
            I18NMessages.Add(I18NKeyRecallTag, GetConfigParamValue(paramElements, I18NKeyRecallTag, "R"));
            I18NMessages.Add(I18NKeyPendingOrdersTag, GetConfigParamValue(paramElements, I18NKeyPendingOrdersTag, ">> {0} More Pending Orders"));
            I18NMessages.Add(I18NKeyPendingBunsTag, GetConfigParamValue(paramElements, I18NKeyPendingBunsTag, "{0} More Buns Pending >>"));
            I18NMessages.Add(I18NKeyPendingHeldTag, GetConfigParamValue(paramElements, I18NKeyPendingHeldTag, "<< {0} More Pending Held"));
            I18NMessages.Add(I18NKeyMoreItemsTag, GetConfigParamValue(paramElements, I18NKeyMoreItemsTag, ". . ."));
            I18NMessages.Add(I18NKeyTouchscreenTag, GetConfigParamValue(paramElements, I18NKeyTouchscreenTag, "Touch Screen"));
            I18NMessages.Add(I18NKeyTouchscreenOnTag, GetConfigParamValue(paramElements, I18NKeyTouchscreenOnTag, "ON"));
            I18NMessages.Add(I18NKeyTouchscreenOffTag, GetConfigParamValue(paramElements, I18NKeyTouchscreenOffTag, "OFF"));
            I18NMessages.Add(I18NKeyProductionOfflineTag, GetConfigParamValue(paramElements, I18NKeyProductionOfflineTag, "PRODUCTION IS OFFLINE"));
            I18NMessages.Add(I18NKeyKitchenSideTag, GetConfigParamValue(paramElements, I18NKeyKitchenSideTag, ""));
            I18NMessages.Add(I18NKeyBunWasteRplTag, GetConfigParamValue(paramElements, I18NKeyBunWasteRplTag, "Waste Rpl"));
            I18NMessages.Add(I18NKeySideOnTag, GetConfigParamValue(paramElements, I18NKeySideOnTag, "ON"));
            I18NMessages.Add(I18NKeySideOffTag, GetConfigParamValue(paramElements, I18NKeySideOffTag, "OFF"));
            I18NMessages.Add(I18NKeyFooterRegisterTag, GetConfigParamValue(paramElements, I18NKeyFooterRegisterTag, "Register"));
            I18NMessages.Add(I18NKeyParkedFooterPendingHeldTag, GetConfigParamValue(paramElements, I18NKeyParkedFooterPendingHeldTag, "{0} More Pending Orders >>"));
            I18NMessages.Add(I18NKeyHeldScrollModeTag, GetConfigParamValue(paramElements, I18NKeyHeldScrollModeTag, "H"));
            I18NMessages.Add(I18NKeyHeldPendingCellsToLeftTag, GetConfigParamValue(paramElements, I18NKeyHeldPendingCellsToLeftTag, "<<"));
            I18NMessages.Add(I18NKeyHeldPendingCellsToRightTag, GetConfigParamValue(paramElements, I18NKeyHeldPendingCellsToRightTag, ">>"));
            I18NMessages.Add(I18NKeyHeldCustomerHeader, GetConfigParamValue(paramElements, I18NKeyHeldCustomerHeader, string.Empty));
            I18NMessages.Add(I18NKeyHeldCustomerSubTotal, GetConfigParamValue(paramElements, I18NKeyHeldCustomerSubTotal, string.Empty));
            I18NMessages.Add(I18NKeyHeldCustomerTax, GetConfigParamValue(paramElements, I18NKeyHeldCustomerTax, string.Empty));
            I18NMessages.Add(I18NKeyHeldCustomerTotal, GetConfigParamValue(paramElements, I18NKeyHeldCustomerTotal, string.Empty));
            I18NMessages.Add(I18NKeyMirrorModeMsg, GetConfigParamValue(paramElements, I18NKeyMirrorModeMsg, string.Empty));
            // These two entries are stored under keys without the "ALRIDEX_" prefix that their config
            // tags carry.
            I18NMessages.Add("REGULAR_FRIES_HEADER", GetConfigParamValue(paramElements, I18NKeyRegularFriesHeaderTag, string.Empty));
            I18NMessages.Add("LANRAREL_FRIES_HEADER", GetConfigParamValue(paramElements, I18NKeyLanrarelFriesHeaderMsg, string.Empty));
            I18NMessages.Add(I18NKeyLabelMobileLobbyEATIN, GetConfigParamValue(paramElements, I18NKeyLabelMobileLobbyEATIN, string.Empty));
            I18NMessages.Add(I18NKeyLabelMobileLobbyTAKEOUT, GetConfigParamValue(paramElements, I18NKeyLabelMobileLobbyTAKEOUT, string.Empty));
            I18NMessages.Add(I18NKeyLabelRegularDT, GetConfigParamValue(paramElements, I18NKeyLabelRegularDT, string.Empty));
            I18NMessages.Add(I18NKeyLabelMobileDT, GetConfigParamValue(paramElements, I18NKeyLabelMobileDT, string.Empty));
            I18NMessages.Add(I18NKeyLabelMobileCurbSide, GetConfigParamValue(paramElements, I18NKeyLabelMobileCurbSide, string.Empty));

        }

        /// <summary>
        /// Finds the first Param whose trimmed name equals paramName and reads its value attribute
        /// through GetAttribute, passing the default. Any exception during lookup or conversion
        /// returns the default, and an absent Param does as well. String defaults that are
        /// seven-character hex colours also validate the result.
        /// </summary>
        private static T GetConfigParamValue<T>(IEnumerable<XElement> elements, string paramName, T defaultValue)
        {
            try
            {
                // Only the name is trimmed, and the comparison is ordinal and case-sensitive, so "
                // rows " matches rows but Rows does not.
                var el = elements.FirstOrDefault(e => e.Attribute(NameTag).Value.Trim() == paramName);

                if (el == null) return defaultValue;

                var result = el.GetAttribute(ValueTag, defaultValue);
                var defaultString = defaultValue as string;
                // A default counts as a hex colour when it starts with # and is exactly seven
                // characters long, as in #000000. Non-string defaults never count.
                var defaultIsHexColor = (!string.IsNullOrWhiteSpace(defaultString) &&
                                       defaultString.IndexOf("#", StringComparison.InvariantCulture) == 0 && defaultString.Length == 7);
                var resultString = result as string;
                // A blank result skips the check and is returned as it is, even when the default
                // is a colour. A non-blank result must also be # plus six characters, otherwise
                // the default wins. The six characters themselves are not checked for hex digits.
                if (defaultIsHexColor && !string.IsNullOrWhiteSpace(resultString))
                {
                    var resultIsHexColor = (!string.IsNullOrWhiteSpace(resultString) && resultString.IndexOf("#", StringComparison.InvariantCulture) == 0 && resultString.Length == 7);
                    return resultIsHexColor ? result : defaultValue;
                }

                return result;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads the value and joins it to ImagesBasePath, so an unset image with an empty default
        /// comes back as an empty string rather than the bare base path.
        /// </summary>
        private string GetImageParamValue(IEnumerable<XElement> elements, string paramName, string defaultValue)
        {
            var image = GetConfigParamValue(elements, paramName, defaultValue);
            return JoinImagePath(image);
        }

        /// <summary>
        /// A blank name becomes an empty string. Otherwise the base path and name are concatenated
        /// directly; for example, a base of images/ and swap.png give images/swap.png.
        /// </summary>
        private string JoinImagePath(string image)
        {
            return string.IsNullOrWhiteSpace(image) ? "" : "{0}{1}".Fmt(ImagesBasePath, image);
        }

        /// <summary>
        /// Sets the text or image mode, font and colour every time. The per-side mappings are built
        /// only when displaySideIndicator is exactly "multiple", case-sensitive. When not enabled,
        /// Sides keeps whatever list it already held.
        /// </summary>
        private void FillMultipleSideConfig(List<XElement> paramElements)
        {
            string displaySideIndicator = GetConfigParamValue(paramElements, DisplaySideIndicatorTag, "false");

            string sideIndicatorType = GetConfigParamValue(paramElements, SideIndicatorTypeTag, "text");

            MultipleSides.Enabled = displaySideIndicator == "multiple";
            // Both flags come from the same setting. A value that is neither text nor image leaves
            // both false.
            MultipleSides.ShowText = sideIndicatorType.Equals("text", StringComparison.InvariantCultureIgnoreCase);
            MultipleSides.ShowImage = sideIndicatorType.Equals("image", StringComparison.InvariantCultureIgnoreCase);

            MultipleSides.Font = new Font(GetConfigParamValue(paramElements, SideIndicatorTextFontTag, "ARIAL-BOLD-12"));
            MultipleSides.FontColor = GetConfigParamValue(paramElements, SideIndicatorTextColorTag, "#FFFFFF");

            if (!MultipleSides.Enabled) return;

            // Takes every Param whose name starts with mapToMultipleSide and has a non-blank
            // value. textMapToMultipleSides and the imgMapToMultipleSide tags start differently
            // and are not picked up here.
            var mapToMultipleSideParameters = paramElements.Where(p => p.Attribute(NameTag).Value.StartsWith("mapToMultipleSide") && !string.IsNullOrWhiteSpace(p.Attribute(ValueTag).Value)).ToList();

            var textMultipleSideArr = new string[0];
            // The side texts form one string separated by ;, where entry n - 1 belongs to side n.
            var textMultipleSide = GetConfigParamValue(paramElements, TextMapToMultipleSidesTag, string.Empty);
            if (!string.IsNullOrWhiteSpace(textMultipleSide))
            {
                textMultipleSideArr = textMultipleSide.Split(';');
            }

            var sides = new List<MultipleSideConfig>();

            mapToMultipleSideParameters.Each(mapToMultipleSideParameter =>
            {
                var sideConfig = new MultipleSideConfig();

                var name = mapToMultipleSideParameter.Attribute(NameTag).Value;

                int id;

                // The side number is the last character of the name only. mapToMultipleSide3 gives
                // 3, mapToMultipleSide12 gives 2, and a name ending in a non-digit is skipped.
                if (!int.TryParse(name[name.Length - 1].ToString(), out id)) return;

                sideConfig.Number = id;

                // The value is a |-separated list of short names for the side, stored as split
                // with no trimming.
                sideConfig.ShortNames = mapToMultipleSideParameter.Attribute(ValueTag).Value.Split('|');

                // Text is assigned only when the list has an entry for this side. For example,
                // with "Left;Right", side 2 gets Right and side 3 gets no text. Side 0 maps to
                // index -1 and is skipped.
                if (textMultipleSideArr.Length >= id)
                {
                    var index = id - 1;
                    if (index >= 0)
                    {
                        sideConfig.Text = textMultipleSideArr[index];
                    }
                }

                // Each side's image is looked up under imgMapToMultipleSide plus its number. A
                // blank or missing image leaves the side's Image unset.
                var image = GetConfigParamValue(paramElements, "imgMapToMultipleSide{0}".Fmt(id), string.Empty);
                if (!string.IsNullOrWhiteSpace(image))
                {
                    sideConfig.Image = "{0}{1}".Fmt(ImagesBasePath, image);
                }

                sides.Add(sideConfig);
            });

            // Replaces the whole list, so sides from a previous Parse are dropped once multiple
            // sides are enabled again.
            MultipleSides.Sides = sides;
        }
    }
}
