/*
 * Holds a set of private static delegates, each with a body that does nothing and ignores its
 * arguments, shaped to match callback signatures used elsewhere in the NewPOSHelper partial class.
 * The initializers run when the type's static fields are first set up, so each field is non-null
 * from then on and can be invoked without a null check unless code inside the class assigns it.
 * Each field covers one signature: no arguments, one event-args object, plain strings, an int, a
 * bool, a nullable bool, an XElement, a FlowDirection or a list. Because the fields are static,
 * every NewPOSHelper instance reads the same delegate objects.
 */
using SYROTO.NewPOS.Api;
using SYROTO.NewPOS.BLL;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities;
using SYROTO.NewPOS.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using SYROTO.NewPOS.Factories;
using SYROTO.NewPOS.Entities.DynamicForm;

namespace SYROTO.NewPOS
{
	public partial class NewPOSHelper
	{
		#region local
		/// <summary>
		/// The fields are not readonly, so any member of NewPOSHelper can replace one; after that,
		/// every instance reading the field gets the replacement. Reading a field repeatedly yields
		/// the same delegate reference, which matters for event removal with -=, since removal
		/// needs a delegate equal to the one that was added.
		/// </summary>
		private static Action<string> noop_UnregisterLogHandler = (p1) => { };
		/// <summary>
		/// Parameterless form; invoking it returns at once with no side effects and cannot throw.
		/// </summary>
		private static Action noop_BeginningStateStarting = () => { };
		private static Action<string> noop_LogHandler = (p1) => { };
		private static Action noop_BeginningStateFinished = () => { };
		/// <summary>
		/// One-argument forms like this accept null for the argument, because the body never
		/// touches the parameter.
		/// </summary>
		private static Action<AdScreenEventArgs> noop_ContentOverlayRequested = (p1) => { };
		private static Action<PromotionEventArgs> noop_RaisePromotionAvailability = (p1) => { };
		private static Action<PromotionEventArgs> noop_RaisePromotionAvailabilityResultChanged = (p1) => { };
		private static Action<ShowPriceEventArgs> noop_StoreNameReceived = (p1) => { };
		private static Action<DeliveryLaterEventArgs> noop_DeliveryLaterChecked = (p1) => { };
		private static Action<DeliveryLaterUpdateEventArgs> noop_DeliveryLaterEarliestTimeConfigChanged = (p1) => { };
		private static Action noop_DeliveryLaterPeakRestrictionsReceived = () => { };
		private static Action<DeliveryEarlierEventArgs> noop_DeliveryEarlierChecked = (p1) => { };
		private static Action<DeliveryEarlierUpdateEventArgs> noop_DeliveryEarlierEarliestTimeConfigChanged = (p1) => { };
		private static Action noop_DeliveryEarlierPeakTimesReceived = () => { };
		private static Action noop_CallingAccounting = () => { };
		private static Action<TableServiceEventArgs> noop_RaiseDialogActivated = (p1) => { };
		private static Action<GrillOptionsEventArgs> noop_OptionsReceived = (p1) => { };
		private static Action<ShowDialogEventArgs> noop_DialogActivated = (p1) => { };
		private static Action<KioskAvailabilityEventArgs> noop_KioskAvailabilityResult = (p1) => { };
		/// <summary>
		/// The fields in this group share the same Action type, but each is initialized from its
		/// own lambda. Delegate equality compares the target method, so these fields do not compare
		/// equal to one another even though they behave the same way.
		/// </summary>
		private static Action noop_ReloadRequired = () => { };
		private static Action noop_ReloadRequired2 = () => { };
		private static Action noop_ReloadRequired3 = () => { };
		private static Action noop_ReloadRequired4 = () => { };
		private static Action<PromotionAvailabilityEventArgs> noop_PromoDTOResultChanged = (p1) => { };
		/// <summary>
		/// This field is parameterless like the other ReloadRequired fields. It can be swapped in
		/// for any of them wherever an Action is expected.
		/// </summary>
		private static Action noop_ReloadRequired5 = () => { };
		private static Action<ShowDialogEventArgs> noop_RaiseDialogActivated2 = (p1) => { };
		private static Action<PlaySoundEventArgs> noop_PlaySoundDevice = (p1) => { };
		private static Action<EFTMessageEventArgs> noop_MessageDisplaying = (p1) => { };
		private static Action noop_RequestEodRetry = () => { };
		private static Action<ImageDataEventArgs> noop_GetSlideData = (p1) => { };
		private static Action<ValueMealEventArgs> noop_GetValueMealNames = (p1) => { };
		private static Action<NamesDataEventArgs> noop_GetWeChatNames = (p1) => { };
		private static Action<ProductDataEventArgs> noop_GetProductData = (p1) => { };
		private static Action<ScreenDataEventArgs> noop_GetScreenData = (p1) => { };
		private static Action<SoundDataEventArgs> noop_GetSoundData = (p1) => { };
		private static Action<StoreDataEventArgs> noop_GetStoreData = (p1) => { };
		private static Action<VideoDataEventArgs> noop_GetVideosData = (p1) => { };
		/// <summary>
		/// Unlike its parameterless siblings, this field takes a ProductOutageEventArgs, so it
		/// cannot be used where a plain Action is expected.
		/// </summary>
		private static Action<ProductOutageEventArgs> noop_ReloadRequired6 = (p1) => { };
		private static Action<WorkflowActionFinishedEventArgs> noop_RaiseWorkflowActionFinished = (p1) => { };
		private static Action<ShowScreenEventArgs> noop_RaiseShowHideScreen = (p1) => { };
		private static Action<LanguageChangedEventArgs> noop_LanguageChanged = (p1) => { };
		private static Action<SaleTypeEventArgs> noop_SaleTypeChanged = (p1) => { };
		private static Action<PromotionSelectionEventArgs> noop_ReloadProductMappingsRequired = (p1) => { };
		private static Action<CouponEventArgs> noop_CouponResultAvailable = (p1) => { };
		private static Action<CouponEventArgs> noop_BarcodeCouponResultAvailable = (p1) => { };
		private static Action<BarcodePromoSelectionEventArgs> noop_BarcodePromoSelectionResultChanged = (p1) => { };
		private static Action<PromotionBarcodeEventArgs> noop_BarcodePromoResultChanged = (p1) => { };
		private static Action<ShowDialogEventArgs> noop_RaiseChoiceUpDialogActivated = (p1) => { };
		private static Action<ShowDialogEventArgs> noop_DialogActivated2 = (p1) => { };
		private static Action<ShowDialogEventArgs> noop_ReloadChoiceUpMappingsRequired = (p1) => { };
		private static Action<ShowDialogEventArgs> noop_RaiseDialogActivated4 = (p1) => { };
		private static Action<ShowDialogEventArgs> noop_RaiseDialogActivated5 = (p1) => { };
		private static Action<PromptBarcodePromoSelectionResultEventArgs> noop_DialogActivated3 = (p1) => { };
		private static Action<NutritionalOptionsEventArgs> noop_NutritionalOptionsReceived = (p1) => { };
		private static Action<ValueMealEventArgs> noop_ValueMealComboReceived = (p1) => { };
		private static Action<ShowScreenEventArgs> noop_AllergenDisclaimerResult = (p1) => { };
		private static Action noop_AllergenDisclaimerFinished = () => { };
		/// <summary>
		/// Takes a System.Windows.FlowDirection enum value rather than an event-args object. Any
		/// value, including one outside the defined members, is accepted and ignored.
		/// </summary>
		private static Action<FlowDirection> noop_FlowDirectionChanged = (p1) => { };
		private static Action<AllergensDisclaimerEventArgs> noop_RaiseAllergensDisclaimerActivated = (p1) => { };
		private static Action<AllergensSignalScreenEventArgs> noop_RaiseAllergensWithSignaledOnesScreenActivated = (p1) => { };
		private static Action<PopupEventArgs> noop_RaiseDialogActivated3 = (p1) => { };
		private static Action<PopupEventArgs> noop_RaisePopup = (p1) => { };
		/// <summary>
		/// Three-string signature. All three arguments may be null or empty, because none of them
		/// is read.
		/// </summary>
		private static Action<string, string, string> noop_ReloadRequired7 = (p1, p2, p3) => { };
		private static Action<NumericPadEventArgs> noop_RaiseNumericPadActivated = (p1) => { };
		private static Action<OfferBarcodeShowEventArgs> noop_RaiseOfferBarcodeShow = (p1) => { };
		private static Action<OfferBarcodeErrorEventArgs> noop_RaiseOfferBarcodeError = (p1) => { };
		private static Action<OfferBarcodeWelcomeEventArgs> noop_RaiseOfferBarcodeWelcome = (p1) => { };
		private static Action<OfferNotAppliedEventArgs> noop_OfferNotApplied = (p1) => { };
		private static Action<GrillListEventArgs> noop_RaiseGrillListActivated = (p1) => { };
		private static Action noop_DialogFinished = () => { };
		private static Action<ValueMealEventArgs> noop_DialogActivated4 = (p1) => { };
		/// <summary>
		/// Four-string variant; its delegate type differs from the three-string fields, so one
		/// field cannot be assigned to the other.
		/// </summary>
		private static Action<string, string, string, string> noop_ReloadRequired8 = (p1, p2, p3, p4) => { };
		private static Action<ExecuteClickEventArgs> noop_ExecuteClick = (p1) => { };
		private static Action noop_StoreReady = () => { };
		private static Action<ShowScreenEventArgs> noop_RaiseShowScreenChoiceUpActivated = (p1) => { };
		private static Action<ShowScreenSelectionLANRARELEventArgs> noop_LANRARELProcessSelection = (p1) => { };
		private static Action noop_RaiseExecuteClickSpecialOptions = () => { };
		private static Action<string, string, string> noop_RaiseExecuteClickSpecialOptions2 = (p1, p2, p3) => { };
		private static Action noop_CloseSpecialOptions = () => { };
		/// <summary>
		/// Takes a raw int. Negative, zero and out-of-range values are all accepted and discarded.
		/// </summary>
		private static Action<int> noop_LanguageChanged2 = (p1) => { };
		private static Action<ShowCouponLandingScreenEventArgs> noop_CouponLandingPageReceived = (p1) => { };
		private static Action noop_CouponLandingActive = () => { };
		private static Action noop_CouponLandingActive2 = () => { };
		private static Action<DynamicFormEventArgs> noop_ResultsAvailable = (p1) => { };
		private static Action noop_PromptFormResultAvailable = () => { };
		private static Action noop_PromptFormResultAvailable2 = () => { };
		/// <summary>
		/// Two-string signature. This is the only field here with exactly two parameters.
		/// </summary>
		private static Action<string, string> noop_ReloadValueMealForProductsRequired = (p1, p2) => { };
		private static Action<GrillResultEventArgs> noop_GrillResultAvailable = (p1) => { };
		/// <summary>
		/// Takes a List of GrillComponent and never reads or changes it. The list passed in is left
		/// exactly as it was.
		/// </summary>
		private static Action<System.Collections.Generic.List<GrillComponent>> noop_GrillResultAvailable2 = (p1) => { };
		private static Action noop_GrillResultAvailable3 = () => { };
		private static Action<AnalyticsEventArgs> noop_RaiseAnalyticsAvailable = (p1) => { };
		private static Action<OrderReviewLayoutEventArgs> noop_RaiseOrderReviewLayoutAvailable = (p1) => { };
		private static Action<WorkflowActionFinishedEventArgs> noop_RaiseWorkflowActionFinished2 = (p1) => { };
		private static Action<ValueMealEventArgs> noop_RaiseChoiceUpDialogActivated2 = (p1) => { };
		private static Action<ChoiceUpPricesEventArgs> noop_RaiseChoiceUpDialogActivated3 = (p1) => { };
		private static Action<GlobalPromotionDataEventArgs> noop_GlobalPromotionResultAvailable = (p1) => { };
		/// <summary>
		/// Parameter type is a nested type of OfferPromotionActiveMode. This field and the
		/// ExitGlobalPromoActiveMode field have the same delegate type and can stand in for each
		/// other.
		/// </summary>
		private static Action<OfferPromotionActiveMode.ActiveModeStepInformation> noop_UpdateGlobalPromoUI = (p1) => { };
		private static Action<PromotionBarcodeReaderEventArgs> noop_RaiseBarcodeScanned = (p1) => { };
		private static Action<DealLimitResultEventArgs> noop_DealLimitResultAvailable = (p1) => { };
		private static Action<PromotionErrorPopupEventArgs> noop_PromotionError = (p1) => { };
		private static Action<PromotionErrorPopupEventArgs> noop_ModifiersOkStatusChanged = (p1) => { };
		private static Action<OfferPromotionActiveMode.ActiveModeStepInformation> noop_ExitGlobalPromoActiveMode = (p1) => { };
		private static Action<GlobalPromotionDataEventArgs> noop_GlobalPromotionResultAvailable2 = (p1) => { };
		private static Action<GenericBarcodeEventArgs> noop_ScanBarcode = (p1) => { };
		private static Action noop_Done = () => { };
		/// <summary>
		/// Takes a nullable bool, so callers may pass true, false or null. All three are ignored
		/// alike.
		/// </summary>
		private static Action<System.Nullable<bool>> noop_Exception = (p1) => { };
		private static Action<bool> noop_Done2 = (p1) => { };
		/// <summary>
		/// XElement is written with its full namespace because System.Xml.Linq is not among the
		/// file's using directives. The element passed in is not inspected.
		/// </summary>
		private static Action<System.Xml.Linq.XElement> noop_Done3 = (p1) => { };
		private static Action<string> noop_Exception2 = (p1) => { };
		private static Action<PromotionUpdateEventArgs> noop_ExecuteReload = (p1) => { };
		private static Action<PromotionProductUpdateEventArgs> noop_ExecuteReload2 = (p1) => { };
		/// <summary>
		/// Parameterless field, like Exception4 below it. Neither receives any exception details.
		/// </summary>
		private static Action noop_Exception3 = () => { };
		private static Action noop_Exception4 = () => { };
		private static Action<string> noop_AlertShipLater = (p1) => { };
		private static Action<string> noop_AlertShipLater2 = (p1) => { };
		/// <summary>
		/// Last field in the region. Like the other string-taking fields, it discards its argument,
		/// whether that argument is null, empty or long.
		/// </summary>
		private static Action<string> noop_Exception5 = (p1) => { };

		#endregion
	}
}
