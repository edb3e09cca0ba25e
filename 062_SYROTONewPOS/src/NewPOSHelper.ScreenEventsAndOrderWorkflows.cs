/*
 * Connects the POS screens and a workflow engine in two directions. Static events let screens
 * subscribe to notifications such as info and warning messages, promotion lists, delivery
 * summaries and card insertion or removal; code in the same assembly fires them through the
 * matching internal Raise methods. Public static methods turn user actions into calls to
 * ExecuteWorkflowByKey, each naming one workflow key and passing its inputs as strings. Every
 * member is static, so there is no per-instance state, and subscriptions live on the class itself.
 * Numbers and booleans are formatted to text before they are sent, so each workflow receives
 * strings in the order the method lists them.
 */
namespace SYROTO.NewPOS
{
    using System;

    using SYROTO.NewPOS.Events;

    public partial class NewPOSHelper
    {
        #region Events

        /// <summary>
        /// A static event holds each subscribed handler, and through it the handler's target
        /// object, until the handler is removed with -=. A screen that subscribes therefore stays
        /// reachable after it closes unless it unsubscribes.
        /// </summary>
        public static event Action<String> NewInfoMessage;

        /// <summary>
        /// Raise methods are internal, so only this assembly fires the events, while any caller can
        /// subscribe. Each one invokes the delegate synchronously on the calling thread and runs
        /// every handler in subscription order before it returns.
        /// </summary>
        internal static void RaiseInfoMessage(String message)
        {
            NewInfoMessage(message);
        }

        public static event Action CloseSplashScreen;

        internal static void RaiseCloseSplashScreen()
        {
            CloseSplashScreen();
        }

        public static event Action<String> NewWarningMessage;

        internal static void RaiseWarningMessage(String message)
        {
            NewWarningMessage(message);
        }

        public static event Action ShowPreviousScreen;

        internal static void RaiseShowPreviousScreen()
        {
            ShowPreviousScreen();
        }

        public static event Action<AdScreenEventArgs> AdScreensUpdated;

        internal static void RaiseAdScreensUpdated(AdScreenEventArgs ev)
        {
            AdScreensUpdated(ev);
        }

        public static event Action<PromotionEventArgs> ShowPromotions;

        internal static void RaiseShowPromotions(PromotionEventArgs e)
        {
            ShowPromotions(e);
        }

        public static event Action<PromotionEventArgs> ShowPromotionsForPrintedBarcode;

        internal static void RaiseShowPromotionsForPrintedBarcode(PromotionEventArgs e)
        {
            ShowPromotionsForPrintedBarcode(e);
        }

        public static event Action<ShowPriceEventArgs> ShowSpecificPrices;

        internal static void RaiseShowSpecificPrices(ShowPriceEventArgs e)
        {
            ShowSpecificPrices(e);
        }

        /// <summary>
        /// Delivery-later summaries use three events: one to show, one to update and one to close.
        /// The close event carries no data.
        /// </summary>
        public static event Action<DeliveryLaterEventArgs> ShowDeliveryLaterSummary;

        internal static void RaiseShowDeliveryLaterSummary(DeliveryLaterEventArgs e)
        {
            ShowDeliveryLaterSummary(e);
        }

        public static event Action<DeliveryLaterUpdateEventArgs> UpdateDeliveryLaterSummary;

        internal static void RaiseUpdateDeliveryLaterSummary(DeliveryLaterUpdateEventArgs e)
        {
            UpdateDeliveryLaterSummary(e);
        }

        public static event Action CloseDeliveryLaterSummary;

        internal static void RaiseCloseDeliveryLaterSummary()
        {
            CloseDeliveryLaterSummary();
        }

        public static event Action<DeliveryEarlierEventArgs> ShowDeliveryEarlierSummary;

        internal static void RaiseShowDeliveryEarlierSummary(DeliveryEarlierEventArgs e)
        {
            ShowDeliveryEarlierSummary(e);
        }

        public static event Action<DeliveryEarlierUpdateEventArgs> UpdateDeliveryEarlierSummary;

        internal static void RaiseUpdateDeliveryEarlierSummary(DeliveryEarlierUpdateEventArgs e)
        {
            UpdateDeliveryEarlierSummary(e);
        }

        /// <summary>
        /// CardInserted and CardRemoved carry no arguments, so a handler learns only that the event
        /// happened and must read any card details elsewhere.
        /// </summary>
        public static event Action CardInserted;

        internal static void RaiseCardInserted()
        {
            CardInserted();
        }

        public static event Action CardRemoved;

        internal static void RaiseCardRemoved()
        {
            CardRemoved();
        }

        public static event Action<TableServiceEventArgs> ShowTableServiceDialog;

        internal static void RaiseShowTableServiceDialog(TableServiceEventArgs e)
        {
            ShowTableServiceDialog(e);
        }

        public static event Action<GrillOptionsEventArgs> ShowGrillOptions;

        internal static void RaiseShowGrillOptions(GrillOptionsEventArgs e)
        {
            ShowGrillOptions(e);
        }

        public static event Action<ShowDialogEventArgs> ShowDialog;

        #endregion

        #region Methods

        /// <summary>
        /// Each method below passes its inputs to ExecuteWorkflowByKey after the key, in the order
        /// written. The workflow reads its inputs by position, so reordering the arguments here
        /// changes which value lands in which slot.
        /// </summary>
        public static void ExecuteRemovePromotion(String promoId, String promoCounter)
        {
            ExecuteWorkflowByKey("WF_REMOVE_PROMOTION", promoId, promoCounter);
        }

        public static void FinalizeProductCustomization(String result)
        {
            ExecuteWorkflowByKey("WF_PRODUCT_CUSTOMIZATION_FINALIZE", result);
        }

        public static void CancelOrder()
        {
            ExecuteWorkflowByKey("WF_SYROTO_DO_CANCEL_ORDER");
        }

        /// <summary>
        /// itemIndex is passed unchanged and qty is formatted, so a qty of 3 becomes "3". This
        /// overload and the next one share one key, so the workflow can tell the two forms apart
        /// only by what the first argument contains.
        /// </summary>
        public static void ExecuteStartValueMealUpdateChoice(string itemIndex, Int32 qty)
        {
            ExecuteWorkflowByKey("WF_START_UPDATE_CHOICE_VML", itemIndex, qty.ToString());
        }

        /// <summary>
        /// Packs the item index and group id into one pipe-separated argument, so itemIndex 2 and
        /// groupId 5 give "2|5". The workflow still receives two arguments, as with the
        /// string-index overload.
        /// </summary>
        public static void ExecuteStartValueMealUpdateChoice(Int32 itemIndex, Int32 qty, Int32 groupId)
        {
            ExecuteWorkflowByKey(
                "WF_START_UPDATE_CHOICE_VML",
                String.Format("{0}|{1}", itemIndex, groupId),
                qty.ToString());
        }

        public static void ExecuteMagnifierEnabled()
        {
            ExecuteWorkflowByKey("WF_MAGNIFIER_ENABLED");
        }

        /// <summary>
        /// Boolean.ToString yields "True" or "False", and lowering the result gives "true" or
        /// "false". Methods such as GetPromotionSteps send the capitalised form instead, so the
        /// casing a workflow receives depends on which method called it.
        /// </summary>
        public static void ExecuteShowOrderReviewScreen(Boolean changeEatingLocation, String promotionData)
        {
            ExecuteWorkflowByKey(
                "WF_SYROTO_SHOW_ORDER_REVIEW",
                changeEatingLocation.ToString().ToLower(),
                promotionData);
        }

        /// <summary>
        /// Unlike most keys in this file, this one starts with KEY_, and it is passed exactly as
        /// written.
        /// </summary>
        public static void FinalShowOrderReviewScreen()
        {
            ExecuteWorkflowByKey("KEY_WF_SYROTO_FINAL_SHOW_ORDER_REVIEW");
        }

        /// <summary>
        /// The size goes to the workflow first and the sell sequence second, which is the reverse
        /// of the parameter order. For example, ("12", 2) sends "2" and then "12".
        /// </summary>
        public static void DoMakeMealSale(String sellsequence, Int32 sizeSelected)
        {
            ExecuteWorkflowByKey("WF_DO_MAKE_MEAL", sizeSelected.ToString(), sellsequence.ToString());
        }

        public static void ExecuteLANRARELScanBarcode(String barcode)
        {
            ExecuteWorkflowByKey("WF_LANRAREL_SCAN_BARCODE", barcode);
        }

        public static void ExecuteCouponLandingScreen()
        {
            ExecuteWorkflowByKey("WF_COUPON_LANDING_SCREEN");
        }

        public static void ExecuteShowAllergensSignalScreen()
        {
            ExecuteWorkflowByKey("WF_ALLERGENS_SHOW_SIGNAL_SCREEN");
        }

        /// <summary>
        /// Joins the selections with pipes, so milk and egg give "milk|egg". An empty sequence
        /// gives an empty string, and a null sequence makes string.Join throw ArgumentNullException
        /// before any workflow runs.
        /// </summary>
        public static void ExecuteUpdateSelectedAllergens(System.Collections.Generic.IEnumerable<string> selectedAllergens)
        {
            ExecuteWorkflowByKey("WF_ALLERGENS_UPDATE_SELECTION", string.Join("|", selectedAllergens));
        }

        public static void DoLocalEnergyRounding(String energyValue, String roundingRequestID)
        {
            ExecuteWorkflowByKey("WF_ROUND_ENERGY_VALUE", energyValue, roundingRequestID);
        }

        /// <summary>
        /// costInclusive is lower-cased unless it is null, so "True" becomes "true". A null value
        /// is sent on as null and is not converted.
        /// </summary>
        public static void GrillExecuteOperation(String operation, String index, String currentGrill, String costInclusive)
        {
            ExecuteWorkflowByKey(
                "WF_GRILL_EXECUTE_OPERATION",
                operation,
                index,
                currentGrill,
                costInclusive == null ? null : costInclusive.ToLower());
        }

        /// <summary>
        /// The key is read from SYROTO.Common.Constants.WorkflowKeys, so its text is defined in
        /// that class and not in this file.
        /// </summary>
        public static void RetrieveBYBInfo(String productCode, String sellSequence)
        {
            ExecuteWorkflowByKey(SYROTO.Common.Constants.WorkflowKeys.RetrieveLANRARELInfo, productCode, sellSequence);
        }

        /// <summary>
        /// isOnEditMode is sent as "True" or "False" without lowering, and promotionId 42 becomes
        /// "42".
        /// </summary>
        public static void GetPromotionSteps(Int32 promotionId, String promotionData, bool isOnEditMode = false)
        {
            ExecuteWorkflowByKey("WF_SYROTO_GET_PROMOTION_STEP", promotionId.ToString(), promotionData, isOnEditMode.ToString());
        }

        public static void GetOfferSteps(String offerId, String customerId, String promotionData, bool isOnEditMode = false)
        {
            ExecuteWorkflowByKey("WF_SYROTO_GET_OFFER_STEP", offerId, customerId, promotionData, isOnEditMode.ToString());
        }

        /// <summary>
        /// Both numbers are formatted before sending, so id 7 with counter 2 sends "7", "2" and
        /// then the promotion data.
        /// </summary>
        public static void VoidPromotionAndItems(Int32 promotionId, Int32 promotionCounter, string promotionData)
        {
            ExecuteWorkflowByKey("WF_SYROTO_VOID_PROMOTION_AND_ITEMS", promotionId.ToString(), promotionCounter.ToString(), promotionData);
        }

        public static void DoPOSReload()
        {
            ExecuteWorkflowByKey("WF_SYROTO_POS_RELOAD");
        }

        public static void IncreaseDealQuantity(String dealId, String promotionCounter, String promotionData)
        {
            ExecuteWorkflowByKey(
                "WF_SYROTO_INCREASE_DEAL_QUANTITY",
                dealId,
                promotionCounter,
                promotionData);
        }

        /// <summary>
        /// Sends the screen number followed by four fixed values: "false", an empty string, "false"
        /// and "true". Only the screen number changes from one call to the next.
        /// </summary>
        public static void ExecuteGetGlobalPromotions(String screenNumber)
        {
            ExecuteWorkflowByKey(
                "WF_SYROTO_SHOW_PROMOTIONS",
                screenNumber,
                "false",
                String.Empty,
                "false",
                "true");
        }

        /// <summary>
        /// By default this sends "False", the capitalised Boolean.ToString form.
        /// </summary>
        public static void GetGeneralPromotions(bool showPromotionScreen = false)
        {
            ExecuteWorkflowByKey("WF_SYROTO_GET_GENERAL_PROMOTIONS", showPromotionScreen.ToString());
        }

        /// <summary>
        /// When promotionArray and fillSteps are omitted they are sent as null, so the workflow
        /// still receives four positions even if only isPromotion is given.
        /// </summary>
        public static void ActivateDeals(String isPromotion, String promotionArray = null, String fillSteps = null)
        {
            ExecuteWorkflowByKey("WF_SYROTO_ACTIVATE_DEALS", isPromotion, promotionArray, fillSteps);
        }

        public static void CheckLimitsAndValidatePromotion(String JSONPromotions, String promotionData, String mode)
        {
            ExecuteWorkflowByKey("WF_SYROTO_CHECK_LIMITS_AND_VALIDATE_PROMOTION", JSONPromotions, promotionData, mode);
        }

        /// <summary>
        /// Runs the WF_SHOW_PREVIOUS_SCREEN_TMP workflow with no arguments, not a key tied to
        /// deals.
        /// </summary>
        public static void CancelDealsErrorMessage()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void RetrieveChoiceUpPrices(
            String products,
            String vmSeq,
            String choiceSeq,
            String idRequest)
        {
            ExecuteWorkflowByKey(SYROTO.Common.Constants.WorkflowKeys.RetrieveChoicesUpPrices, products, vmSeq, choiceSeq, idRequest);
        }

        /// <summary>
        /// The promotion data comes first here, then the id and the count, while
        /// VoidPromotionAndItems puts the id first. For example, id 7 with 3 virtual deals sends
        /// the data, then "7", then "3".
        /// </summary>
        public static void CheckVirtualDealsLimits(String promotionData, Int32 promotionId, Int32 numberVirtualDeals)
        {
            ExecuteWorkflowByKey("WF_SYROTO_CHECK_VIRTUAL_DEALS_LIMITS", promotionData, promotionId.ToString(), numberVirtualDeals.ToString());
        }

        /// <summary>
        /// promotionIds travels as a single string, so any list must already be joined by the
        /// caller in whatever form the workflow expects.
        /// </summary>
        public static void ReleaseReservedPromotions(String promotionIds)
        {
            ExecuteWorkflowByKey("WF_SYROTO_RELEASE_RESERVED_PROMOTIONS", promotionIds);
        }

        public static void ReleaseReservedOffers()
        {
            ExecuteWorkflowByKey("WF_SYROTO_RELEASE_RESERVED_OFFERS");
        }

        public static void UndoPromotion(String promotionId, String promotionCounter)
        {
            ExecuteWorkflowByKey("WF_SYROTO_PROMOTION_UNDO", promotionId, promotionCounter);
        }

        public static void ValidateDealOnRemove(String promotionId, String isPromotion)
        {
            ExecuteWorkflowByKey("WF_SYROTO_VALIDATE_DEALS_ON_REMOVE", promotionId, isPromotion);
        }

        public static void ShowPromotionBarcodeReader()
        {
            ExecuteWorkflowByKey("WF_SYROTO_SHOW_PROMOTION_BARCODE_READER");
        }

        public static void RedeemGenericBarcode(String barcode, String origin)
        {
            ExecuteWorkflowByKey("WF_SYROTO_REDEEM_GENERIC_BARCODE", barcode, origin);
        }

        /// <summary>
        /// Always adds the fixed third argument "UNGATED" after the barcode and the input method.
        /// </summary>
        public static void ExecuteRedeemOfferBarcodeUngated(String barcode, String inputMethod)
        {
            ExecuteWorkflowByKey("WF_REDEEM_MOA_OFFER", barcode, inputMethod, "UNGATED");
        }

        public static void UngatedScanReturnScreen()
        {
            ExecuteWorkflowByKey("WF_UNGATED_SCAN_RETURN_SCREEN");
        }

        public static void UngatedScanRefreshCart()
        {
            ExecuteWorkflowByKey("WF_UNGATED_SCAN_REFRESH_CART");
        }

        /// <summary>
        /// The earlier barcodes travel as one string, previousBarcodeList, so the caller builds
        /// that list before calling.
        /// </summary>
        public static void EvaluateMonopolyCode(String barcode, String previousBarcodeList)
        {
            ExecuteWorkflowByKey("WF_EVALUATE_MONOPOLY_CODE", barcode, previousBarcodeList);
        }

        public static void ExecuteUpdatePDPPromotionProducts(String productCodes)
        {
            ExecuteWorkflowByKey("WF_SYROTO_UPDATE_PROMOTION_PRODUCTS", productCodes);
        }

        #endregion
    }
}
