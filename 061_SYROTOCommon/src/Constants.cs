/*
 * Gathers, in one class, the string keys, codes and default values that other code uses to name
 * session entries, workflows, UI event responses, dialogs, localized texts and configuration
 * settings. Most of it is compile-time constants grouped into nested structs and enums, which hold
 * no data of their own and only give each constant a prefix. The rest is a set of public static
 * collections built when the class's static fields are first initialized: a screen-type list, a
 * portion-to-text map, several default-value dictionaries and an integer range table. Each
 * dictionary takes its keys from a nested key struct further down, so a setting's key text and its
 * default live in two places that have to be kept in step.
 */
using System;
using System.Collections.Generic;

namespace SYROTO.Common
{
    /// <summary>
    /// Constants is an ordinary class, not static, but it declares no instance members, so an
    /// instance holds nothing. It has no static constructor, so its static fields are initialized
    /// in textual order some time before the first one is read. Reading a const, such as
    /// Constants.Session.StoreDb, does not start that initialization, because the compiler
    /// substitutes const values. If building any static collection fails, that first read throws
    /// TypeInitializationException, and every later read of a static field of Constants throws it
    /// again.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Like every const here, this text is copied into each assembly that reads it when that
        /// assembly is compiled. A changed value therefore reaches other assemblies only after they
        /// are rebuilt against this one.
        /// </summary>
        public const string LoggerName = "Main";
        public const string CSO_DISTRIBUTION_POINT = "CSO";
        public const string TCP_ID_TOKEN_KEY = "284F2C0";

        /// <summary>
        /// Keys for values kept for the session. Each value is spelled exactly like its member name
        /// (ProductDb is "ProductDb"), so a search for either spelling finds the key. No two
        /// members here share the same text.
        /// </summary>
        public struct Session
        {
            public const string SharedContextLoaded = "SharedContextLoaded";
            public const string DatabaseLoaded = "DatabaseLoaded";
            public const string ShowScreen = "ShowScreen";
            public const string ScreenDb = "ScreenDb";
            public const string ProductDb = "ProductDb";
            public const string ImageDB = "ImageDB";
            public const string ProductOutages = "ProductOutages";
            public const string DelayedProductOutages = "DelayedProductOutages";
            public const string StoreDb = "StoreDb";
            public const string PosDb = "PosDb";
            public const string NamesDb = "NamesDb";
            public const string PosMessages = "PosMessages";
            public const string IsUIInitialized = "IsUIInitialized";
            public const string IsUIBlocked = "IsUIBlocked";
            public const string SelectedPriceType = "SelectedPriceType";
            public const string LastActivity = "LastActivity";
            public const string NumberFormatInfo = "NumberFormatInfo";
            public const string SessionStarted = "SessionStarted";
            public const string CurrentLanguage = "CurrentLanguage";
            public const string Languages = "Languages";
            public const string CurrentScreenType = "CurrentScreenType";
            public const string DefaultLanguage = "DefaultLanguage";
            public const string ProductCodeList = "ProductCodeList";
            public const string MediaPlayerVersionOk = "MediaPlayerVersionOk";
            public const string ProductPrices = "ProductPrices";
            public const string CardReaderEvt = "CardReaderEvt";
            public const string CurrentSaleType = "CurrentSaleType";
            public const string IsSplashScreenRunning = "IsSplashScreenRunning";
            public const string IndexCarousel = "IndexCarousel";
            public const string IsUIHardBlocked = "IsUIHardBlocked";
            public const string ActualScreenTitle = "ActualScreenTitle";
        }
        /// <summary>
        /// Lists all nine ScreenType codes, one for each constant, in the order the struct declares
        /// them. As a public static List it is a single instance for the whole process, so an Add
        /// or Remove by any caller is seen everywhere. Adding a code to ScreenType does not add it
        /// here.
        /// </summary>
        public static List<string> ScreensType = new List<string> {
            ScreenType.AttractScreenImage,
            ScreenType.CarouselSubscreen,
            ScreenType.MenuSubscreen,
            ScreenType.MenuAdSubscreen,
            ScreenType.MultipurposeScreen,
            ScreenType.GrillScreen,
            ScreenType.ValueMealScreen,
            ScreenType.TableServiceScreen,
            ScreenType.DeliveryLaterSummaryScreen
        };

        /// <summary>
        /// Has an entry for each of the four PortionBaseValues members, so every declared portion
        /// has a text key. For example, PortionLight (1) maps to I18NKeys.CSO_PORTION_GRILL_LIGHT.
        /// The targets are the CSO_PORTION_GRILL_ members, not the similar SYROTO_PORTION_GRILL_
        /// ones that I18NKeys also declares. An integer outside 0–3 cast to PortionBaseValues is
        /// not a key: the indexer throws KeyNotFoundException for it, and TryGetValue returns
        /// false.
        /// </summary>
        public static Dictionary<PortionBaseValues,I18NKeys> PortionBasedI18nKeys = new Dictionary<PortionBaseValues, I18NKeys>
        {
            { PortionBaseValues.PortionNone, I18NKeys.CSO_PORTION_GRILL_NONE},
            { PortionBaseValues.PortionLight, I18NKeys.CSO_PORTION_GRILL_LIGHT},
            { PortionBaseValues.PortionRegular, I18NKeys.CSO_PORTION_GRILL_REGULAR},
            { PortionBaseValues.PortionExtra, I18NKeys.CSO_PORTION_GRILL_EXTRA},
        };

        /// <summary>
        /// Defaults for all three SmartRouting keys, each held as text: the two flags as "false"
        /// and the length as "256", which the reader has to parse to get a number. The collection
        /// initializer calls Add for each entry. A key listed twice would throw ArgumentException
        /// during static initialization, and that would surface as TypeInitializationException.
        /// </summary>
        public static Dictionary<String, String> SmartRoutingDefaultValues = new Dictionary<String, String>
        {
            {SmartRouting.allowCustomInfo, "false"},
            {SmartRouting.maxLengthCustomInfo, "256"},
            {SmartRouting.useIngredientChargeThreshold, "false"}
        };

        /// <summary>
        /// Defaults for the CSOUserInterface keys. Every value is a string, whatever it stands for.
        /// Flags are "true" or "false" (AlwaysOnTop's is written "False"), numbers such as
        /// ScreenTimeoutDuration "60000" or AutoReductionSizeLimit "-1" are digit text, and lists
        /// are "|"-joined, so the sandwich grill image default splits on '|' into two file names.
        /// The source and folder path defaults are relative Windows paths beginning with "..\".
        /// Entries written "" or string.Empty hold the same empty text, not null. A repeated key
        /// throws during static initialization.
        /// </summary>
        public static Dictionary<string, string> CSOUserInterfaceDefaultValues = new Dictionary<String, String>
        {
            { CSOUserInterface.soundsSource, @"..\PosData\sounds\sound-repository.zip" },
            { CSOUserInterface.imagesSource, @"..\PosData\images\repository.1024x768.zip" },
            { CSOUserInterface.videosSource, @"..\PosData\videos\video-repository.zip" },
            { CSOUserInterface.requireCardFirst,"false" },
            {CSOUserInterface.IsTaxVisible, "false"},
            {CSOUserInterface.ShowCursor, "true"},
            {CSOUserInterface.showProductCodesOnScreen, "false"},
            {CSOUserInterface.fullCustomizeStyle, "0"},
            {CSOUserInterface.skipMessages, ""},
            {CSOUserInterface.ShowPrice, "false"},
            {CSOUserInterface.NutritionalIconImage, ""},
            {CSOUserInterface.ShowCalories, "false"},
            {CSOUserInterface.ShowLiftPrice, "false"},
            {CSOUserInterface.UpsellValueMealAfterSelection,"false"},
            {CSOUserInterface.ScreenTimeoutEnabled,"false"},
            {CSOUserInterface.ScreenTimeoutDuration,"60000"},
            {CSOUserInterface.AllowResize,"false"},
            {CSOUserInterface.AlwaysOnTop,"False"},
            {CSOUserInterface.AttractAdRotationTime,"30000"},
            {CSOUserInterface.RegisterClickEvents,"true"},
            {CSOUserInterface.ShowVersionNumber,"false"},
            {CSOUserInterface.ShowMealSelectionOkButton,"true"},
            {CSOUserInterface.ADAModeMaxScreenHeight,"636"},
            {CSOUserInterface.grillImageContainerTypeWrap,"grill_wrap.png"},
            {CSOUserInterface.grillImageContainerTypeSandwich,"grill_medium_bun_lower.png|grill_medium_bun_upper.png"},
            {CSOUserInterface.grillImageContainerTypeDrink,"grill_cup.png"},
            {CSOUserInterface.grillImageContainerTypeFries,""},
            {CSOUserInterface.grillImageContainerTypeSalad,"grill_salad.png"},
            {CSOUserInterface.ADAAdImageSuffix,"_ADA.png"},
            {CSOUserInterface.makeItNaturalProductCode,"90000100"},
            {CSOUserInterface.deliveryLaterProductCode,"70000001"},
            {CSOUserInterface.updateConfigurationStoreToolUri,""},
            {CSOUserInterface.scrollOnEVMScreen,"false"},
            {CSOUserInterface.localPromotionsBarcodeFolder, @"..\out\LocalPromotionsBarcode\"},
            {CSOUserInterface.localPromotionsBarcodeCentral, "127.0.0.1"},
            {CSOUserInterface.barcodeLocalPromoDaysBeforeCleanUp, "30"},
            {CSOUserInterface.justifyPromoProductCode,"99000001"},
            {CSOUserInterface.barcodeOperationTimeoutSeconds,"2"},
            {CSOUserInterface.displayADAButton,"true"},
            {CSOUserInterface.showMakeItPlain,"true"},
            {CSOUserInterface.displayCurrencySymbol,"false"},
            {CSOUserInterface.CurrencySymbol,""},
            {CSOUserInterface.displayFullPriceOnUpsellingScreen,"false"},
            {CSOUserInterface.enableRecallMobileOrders,"false"},
            {CSOUserInterface.showNegativePriceOfChoices,"true"},
            {CSOUserInterface.enableBarcode,"false"},
            {CSOUserInterface.bybBackgroundImage,""},
            {CSOUserInterface.bybShowTotalCalories,"false"},
            {CSOUserInterface.nutritionalInfoDisplayOnMainMenu,""},
            {CSOUserInterface.showEditButtonOnCart,"false"},
            {CSOUserInterface.mobileBarcodeLength,"9"},
            {CSOUserInterface.hideReturnButtonWhenDisabled,"false"},
            {CSOUserInterface.bybDisplayBackNextButtonsText,"false"},
            {CSOUserInterface.bybDisplayQuantityOnImagesPreview,"false"},
            {CSOUserInterface.enableOffers,"false"},
            {CSOUserInterface.ADAButtonImages,""},
            {CSOUserInterface.rightToLeftOrientationLanguageCountry, ""},
            {CSOUserInterface.lanrarelInvertMinusButtonPosition,"false"},
            {CSOUserInterface.ADAWheelchairButtonImages, ""},
            {CSOUserInterface.ADAMagnifierButtonImages, ""},
            {CSOUserInterface.ADAMagnifierShowButton,"false"},
            {CSOUserInterface.ADAMagnifierZoomRatio, "200"},
            {CSOUserInterface.ADAMagnifierSize, "35"},
            {CSOUserInterface.productOutageDisplayMode, "GREY_OUT_WITH_LABEL"},
            {CSOUserInterface.FullScreenBackgroundImage,""},
            {CSOUserInterface.FontEnableMixedCase,"false"},
            {CSOUserInterface.AutoReductionSizeLimit, "-1"},
            {CSOUserInterface.NutritionalInformationLayoutMode,string.Empty},
            {CSOUserInterface.LANRARELLogoImage,""},
            {CSOUserInterface.LANRARELScreenBackgroundImage,""},
            {CSOUserInterface.LANRARELRedesign,"false"},
            {CSOUserInterface.LANRARELDisplayRunningTotal,"false"},
            {CSOUserInterface.CYTQRCodeImage,""},
            {CSOUserInterface.LANRARELEnableQrCodeReader,"false"},
            {CSOUserInterface.ScreenLogoImage,""},
            {CSOUserInterface.ScreenLogoImageTransparent,""},
            {CSOUserInterface.legalDisclaimerImage,""},
            {CSOUserInterface.LANRARELCustomNameBlacklist,""},
            {CSOUserInterface.EnableSaleTypeValidation,"false"},
            {CSOUserInterface.EatingPaymentScreenLocationMode,"0"},
            {CSOUserInterface.DisplayStartStopMsgAsOverlay,"false"},
            {CSOUserInterface.LANRARELDisplayCancelStartOverConfirmation,"false"},
            {CSOUserInterface.CouponScanImage,""},
            {CSOUserInterface.CouponScanVideo,""},
            {CSOUserInterface.CouponEnableLandingScreen,"false"},
            {CSOUserInterface.AllowZeroTotalOrderAlways,"false"},
            {CSOUserInterface.CouponGlobalMaxVoucherPerOrder,"1"},
            {CSOUserInterface.showNegativePriceOfSizeSelection,"true"},
            {CSOUserInterface.AllergensEnableAlerts,"false"},
            {CSOUserInterface.DonationLogoImage,""},
            {CSOUserInterface.DonationProductCode,""},
            {CSOUserInterface.DonationEnablePopupMode,"false"},
            {CSOUserInterface.NutritionalByCalculation,string.Empty},
            {CSOUserInterface.LongTermMobileCheckinEnable, "false"},
            {CSOUserInterface.CartTotalItemsEnable, "true"},
            {CSOUserInterface.MonopolyCode,""},
            {CSOUserInterface.DisplaySizeNameInValueMeal, "false"},
            {CSOUserInterface.NoThanksChoiceImage, ""},
            {CSOUserInterface.BarCodeTypesEnabledUngatedScan, string.Empty},
            {CSOUserInterface.ScanOffersAfterMobile,"true"},
            {CSOUserInterface.PdpPreviousSelectionScreenEnabled,"true"},
	        {CSOUserInterface.UseLANRARELAsRegular,"false"},
	        {CSOUserInterface.HideCustomizeBtnOnPDPOnlyOnSale,"false"},
	        {CSOUserInterface.BottleDepositShowTotal,"false"},
	        {CSOUserInterface.CtaHeaderButtonsDisplayOrder,CTAButtonsParams.LocalPromotions+"|"+CTAButtonsParams.Coupons+"|"+CTAButtonsParams.Allergens+"|"+CTAButtonsParams.Offers+"|"+CTAButtonsParams.GlobalPromotions+"|"+CTAButtonsParams.CouponsPromotions},
	        {CSOUserInterface.enableEOLVBOGO,"false"}
        };

        /// <summary>
        /// Range table for integer settings, keyed by setting name: Item1 is the lower bound and
        /// Item2 the upper. Only two settings have entries. Both defaults above lie inside their
        /// ranges: ScreenTimeoutDuration "60000" is within 15000 to int.MaxValue, and
        /// barcodeOperationTimeoutSeconds "2" is within 1 to 30. Other integer settings, such as
        /// AttractAdRotationTime or ADAMagnifierZoomRatio, have no entry, so a lookup for them
        /// finds nothing.
        /// </summary>
        public static Dictionary<String, Tuple<int,int>> CSOUserInterfaceIntMinMax = new Dictionary<String, Tuple<int, int>>
        {
            {CSOUserInterface.ScreenTimeoutDuration, Tuple.Create(15000, int.MaxValue) },
            {CSOUserInterface.barcodeOperationTimeoutSeconds, Tuple.Create(1, 30) }
        };

        /// <summary>
        /// Defaults for the Localization keys. The decimal separator is "," and the thousands
        /// separator is ".", the reverse of the invariant culture, and CurrencyDecimals "2" is text
        /// to be parsed. In .NET custom date formats, the lowercase hh in TimeFormat "hh:mm:ss" is
        /// the 12-hour clock with no AM/PM marker, so 13:05:09 formatted with it reads "01:05:09".
        /// CountryId, Language and Variant default to empty text, not null.
        /// </summary>
        public static Dictionary<string, string> LocalizationDefaultValues = new Dictionary<String, String>
        {
            {Localization.DecimalSeparator, ","},
            {Localization.ThousandSeparator, "."},
            {Localization.CurrencySymbol, "$"},
            {Localization.CurrencyDecimals, "2"},
            {Localization.CountryId, ""},
            {Localization.Language, ""},
            {Localization.Variant, ""},
            {Localization.CSOGrillScreenLayout, "Full"},
            {Localization.TimeFormat, "hh:mm:ss"}
        };

        /// <summary>
        /// Defaults for the CSOAnalytics keys. Three of the five values are null, which a
        /// Dictionary accepts. So ContainsKey(CSOAnalytics.CurrencyCode) is true, and TryGetValue
        /// returns true with a null value, unlike a key that was never added. Enable is the text
        /// "false". AnalyticsSvcUri is a host and port joined by a colon, with no scheme.
        /// </summary>
        public static Dictionary<string, string> CSOAnalyticsDefaultValues = new Dictionary<String, String>
        {
            { CSOAnalytics.Enable, "false" },
            { CSOAnalytics.AnalyticsSvcUri, "127.0.0.1:8123" },
            { CSOAnalytics.DefaultLanguage, null },
            { CSOAnalytics.CurrencyCode, null },
            { CSOAnalytics.FilePublisherPath, null }
        };


        /// <summary>
        /// A single entry, StoreDetails.StoreId, whose default is empty text rather than null.
        /// </summary>
        public static Dictionary<string, string> StoreDetailDefaultValues = new Dictionary<String, String>
        {
            { StoreDetails.StoreId, "" }
        };

        /// <summary>
        /// Defaults for the CSOActiveMode keys, with two kinds of missing value:
        /// availablePromotionTypes and informationLinkImage are null, while promotionScreenId is
        /// empty text. string.IsNullOrEmpty treats both alike, but a check against null alone sees
        /// promotionScreenId as set. showUnavailablePromotions defaults to the text "true".
        /// </summary>
        public static Dictionary<string, string> CSOActiveModeDefaultValues = new Dictionary<String, String>
        {
            { CSOActiveMode.availablePromotionTypes, null },
            { CSOActiveMode.showUnavailablePromotions, "true" },
            { CSOActiveMode.informationLinkImage, null },
            { CSOActiveMode.promotionScreenId, "" }
        };

        /// <summary>
        /// Fallback values of mixed kinds. priceType can be const because enum types are allowed as
        /// const types, and its value, EATIN, is also what default(PriceType) gives. The two
        /// listener values are a host and port joined by a colon, with no scheme. The two service
        /// URI members are composite format strings with a {0} slot for the host.
        /// SpecialScreenChars is static readonly because an array cannot be const.
        /// </summary>
        public struct DefaultValues
        {
           public const PriceType priceType = PriceType.EATIN;
           /// <summary>
           /// Host and port in one string; splitting on the last ':' gives the host and the port
           /// 888.
           /// </summary>
           public const string npActionListener = "127.0.0.1:888";
           /// <summary>
           /// Same form as npActionListener, with port 999.
           /// </summary>
           public const string npEventListener = "127.0.0.1:999";
           public const string receiveFileServiceUri = "net.tcp://{0}:8090/ReceiveFile";
           /// <summary>
           /// Same scheme and port as receiveFileServiceUri, filled the same way; only the path
           /// differs. Config.localPromotionsServiceUri below has the same member name but holds a
           /// key name, not a template.
           /// </summary>
           public const string localPromotionsServiceUri = "net.tcp://{0}:8090/LocalPromotions";
           /// <summary>
           /// XML and HTML entity texts for less-than, greater-than, ampersand and double quote,
           /// then ampersand again as the numeric reference "&amp;#38;", then carriage return and
           /// line feed as hexadecimal references. readonly fixes only the array reference. Any
           /// caller can still assign an element, and the change is seen across the process.
           /// </summary>
           public static readonly string[] SpecialScreenChars = { "&lt;", "&gt;", "&amp;", "&quot;", "&#38;", "&#xD;", "&#xA;" };
        }
        /// <summary>
        /// Explicit values 0 and 1, so WheelChair is also default(ADAType), and casting either
        /// integer back gives the named member.
        /// </summary>
        public enum ADAType
        {
            WheelChair = 0,
            Magnifier = 1
        }
        /// <summary>
        /// Card state codes held as the strings "1" to "3", not as an enum, so a state has to be
        /// compared as text. The int 1 does not equal "1", and "01" does not match CARD_INSERTED.
        /// </summary>
        public struct CardState
        {
            public const string CARD_INSERTED = "1";
            public const string CARD_REMOVED = "2";
            public const string INCOMPLETE_READ = "3";
        }
        
        /// <summary>
        /// Numbered 0 to 3, from none to extra, so numeric comparisons between members follow that
        /// order. Every member has an entry in PortionBasedI18nKeys.
        /// </summary>
        public enum PortionBaseValues
        {
            PortionNone = 0,
            PortionLight = 1,
            PortionRegular = 2,
            PortionExtra = 3
        }

        /// <summary>
        /// Two sale types. EATIN is 0, so a PriceType field that was never assigned reads as EATIN,
        /// the same value as DefaultValues.priceType.
        /// </summary>
        public enum PriceType
        {
            EATIN = 0,
            TAKEOUT = 1
        }

        /// <summary>
        /// Screen type codes are digit strings, not numbers, so they compare only as text. Eight
        /// codes run from "2850" to "2857", and DeliveryLaterSummaryScreen is "2803". All nine
        /// appear in ScreensType, which does not pick up new codes on its own.
        /// </summary>
        public struct ScreenType
        {
            public const string AttractScreenImage = "2850";
            public const string CarouselSubscreen = "2851";
            public const string MenuSubscreen = "2852";
            public const string MenuAdSubscreen = "2853";
            public const string MultipurposeScreen = "2854";
            public const string GrillScreen = "2855";
            public const string ValueMealScreen = "2856";
            public const string TableServiceScreen = "2857";
            public const string DeliveryLaterSummaryScreen = "2803";
        }

        /// <summary>
        /// Workflow names. The first seven texts have no "WF_" prefix (GetProductDb is
        /// "PRODUCTS_DB" and GetScreenDb is "SCREEN"). The last six start with "WF_SYROTO_"
        /// followed by mixed-case words.
        /// </summary>
        public struct WorkflowNames
        {
            public const string GetProductDb = "PRODUCTS_DB";
            public const string GetScreenDb = "SCREEN";
            public const string GetStoreDb = "STORE_DB";
            public const string GetNamesDb = "NAMES_DB";
            public const string GetProductOutage = "PROD_OUTAGE_DB";
            public const string GetPosDb = "POS_DB";
            /// <summary>
            /// The value includes the literal text "$Locale" after a space. Nothing in this class
            /// replaces it, so the constant on its own is exactly "POS_MESSAGES $Locale".
            /// </summary>
            public const string GetPosMessages = "POS_MESSAGES $Locale";
            public const string WF_SYROTO_UIInitialize = "WF_SYROTO_UIInitialize";
            public const string WF_SYROTO_GoHome = "WF_SYROTO_GoHome";
            public const string WF_SYROTO_SetDeliveryLater = "WF_SYROTO_SetDeliveryLater";
            public const string WF_SYROTO_EndDeliveryLater = "WF_SYROTO_EndDeliveryLater";
            /// <summary>
            /// The member name is all upper case but the value is mixed case,
            /// "WF_SYROTO_ShowLocalPromotions", so an ordinal comparison with
            /// "WF_SYROTO_SHOWLOCALPROMOTIONS" fails.
            /// </summary>
            public const string WF_SYROTO_SHOWLOCALPROMOTIONS = "WF_SYROTO_ShowLocalPromotions";
            public const string WF_SYROTO_SideSaleExecuteOperation = "WF_SYROTO_SideSaleExecuteOperation";    
        }
        /// <summary>
        /// Keys for the shared context. Each value matches its member name exactly; for example,
        /// SYROTO_LAYOUT is "SYROTO_LAYOUT".
        /// </summary>
        public struct SharedContextKeys
        {
            public const string KEY_PRODUCT_CODE = "KEY_PRODUCT_CODE";
            public const string IS_CUSTOMIZING_VM = "IS_CUSTOMIZING_VM";
            public const string SYROTO_LAYOUT = "SYROTO_LAYOUT";
            public const string SYROTO_SWITCH_DAYPART = "SYROTO_SWITCH_DAYPART";
            public const string MOA_OFFER_KIND = "MOA_OFFER_KIND";
        }

        /// <summary>
        /// Workflow identifiers. Most start with "WF_", and some start with "KEY_WF_"; always use
        /// the full value. Several pair up with WorkflowNames entries of similar meaning but
        /// different text, such as "WF_SETDELIVERYLATER" and "WF_SYROTO_SetDeliveryLater". The two are
        /// not interchangeable.
        /// </summary>
        public struct WorkflowKeys
        {
            public const string POSReload = "WF_SYROTO_POS_RELOAD";
            public const string InitializeUI = "WF_UI_INITIALIZE";
            public const string DoSale = "WF_DOSALE";
            public const string UpdateSharedContext = "WF_UPDATE_SHARED_CONTEXT";
            public const string OrderTimeOut = "WF_ORDER_TIMEOUT";
            public const string DecreaseQuantity = "WF_ORDER_BASKET_DECREASE_QUANTITY";
            public const string IncreaseQuantity = "WF_ORDER_BASKET_INCREASE_QUANTITY";
            public const string IncreaseGroupQuantity = "WF_ORDER_BASKET_INCREASE_GROUP_QUANTITY";
            public const string ShowPreviousScreen_TEMPORARY = "WF_SHOW_PREVIOUS_SCREEN_TMP";
            public const string CheckLocalPromotionAvailability = "WF_LOCALPROMOTIONAVAILABILITY";
            public const string ShowLocalPromotionsChoices = "WF_SHOWLOCALPROMOTIONS";
            public const string FinishLocalPromotion = "WF_FINISHPROMOTION";
            public const string SetDeliveryLater = "WF_SETDELIVERYLATER";
            public const string SetDeliveryEarlier = "WF_SETDELIVERYEARLIER";
            public const string EndDeliveryEarlier = "WF_ENDDELIVERYEARLIER";
            public const string GrillDefault = "WF_GRILL_MAKE_IT_DEFAULT";
            public const string GrillPlain = "WF_GRILL_MAKE_IT_PLAIN";
            public const string GrillAddRemove = "WF_GRILL_ADDREMOVE";
            public const string GrillAddRemovePortion = "WF_GRILL_ADDREMOVE_PORTION";
            public const string GrillInit = "WF_GRILL_INIT";
            public const string GrillShowCustomizeScreen = "WF_GRILL_SHOW_CUSTOMIZE_SCREEN";
            public const string GrillFinish = "WF_GRILL_FINISH";
            /// <summary>
            /// The value has no "GRILL" part, so a search for "WF_GRILL_" finds the grill keys
            /// around it but not this one.
            /// </summary>
            public const string GrillFinishGroup = "WF_FINISHITEMGROUPCUSTOMIZATION";
            public const string ShowMainScreen = "WF_SHOW_MAIN_SCREEN";
            /// <summary>
            /// One of five members whose value starts with "KEY_WF_" rather than "WF_". The others
            /// are ShowPrice, ShowNutritionalInformation, GrillBYB and FinalShowOrderReviewScreen.
            /// </summary>
            public const string GetProductPrices = "KEY_WF_CSO_GETPRODUCTPRICES";
            public const string ShowPrice = "KEY_WF_CSO_SHOWPRICE";
            public const string RedeemLocalPromotionBarcode = "WF_REDEEMLOCALPROMOTIONBARCODE";
            public const string ReloadLocalPromotions = "WF_RELOADPROMOTIONS";
            public const string FinishLocalPromotionBarcodeRedemption = "WF_FINISHLOCALPROMOTIONBARCODEREDEMPTION";
            public const string ShowNutritionalInformation = "KEY_WF_SYROTO_SHOWNUTRITIONALINFORMATION";
            public const string ShowLocalPromotionBarCodeReader = "WF_SHOWLOCALPROMOTIONBARCODEREADER";
            public const string DoSaleHome = "WF_DOSALEHOME";
            public const string CouponProductSelected = "WF_SYROTO_COUPONPRODUCTSELECTED";
            public const string GrillBYB = "KEY_WF_SYROTO_GRILL_BYB";
            public const string DoTender = "WF_SYROTO_DOTENDER";
            public const string ContinueMoaCheckin = "WF_MOA_CHECKIN_CONTINUE";
            public const string CancelOrder = "WF_SYROTO_DO_CANCEL_ORDER";
            public const string FinishDiscountByItem = "WF_SYROTO_FINISH_DISCOUNT_BY_ITEM";
            public const string ShowOfferBarcodeReader = "WF_SCAN_MOA_OFFER";
            public const string RedeemOfferBarcode = "WF_REDEEM_MOA_OFFER";
            public const string ShowOfferWelcome = "WF_SHOW_OFFER_WELCOME";
            public const string RemoveOffer = "WF_REMOVE_OFFER";
            public const string RemovePromotion = "WF_REMOVE_PROMOTION";
            public const string ProductCustomizationFinalize = "WF_PRODUCT_CUSTOMIZATION_FINALIZE";
            public const string StartValueMealUpdateChoice = "WF_START_UPDATE_CHOICE_VML";
            public const string FinishValueMealUpdateChoice = "WF_FINISH_UPDATE_CHOICE_VML";
            public const string MagnifierEnabled = "WF_MAGNIFIER_ENABLED";
            public const string DoMakeMeal = "WF_DO_MAKE_MEAL";
            //LANRAREL
            public const string LANRARELShowBarcodeReader = "WF_LANRAREL_SHOW_BARCODE_READER";
            public const string LANRARELScanBarcode = "WF_LANRAREL_SCAN_BARCODE";
            public const string CouponLandingScreen = "WF_COUPON_LANDING_SCREEN";
            public const string AllergensShowSignalScreen = "WF_ALLERGENS_SHOW_SIGNAL_SCREEN";
            public const string AllergensUpdateSelection = "WF_ALLERGENS_UPDATE_SELECTION";
            public const string DoLocalEnergyRounding = "WF_ROUND_ENERGY_VALUE";
            public const string GrillExecuteOperation = "WF_GRILL_EXECUTE_OPERATION";
            public const string ShowOrderReviewScreen = "WF_SYROTO_SHOW_ORDER_REVIEW";
            public const string RemoveItem = "WF_SYROTO_REMOVE_ITEM";
            public const string PerformDonationItem = "WF_SYROTO_PERFORM_DONATION_ITEM";
            public const string SideSaleExecuteOperation = "WF_SIDE_SALE_EXECUTE_OPERATION";
            public const string GlobalPromotionGetSteps = "WF_SYROTO_GET_PROMOTION_STEP";
            public const string GetOfferSteps = "WF_SYROTO_GET_OFFER_STEP";
            public const string CheckLimitsAndValidatePromotion ="WF_SYROTO_CHECK_LIMITS_AND_VALIDATE_PROMOTION";
            public const string GetPromotionIdByBarcode = "WF_SYROTO_GET_PROMOTION_ID_BY_BARCODE";
            public const string VoidPromotionAndItems = "WF_SYROTO_VOID_PROMOTION_AND_ITEMS";
            public const string IncreaseDealQuantity = "WF_SYROTO_INCREASE_DEAL_QUANTITY";
            public const string ShowPromotions = "WF_SYROTO_SHOW_PROMOTIONS";
            public const string GetGeneralPromotions = "WF_SYROTO_GET_GENERAL_PROMOTIONS";
            public const string ActivateDeals = "WF_SYROTO_ACTIVATE_DEALS";
            public const string CheckVirtualDealsLimits = "WF_SYROTO_CHECK_VIRTUAL_DEALS_LIMITS";
            public const string ReleasePromotions = "WF_SYROTO_RELEASE_RESERVED_PROMOTIONS";
            public const string ReleaseOffers = "WF_SYROTO_RELEASE_RESERVED_OFFERS";
            public const string UndoPromotion = "WF_SYROTO_PROMOTION_UNDO";
            public const string ValidateDealsOnRemove = "WF_SYROTO_VALIDATE_DEALS_ON_REMOVE";
            public const string ShowPromotionBarcodeReader = "WF_SYROTO_SHOW_PROMOTION_BARCODE_READER";            
            public const string RedeemGenericBarcode = "WF_SYROTO_REDEEM_GENERIC_BARCODE";
            public const string UngatedScanReturnScreen = "WF_UNGATED_SCAN_RETURN_SCREEN";
            public const string UngatedScanRefreshCart = "WF_UNGATED_SCAN_REFRESH_CART";
            public const string FinalShowOrderReviewScreen = "KEY_WF_SYROTO_FINAL_SHOW_ORDER_REVIEW";
            public const string BruteForceFinished = "WF_UNGATED_SCAN_BRUTE_FORCE_FINISHED";
            public const string EvaluateMonopolyCode = "WF_EVALUATE_MONOPOLY_CODE";
            public const string ShowMonopolyBarcodeReader = "WF_SHOW_MONOPOLY_BARCODE_READER";
            public const string CancelMonopoly = "WF_CANCEL_MONOPOLY";
            public const string UpdatePDPPromotionProducts = "WF_SYROTO_UPDATE_PROMOTION_PRODUCTS";
            /// <summary>
            /// This member and RetrieveChoicesUpPrices are static fields, not consts, unlike every
            /// other member of WorkflowKeys. They are read at run time, any code can assign them,
            /// and they cannot be used as switch case labels or attribute arguments.
            /// </summary>
            public static string RetrieveLANRARELInfo = "WF_SYROTO_RETRIEVE_LANRAREL_INFO";
            public static string RetrieveChoicesUpPrices = "WF_SYROTO_RETRIEVE_CHOICES_UPPRICES";
        }


        /// <summary>
        /// Event is a static class, unlike the structs around it, so it cannot be instantiated. It
        /// only groups Response, Types and Statuses under the Event prefix.
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// Response texts. Most values are the member name in lower case (DLG_PICK_LIST is
            /// "dlg_pick_list"), and ERROR is one exception. Most values begin with "dlg_", "dat_"
            /// or "ui_". A few do not, such as "no_event", "waiting_for", "reload_config",
            /// "configuration", "event_error" and "sync_promo_dlg".
            /// </summary>
            public struct Response
            {
                public const string NO_EVENT = "no_event";
                public const string DLG_SYROTO_VML_SHOW_PRODUCTS = "dlg_syroto_vml_show_products";
                public const string DAT_SYS_EXEC_WF = "dat_sys_exec_wf";
                public const string DAT_SYS_SALE_TYPE = "dat_sys_sale_type";
                public const string DLG_SYS_SHOW_ORDER_NUMBER = "dlg_sys_show_order_number";
                public const string DLG_SYS_SHOW_ORDER_NUMBER_AND_ZONE = "dlg_sys_show_order_number_and_zone";
                public const string DLG_SYS_SHOW_PLACE_TICKET = "dlg_sys_show_place_ticket";
                public const string DLG_LOCAL_PROMOTION_AVAILABILITY = "dlg_local_promotion_availability";
                public const string DLG_LOCAL_PROMOTION_OPTIONS = "dlg_local_promotion_options";
                public const string SYNC_PROMO_DLG = "sync_promo_dlg";
                public const string DLG_SHOW_PROMOTION_BARCODE = "dlg_show_promotion_barcode";
                public const string DLG_YESNO_MSG = "dlg_yesno_msg";
                public const string DLG_SIMPLE_MSG = "dlg_simple_msg";
                public const string DLG_PROMPTNUM = "dlg_promptnum";
                public const string DLG_PICK_LIST = "dlg_pick_list";
                public const string DLG_PICK_IMG = "dlg_pick_img";
                public const string WAITING_FOR = "waiting_for";
                public const string UI_BLOCK = "ui_block";
                public const string UI_HARD_BLOCK = "ui_hard_block";
                public const string UI_UNBLOCK = "ui_unblock";
                public const string RELOAD_CONFIG = "reload_config";
                public const string UI_SHUTDOWN = "ui_shutdown";
                public const string UI_INFO_MESSAGE = "ui_info_message";
                public const string UI_PLAY_SOUND = "ui_play_sound";
                public const string DLG_MSG_START = "dlg_msg_start";
                public const string DLG_MSG_STOP = "dlg_msg_stop";
                /// <summary>
                /// The value is "event_error", not "error", so lowering the member name does not
                /// give the text that is matched.
                /// </summary>
                public const string ERROR = "event_error";
                public const string CONFIGURATION = "configuration";
                public const string DLG_YESNO_MSG_TOTAL = "dlg_yesno_msg_total";
                public const string UI_ACTION_FINISH = "ui_action_finish";
                public const string UI_ACTION_UPDATE_CART = "ui_action_update_cart";
                public const string DLG_SYS_SHOW_SCREEN = "dlg_sys_show_screen";
                public const string DLG_LOOP_MEAL_SHOW_PRODUCTS = "dlg_loop_meal_show_products";
                public const string DLG_LOOP_MEAL_BACK = "dlg_loop_meal_back";
                public const string DLG_LOOP_MEAL_END_CHOICE = "dlg_loop_meal_end_choice";
                public const string DLG_LOOP_MEAL_END = "dlg_loop_meal_end";
                public const string DLG_SYS_END_ORDER_ITEM = "dlg_sys_end_order_item";
                public const string DAT_SYS_CARD_READER = "dat_sys_card_reader";
                public const string DAT_SYS_SCAN_COUPON = "dat_sys_scan_coupon";
                public const string DLG_SYS_SHOW_IMAGE = "dlg_sys_show_image";
                public const string DLG_SYS_SHOW_VIDEO = "dlg_sys_show_video";
                public const string DLG_SYS_SHOW_BARCODEREADER = "dlg_sys_show_barcodereader";
                public const string DLG_SYS_CLOSE_SCREENPOPUP = "dlg_sys_close_screenpopup";
                public const string DLG_SYS_CLOSE_ALL_SCREENPOPUP = "dlg_sys_close_all_screenpopup";
                public const string DAT_SYS_CURRENT_LANGUAGE = "dat_sys_current_language";
                public const string DAT_SYS_SHARED_CONTEXT = "dat_sys_shared_context";
                public const string DAT_SYS_PRODUCT_PRICES = "dat_sys_product_prices";
                public const string DLG_PROMO_CONFIRMPRODUCT = "dlg_promo_confirmproduct";
                public const string DLG_PROMO_PRODUCT_SELECTION = "dlg_promo_product_selection";
                public const string DLG_GRILL_OPTIONS = "dlg_grill_options";
                public const string DLG_GRILL_END = "dlg_grill_end";
                public const string DLG_SYS_SHOW_LATER_SUMARY = "dlg_sys_show_later_sumary";
                public const string DLG_SYS_UPDATE_LATER_SUMARY = "dlg_sys_update_later_sumary";
                public const string DLG_SYS_CLOSE_LATER_SUMARY = "dlg_sys_close_later_sumary";
                public const string DLG_SYS_SHOW_EARLIER_SUMARY = "dlg_sys_show_earlier_sumary";
                public const string DLG_SYS_UPDATE_EARLIER_SUMARY = "dlg_sys_update_earlier_sumary";
                public const string DLG_SYS_INSERT_CARD = "dlg_sys_insert_card";
                public const string DLG_SYS_REINSERT_CARD = "dlg_sys_reinsert_card";
                public const string DLG_SYS_REMOVE_CARD = "dlg_sys_remove_card";
                public const string DLG_SYS_SHOW_MEDIA = "dlg_sys_show_media";
                public const string DLG_SYS_PLAYSOUND = "dlg_sys_playsound";
                public const string DLG_SYS_BEGIN_TRAN = "dlg_sys_begin_tran";
                public const string DLG_SYS_END_TRAN = "dlg_sys_end_tran";
                public const string DLG_SYS_SHOWPRICE = "dlg_sys_showprice";
                public const string DAT_SYS_ENQUEUEWF = "dat_sys_enqueuewf";
                public const string DAT_SYS_DEQUEUEWF = "dat_sys_dequeuewf";
                public const string DAT_SYS_HIDE_PRODUCTS_BY_SALETYPE = "dat_sys_hide_products_by_saletype";
                public const string DAT_SYS_CLEAR_HIDE_PRODUCTS_BY_SALETYPE = "dat_sys_clear_hide_products_by_saletype";
                public const string DAT_SYS_REMOVE_BLOCK_LAYER = "dat_sys_remove_block_layer";
                public const string DAT_BARCODE_LOCAL_PROMOTION_STORE = "dat_barcode_local_promotion_store";
                public const string DAT_LOCALPROMO_CHANGE_BARCODE_STATUS = "dat_localpromo_change_barcode_status";
                public const string DAT_LOCALPROMO_GET_BARCODE_INFO = "dat_localpromo_get_barcode_info";
                public const string DAT_SYS_RELEASE_BARCODE = "dat_sys_release_barcode";
                public const string DAT_SYS_ADVERTISEMENT_SCREENS = "dat_sys_advertisement_screens";
                public const string DAT_ANALYTICS_INFO = "dat_analytics_info";
                public const string DAT_BYB_INFO_VML = "dat_byb_info_vml";
                public const string DLG_NUTRITIONAL_INFO = "dlg_nutritional_info";
                public const string DLG_SYROTO_SHOW_BYB_GRILL = "dlg_syroto_show_byb_grill";
                public const string DLG_SYS_SHOW_SCREEN_PRE_BUILT = "dlg_sys_show_screen_pre_built";
                public const string DLG_ALLERGENS_DISCLAIMER = "dlg_allergens_disclaimer";
                public const string DLG_ALLERGENS_SIGNAL = "dlg_allergens_signal";
                public const string DLG_CONFIRM_MOBILE_ORDER = "dlg_confirm_mobile_order";
                public const string DLG_SHOW_INVALID_ITEMS = "dlg_show_invalid_items";
                public const string DLG_SHOW_WELCOME_MSG = "dlg_show_welcome_msg";
                public const string DLG_VALIDATE_ITEM_DISCOUNT = "dlg_validate_item_discount";
                public const string DLG_SHOW_OFFERS_BARCODE_READER = "dlg_show_offers_barcode_reader";
                public const string DLG_SHOW_OFFERS_BARCODE_ERROR = "dlg_show_offers_barcode_error";
                public const string DLG_SHOW_OFFERS_BARCODE_WELCOME = "dlg_show_offers_barcode_welcome";
                public const string DLG_SYROTO_VML_START_UPDATE_CHOICE = "dlg_syroto_vml_start_update_choice";
                public const string DLG_POPUP_SIMPLE_MESSAGE = "dlg_popup_simple_message";
                public const string UI_EXECUTE_CLICK = "ui_execute_click";
                public const string DLG_GRILL_LIST = "dlg_grill_list";
                public const string DLG_SYROTO_CLEAR_CHOICE_INDEX = "dlg_syroto_clear_choice_index";
                public const string DLG_SYS_SHOW_SCREEN_SELECTION_LANRAREL = "dlg_sys_show_screen_selection_lanrarel";
                public const string DLG_SYROTO_LANRAREL_SHOW_BARCODE_READER = "dlg_syroto_lanrarel_show_barcode_reader";
                public const string DLG_SYROTO_LANRAREL_SHOW_BARCODE_ERROR = "dlg_syroto_lanrarel_show_barcode_error";
                public const string DLG_SYROTO_LANRAREL_SHOW_BARCODE_WARNING = "dlg_syroto_lanrarel_show_barcode_warning";
                public const string DAT_SYS_SWITCH_DAYPART = "dat_sys_switch_daypart";
                public const string DAT_SYS_RESET_DAYPART = "dat_sys_reset_daypart";
                public const string DLG_TIMEOUT_START = "dlg_timeout_start";
                public const string DLG_TIMEOUT_STOP = "dlg_timeout_stop";
                public const string DLG_SYROTO_COUPON_LANDING = "dlg_syroto_coupon_landing";
                public const string DAT_SYS_ENERGY_VALUE_ROUNDED = "dat_sys_energy_value_rounded";
                public const string DLG_SYS_SHOW_GRILL = "dlg_sys_show_grill";
                public const string DLG_SYS_GRILL_RESULT = "dlg_sys_grill_result";
                public const string DLG_ORDER_REVIEW = "dlg_order_review";
                public const string DLG_ORDER_SAVINGS = "dlg_order_savings";
                public const string DAT_CHOICE_UP_PRICES = "dat_choice_up_prices";
                public const string DAT_GRILL_INDEX = "dat_grill_index";
                public const string DAT_GET_PROMOTION_STEP = "dat_get_promotion_step";
                public const string DAT_GET_OFFER_STEP = "dat_get_offer_step";
                public const string DAT_GET_GLOBAL_PROMOTION_INFO = "dat_get_global_promotion_info";
                public const string DLG_PROMOTION_BARCODE_READER = "dlg_promotion_barcode_reader";
                public const string DLG_DEAL_ERROR_POPUP = "dlg_deal_error_popup";
                public const string DAT_ARE_DEALS_INSIDE_LIMIT = "dat_are_deals_inside_limit";
                public const string DAT_GET_GENERAL_PROMOTIONS = "dat_get_general_promotions";
                public const string DAT_PROMOTION_UNFILTERED = "dat_promotion_unfiltered";
                public const string DLG_EXCEEDED_DEALS_LIMIT = "dlg_exceeded_deals_limit";
                public const string DLG_VALIDATION_ERROR_POPUP = "dlg_validation_error_popup";
                public const string DLG_PROCESS_GENERIC_BARCODE = "dlg_process_generic_barcode";
                public const string DLG_UNGATED_SCAN_ENABLE_SCAN ="dlg_ungated_scan_enable_scan";
                public const string DLG_CLOSE_BLOCK_POPUP = "dlg_close_block_popup";
                public const string DAT_NO_PRODUCT_TO_REDEEM = "dat_no_product_to_redeem";
                public const string DLG_SHOW_MONOPOLY_BARCODE_READER = "dlg_show_monopoly_barcode_reader";
                public const string DLG_SHOW_PROCESS_MONOPOLY = "dlg_show_process_monopoly";
                public const string DLG_CLOSE_PROCESS_MONOPOLY = "dlg_close_process_monopoly";
                public const string DLG_SHOW_NEXT_MONOPOLY_BARCODE = "dlg_show_next_monopoly_barcode";
                public const string DAT_PROMOTION_APPLIED = "dat_promotion_applied";
                public const string DLG_UPDATE_PDP_PROMOTION_PRODUCTS = "dlg_update_pdp_promotion_products";
            }

            /// <summary>
            /// The two event types, "async" and "sync", both in lower case.
            /// </summary>
            public struct Types
            {
                public const string Async = "async";
                public const string Sync = "sync";
            }

            /// <summary>
            /// Two status texts, "success" and "fail". They are text, not a bool, so any other
            /// string matches neither.
            /// </summary>
            public struct Statuses
            {
                public const string Success = "success";
                public const string Fail = "fail";
                
            }
        }

        /// <summary>
        /// Dialog modes in upper case, each value equal to its member name.
        /// </summary>
        public struct DialogMode
        {
            public const string REVIEW = "REVIEW";
            public const string EFT = "EFT";
        }

        /// <summary>
        /// Values are implicit and run 0 to 9 in the order written, so None is 8.
        /// default(DialogType) is InsertCard, not None, and a field that was never assigned reads
        /// as InsertCard.
        /// </summary>
        public enum DialogType
        {
            InsertCard,
            ReinsertCard,
            RemoveCard,
            ConfirmCancel,
            ConfirmOK,
            ConfirmTimeout,
            UIBlock,
            Disclaimer,
            None,
            PaymentSelection
        }

        /// <summary>
        /// Numbering is implicit, starting at DLG_BALLOON = 0 in declaration order. Inserting or
        /// reordering a member renumbers every member after it, which changes any value already
        /// stored or compared as a number. Enum.ToString returns the member name, such as
        /// "SYNC_POPUP_LAYOUT_A".
        /// </summary>
        public enum DialogTypeCode
        {
            DLG_BALLOON,
            DLG_ASK_ORDER_CHECKOUT_CONFIRMATION,
            DLG_ASK_ORDER_CANCELLATION_CONFIRMATION,
            DLG_ASK_ORDER_SALE_TYPE,
            DLG_ASK_ORDER_LANGUAGE,
            DLG_ASK_FORWARD_ORDER_TO_FC,
            DLG_ASK_CONFIRMATION_MESSAGE,
            DLG_ASK_TABLE_SERVICE,
            DLG_SIMPLE_DIALOG,
            DLG_SYROTO_SIMPLE_MSG,
            SYNC_BARCODE_PROMO_DLG,
            DLG_BARCODE_LOCAL_PROMOTION_OPTIONS,
            SYNC_IMG_YES_NO_DLG,
            SYNC_DLG_PRODUCT_SELECTION,
            DLG_ASK_CONTINUE_WITHOUT_OFFER,
            SYNC_LEGAL_DISCLAIMER_DLG,
            SYNC_LOCALPROMO_REDEEM_TIMERESTRICTION_DLG,
            SYNC_POPUP_LAYOUT_A,
            SYNC_POPUP_LAYOUT_B,
            SYNC_POPUP_LAYOUT_C,
            SYNC_DYNAMIC_FORM,
            DLG_ASK_TABLE_SERVICE_CHOICE,
            DLG_GENERIC_WARNING_POPUP,
            DLG_DEAL_MESSAGE,
            DLG_SYROTO_OFFER_BARCODE_ERROR,
            DLG_DEAL_MESSAGE_LAYOUT_A
        }
        /// <summary>
        /// Text keys. Numbering is implicit: SYROTO_MSG_CANCEL is 0, and each later member is one
        /// higher, reading across these lines in order. Inserting a member therefore shifts every
        /// member after it. The names mix prefixes and case (SYROTO_, CSO_, MSG_CSO_, MSG_, and
        /// lower camel case such as nutritionalInfoTitle), and ToString returns them exactly as
        /// written here.
        /// </summary>
        public enum I18NKeys
        {
            SYROTO_MSG_CANCEL, SYROTO_MSG_RETURN, SYROTO_MSG_BACK, SYROTO_MSG_NEXT, SYROTO_MSG_PREVIOUS,
            SYROTO_MSG_MY_ORDER, SYROTO_MSG_TOTAL, SYROTO_MSG_TAX, SYROTO_MSG_SELECT_LANGUAGE, SYROTO_MSG_SOLD_OUT,
            CSO_MSG_EATIN_ONLY, CSO_MSG_TAKEOUT_ONLY, SYROTO_MSG_LMT_TIME_DISCNT, SYROTO_MSG_MORE, SYROTO_MSG_KEY_GENERIC_ERROR, SYROTO_MSG_BACKSPACE, SYROTO_MSG_DELETE, SYROTO_MSG_BARCODEREADER, SYROTO_MSG_BARCODEMANUAL,
            SYROTO_MSG_ENTERBYHAND, SYROTO_MSG_DONE, SYROTO_MSG_CONFIRMPRODUCT, SYROTO_MSG_YES, SYROTO_MSG_CONFIRMTABLESERVICE, SYROTO_SCR_CUSTOMIZE, SYROTO_BTN_CUSTOMIZE, SYROTO_SCR_RESIZE, SYROTO_BTN_RESIZE, 
            SYROTO_SCR_DELIVERYLATER, SYROTO_SCR_DELIVERYLATERSUBTITLE, SYROTO_MSG_NOW, SYROTO_MSG_LATER, SYROTO_MSG_GENERIC_USER_ERROR, SYROTO_MSG_COMESWITH, SYROTO_MSG_CANADDS, SYROTO_BTN_GRILL_REMOVE, SYROTO_BTN_GRILL_STD, 
            SYROTO_BTN_GRILL_LIGHT, SYROTO_PORTION_GRILL_NONE, SYROTO_PORTION_GRILL_LIGHT, SYROTO_PORTION_GRILL_REGULAR,
            SYROTO_PORTION_GRILL_EXTRA, SYROTO_PORTION_GRILL_REMOVED, SYROTO_GRILL_SWAP_LABEL, SYROTO_GRILL_SWAP_OK_LABEL, SYROTO_GRILL_SWAP_ADD_LABEL,
            SYROTO_TMP_MAKE_IT_DEFAULT, SYROTO_TMP_MAKE_IT_NATURAL, SYROTO_TMP_NO, SYROTO_TMP_CHOOSE_PRODUCT,
            SYROTO_TMP_ORDER_IS_EMPTY, SYROTO_TMP_CANCEL_ORDER,
            SYROTO_TMP_DONE, SYROTO_TMP_TOUCH_TO_BEGIN, SYROTO_TMP_OK,
            SYROTO_MSG_DELETE_CONFIRM, SYROTO_MSG_REMOVE_OFFER_CONFIRM,SYROTO_TMP_CHOOSE_SIZE, SYROTO_TMP_SUGGEST, SYROTO_TMP_NO_THANK_YOU, SYROTO_MSG_TAKE_ANY_LATER, SYROTO_MSG_EATLOCATION, SYROTO_MSG_EATIN_ONLY, SYROTO_MSG_TAKEOUT_ONLY,
            SYROTO_MSG_ORDER_CORRECT, SYROTO_MSG_CARD_OUT,
            SYROTO_TMP_INSTRUCTIONS, SYROTO_BTN_BACK,
            SYROTO_BTN_PROMOTIONS, SYROTO_MSG_TABLE_SERVICE_ZONE, SYROTO_MSG_TABLE_SERVICE_AT_COUNTER, SYROTO_MSG_TABLE_SERVICE_RETURN, SYROTO_TMP_CUSTOMIZE_PRODUCT, SYROTO_TMP_CUSTOMIZE_PRODUCTS,
            SYROTO_MSG_HAVECOUPON, SYROTO_MSG_CHOOSEPROMOTION, SYROTO_MSG_FREE, CSO_LOCALPROMO_LEGAL_ADULT, CSO_LOCALPROMO_LEGAL_CHILD, CSO_LOCALPROMO_MAX_NUMBER_REACHED,
            CSO_LOCALPROMO_BARCODE_WELCOME, CSO_LOCALPROMO_BARCODE_SERVICE_NOT_AVAILABLE, CSO_CUSTOMIZATION_VIEW_CANADDS,
            nutritionalInfoTitle, nutritionalDVTitle, nutritionalInfoTouchToOrder, nutritionalInfoIconTutorialMessage,
            nutritionalInfoEnergyTotal, nutritionalInfoKCalTotal, SYROTO_NUMERIC_PAD_CLEAR, SYROTO_NUMERIC_PAD_ENTER, SYROTO_NUMERIC_PAD_SPACE,
            SYROTO_DYNAMIC_FORM_NO_THANKS, SYROTO_DYNAMIC_FORM_SUBMIT, CSO_MSG_COUPONSELECTION_TITLE, SYROTO_BTN_MAKE_IT_A_MEAL, SYROTO_BTN_ADD_TO_CART,
            SYROTO_BTN_START_OVER, SYROTO_BTN_ADD_TO_CART_START_OVER, SYROTO_BTN_YOUR_MEAL, SYROTO_BTN_EDIT, SYROTO_MSG_REVIEW, SYROTO_MSG_INGREDIENTS, SYROTO_MSG_CALORIES, 
            SYROTO_MSG_CALORIES_DISCLAIMER, SYROTO_MSG_CALORIES_KCAL, SYROTO_MSG_CALORIES_KJ, SYROTO_MSG_SANDWICHES, SYROTO_MSG_TOTAL_CALORIES, SYROTO_MSG_STEP, SYROTO_MSG_CATEGORY_CHANGE,
            SYROTO_MSG_CATEGORY_ADD, SYROTO_MSG_SIZE_INSTRUCTION, SYROTO_MSG_CHOICES_INSTRUCTION, SYROTO_MSG_PICK, SYROTO_MSG_PRE_BUILD, SYROTO_MSG_BYB_EMPTY_LIST, SYROTO_MSG_BYB_EMPTY_CATEGORY,
            SYROTO_MSG_BYB_MANDATORY, CSO_PORTION_GRILL_NONE, CSO_PORTION_GRILL_LIGHT, CSO_PORTION_GRILL_REGULAR, CSO_PORTION_GRILL_EXTRA, SYROTO_BTN_BYB_NO_THANK_YOU, SYROTO_BTN_BYB_NEXT,
            SYROTO_BTN_BYB_PREVIOUS, SYROTO_MSG_MY_ORDER_CONFIRMATION, SYROTO_BTN_OK, CSO_MSG_BARCODE_TITLE_MOA, CSO_MSG_BARCODEMANUAL_MOA, CSO_MSG_BARCODEREADER_MOA,
            SYROTO_LEGAL_DISCLAIMER_TEXT, CSO_MSG_COUPON_DISCOUNT, SYROTO_BTN_OFFERS, SYROTO_MSG_OFFERS_TITLE, SYROTO_MSG_OFFERS_BARCODE_INFO, SYROTO_MSG_OFFERS_RETRIEVING_OFFER,
            SYROTO_MSG_OFFERS_OFFER_AVAILABLE, SYROTO_BTN_OFFERS_OFFER_READ_CONDITION, SYROTO_MSG_OFFERS_OFFER_AVLB_DIALOG_TITLE, SYROTO_MSG_OFFERS_MANUAL_CODE_INFO,
            SYROTO_MSG_OFFERS_OFFER_APPLIED, SYROTO_MSG_PROMOTION_APPLIED, SYROTO_BARCODE_DIGIT_NUMBER_WARNING, CSO_LANRAREL_GROUP_MIN, CSO_LANRAREL_GROUP_MAX, CSO_DLV_EARLIER_MAIN_TITLE,
            CSO_DLV_EARLIER_TITLE, CSO_DLV_EARLIER_SUBTITLE, CSO_DLV_EARLIER_BUTTON_CONFIRM, CSO_DLV_EARLIER_BUTTON_INSTRUCTIONS, CSO_DLV_EARLIER_MSG_INSTRUCTIONS,
            CSO_BTN_SAVE_GRILL_INSTRUCTIONS, CSO_BTN_UPDATE_CHOICE, CSO_SCR_TITLE_UPDATE_CHOICE, MSG_EXTRA_INGREDIENTS, CSO_GRILL_SALE_LIST_DESCR, CSO_GRILL_SALE_CONTROL_DESCR,
            CSO_BTN_NO_THANK_YOU, SYROTO_MAGNIFIER_POPUPSCREEN_TITLE, SYROTO_MAGNIFIER_POPUPSCREEN_CONTENT_AREA, CSO_POPUP_LABELOKBUTTON, SYROTO_ADA_PANEL_TITLE,
            CSO_BTN_ADA_PANEL_CLOSE, SYROTO_LANRAREL_GOTOREVIEW_BUTTON_TEXT, SYROTO_LANRAREL_CONFIRMREVIEWEDITEM_BUTTON_TEXT, SYROTO_LANRAREL_CHOOSEITEM_BUTTON_TEXT, SYROTO_LANRAREL_SELECTEDITEM_BUTTON_TEXT,
            SYROTO_LANRAREL_REVIEW_TITLE, SYROTO_LANRAREL_REVIEW_BTN_CHANGE, SYROTO_LANRAREL_PRODUCT_MULTIPLE, SYROTO_LANRAREL_REVIEW_NAME_QTY_MASK, SYROTO_LANRAREL_REVIEW_NAME_QTY_UNIT_MASK, SYROTO_LANRAREL_GOTOCREATE_BUTTON_TEXT,
            SYROTO_LANRAREL_BARCODEREADER_CODETOSCANTEXT, SYROTO_LANRAREL_BARCODEREADER_CODETOSCANBUTTONTEXT, SYROTO_LANRAREL_BARCODEREADER_TITLE, SYROTO_LANRAREL_BARCODEREADER_INFO, SYROTO_LANRAREL_BARCODEREADER_PROCESSING_TEXT,
            SYROTO_LANRAREL_BARCODEREADER_ERROR_TEXT, SYROTO_LANRAREL_BARCODEREADER_WARNING_TEXT, SYROTO_LANRAREL_BARCODEREADER_PRODUCT_OUTAGE_TEXT, SYROTO_LANRAREL_BARCODEREADER_PRODUCT_TIMERESTRICTION_TEXT,
            SYROTO_MSG_NUTRITION_STATEMENT, SYROTO_MSG_NUTRITION_EACH, SYROTO_MSG_BUTTON_EDIT, MSG_CSO_LANRAREL_CUSTOM_NAME_BEFORE, MSG_CSO_LANRAREL_CUSTOM_NAME_BUTTON_BEFORE, MSG_CSO_LANRAREL_CUSTOM_NAME_AFTER,
            MSG_CSO_LANRAREL_CUSTOM_NAME_BUTTON_AFTER, MSG_CSO_LANRAREL_CUSTOM_NAME_KEYBOARD_TOP, MSG_CSO_LANRAREL_CUSTOM_NAME_KEYBOARD_CENTER, MSG_CSO_LANRAREL_CUSTOM_NAME_BLACKLIST_WARNING,
            MSG_CSO_LANRAREL_ORDER_BASKET_DIPLAY_MASK, MSG_CSO_EDITCHOICE, SYROTO_LANRAREL_CANCEL_OR_START_OVER_CONFIRMATION_TEXT, SYROTO_MAX_QTY_VOUCHERS_REACHED, CSO_ALLERGENS_ALERT_TEXT,
            CSO_RMHC_TXT_INFORMATION, CSO_RMHC_BTN_INFORMATION, CSO_RMHC_LEGAL_DISCLAIMER, CSO_RMHC_TITLE_ABOUT_US, CSO_RMHC_TXT_ABOUT_US, CSO_RMHC_BTN_ROUND_UP_HEADER, CSO_RMHC_LBL_ROUNDUP,
            CSO_RMHC_OTHER_AMOUNT_BUTTONS_HEADER, CSO_RMHC_REMOVE_DONATION, CSO_RMHC_LBL_OR, CSO_RMHC_NO_THANKS, SYROTO_MSG_NUTRITIONAL_INFO_ROUNDING_CALCULATION,
            CSO_LANRAREL_GROUP_THRESHOLD, CSO_PDP_TLT_MAKE_IT_A_MEAL, CSO_PDP_BTN_CUSTOMIZE, CSO_PDP_LBL_CHANGE_INGREDIENTS, CSO_PDP_LBL_QUANTITY, CSO_PDP_BTN_CANCEL, CSO_PDP_BTN_ADD_TO_ORDER,
            CSO_PDP_TLT_MAKE_A_CHOICE, CSO_PDP_LBL_OR, CSO_PDP_BTN_CHANGE_CHOICE, CSO_PDP_BTN_PREVIOUS_SELECTION, CSO_PDP_LBL_SELECT_CHOICE, CSO_PDP_BTN_CHANGE, CSO_PDP_LBL_DEFAULT_SELECT_CHOICE,
            CSO_PDP_BTN_DEFAULT_CHANGE_CHOICE, CSO_PDP_BTN_SAVE_CHANGES, CSO_IICON_MSG_DISCLAIMER, SYROTO_MSG_TENDER_FAIL_REDIRECT_TO_COUNTER_TITLE, CSO_MSG_CUSTOMIZATION_SCREEN_COMMENTS,
            CSO_BTN_CUSTOMIZATION_SCREEN_CHANGE, CSO_MSG_ORDER_BASKET_VIEW_MY_ORDER, CSO_MSG_ORDER_BASKET_ITEMS, CSO_MSG_ORDER_BASKET_PROMOTION, CSO_MSG_ORDER_BASKET_COUPON,
            CSO_MSG_ORDER_BASKET_OFFER, CSO_BTN_ORDER_REVIEW_PROCEED_TO_CHECKOUT, CSO_MSG_PDP_EDITING_1_OF_X, CSO_BTN_ORDER_REVIEW_BACK, CSO_BTN_ORDER_REVIEW_REMOVE,
            MSG_CSO_CHANGE_EATING_LOCATION, CSO_BTN_ORDER_REVIEW_EDIT, CSO_MSG_ORDER_REVIEW_TITLE, CSO_BTN_CCM_CHOICE_OPTIONAL_NO_THANKS, CSO_MSG_CCM_CHOICE_OPTIONAL_NO_SELECTION, 
            CSO_MSG_CCM_CHOICE_OPTIONAL, CSO_MSG_CCM_YOU_SAVE, CSO_MSG_CCM_AUTO_BUNDLE_INSERT, CSO_BTN_CCM_CONTINUE_TO_PAYMENT, CSO_MSG_CCM_TOTAL_SAVINGS, CSO_MSG_ESCALATING_CCM_PRICE_REDUCTION_ALL_COMPONENTS,
            CSO_MSG_ESCALATING_COMPONENT_PRICE_REDUCTION_ALL_COMPONENTS, CSO_MSG_ESCALATING_CCM_PRICE_REDUCTION_NON_ANCHOR_COMPONENTS, CSO_MSG_ESCALATING_COMPONENT_PRICE_REDUCTION_NON_ANCHOR_COMPONENTS,
            CSO_COUPON_PROMOTION_LBL_SCAN, CSO_COUPON_PROMOTION_LBL_ENTER, CSO_ORDER_BASKET_LBL_DEALS, CSO_ACTIVE_MODE_LBL_NO_AVAILABLE_PROMOTIONS, CSO_ACTIVE_MODE_LBL_CONFIRM_REMOVE_DEAL,
            CSO_ACTIVE_MODE_BTN_GLOBAL_PROMOTIONS, CSO_ACTIVE_MODE_LBL_ERROR_DEAL_NOT_RECOGNIZED, CSO_ACTIVE_MODE_BTN_MORE_PROMOTIONS, CSO_ACTIVE_MODE_LBL_ERROR_DEAL_EXPIRED,
            CSO_ACTIVE_MODE_LBL_ERROR_INVALID_STORE, CSO_ACTIVE_MODE_LBL_ERROR_INVALID_POD, CSO_ACTIVE_MODE_LBL_ERROR_INVALID_DATE_AND_TIME, CSO_ACTIVE_MODE_LBL_ERROR_INVALID_SALES_CHANNEL,
            CSO_ACTIVE_MODE_LBL_ERROR_INVALID_PRODUCT_SET, CSO_ACTIVE_MODE_LBL_ERROR_INVALID_SALE_TYPE, CSO_ACTIVE_MODE_LBL_ERROR_INVALID_TENDER_TYPE, CSO_ACTIVE_MODE_LBL_ERROR_INVALID_ITEM_QUANTITY,
            CSO_ACTIVE_MODE_LBL_ERROR_INVALID_SALE_AMOUNT, CSO_ACTIVE_MODE_LBL_ERROR_MISSING_PRODUCTS, CSO_ACTIVE_MODE_LBL_ERROR_OUTAGE, CSO_ACTIVE_MODE_LBL_ERROR_OTHER, CSO_ACTIVE_MODE_LBL_NOT_AVAILABLE,
            CSO_ACTIVE_MODE_LBL_DEALS_LIMIT_REACHED, CSO_ACTIVE_MODE_LBL_MAX_DEAL_QYT_REACHED, CSO_ACTIVE_MODE_PDP_LBL_STEP_TITLE, CSO_ACTIVE_MODE_BTN_CHANGE_SELECTION, CSO_ACTIVE_MODE_BTN_CONTINUE,
            CSO_ACTIVE_MODE_PDP_LBL_ON_TOTAL, CSO_ACTIVE_MODE_PDP_BTN_CONFIRM_CANCEL, CSO_ACTIVE_MODE_PDP_LBL_FREE_PRODUCT, CSO_ACTIVE_MODE_BTN_CHECKOUT_WITHOUT_THIS_DEAL, CSO_ACTIVE_MODE_BTN_ADD_MORE_ITEMS,
            CSO_ACTIVE_MODE_PDP_LBL_NO_THANKS, CSO_ACTIVE_MODE_BTN_COUPON_PROMOTIONS, CSO_ACTIVE_MODE_RETRIEVING_GLOBAL_PROMOTION, SYROTO_MSG_PROCESSING_PLEASE_WAIT, CSO_UNGATED_ATTRACT_SCREEN_REMINDER,
            CSO_UNGATED_REMINDER, CSO_UNGATED_POPUP_PROCESS_LATER_TEXT, CSO_UNGATED_POPUP_CONTINUE_BUTTON, CSO_UNGATED_POPUP_REPLACE_STORED_BARCODE_PROMPT, CSO_UNGATED_POPUP_YES_BUTTON,CSO_UNGATED_POPUP_NO_BUTTON,CSO_UNGATED_POPUP_DISCARD_STORED_BARCODE_PROMPT,CSO_UNGATED_MOBILE_ORDER_PROMPT,
            CSO_UNGATED_POPUP_DISCARD_BUTTON, CSO_UNGATED_POPUP_CHECKOUT_LATEST_ORDER_BUTTON, CSO_UNGATED_POPUP_UNSUPPORTED_BARCODE, CSO_UNGATED_POPUP_TABLE_SERVICE_MESSAGE,CSO_UNGATED_POPUP_PAYMENT_LOCATION_MESSAGE, 
            CSO_UNGATED_POPUP_NONCONFIGURED_BARCODE, CSO_UNGATED_ORDER_REVIEW_HEADER_CUSTOMER_NAME,CSO_UNGATED_POPUP_HEADER,CSO_UNGATED_POPUP_QUESTION,CSO_MSG_WELCOME_MSG_MOA,
            CSO_UNGATED_POPUP_ERROR_TEXT,CSO_UNGATED_POPUP_ERROR_PAYMENT_SCREEN_TEXT, CSO_UNGATED_POPUP_ERROR_ORDER_FINISHED_TEXT, CSO_UNGATED_POPUP_ERROR_UNRECOGNIZED_BARCODE_TEXT,
            CSO_UNGATED_RETRIEVING_MOBILE, CSO_LBL_REPLACE_CURRENT_CUSTOMERID, CSO_UNGATED_POPUP_BRUTE_FORCE_PROCESSING, SYROTO_POPUPMSG_PRIZE_TICKET_VALLERO_CHECK,CSO_LBL_BOTTLE_DEPOSIT_TOTAL,CSO_MSG_PROMOTION_OVERCHARGE_CANNOT_BE_APPLIED,
            OFFERS_GENERIC
        }
        /// <summary>
        /// Three kinds numbered 0 to 2 in order, so default(OffersPromotionsType) is
        /// LocalPromotions.
        /// </summary>
        public enum OffersPromotionsType
        {
            LocalPromotions,
            Offers,
            Promotions
        }
        /// <summary>
        /// Keys for images used store-wide. legalDisclaimerImage has exactly the same text as
        /// CSOUserInterface.legalDisclaimerImage, so the two strings are equal even though the
        /// constants sit in different groups.
        /// </summary>
        public struct StoreWideImageDb
        {
            public const string eatInKioskImage = "eatInKioskImage";
            public const string takeOutKioskImage = "takeOutKioskImage";
            public const string legalDisclaimerImage = "legalDisclaimerImage";

        }

        /// <summary>
        /// Barcode type names in upper case. Some values differ from their member names:
        /// UNGATED_SCAN_RFM_COUPONS is "RFMCOUPON", and UNGATED_SCAN_GLOBAL_PROMOTIONS is
        /// "PROMOTIONCOUPON". The setting CSOUserInterface.BarCodeTypesEnabledUngatedScan defaults
        /// to empty text.
        /// </summary>
        public struct BarcodeTypes
        {
            public const string UNGATED_SCAN_MOBILE_ORDER = "MOBILE";
            public const string UNGATED_SCAN_DIGITAL_OFFERS = "OFFER";
            public const string UNGATED_SCAN_RFM_COUPONS = "RFMCOUPON";
            public const string UNGATED_SCAN_GLOBAL_PROMOTIONS = "PROMOTIONCOUPON";
            public const string UNGATED_SCAN_MONOPOLY = "MONOPOLY";

        }

        /// <summary>
        /// Standard .NET numeric format specifiers. "N" formats a number with group separators and
        /// the culture's decimal digits, and "C" formats it as currency with the culture's symbol.
        /// For example, 1234.5m.ToString("N", CultureInfo.InvariantCulture) gives "1,234.50".
        /// </summary>
        public struct Format
        {
            public const string Number = "N";
            public const string Currency = "C";
        }

        /// <summary>
        /// Two unrelated values. localPromotionsServiceUri here is the key name
        /// "LocalPromotionsServiceUri", while DefaultValues.localPromotionsServiceUri is the
        /// net.tcp template. The member names match but the values do not.
        /// </summary>
        public struct Config
        {
            public const string localPromotionsServiceUri = "LocalPromotionsServiceUri";
            /// <summary>
            /// A relative Windows path with backslashes. .NET file APIs resolve a relative path
            /// against the process's current directory, not the executable's folder, so which file
            /// is used depends on where the process was started.
            /// </summary>
            public const string barcodeClientFilePath = @"..\Posdata\usedbarcodes.xml";
        }

        /// <summary>
        /// Config key names for user interface settings. Many values differ from their member
        /// names, for example ShowLiftPrice is "showUpliftPrices" and MonopolyCode is
        /// "monopolyProductCode". Search by the value. The dotted values, such as "lanrarel.redesign",
        /// are separate flat keys, and the dots are part of the key text.
        /// </summary>
        public struct CSOUserInterface
        {
            public const string soundsSource = "soundsSource";
            public const string imagesSource = "imagesSource";
            public const string videosSource = "videosSource";
            public const string requireCardFirst = "requireCardFirst";
            public const string IsTaxVisible = "isTaxVisible";
            public const string ShowCursor = "showCursor";
            public const string productOutageDisplayMode = "productOutage.displayMode";
            public const string showProductCodesOnScreen = "showProductCodesOnScreen";
            public const string fullCustomizeStyle = "fullCustomizeStyle";
            public const string skipMessages = "skipMessages";
            public const string ShowPrice = "showPrice";
            public const string NutritionalIconImage = "nutritionalIconImage";
            /// <summary>
            /// The value starts with a capital S, "ShowCalories", unlike most keys here, so an
            /// ordinal lookup for "showCalories" misses it.
            /// </summary>
            public const string ShowCalories = "ShowCalories";
            public const string ShowLiftPrice = "showUpliftPrices";
            public const string UpsellValueMealAfterSelection = "showMealSizeSelectionAtTheEnd";
            public const string ScreenTimeoutEnabled = "screenTimeoutEnabled";
            public const string ScreenTimeoutDuration = "screenTimeoutDuration";
            public const string AllowResize = "allowResize";
            public const string AlwaysOnTop = "alwaysOnTop";
            public const string AttractAdRotationTime = "attractAdRotationTime";
            public const string RegisterClickEvents = "registerClickEvents";
            public const string ShowMealSelectionOkButton = "showMealSelectionOkButton";
            public const string ShowVersionNumber = "showVersionNumber";
            public const string ADAModeMaxScreenHeight = "adaModeMaxScreenHeight";
            public const string grillImageContainerTypeWrap = "grillImage.containerTypeWrap";
            public const string grillImageContainerTypeSandwich = "grillImage.containerTypeSandwich";
            public const string grillImageContainerTypeDrink = "grillImage.containerTypeDrink";
            public const string grillImageContainerTypeFries = "grillImage.containerTypeFries";
            public const string grillImageContainerTypeSalad = "grillImage.containerTypeSalad";
            public const string ADAAdImageSuffix = "adaModeAdImageSuffix";
            public const string makeItNaturalProductCode = "makeItNaturalProductCode";
            public const string scrollOnEVMScreen = "scrollOnEVMScreen";
            public const string deliveryLaterProductCode = "deliveryLaterProductCode";
            public const string updateConfigurationStoreToolUri = "updateConfigurationStoreToolUri";
            public const string localPromotionsBarcodeCentral = "localPromotionsBarcodeCentral";
            public const string localPromotionsBarcodeFolder = "localPromotionsBarcodeFolder";
            public const string barcodeLocalPromoDaysBeforeCleanUp = "barcodeLocalPromoDaysBeforeCleanUp";
            public const string justifyPromoProductCode = "justifyPromoProductCode";
            public const string legalDisclaimerImage = "legalDisclaimerImage";
            public const string barcodeOperationTimeoutSeconds = "barcodeOperationTimeoutSeconds";
            public const string displayADAButton = "displayADAButton";
            public const string showMakeItPlain = "showMakeItPlain";
            public const string displayCurrencySymbol = "displayCurrencySymbol";
            /// <summary>
            /// Same text, "CurrencySymbol", as Localization.CurrencySymbol. The two have different
            /// defaults: empty text in CSOUserInterfaceDefaultValues and "$" in
            /// LocalizationDefaultValues.
            /// </summary>
            public const string CurrencySymbol = "CurrencySymbol";
            public const string displayFullPriceOnUpsellingScreen = "displayFullPriceOnUpsellingScreen";
            public const string enableRecallMobileOrders = "enableRecallMobileOrders";
            public const string showNegativePriceOfChoices = "showNegativePriceOfChoices";
            public const string enableBarcode = "enableBarcode";
            public const string bybBackgroundImage = "BYBBackgroundImage";
            public const string bybShowTotalCalories = "BYBShowTotalCalories";
            public const string nutritionalInfoDisplayOnMainMenu = "nutritionalInfoDisplayOnMainMenu";
            public const string showEditButtonOnCart = "showEditButtonOnCart";
            /// <summary>
            /// The key text is "mobileOrderCheckInCodeLength", and its default is the digit text
            /// "9".
            /// </summary>
            public const string mobileBarcodeLength = "mobileOrderCheckInCodeLength";
            public const string hideReturnButtonWhenDisabled = "hideReturnButtonWhenDisabled";
            public const string bybDisplayBackNextButtonsText = "bybDisplayBackNextButtonsText";
            public const string bybDisplayQuantityOnImagesPreview = "bybDisplayQuantityOnImagesPreview";
            public const string enableOffers = "enableOffers";
            public const string ADAButtonImages = "ADAButtonImages";
            public const string rightToLeftOrientationLanguageCountry = "rightToLeftOrientationLanguageCountry";
            public const string lanrarelInvertMinusButtonPosition = "lanrarel.invertMinusButtonPosition";
            public const string ADAWheelchairButtonImages = "ADA.wheelchairButtonImages";
            public const string ADAMagnifierButtonImages = "ADA.magnifierButtonImages";
            public const string ADAMagnifierShowButton = "ADA.magnifierShowButton";
            public const string ADAMagnifierZoomRatio = "ADA.magnifierZoomRatio";
            public const string ADAMagnifierSize = "ADA.magnifierSize";
            public const string FullScreenBackgroundImage = "screen.Background.FullImage";
            public const string FontEnableMixedCase = "font.enableMixedCase";
            public const string AutoReductionSizeLimit = "font.mainMenu.AutoReductionSizeLimit";
            public const string NutritionalInformationLayoutMode = "nutritionalInformation.layoutMode";
            public const string LANRARELLogoImage = "lanrarel.logo";
            public const string LANRARELScreenBackgroundImage = "lanrarel.screenBackground";
            public const string LANRARELRedesign = "lanrarel.redesign";
            public const string LANRARELDisplayRunningTotal = "lanrarel.displayRunningTotal";
            public const string CYTQRCodeImage = "lanrarel.qrCodeImage";
            public const string LANRARELEnableQrCodeReader = "lanrarel.enableQrCodeReader";
            public const string ScreenLogoImage = "screen.Logo.Image";
            public const string ScreenLogoImageTransparent = "screen.Logo.ImageTransparent";
            public const string LANRARELCustomNameBlacklist = "lanrarel.CustomNameBlacklist";
            public const string EnableSaleTypeValidation = "product.enableSaleTypeValidation";
            public const string EatingPaymentScreenLocationMode = "order.EatingPaymentScreenLocationMode";
            public const string DisplayStartStopMsgAsOverlay = "displayStartStopMsgAsOverlay";
            public const string LANRARELDisplayCancelStartOverConfirmation = "lanrarel.displayCancelStartOverConfirmation";
            public const string CouponScanImage = "coupon.scan.image";
            public const string CouponScanVideo = "coupon.scan.video";
            public const string CouponEnableLandingScreen = "coupon.enableLandingScreen";
            public const string CouponGlobalMaxVoucherPerOrder = "coupon.globalMaxVoucherPerOrder";
            public const string AllowZeroTotalOrderAlways = "tender.allowZeroTotalOrderAlways";
            public const string showNegativePriceOfSizeSelection = "vml.sizeSelection.displayNegativePrice";
            public const string AllergensEnableAlerts = "allergens.enableAlerts";
            public const string DonationLogoImage = "RMHC.LogoImage";
            public const string DonationProductCode = "RMHC.donationProductCode";
            public const string DonationEnablePopupMode = "RMHC.enablePopupMode";
            public const string NutritionalByCalculation = "nutritionalInformation.calculateEnergy";
            public const string LongTermMobileCheckinEnable = "foundationalMobileCheckin.enable";
            public const string CartTotalItemsEnable = "orderBasket.totalItems.enable";
            public const string MonopolyCode = "monopolyProductCode";
            public const string DisplaySizeNameInValueMeal = "DisplayCSOSizeNameInVM";
            public const string NoThanksChoiceImage = "noThanksChoiceImage";
            public const string BarCodeTypesEnabledUngatedScan = "ungatedScan.barCodeTypes";
            public const string ScanOffersAfterMobile = "ungatedScan.scanOffersAfterMobile";
            public const string PdpPreviousSelectionScreenEnabled="pdp.previousSelectionScreenEnabled";
            public const string UseLANRARELAsRegular="enableLANRARELProductsAsRegularProducts";
            public const string HideCustomizeBtnOnPDPOnlyOnSale="hideCustomizeBtnOnPDPOnlyOnSale";
            public const string BottleDepositShowTotal="bottleDeposit.showTotal";
            /// <summary>
            /// The default for this key is built from CTAButtonsParams constants. They are joined
            /// at compile time into
            /// "LOCAL_PROMOTIONS|COUPONS|ALLERGENS|OFFERS|GLOBAL_PROMOTIONS|COUPONS_PROMOTIONS",
            /// and splitting that on '|' gives the six names in this order.
            /// </summary>
            public const string CtaHeaderButtonsDisplayOrder = "cta.HeaderButtons.DisplayOrder";
            public const string enableEOLVBOGO = "enableEOLV.BOGO";
           
        }    
        /// <summary>
        /// Six button names, all used in the CtaHeaderButtonsDisplayOrder default. Because that
        /// default is built from these constants, changing a value here also changes the default
        /// order text.
        /// </summary>
        public struct CTAButtonsParams
        {
            public const string LocalPromotions = "LOCAL_PROMOTIONS";
            public const string Coupons = "COUPONS";
            public const string Allergens = "ALLERGENS";
            public const string Offers = "OFFERS";
            public const string GlobalPromotions = "GLOBAL_PROMOTIONS";
            public const string CouponsPromotions = "COUPONS_PROMOTIONS";
        }
        /// <summary>
        /// Keys for the analytics settings, in lower camel case. DefaultLanguage here is
        /// "defaultLanguage", which differs in case from Session.DefaultLanguage
        /// ("DefaultLanguage"), so the two are different keys under ordinal comparison.
        /// </summary>
        public struct CSOAnalytics
        {
            public const string Enable = "enable";
            public const string AnalyticsSvcUri = "analyticsSvcUri";
            public const string DefaultLanguage = "defaultLanguage";
            public const string CurrencyCode = "currencyCode";
            public const string FilePublisherPath = "filePublisherPath";
        }
        /// <summary>
        /// A single key, StoreId, whose default in StoreDetailDefaultValues is empty text.
        /// </summary>
        public struct StoreDetails
        {
            public const string StoreId = "StoreId";
        }
        /// <summary>
        /// Localization keys whose values match their member names. CurrencySymbol has the same
        /// text as CSOUserInterface.CurrencySymbol.
        /// </summary>
        public struct Localization
        {
            public const string DecimalSeparator = "DecimalSeparator";
            public const string ThousandSeparator = "ThousandSeparator";
            public const string CurrencySymbol = "CurrencySymbol";
            public const string CurrencyDecimals = "CurrencyDecimals";
            public const string CountryId = "CountryId";
            public const string Language = "Language";
            public const string Variant = "Variant";
            public const string CSOGrillScreenLayout = "CSOGrillScreenLayout";
            public const string TimeFormat = "TimeFormat";
        }

        /// <summary>
        /// Keys for the active mode settings. Each one has a default in CSOActiveModeDefaultValues,
        /// where two of the four are null.
        /// </summary>
        public struct CSOActiveMode
        {
            public const string availablePromotionTypes = "availablePromotionTypes";
            public const string showUnavailablePromotions = "showUnavailablePromotions";
            public const string informationLinkImage = "informationLinkImage";
            public const string promotionScreenId = "promotionScreenId";
        }

        /// <summary>
        /// Implicit values 0 to 2, so default(PopUpState) is Opened, and a field that was never
        /// assigned reads as Opened, not Closed.
        /// </summary>
        public enum PopUpState
        {
            Opened,
            WaitingFor,
            Closed
        }

        /// <summary>
        /// Two members, SyncLayoutA = 0 and SyncLayoutB = 1, so the default is SyncLayoutA.
        /// </summary>
        public enum PopUpType
        {
            SyncLayoutA,
            SyncLayoutB
        }
       

        /// <summary>
        /// AfterSale is 0 and BeforeSale is 1, so a GrillModes value that was never assigned reads
        /// as AfterSale.
        /// </summary>
        public enum GrillModes
        {
            AfterSale,
            BeforeSale
        }

        /// <summary>
        /// Grill operation names. CANCEL, FINISH, ADD and REMOVE have the same text as
        /// SideSaleOperation.Cancel, Finish, Add and Remove, so a bare operation string does not
        /// show which set it came from. START, PLAIN and DEFAULT appear only here.
        /// </summary>
        public struct GrillOperations
        {
            public const string START = "START";
            public const string FINISH = "FINISH";
            public const string CANCEL = "CANCEL";
            public const string ADD = "ADD";
            public const string REMOVE = "REMOVE";
            public const string PLAIN = "PLAIN";
            public const string DEFAULT = "DEFAULT";
        }

        /// <summary>
        /// Side sale operation names in upper case with underscores. Four texts are shared with
        /// GrillOperations. NEW_ORDER, UPDATE_ORDER, CHOICE, FINISH_DEAL and SELECT belong to this
        /// set only.
        /// </summary>
        public struct SideSaleOperation
        {
            public const string NewOrder = "NEW_ORDER";
            public const string UpdateOrder = "UPDATE_ORDER";
            public const string Choice = "CHOICE";
            public const string Cancel = "CANCEL";
            public const string Finish = "FINISH";
            public const string Add = "ADD";
            public const string Remove = "REMOVE";
            public const string FinishDeal = "FINISH_DEAL";
            public const string Select = "SELECT";
        }

        /// <summary>
        /// Two redirect targets, "MAIN_SCREEN" and "ORDER_REVIEW", each a fixed upper-case text.
        /// </summary>
        public struct SideSaleRedirectTo
        {
            public const string MainScreen = "MAIN_SCREEN";
            public const string OrderReview = "ORDER_REVIEW";
        }

        /// <summary>
        /// SINGULAR is 0 and PLURAL is 1, so the default is SINGULAR.
        /// </summary>
        public enum ProductUnit
        {
            SINGULAR,
            PLURAL
        }

        /// <summary>
        /// Key names for the smart routing settings. SmartRoutingDefaultValues gives all three a
        /// default, held as text.
        /// </summary>
        public struct SmartRouting
        {
            public const string allowCustomInfo = "allowCustomInfo";
            public const string maxLengthCustomInfo = "maxLengthCustomInfo";
            public const string useIngredientChargeThreshold = "useIngredientChargeThreshold";
        }
    }
}
