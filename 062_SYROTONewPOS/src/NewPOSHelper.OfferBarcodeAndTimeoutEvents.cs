/*
 * Exposes static events through which point-of-sale code asks subscribers to show popups, barcode
 * readers, lists and forms, update the cart, or start, stop and switch timeouts. Each internal
 * raise method, ExecuteClick included, forwards its arguments unchanged to exactly one event by
 * invoking the delegate directly. Control therefore passes synchronously to every subscribed
 * handler, in subscription order, before the method returns. Because the events are static,
 * subscriptions are shared across the whole process rather than held per instance. A handler must
 * be attached before its raise method is called, since invoking an event with no subscribers
 * throws NullReferenceException.
 */
using System;
using SYROTO.NewPOS.Events;

namespace SYROTO.NewPOS
{
    /// <summary>
    /// Use this class to raise the point of sale events and subscribe their handlers
    /// </summary>
    public partial class NewPOSHelper
    {
        #region :: public events ::

        /// <summary>
        /// Static events keep their handlers, and any object those handlers reference, reachable
        /// until the handler is removed with -=.
        /// </summary>
        public static event Action<PopupEventArgs> ShowWelcomeMsg;
		
		 /// <summary>
		 /// RaiseItemDiscount passes the arguments in the order product code, rate, barcode; the
		 /// rate stays a string, so any parsing is left to the handler.
		 /// </summary>
		 public static event Action<string, string, string> ApplyItemDiscount;

        public static event Action<NumericPadEventArgs> ShowNumericPad;

        public static event Action<OfferBarcodeShowEventArgs> ShowOfferBarcodeReader;

        public static event Action<OfferBarcodeErrorEventArgs> ShowOfferBarcodeErrorPopup;

        public static event Action<OfferBarcodeWelcomeEventArgs> ShowOfferBarcodeWelcomePopup;

        public static event Action<OfferNotAppliedEventArgs> ShowOfferNotAppliedDialog;
		
		public static event Action<GrillListEventArgs> ShowGrillList;
		
        public static event Action ShowUpdateCart;
		
		public static event Action<ValueMealEventArgs> ValueMealUpdateChoiceStarted;

        public static event Action<string, string, string, string> ShowSimpleMessagePopUp;

        public static event Action<ExecuteClickEventArgs> ExecClick;

        public static event Action ReadConfiguration;

        public static event Action<ShowScreenEventArgs> MainScreenLANRARELLayout;

        public static event Action<ShowScreenSelectionLANRARELEventArgs> ShowLANRARELScreenSelection;

        public static event Action ShowLANRARELBarcodeReader;

        public static event Action<string, string, string> ShowLANRARELBarcodeReaderError;

        public static event Action ShowLANRARELBarcodeReaderWarning;

        public static event Action<int> SwitchDayPartTimeout;
		
		public static event Action<ShowCouponLandingScreenEventArgs> ShowCouponLandingScreen;

        public static event Action ResetDayPart;

        public static event Action WaitingFor;

        public static event Action<DynamicFormEventArgs> ShowDynamicForm;

        public static event Action StartTimeout;

        public static event Action StopTimeout;
        #endregion

        #region :: raise event ::
        /// <summary>
        /// Raises the show welcome message event.
        /// </summary>
        internal static void RaiseShowWelcomeMsg(PopupEventArgs e)
        {
            // If a handler throws, the exception propagates to the caller and handlers subscribed
            // after it do not run; the same holds for every raise method below.
            ShowWelcomeMsg(e);
        }
		internal static void RaiseItemDiscount(string productCode, string rate, string barCode)
        {
            ApplyItemDiscount(productCode, rate, barCode);
        }
        internal static void RaiseShowNumericPad(NumericPadEventArgs e)
        {
            ShowNumericPad(e);
        }

        internal static void RaiseShowOfferBarcodeReader(OfferBarcodeShowEventArgs e)
        {
            ShowOfferBarcodeReader(e);
        }

        internal static void RaiseShowOfferBarcodeErrorPopup(OfferBarcodeErrorEventArgs e)
        {
            ShowOfferBarcodeErrorPopup(e);
        }

        internal static void RaiseShowOfferBarcodeWelcomePopup(OfferBarcodeWelcomeEventArgs e)
        {
            ShowOfferBarcodeWelcomePopup(e);
        }

        internal static void RaiseShowOfferNotAppliedDialog(OfferNotAppliedEventArgs e)
        {
            ShowOfferNotAppliedDialog(e);
        }

        internal static void RaiseShowGrillList(GrillListEventArgs list)
        {
            ShowGrillList(list);
        }
		
		internal static void RaiseUpdateCart()
        {
            // RaiseUpdateCart raises ShowUpdateCart, so subscribe to ShowUpdateCart to receive it.
            ShowUpdateCart();
        }
		
		internal static void RaiseValueMealUpdateOrderStarted(ValueMealEventArgs e)
        {
            // Although the method name mentions an order, it raises ValueMealUpdateChoiceStarted.
            ValueMealUpdateChoiceStarted(e);
        }

        internal static void RaiseShowSimpleMessagePopUp(string title, string message, string labelOkButton, string analyticsInfo)
        {
            // All four parameters are strings passed by position, so swapping two of them still
            // compiles and only shows up in what the handler displays or records.
            ShowSimpleMessagePopUp(title, message, labelOkButton, analyticsInfo);
        }

        /// <summary>
        /// Raises the execute click event.
        /// </summary>
        /// <param name="e">Object e</param>
        internal static void ExecuteClick(ExecuteClickEventArgs e)
        {
            // Unlike the other methods, this one has no Raise prefix; it raises ExecClick.
            ExecClick(e);
        }

        /// <summary>
        /// Raises the read configuration event.
        /// </summary>
        internal static void RaiseReadConfiguration()
        {
            ReadConfiguration();
        }

        internal static void RaiseShowMainScreenLANRARELLayout(ShowScreenEventArgs message)
        {
            MainScreenLANRARELLayout(message);
        }

        internal static void RaiseShowLANRARELScreenSelection(ShowScreenSelectionLANRARELEventArgs message)
        {
            ShowLANRARELScreenSelection(message);
        }

        internal static void RaiseShowLANRARELBarcodeReader()
        {
            ShowLANRARELBarcodeReader();
        }

        internal static void RaiseShowLANRARELBarcodeReaderError(string errorMessage, string timeRestrictionsPeriod, string defaultScratchProductCode)
        {
            // The three strings reach handlers in the order error message, time restrictions
            // period, default scratch product code, and nothing here checks them for null or empty
            // values.
            ShowLANRARELBarcodeReaderError(errorMessage, timeRestrictionsPeriod, defaultScratchProductCode);
        }

        internal static void RaiseShowLANRARELBarcodeReaderWarning()
        {
            ShowLANRARELBarcodeReaderWarning();
        }

        internal static void RaiseSwitchDayPartTimeout(int timeout)
        {
            // The timeout is forwarded as given, so zero or negative values reach handlers
            // unchecked.
            SwitchDayPartTimeout(timeout);
        }
		
		internal static void RaiseShowCouponLandingScreen(ShowCouponLandingScreenEventArgs e)
        {
            ShowCouponLandingScreen(e);
        }

        internal static void RaiseResetDayPart()
        {
            ResetDayPart();
        }

        internal static void RaiseWaitingFor()
        {
            WaitingFor();
        }

        internal static void RaiseShowDynamicForm(DynamicFormEventArgs e)
        {
            ShowDynamicForm(e);
        }

        /// <summary>
        /// Raises the start timeout.
        /// </summary>
        internal static void RaiseStartTimeout()
        {
            // StartTimeout and StopTimeout are separate events, and nothing here pairs them;
            // calling RaiseStopTimeout without a prior start still runs StopTimeout handlers.
            StartTimeout();
        }

        /// <summary>
        /// Raises the stop timeout.
        /// </summary>
        internal static void RaiseStopTimeout()
        {
            StopTimeout();
        }

        #endregion
    }
}
