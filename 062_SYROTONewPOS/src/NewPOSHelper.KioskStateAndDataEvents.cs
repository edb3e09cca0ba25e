/*
 * Exposes kiosk, dialog, sound, payment-message and downloaded-data notifications as public static
 * events, while the means of firing them stays internal to the assembly. Each event's add and
 * remove accessors combine or remove handlers on a private static delegate field, and a matching
 * Raise method invokes that field. Being static, each event has one handler list for the whole
 * process, and handlers stay registered until removed. Raise methods run handlers synchronously on
 * the caller's thread.
 */
using System;

using SYROTO.NewPOS.Events;

namespace SYROTO.NewPOS
{
    public partial class NewPOSHelper
    {
        #region Events

        /// <summary>
        /// Fires the dialog delegate with the supplied arguments; ShowPrices below takes the same
        /// ShowDialogEventArgs type but has its own delegate, so a price display reaches only
        /// ShowPrices subscribers.
        /// </summary>
        internal static void RaiseShowDialog(ShowDialogEventArgs e)
        {
            _showDialog(e);
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice per raise; removing takes off its
        /// last-added occurrence, and removing a handler that was never added leaves the list
        /// unchanged.
        /// </summary>
        public static event Action<KioskAvailabilityEventArgs> KioskAvailabilityChanged
        {
            add { _kioskAvailabilityChanged += value; }
            remove { _kioskAvailabilityChanged -= value; }
        }
        /// <summary>
        /// Handlers run in the order they were added; if one throws, the exception reaches the
        /// caller and later handlers are skipped.
        /// </summary>
        internal static void RaiseKioskAvailabilityChanged(KioskAvailabilityEventArgs e)
        {
            _kioskAvailabilityChanged(e);
        }

        /// <summary>
        /// Block and unblock are separate parameterless events, so the raising code must pair each
        /// block with an unblock; nothing here tracks whether the screen is currently blocked.
        /// </summary>
        public static event Action KioskBlockScreen
        {
            add { _kioskBlockScreen += value; }
            remove { _kioskBlockScreen -= value; }
        }
        internal static void RaiseKioskBlockScreen()
        {
            _kioskBlockScreen();
        }

        public static event Action KioskUnblockScreen
        {
            add { _kioskUnblockScreen += value; }
            remove { _kioskUnblockScreen -= value; }
        }
        internal static void RaiseKioskUnblockScreen()
        {
            _kioskUnblockScreen();
        }

        /// <summary>
        /// A second block and unblock pair with its own delegates, independent of KioskBlockScreen,
        /// so a subscriber to one pair is not notified by the other.
        /// </summary>
        public static event Action KioskActionBlockScreen
        {
            add { _kioskActionBlockScreen += value; }
            remove { _kioskActionBlockScreen -= value; }
        }
        internal static void RaiseKioskActionBlockScreen()
        {
            _kioskActionBlockScreen();
        }

        public static event Action KioskActionUnblockScreen
        {
            add { _kioskActionUnblockScreen += value; }
            remove { _kioskActionUnblockScreen -= value; }
        }
        internal static void RaiseKioskActionUnblockScreen()
        {
            _kioskActionUnblockScreen();
        }

        public static event Action<PromotionAvailabilityEventArgs> PromotionAvailabilityChanged
        {
            add { _promotionAvailabilityChanged += value; }
            remove { _promotionAvailabilityChanged -= value; }
        }
        internal static void RaisePromotionAvailabilityChanged(PromotionAvailabilityEventArgs e)
        {
            _promotionAvailabilityChanged(e);
        }

        /// <summary>
        /// Carries no arguments, so subscribers learn only that shutdown has begun; since handlers
        /// run synchronously, the raising code resumes only after every handler returns.
        /// </summary>
        public static event Action KioskShuttingDown
        {
            add { _kioskShuttingDown += value; }
            remove { _kioskShuttingDown -= value; }
        }
        internal static void RaiseKioskShuttingDown()
        {
            _kioskShuttingDown();
        }

        public static event Action<ShowDialogEventArgs> ShowPrices
        {
            add { _showPrices += value; }
            remove { _showPrices -= value; }
        }
        internal static void RaiseShowPrices(ShowDialogEventArgs e)
        {
            _showPrices(e);
        }

        public static event Action<PlaySoundEventArgs> PlaySound
        {
            add { _playSound += value; }
            remove { _playSound -= value; }
        }
        internal static void RaisePlaySound(PlaySoundEventArgs e)
        {
            _playSound(e);
        }

        /// <summary>
        /// Showing and closing use two events; the close carries no arguments, so it does not
        /// identify which earlier message it ends.
        /// </summary>
        public static event Action<EFTMessageEventArgs> ShowEFTMessage
        {
            add { _showEFTMessage += value; }
            remove { _showEFTMessage -= value; }
        }
        internal static void RaiseShowEFTMessage(EFTMessageEventArgs e)
        {
            _showEFTMessage(e);
        }

        public static event Action CloseEFTMessage
        {
            add { _closeEFTMessage += value; }
            remove { _closeEFTMessage -= value; }
        }
        internal static void RaiseCloseEFTMessage()
        {
            _closeEFTMessage();
        }

        /// <summary>
        /// Each data event from here to NewVideoData passes a downloaded payload in its own
        /// EventArgs type; the Raise methods only forward it, except RaiseNewProductData, which
        /// also stores it.
        /// </summary>
        public static event Action<ImageDataEventArgs> NewImageData
        {
            add { _newImageData += value; }
            remove { _newImageData -= value; }
        }
        internal static void RaiseNewImageData(ImageDataEventArgs e)
        {
            _newImageData(e);
        }

        public static event Action<ValueMealEventArgs> ValueMealOrderStarted
        {
            add { _valueMealOrderStarted += value; }
            remove { _valueMealOrderStarted -= value; }
        }
        internal static void RaiseValueMealOrderStarted(ValueMealEventArgs e)
        {
            _valueMealOrderStarted(e);
        }

        public static event Action<NamesDataEventArgs> NewNamesData
        {
            add { _newNamesData += value; }
            remove { _newNamesData -= value; }
        }
        internal static void RaiseNewNamesData(NamesDataEventArgs e)
        {
            _newNamesData(e);
        }

        public static event Action<ProductDataEventArgs> NewProductData
        {
            add { _newProductData += value; }
            remove { _newProductData -= value; }
        }
        internal static void RaiseNewProductData(ProductDataEventArgs e)
        {
            _newProductData(e);
            // Assigned after the handlers run, so a handler that reads ProductDb still sees the
            // previous product data, and if any handler throws, ProductDb keeps its old value.
            ProductDb = e.ProductData;
        }

        public static event Action<ScreenDataEventArgs> NewScreenData
        {
            add { _newScreenData += value; }
            remove { _newScreenData -= value; }
        }
        internal static void RaiseNewScreenData(ScreenDataEventArgs e)
        {
            _newScreenData(e);
        }

        public static event Action<SoundDataEventArgs> NewSoundData
        {
            add { _newSoundData += value; }
            remove { _newSoundData -= value; }
        }
        internal static void RaiseNewSoundData(SoundDataEventArgs e)
        {
            _newSoundData(e);
        }

        public static event Action<StoreDataEventArgs> NewStoreData
        {
            add { _newStoreData += value; }
            remove { _newStoreData -= value; }
        }
        internal static void RaiseNewStoreData(StoreDataEventArgs e)
        {
            _newStoreData(e);
        }

        public static event Action<VideoDataEventArgs> NewVideoData
        {
            add { _newVideoData += value; }
            remove { _newVideoData -= value; }
        }
        internal static void RaiseNewVideoData(VideoDataEventArgs e)
        {
            _newVideoData(e);
        }

        public static event Action<ProductOutageEventArgs> NewProductOutages
        {
            add { _newProductOutages += value; }
            remove { _newProductOutages -= value; }
        }
        /// <summary>
        /// Follows the same forwarding pattern as the data events above; the argument is named
        /// message here but is passed on unchanged.
        /// </summary>
        internal static void RaiseNewProductOutages(ProductOutageEventArgs message)
        {
            _newProductOutages(message);
        }

        public static event Action<WorkflowActionFinishedEventArgs> WorkflowActionFinished
        {
            add { _workflowActionFinished += value; }
            remove { _workflowActionFinished -= value; }
        }
        internal static void RaiseWorkflowActionFinished(WorkflowActionFinishedEventArgs message)
        {
            _workflowActionFinished(message);
        }

        public static event Action<ShowScreenEventArgs> ShowScreen
        {
            add { _showScreen += value; }
            remove { _showScreen -= value; }
        }
        internal static void RaiseShowScreen(ShowScreenEventArgs message)
        {
            _showScreen(message);
        }

        /// <summary>
        /// Only forwards the arguments; unlike RaiseNewProductData it records nothing on the
        /// helper, so subscribers must take the new language from the event arguments.
        /// </summary>
        public static event Action<LanguageChangedEventArgs> LanguageChanged
        {
            add { _languageChanged += value; }
            remove { _languageChanged -= value; }
        }
        internal static void RaiseLanguageChanged(LanguageChangedEventArgs message)
        {
            _languageChanged(message);
        }
        #endregion

    }
}
