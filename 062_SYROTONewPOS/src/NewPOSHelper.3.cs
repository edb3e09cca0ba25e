using System;

using SYROTO.NewPOS.Events;

namespace SYROTO.NewPOS
{
    public partial class NewPOSHelper
    {
        #region Events

        /// <summary>
        /// Handlers run one after another on the caller's thread. An exception from one handler
        /// stops the later handlers and reaches the caller.
        /// </summary>
        internal static void RaiseShowDialog(ShowDialogEventArgs e)
        {
            qq(e);
        }

        /// <summary>
        /// The event is static, so the backing delegate keeps a strong reference to every
        /// subscriber. A screen that subscribes must unsubscribe, or it stays alive as long as the
        /// type is loaded.
        /// </summary>
        public static event Action<KioskAvailabilityEventArgs> KioskAvailabilityChanged
        {
            // Delegate += and -= are not atomic. Subscribing from more than one thread at once can
            // lose a handler.
            add { qr += value; }
            remove { qr -= value; }
        }
        internal static void RaiseKioskAvailabilityChanged(KioskAvailabilityEventArgs e)
        {
            // If no handler is attached, the delegate field is null unless it was initialised
            // elsewhere, and this call throws NullReferenceException. The same holds for every
            // Raise method here.
            qr(e);
        }

        public static event Action KioskBlockScreen
        {
            add { qs += value; }
            remove { qs -= value; }
        }
        internal static void RaiseKioskBlockScreen()
        {
            // The call runs on whatever thread raises it. WPF handlers that touch controls must
            // marshal to the dispatcher if this thread is not the UI thread.
            qs();
        }

        public static event Action KioskUnblockScreen
        {
            add { qt += value; }
            remove { qt -= value; }
        }
        /// <summary>
        /// Nothing here pairs this with RaiseKioskBlockScreen. An unblock with no earlier block
        /// still reaches every handler.
        /// </summary>
        internal static void RaiseKioskUnblockScreen()
        {
            qt();
        }

        public static event Action KioskActionBlockScreen
        {
            add { qu += value; }
            remove { qu -= value; }
        }
        internal static void RaiseKioskActionBlockScreen()
        {
            qu();
        }

        public static event Action KioskActionUnblockScreen
        {
            add { qv += value; }
            remove { qv -= value; }
        }
        internal static void RaiseKioskActionUnblockScreen()
        {
            qv();
        }

        public static event Action<PromotionAvailabilityEventArgs> PromotionAvailabilityChanged
        {
            add { qw += value; }
            remove { qw -= value; }
        }
        internal static void RaisePromotionAvailabilityChanged(PromotionAvailabilityEventArgs e)
        {
            qw(e);
        }

        public static event Action KioskShuttingDown
        {
            add { qx += value; }
            remove { qx -= value; }
        }
        internal static void RaiseKioskShuttingDown()
        {
            qx();
        }

        public static event Action<ShowDialogEventArgs> ShowPrices
        {
            add { qy += value; }
            remove { qy -= value; }
        }
        /// <summary>
        /// This shares ShowDialogEventArgs with RaiseShowDialog but goes only to ShowPrices
        /// subscribers.
        /// </summary>
        internal static void RaiseShowPrices(ShowDialogEventArgs e)
        {
            qy(e);
        }

        public static event Action<PlaySoundEventArgs> PlaySound
        {
            add { qz += value; }
            remove { qz -= value; }
        }
        internal static void RaisePlaySound(PlaySoundEventArgs e)
        {
            qz(e);
        }

        public static event Action<EFTMessageEventArgs> ShowEFTMessage
        {
            add { ra += value; }
            remove { ra -= value; }
        }
        internal static void RaiseShowEFTMessage(EFTMessageEventArgs e)
        {
            ra(e);
        }

        public static event Action CloseEFTMessage
        {
            add { rb += value; }
            remove { rb -= value; }
        }
        internal static void RaiseCloseEFTMessage()
        {
            // There is no argument, so each handler closes whatever EFT message it is showing.
            rb();
        }

        public static event Action<ImageDataEventArgs> NewImageData
        {
            add { rc += value; }
            remove { rc -= value; }
        }
        internal static void RaiseNewImageData(ImageDataEventArgs e)
        {
            rc(e);
        }

        public static event Action<ValueMealEventArgs> ValueMealOrderStarted
        {
            add { rd += value; }
            remove { rd -= value; }
        }
        internal static void RaiseValueMealOrderStarted(ValueMealEventArgs e)
        {
            rd(e);
        }

        public static event Action<NamesDataEventArgs> NewNamesData
        {
            add { re += value; }
            remove { re -= value; }
        }
        internal static void RaiseNewNamesData(NamesDataEventArgs e)
        {
            re(e);
        }

        public static event Action<ProductDataEventArgs> NewProductData
        {
            add { rf += value; }
            remove { rf -= value; }
        }
        internal static void RaiseNewProductData(ProductDataEventArgs e)
        {
            // Handlers run before ProductDb is replaced. A handler that reads ProductDb sees the
            // previous product data, so it must use e.ProductData for the new set.
            rf(e);
            // This is reached only if every handler returns normally. If one throws, ProductDb
            // keeps the old data while earlier handlers have already taken the new data.
            ProductDb = e.ProductData;
        }

        public static event Action<ScreenDataEventArgs> NewScreenData
        {
            add { rg += value; }
            remove { rg -= value; }
        }
        internal static void RaiseNewScreenData(ScreenDataEventArgs e)
        {
            rg(e);
        }

        public static event Action<SoundDataEventArgs> NewSoundData
        {
            add { rh += value; }
            remove { rh -= value; }
        }
        internal static void RaiseNewSoundData(SoundDataEventArgs e)
        {
            rh(e);
        }

        public static event Action<StoreDataEventArgs> NewStoreData
        {
            add { ri += value; }
            remove { ri -= value; }
        }
        internal static void RaiseNewStoreData(StoreDataEventArgs e)
        {
            ri(e);
        }

        public static event Action<VideoDataEventArgs> NewVideoData
        {
            add { rj += value; }
            remove { rj -= value; }
        }
        internal static void RaiseNewVideoData(VideoDataEventArgs e)
        {
            rj(e);
        }

        public static event Action<ProductOutageEventArgs> NewProductOutages
        {
            add { rk += value; }
            remove { rk -= value; }
        }
        /// <summary>
        /// Like the other Raise methods, this passes the same args instance to every handler. A
        /// change one handler makes to it is seen by the handlers after it.
        /// </summary>
        internal static void RaiseNewProductOutages(ProductOutageEventArgs message)
        {
            rk(message);
        }

        public static event Action<WorkflowActionFinishedEventArgs> WorkflowActionFinished
        {
            add { rl += value; }
            remove { rl -= value; }
        }
        internal static void RaiseWorkflowActionFinished(WorkflowActionFinishedEventArgs message)
        {
            rl(message);
        }

        public static event Action<ShowScreenEventArgs> ShowScreen
        {
            add { rm += value; }
            remove { rm -= value; }
        }
        internal static void RaiseShowScreen(ShowScreenEventArgs message)
        {
            rm(message);
        }

        public static event Action<LanguageChangedEventArgs> LanguageChanged
        {
            add { rn += value; }
            remove { rn -= value; }
        }
        /// <summary>
        /// There is no check that the language actually differs. Raising this twice with the same
        /// language notifies subscribers twice.
        /// </summary>
        internal static void RaiseLanguageChanged(LanguageChangedEventArgs message)
        {
            rn(message);
        }
        #endregion

    }
}
