/*
 * Static events let code in this assembly tell the UI layer to show promotion, coupon, barcode,
 * error, sync, nutrition, allergen and popup screens, or to change sale type, flow direction and
 * shared layout context. Each internal Raise method invokes its public event's delegate directly
 * on the caller's thread, so handlers run synchronously, in subscription order, before Raise
 * returns. No null check is made, so a handler must be attached before the matching Raise method
 * is called; otherwise invoking the null delegate throws NullReferenceException.
 */
using System;
using System.Windows;
using SYROTO.NewPOS.Events;

namespace SYROTO.NewPOS
{
    public partial class NewPOSHelper
    {
        /// <summary>
        /// Because the event is static, an attached handler stays referenced for the life of the
        /// process until removed with -=, and that keeps its subscriber alive too.
        /// </summary>
        public static event Action<SaleTypeEventArgs> SaleTypeChanged;

        /// <summary>
        /// Internal, so only this assembly can raise the event; outside code can only subscribe to
        /// it.
        /// </summary>
        internal static void RaiseSaleTypeChanged(SaleTypeEventArgs message) => SaleTypeChanged(message);

        /// <summary>
        /// Triggers when a promotion button is selected from the View_Promotions view.
        /// </summary>
        public static event Action<PromotionSelectionEventArgs> PromotionSelected;

        /// <summary>
        /// If one handler throws, the exception reaches the caller and any handlers after it for
        /// this event do not run.
        /// </summary>
        internal static void RaisePromotionSelected(PromotionSelectionEventArgs promotion) => PromotionSelected(promotion);

        public static event Action<CouponEventArgs> CouponShowPromotions;

        internal static void RaiseShowCoupon(CouponEventArgs promotion) => CouponShowPromotions(promotion);

        public static event Action<CouponEventArgs> CouponConfirm;

        internal static void RaiseCouponConfirm(CouponEventArgs promotion) => CouponConfirm(promotion);


        public static event Action<BarcodePromoSelectionEventArgs> BarcodePromotionSelected;

        internal static void RaiseBarcodePromotionSelected(BarcodePromoSelectionEventArgs e) =>
            BarcodePromotionSelected(e);

        public static event Action<PromotionBarcodeEventArgs> ShowPromotionBarcodePrompt;

        internal static void RaiseShowPromotionBarcode(PromotionBarcodeEventArgs e) => ShowPromotionBarcodePrompt(e);

        public static event Action<ShowDialogEventArgs> ShowPromotionError;

        internal static void RaiseShowPromotionError(ShowDialogEventArgs promotionError) =>
            ShowPromotionError(promotionError);

        /// <summary>
        /// Uses the same argument type as ShowPromotionError, so only the choice of Raise method
        /// tells subscribers whether the error came from an offer or a promotion.
        /// </summary>
        public static event Action<ShowDialogEventArgs> ShowOfferError;

        internal static void RaiseShowOfferError(ShowDialogEventArgs promotionError) =>
            ShowOfferError(promotionError);

        /// <summary>
        /// The three sync popup events share one argument type, so the caller picks which layout's
        /// handler runs by choosing which Raise method to call.
        /// </summary>
        public static event Action<ShowDialogEventArgs> ShowSyncPopupLayoutA;

        internal static void RaiseShowSyncPopupLayoutA(ShowDialogEventArgs eventArgs) =>
            ShowSyncPopupLayoutA(eventArgs);

        public static event Action<ShowDialogEventArgs> ShowSyncPopupLayoutB;

        internal static void RaiseShowSyncPopupLayoutB(ShowDialogEventArgs eventArgs) =>
            ShowSyncPopupLayoutB(eventArgs);

        public static event Action<ShowDialogEventArgs> ShowSyncPopupLayoutC;

        internal static void RaiseShowSyncPopupLayoutC(ShowDialogEventArgs eventArgs) =>
            ShowSyncPopupLayoutC(eventArgs);

        /// <summary>
        /// Triggers after a promotion has either been successfully scanned or canceled from the promotion barcode prompt
        /// </summary>
        public static event Action<PromptBarcodePromoSelectionResultEventArgs> PromptBarcodePromotionSelectionResults;

        internal static void RaisePromptBarcodePromotionSelectionResults(
            PromptBarcodePromoSelectionResultEventArgs ev) =>
            PromptBarcodePromotionSelectionResults(ev);

        public static event Action<NutritionalOptionsEventArgs> ShowNutritionOptions;

        internal static void RaiseShowNutritionOptions(NutritionalOptionsEventArgs e) => ShowNutritionOptions(e);

        public static event Action<ValueMealEventArgs> BYBGrillStarted;

        internal static void RaiseBYBGrillStarted(ValueMealEventArgs e) => BYBGrillStarted(e);

        public static event Action<ShowScreenEventArgs> ShowPreBuildScreen;

        internal static void RaiseShowPreBuildScreen(ShowScreenEventArgs message) => ShowPreBuildScreen(message);

        public static event Action SetLayoutSharedContext;

        /// <summary>
        /// Parameterless, so the raise carries no data and handlers act only on what they already
        /// hold.
        /// </summary>
        internal static void RaiseSetLayoutSharedContext() => SetLayoutSharedContext();

        public static event Action<FlowDirection> SetFlowDirection;

        /// <summary>
        /// FlowDirection is the WPF enum, LeftToRight or RightToLeft, and it is passed to handlers
        /// unchanged.
        /// </summary>
        internal static void RaiseSetFlowDirection(FlowDirection e) => SetFlowDirection(e);


        public static event Action<AllergensDisclaimerEventArgs> ShowAllergensDisclaimer;

        internal static void RaiseShowAllergensDisclaimer(AllergensDisclaimerEventArgs e) => ShowAllergensDisclaimer(e);

        public static event Action<AllergensSignalScreenEventArgs> ShowAllergensSignalScreen;

        internal static void RaiseShowAllergensSignalScreen(AllergensSignalScreenEventArgs e) =>
            ShowAllergensSignalScreen(e);


        public static event Action<PopupEventArgs> ShowPopup;

        /// <summary>
        /// Runs synchronously, so the caller resumes only after every handler has returned,
        /// including any that block while a window is open.
        /// </summary>
        internal static void RaiseShowPopup(PopupEventArgs e) => ShowPopup(e);
    }
}
