/*
 * Turns event XML documents arriving from NewPOS into UI notifications, session updates, barcode
 * operations and replies. ProcessAsync reads the name, status and action attributes of the root
 * Event element and drops most events while the UI is blocked. For an event that succeeded or has
 * no status, it switches on the lowercased name, pulls out the elements and parameters that case
 * needs, and hands them to NewPOSHelper raise methods, KioskEventTranslator or BarcodeOperation;
 * failed events are mostly just logged. ProcessSync turns the message into a SyncMessage and may
 * answer it at once from a skip-message table or the scripted ChoiceList; otherwise it records
 * LastSyncMessageId and routes the message by SyncMessageType, usually passing the message ID
 * along. Both methods share state through Global.Session, Global.ActionList, WorkflowQueue and the
 * static barcode-reader settings on BaseProcessMessage, and StoreScreenTitle keeps the shown
 * screen's title in the session.
 */
namespace SYROTO.NewPOS.Listeners
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Web;
    using System.Windows;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using SYROTO.Common;
    using static SYROTO.Common.Constants;
    using SYROTO.Common.Logging;
    using SYROTO.NewPOS.Common;
    using SYROTO.NewPOS.Communication;
    using SYROTO.NewPOS.Configuration.Core;
    using SYROTO.NewPOS.Configuration.Entities;
    using SYROTO.NewPOS.Entities;
    using SYROTO.NewPOS.Entities.Barcode;
    using SYROTO.NewPOS.Entities.BYB;
    using SYROTO.NewPOS.Entities.OfferPromotionActiveMode;
    using SYROTO.NewPOS.Entities.Products;
    using SYROTO.NewPOS.Events;
    using SYROTO.NewPOS.Listeners.Interface;
    using SYROTO.Services;
    using SYROTO.Services.Barcodes;

    /// <summary>
    /// Processes the asynchronous and synchronous messages received from NewPOS.
    /// </summary>
    public class ProcessMessage : BaseProcessMessage
    {
        /// <summary>
        /// Position of the next scripted answer in ChoiceList. Each pick-list message answered from
        /// ChoiceList moves it forward by one, so the answers are used in array order; once it
        /// reaches the array length, later pick lists receive "0" instead.
        /// </summary>
        private int choiceIndex = 0;

        /// <summary>
        /// Gets or sets the choice list.
        /// </summary>
        /// <value>The choice list.</value>
        public string[] ChoiceList { get; set; }

        /// <summary>
        /// Processes the event asynchronous.
        /// </summary>
        /// <param name="messageXml">The message XML.</param>
        public override void ProcessAsync(XDocument messageXml)
        {
            // Note: probably better to create a concrete class -- these are GenericEvent objects.
            XElement eventNode = messageXml.Element("Event");

            // The Event root element must exist, since eventNode is dereferenced below without a
            // check. Each of the three attributes stays null when absent and is otherwise
            // lowercased with the invariant culture, so the lowercase literals used below match in
            // any incoming letter case; for example name="UI_BLOCK" reaches the "ui_block" case.
            string eventName = null;

            if (eventNode.Attribute("name") != null)
            {
                eventName = eventNode.Attribute("name").Value.ToLowerInvariant();
            }

            string eventStatus = null;

            if (eventNode.Attribute("status") != null)
            {
                eventStatus = eventNode.Attribute("status").Value.ToLowerInvariant();
            }

            string eventAction = null;

            if (eventNode.Attribute("action") != null)
            {
                eventAction = eventNode.Attribute("action").Value.ToLowerInvariant();
            }

            // Only the name and the status appear in the logged text; the action is not logged
            // here.
            LogHelper.Log.InfoFormat("Async event received - Name:{0}, Status:{1}", eventName, eventStatus, LogEventID.UI_FLOW );

            // Status picks the branch. An absent status or "success" (in any letter case, after
            // lowercasing) runs the dispatch below, "fail" runs the error logging further down,
            // and any other value, such as "pending", is ignored after the log line above. An
            // event in the dispatch branch without a name also does nothing past that log.
            if (eventStatus == null || eventStatus == "success")
            {
                // If name attribute exists
                if (eventName != null)
                {
                    // log this for debugging purpose
                    NewPOSHelper.RaiseInfoMessage("Async message: " + eventName);

                    // filter screens according to UI_block
                    if (eventName != "ui_block" && eventName != "ui_unblock")
                    {
                        // While the UI is blocked, only ui_block and ui_unblock get past this
                        // gate. Every other event, ui_hard_block included, returns here without
                        // reaching the switch, unless the splash screen is still running, in which
                        // case all events are processed. The info message above is still raised
                        // for dropped events.
                        if (Global.IsUIBlocked() && !Global.IsSplashScreenRunning())
                        {
                            return;
                        }
                    }

                    // Cases are matched against the lowercased name, and a name with no case falls
                    // out of the switch and is ignored. Each case reads only the parts of the XML
                    // it needs. Many of them throw out of ProcessAsync when a required element or
                    // attribute is missing, as noted case by case.
                    switch (eventName)
                    {
                        case "dat_analytics_info":
                            string analyticsInfo = null;
                            // Both Event and its AnalyticsInfo child must exist; otherwise nothing
                            // is raised. The element's text goes to AnalyticsEventArgs.FromJson as
                            // JSON, with null for the other two arguments.
                            if (messageXml.Element("Event") != null &&
                                messageXml.Element("Event").Element("AnalyticsInfo") != null)
                            {
                                analyticsInfo = messageXml.Element("Event").Element("AnalyticsInfo").Value;
                                NewPOSHelper.RaiseTrackAnalyticsInfo(SYROTO.NewPOS.Events.AnalyticsEventArgs.FromJson(analyticsInfo, null, null));
                            }
                            break;

                        case "dat_byb_info_vml":
                            // The assignment replaces eventNode with its BYB child, or with null
                            // when there is none; in that case the BYB screen is updated with a
                            // null selection. Nothing after this case reads eventNode again in
                            // this call.
                            BYBSelection selection = (eventNode = eventNode.Element("BYB")) == null ? null : BYBSelection.FromBYB(eventNode);

                            ValueMealEventArgs eventArgs = new ValueMealEventArgs
                                                               {
                                                                   BYB = selection
                                                               };

                            NewPOSHelper.RaiseUpdateBYBScreen(eventArgs);
                            break;

                        case "configuration":
                            KioskEventTranslator.HandleConfigurationUiActionFinish(messageXml);
                            break;

                        case "dlg_sys_insert_card":
                            // The parsed AsyncMessage is wrapped by
                            // ShowDialogEventArgs.ForCardEvent and tagged as CardInsertion before
                            // it is raised. The synchronous InsertCard message in ProcessSync
                            // builds the same dialog from a SyncMessage.
                            AsyncMessage insertMessage = GetAsyncMessage(messageXml);
                            ShowDialogEventArgs eventArgsInsertCard = ShowDialogEventArgs.ForCardEvent(insertMessage);
                            eventArgsInsertCard.DialogType = DialogType.CardInsertion;
                            NewPOSHelper.RaiseShowDialog(eventArgsInsertCard);
                            break;

                        case "dat_sys_advertisement_screens":
                            AsyncMessage message = GetAsyncMessage(messageXml);

                            // Each of the four optional parameters is looked up by its exact,
                            // case-sensitive name. A missing one is passed on as an empty string
                            // rather than null.
                            WorkflowParameter middleRowParameter =
                                message.Parameters.FirstOrDefault(p => p.Name == "mainAdvertisementScreens");

                            WorkflowParameter bottomRowParameter =
                                message.Parameters.FirstOrDefault(p => p.Name == "mainAdvertisementScreens5x4");

                            WorkflowParameter middleRowAdaParameter =
                                message.Parameters.FirstOrDefault(p => p.Name == "mainAdvertisementScreensAda");

                            WorkflowParameter topRowParameter =
                                message.Parameters.FirstOrDefault(p => p.Name == "subAdvertisementScreens");

                            // Constructor arguments are positional: the mainAdvertisementScreens
                            // value goes first, then mainAdvertisementScreens5x4, then
                            // mainAdvertisementScreensAda, then subAdvertisementScreens.
                            // Reordering these arguments changes which row receives which list.
                            var adEventArgs =
                                new AdScreenEventArgs(
                                    middleRowParameter != null ? middleRowParameter.Value : string.Empty,
                                    bottomRowParameter != null ? bottomRowParameter.Value : string.Empty,
                                    middleRowAdaParameter != null ? middleRowAdaParameter.Value : string.Empty,
                                    topRowParameter != null ? topRowParameter.Value : string.Empty);

                            NewPOSHelper.RaiseAdScreensUpdated(adEventArgs);
                            break;
                        
                            case "dlg_sys_reinsert_card":
                            // Both Parameter elements and their value attributes are required. If
                            // either is missing, the Attribute or Value call throws
                            // NullReferenceException out of ProcessAsync and no dialog appears.
                            // The XPath is absolute, so the Parameters must be direct children of
                            // the root Event element.
                            XElement msgElement = messageXml.XPathSelectElement("/Event/Parameter[@name='Msg']");
                            XElement mediaMsgElement = messageXml.XPathSelectElement("/Event/Parameter[@name='Media']");

                            var eventArgsReinsertCard = ShowDialogEventArgs.ForCardEvent(
                                msgElement.Attribute("value").Value,
                                mediaMsgElement.Attribute("value").Value);
                            eventArgsReinsertCard.DialogType = DialogType.CardReinsertion;
                            NewPOSHelper.RaiseShowDialog(eventArgsReinsertCard);
                            break;

                        case "ui_action_finish":
                            if (eventAction != null)
                            {
                                // Global.ActionList holds the pending actions that the log lines
                                // count. The finishing action name, already lowercased above, is
                                // removed so that the pending count can fall. An event without an
                                // action attribute removes nothing but still runs the rest of the
                                // case.
                                Global.ActionList.Remove(eventAction.ToLowerInvariant());
                            }

                            LogHelper.Log.DebugFormat("Response from UI_ACTION_FINISH. Number of actions pending: " + Global.ActionList.Count);

                            // Input is unblocked only when the last pending action finishes. For
                            // example, with two entries pending, the first finish leaves a count
                            // of one and the screen stays blocked.
                            if (Global.ActionList.Count == 0)
                            {
                                LogHelper.Log.DebugFormat("Response from UI_ACTION_FINISH. Unblocking Input");
                                NewPOSHelper.RaiseKioskActionUnblockScreen();
                            }

                            // The translator handles the message only after the unblock decision,
                            // and the cart update is raised last, after both of them have run.
                            KioskEventTranslator.HandleUiActionFinish(messageXml);

                            NewPOSHelper.RaiseUpdateCart();
                            break;

                        case "ui_action_update_cart":
                            if (eventAction != null)
                            {
                                // Same bookkeeping as ui_action_finish: remove the action, unblock
                                // when no actions remain, pass the message to
                                // KioskEventTranslator.HandleUiActionFinish, then raise the cart
                                // update.
                                Global.ActionList.Remove(eventAction.ToLowerInvariant());
                            }

                            LogHelper.Log.DebugFormat("Response from UI_ACTION_UPDATE_CART. Number of actions pending: " + Global.ActionList.Count);

                            if (Global.ActionList.Count == 0)
                            {
                                LogHelper.Log.DebugFormat("Response from UI_ACTION_UPDATE_CART. Unblocking Input");
                                NewPOSHelper.RaiseKioskActionUnblockScreen();
                            }

                            if (messageXml != null)
                            {
                                KioskEventTranslator.HandleUiActionFinish(messageXml);
                            }

                            NewPOSHelper.RaiseUpdateCart();
                            break;

                        case "dlg_sys_showprice":

                            // The Screen child of Event carries the prices; without it nothing is
                            // raised.
                            XElement showPriceScreenEle = eventNode.Element("Screen");
                            if (showPriceScreenEle != null)
                            {
                                ShowPriceEventArgs showPriceEventArgs = new ShowPriceEventArgs(showPriceScreenEle);
                                NewPOSHelper.RaiseShowSpecificPrices(showPriceEventArgs);
                            }
                            break;

                        case "dlg_sys_show_screen":
                            AsyncMessage showScreenMessage = GetAsyncMessage(messageXml);
                            // The Number parameter is required. FirstOrDefault returns null when
                            // it is absent, and reading Value then throws NullReferenceException,
                            // so neither the screen nor the deferred ShowScreen entry is recorded.
                            // The other parameters below are optional and fall back to defaults.
                            string screenNumber = showScreenMessage.Parameters
                                .FirstOrDefault(param => param.Name == "Number").Value;
                            string increaseImages = "";
                            if (showScreenMessage.Parameters.FirstOrDefault(
                                    param => param.Name == "IncreaseImages") != null)
                            {
                                increaseImages =
                                    showScreenMessage.Parameters.FirstOrDefault(
                                        param => param.Name == "IncreaseImages").Value;
                            }

                            bool refreshCarousel = false;
                            if (showScreenMessage.Parameters.FirstOrDefault(
                                    param => param.Name == "RefreshCarousel") != null)
                            {
                                // bool.TryParse sets refreshCarousel to false when the value is
                                // not "true" or "false" in some letter case, so a malformed value
                                // behaves like an absent one.
                                bool.TryParse(
                                    showScreenMessage.Parameters.FirstOrDefault(
                                        param => param.Name == "RefreshCarousel").Value,
                                    out refreshCarousel);
                            }

                            List<int> screensToDisable = new List<int>();
                            if (showScreenMessage.Parameters.FirstOrDefault(
                                    param => param.Name == "ScreenCodeToDisable") != null)
                            {
                                var screensCode =
                                    showScreenMessage.Parameters.FirstOrDefault(
                                        param => param.Name == "ScreenCodeToDisable").Value;
                                if (screensCode != null && !string.IsNullOrEmpty(screensCode))
                                {
                                    // The comma-separated list is parsed entry by entry.
                                    // int.TryParse yields 0 for an entry it cannot read, and that
                                    // 0 is still added. For example "12, 7,x" becomes 12, 7 and 0;
                                    // TryParse accepts the space before 7.
                                    foreach (var screen in screensCode.Split(','))
                                    {
                                        int ScreenIDTomakeDiss;
                                        int.TryParse(screen.ToString(), out ScreenIDTomakeDiss);
                                        screensToDisable.Add(ScreenIDTomakeDiss);
                                    }
                                }
                            }

                            int mainCarouselIndex = 0;
                            if (showScreenMessage.Parameters.FirstOrDefault(
                                    param => param.Name == "MainCarouselIndex") != null)
                            {
                                // The index defaults to 0 when the parameter is absent, and
                                // int.TryParse also leaves 0 when the value cannot be parsed, so
                                // "abc" and a missing parameter both select index 0.
                                int.TryParse(
                                    showScreenMessage.Parameters.FirstOrDefault(
                                        param => param.Name == "MainCarouselIndex").Value,
                                    out mainCarouselIndex);
                            }

                            // The array is read by position downstream: element 0 is the refresh
                            // flag, element 1 the list of screen codes to disable, element 2 the
                            // main carousel index. Both ShowScreenEventArgs built below receive
                            // this same array.
                            object[] BarcodeModuleArgs = 
                                { refreshCarousel, screensToDisable, mainCarouselIndex };
                            
                            // The title is stored before the DatabaseLoaded check. It is therefore
                            // recorded even when the screen itself is deferred, as long as a
                            // ScreenDb is already in the session.
                            this.StoreScreenTitle(screenNumber);
                            // Screens are shown only after the DatabaseLoaded session key exists.
                            // Before that, the screen number is parked under ShowScreen in the
                            // session and no show event is raised.
                            if (Global.Session.ContainsKey("DatabaseLoaded"))
                            {
                                string LANRARELLayoutMode = "0";

                                if (showScreenMessage.Parameters.FirstOrDefault(
                                    param => param.Name == "LANRARELLayoutMode") != null)
                                {
                                    LANRARELLayoutMode =
                                        showScreenMessage.Parameters.FirstOrDefault(
                                            param => param.Name == "LANRARELLayoutMode").Value;

                                    // Only "1" selects the LANRAREL layout. When LANRARELLayoutMode is "1",
                                    // the normal ShowScreen below is skipped because it requires
                                    // "0".
                                    if (LANRARELLayoutMode == "1")
                                    {
                                        // The LANRAREL layout receives "false" in the
                                        // increaseImages position, not the value read from the
                                        // IncreaseImages parameter.
                                        NewPOSHelper.RaiseShowMainScreenLANRARELLayout(
                                            new ShowScreenEventArgs(screenNumber, "false", messageXml, BarcodeModuleArgs));
                                    }
                                }

                                // This branch covers both an absent LANRARELLayoutMode and an explicit
                                // "0". Any other value, such as "2", shows no screen at all.
                                if (LANRARELLayoutMode == "0")
                                {
                                    NewPOSHelper.RaiseShowScreen(
                                        new ShowScreenEventArgs(screenNumber, increaseImages, messageXml, BarcodeModuleArgs));
                                }
                            }
                            else
                            {
                                // Fixed a race condition between show resolution and
                                // opening events when POS turned on.
                                // If it was a sub screen, and the Init wasn't done,
                                // a null element pointer was thrown.
                                Global.Session.Add("ShowScreen", screenNumber);
                            }

                            break;

                        case "no_event":
                            Console.WriteLine("No event.");
                            break;

                        case "dat_sys_shared_context":
                            ProcessSharedContext(messageXml);
                            break;
                        case "dat_sys_current_language":

                            // Both parameters are optional. A missing element, a missing value
                            // attribute or the literal value "undefined" leaves I18n empty and
                            // flowDirection null.
                            XElement i18nEle = messageXml.XPathSelectElement("/Event/Parameter[@name='I18N']");
                            XElement flowDirectionEle = messageXml.XPathSelectElement("/Event/Parameter[@name='FlowDirection']");

                            string I18n = string.Empty;
                            string flowDirection = null;

                            if (i18nEle != null)
                            {
                                XAttribute xAttribute = i18nEle.Attribute("value");

                                if (xAttribute != null &&
                                    !xAttribute.Value.Equals("undefined"))
                                {
                                    I18n = xAttribute.Value;
                                }
                            }

                            if (flowDirectionEle != null)
                            {
                                XAttribute xAttribute = flowDirectionEle.Attribute("value");

                                if (xAttribute != null &&
                                    !xAttribute.Value.Equals("undefined"))
                                {
                                    flowDirection = xAttribute.Value;
                                }
                            }

                            // The CurrentLanguage entry and the language-changed event are written
                            // even when I18n is empty, so an absent or "undefined" language
                            // produces an empty NewLanguage.
                            Global.Session.Add("CurrentLanguage", I18n);
                            NewPOSHelper.RaiseLanguageChanged( new LanguageChangedEventArgs() { NewLanguage = I18n });

                            // No flow-direction event is raised when the parameter is absent.
                            // Otherwise only the exact, case-sensitive "rightToLeft" selects
                            // RightToLeft; "leftToRight" and any other text, such as "RTL", select
                            // LeftToRight.
                            if (flowDirection != null)
                            {
                                if (flowDirection.CompareTo("rightToLeft") == 0)
                                {
                                    NewPOSHelper.RaiseSetFlowDirection(FlowDirection.RightToLeft);
                                }
                                else if (flowDirection.CompareTo("leftToRight") == 0)
                                {
                                    NewPOSHelper.RaiseSetFlowDirection(FlowDirection.LeftToRight);
                                }
                                else
                                {
                                    NewPOSHelper.RaiseSetFlowDirection(FlowDirection.LeftToRight);
                                }
                            }

                            break;
                        case "dlg_grill_options":
                            // SingleOrDefault passes null to CustomizeOptions when the message has
                            // no Product element at any depth. It throws InvalidOperationException
                            // when there is more than one.
                            CustomizeOptions grillOptions =
                                new CustomizeOptions((messageXml.Descendants("Product").SingleOrDefault()));
                            NewPOSHelper.RaiseShowGrillOptions(new GrillOptionsEventArgs()
                                                                   {
                                                                       GrillOptions = grillOptions
                                                                   });
                            break;

                        // Indicates a ValueMeal start
                        case "dlg_syroto_vml_show_products":
                            // A MakeMeal attribute equal to "true" in any letter case ends the
                            // case without raising anything. An absent attribute or any other
                            // value continues to the value-meal start.
                            bool isMakeMeal = false;

                            XAttribute isMakeMealAtt = eventNode.Attribute("MakeMeal");
                            if (isMakeMealAtt != null)
                            {
                                string IsMakeMealString = isMakeMealAtt.Value.ToLower();
                                if ("true" == IsMakeMealString)
                                {
                                    isMakeMeal = true;
                                }
                            }

                            if (isMakeMeal)
                            {
                                break;
                            }

                            // Any of these four children may be missing. The first three are
                            // passed as they are, possibly null, to MealSelection.FromValueMeal,
                            // and a missing BYB gives a null BYB selection.
                            XElement sizesNode = eventNode.Element("Sizes");
                            XElement sugSalesNode = eventNode.Element("SuggestiveSales");
                            XElement screenNode = eventNode.Element("Screen");
                            XElement bybNode = eventNode.Element("BYB");

                            ValueMealEventArgs vmStartEventArgs = new ValueMealEventArgs
                                                                      {
                                                                          ValueMeal = MealSelection.FromValueMeal(sizesNode, sugSalesNode, screenNode),
                                                                          BYB = (bybNode != null) ? BYBSelection.FromBYB(bybNode) : null
                                                                      };

                            NewPOSHelper.RaiseValueMealOrderStarted(vmStartEventArgs);
                            break;

                        case "dlg_local_promotion_options":
                            // A missing Promotion child is passed to PromoSelection as null.
                            XElement promotionNode = eventNode.Element("Promotion");
                            NewPOSHelper.RaisePromotionSelected(new PromotionSelectionEventArgs()
                            {
                                Promotion = new PromoSelection(promotionNode)
                            });
                            break;

                        case "dlg_show_promotion_barcode":
                            NewPOSHelper.RaiseShowPromotionBarcode(new PromotionBarcodeEventArgs(messageXml));
                            break;

                        case "dlg_show_offers_barcode_reader":
                            // Both offer-barcode cases raise their popup only when the Event
                            // element has an Offer child, and ignore the event otherwise.
                            XElement offerNodeBarcodeReader = eventNode.Element("Offer");
                            if (offerNodeBarcodeReader != null)
                            {
                                OfferBarcodeShowEventArgs eventArgOfferBarcodeReader = new OfferBarcodeShowEventArgs(offerNodeBarcodeReader);
                                NewPOSHelper.RaiseShowOfferBarcodeReader(eventArgOfferBarcodeReader);
                            }
                            break;

                        case "dlg_show_offers_barcode_error":
                            XElement offerNodeBarcodeError = eventNode.Element("Offer");
                            if (offerNodeBarcodeError != null)
                            {
                                OfferBarcodeErrorEventArgs eventArgOfferBarcodeError = new OfferBarcodeErrorEventArgs(offerNodeBarcodeError);
                                NewPOSHelper.RaiseShowOfferBarcodeErrorPopup(eventArgOfferBarcodeError);
                            }
                            break;
                        case "dlg_show_offers_barcode_welcome":
                            // Any open block popup is closed first, before the Offer child is
                            // checked, so the popup closes even when the event carries no offer.
                            NewPOSHelper.RaiseCloseBlockPopup(true);

                            XElement offerNodeBarcodeWelcome = eventNode.Element("Offer");
                            if (offerNodeBarcodeWelcome != null)
                            {
                                // The try covers reading Data, converting its text to a
                                // GlobalPromoProduct and building the event arguments. Any failure
                                // among these, including a missing Data child, ends in the error
                                // popup below instead of propagating.
                                try
                                {
                                    XElement getData = offerNodeBarcodeWelcome.Element("Data");
                                    GlobalPromoProduct model = getData.Value.ToObject<GlobalPromoProduct>();
                                    
                                    OfferBarcodeWelcomeEventArgs eventArg = new OfferBarcodeWelcomeEventArgs(offerNodeBarcodeWelcome, model);
                                    // A non-empty CustomerID shows the welcome popup. An empty or
                                    // missing one shows the offer error popup, built from the same
                                    // Offer element.
                                    if (!string.IsNullOrEmpty(eventArg.CustomerID))
                                    {
                                        //Ensure always that you are setting the OfferID only when there is not a generic promo/offer.
                                        if (!string.IsNullOrEmpty(eventArg.OfferID))
                                        {
                                            // Only a non-empty OfferID copies the ID onto the
                                            // model and registers it with GlobalPromotionData,
                                            // passing false as the second argument. Without an
                                            // OfferID the welcome popup is still raised, but
                                            // nothing is registered.
                                            model.OfferId = eventArg.OfferID;
                                            GlobalPromotionData.Instance.AddPromoProductInformation(new PromoProductInformation(model), false);
                                        }
                                        NewPOSHelper.RaiseShowOfferBarcodeWelcomePopup(eventArg);
                                    }
                                    else
                                    {
                                        OfferBarcodeErrorEventArgs eventArgOfferBarcodeErrorCase1 = new OfferBarcodeErrorEventArgs(offerNodeBarcodeWelcome);
                                        NewPOSHelper.RaiseShowOfferBarcodeErrorPopup(eventArgOfferBarcodeErrorCase1);
                                    }
                                }
                                catch (Exception)
                                {
                                    // The exception is swallowed without logging; the only trace
                                    // is the error popup for the same Offer element.
                                    OfferBarcodeErrorEventArgs eventArgOfferBarcodeErrorCase2 = new OfferBarcodeErrorEventArgs(offerNodeBarcodeWelcome);
                                    NewPOSHelper.RaiseShowOfferBarcodeErrorPopup(eventArgOfferBarcodeErrorCase2);
                                }
                            }
                            break;

                        case "dat_localpromo_get_barcode_info":

                            try
                            {
                                Action barcodeProcessAction = null;

                                // These XPaths are relative to the document, so they select
                                // Parameter children of the root Event element, just as the
                                // absolute paths used in other cases do.
                                XElement barcodeMessageElement =
                                   messageXml.XPathSelectElement("Event/Parameter[@name='Barcode']");
                                XElement timeoutMessageElement =
                                    messageXml.XPathSelectElement("Event/Parameter[@name='Timeout']");

                                string barcodeNumber = string.Empty;
                                // The lock timeout starts at 180 seconds and changes only if a
                                // Timeout parameter exists. With that parameter present,
                                // "undefined" keeps 180, a number below 60 is raised to 60, and
                                // text that double.TryParse cannot read becomes 0 and is then
                                // raised to 60. For example "30" gives 60, "300" gives 300 and
                                // "abc" gives 60.
                                double lockTimeoutSeconds = 180;

                                if (barcodeMessageElement != null)
                                {
                                    XAttribute xAttribute = barcodeMessageElement.Attribute("value");

                                    if (xAttribute != null &&
                                        !xAttribute.Value.Equals("undefined"))
                                    {
                                        barcodeNumber = xAttribute.Value;
                                    }
                                }

                                if (timeoutMessageElement != null)
                                {
                                    XAttribute xAttribute = timeoutMessageElement.Attribute("value");

                                    if (xAttribute != null &&
                                        !xAttribute.Value.Equals("undefined"))
                                    {
                                        double.TryParse(xAttribute.Value, out lockTimeoutSeconds);
                                    }

                                    if (lockTimeoutSeconds < 60)
                                    {
                                        lockTimeoutSeconds = 60;
                                    }
                                }

                                // Without a usable barcode nothing runs, so the finishing workflow
                                // is not executed for this event.
                                if (barcodeNumber != string.Empty)
                                {
                                    Task.Factory.StartNew(barcodeProcessAction = () =>
                                    {
                                        // The lookup, the lock and the workflow run on a
                                        // thread-pool task, so ProcessAsync returns before the
                                        // status is known. The surrounding try covers only
                                        // starting the task; an exception thrown inside the task
                                        // is not caught or logged by it.
                                        BarcodeStatus barcodeStatus = BarcodeOperation.GetBarcodeCurrentStatus(barcodeNumber);
                                        string content = "";
                                        
                                        LogHelper.Log.Debug(string.Format("The barcode [{0}] status is {1}", barcodeNumber, barcodeStatus.ToString()));
                                        
                                        switch (barcodeStatus)
                                        {
                                            // An ACTIVE barcode is locked for lockTimeoutSeconds,
                                            // and its stored content, with every double quote
                                            // turned into a single quote, becomes the workflow
                                            // argument. LOCKED, USED and NOT_FOUND pass the status
                                            // name instead, and any other status leaves the
                                            // content empty.
                                            case BarcodeStatus.ACTIVE:
                                                BarcodeOperation.LockBarcode(barcodeNumber, lockTimeoutSeconds);
                                            content = BarcodeOperation.GetBarcodeContent(barcodeNumber).Replace("\"", "'");
                                            break;
                                            case BarcodeStatus.LOCKED:
                                            case BarcodeStatus.USED:
                                            case BarcodeStatus.NOT_FOUND:
                                            content = barcodeStatus.ToString();
                                            break;
                                        }

                                        // The workflow runs once per task with a one-element
                                        // argument array whatever the status. It receives barcode
                                        // content, a status name or an empty string.
                                        NewPOSHelper.ExecuteWorkflowByKey("WF_FINISHLOCALPROMOTIONBARCODEREDEMPTION", new[] { content });
                                    });
                                }
                            }
                            catch (Exception generalEx)
                            {
                                // Errors while reading the parameters or starting the task are
                                // logged, and the event is otherwise dropped.
                                LogHelper.Log.Error(generalEx, LogEventID.ProcessingMessage);
                            }

                            break;

                        case "dat_sys_release_barcode":
                            try
                            {
                                if (messageXml.Element("Event") != null)
                                {
                                    if (messageXml.Element("Event").Element("Folder") != null)
                                    {
                                        // The Folder text is captured before the task starts. The
                                        // release itself runs on a background task, so its outcome
                                        // is not observed here, and an exception inside it does
                                        // not reach the catch below.
                                        string folder = messageXml.Element("Event").Element("Folder").Value;

                                        Task.Factory.StartNew(() =>
                                        {
                                            BarcodeOperation.ReleaseLockedBarcodes(folder);
                                        });
                                    }
                                }
                            }
                            catch (Exception generalEx)
                            {
                                LogHelper.Log.Error(generalEx, LogEventID.ProcessingMessage);
                            }

                            break;

                        case "dlg_msg_start":

                            // Unpack content

                            XElement eftContent =
                                messageXml.XPathSelectElement("/Event/Parameter[@name='Msg']");
                            XElement eftMediaCode =
                                messageXml.XPathSelectElement("/Event/Parameter[@name='Code']");
                            XElement analyticsContent =
                                messageXml.XPathSelectElement("/Event/Parameter[@name='AnalyticsInfo']");

                            // Msg and Code are both required; without either, a plain Exception is
                            // thrown out of ProcessAsync. Their value attributes are also read
                            // below without checks.
                            if (eftContent == null || eftMediaCode == null)
                            {
                                throw new Exception("DLG_MSG_START did not contain both a Msg and a Code parameter.");
                            }

                            XAttribute eftContentAttribute = eftContent.Attribute("value");
                            XAttribute eftMediaCodeAttribute = eftMediaCode.Attribute("value");

                            // AnalyticsInfo is optional; when it or its value attribute is
                            // missing, FromJson receives null.
                            XAttribute analyticsAttribute = analyticsContent != null 
                                                                ? analyticsContent.Attribute("value") 
                                                                : null;

                            // Only the message text passes through TranslateSymbols; the media
                            // code is passed on as it is.
                            NewPOSHelper.RaiseShowEFTMessage(
                                new EFTMessageEventArgs
                                {
                                    EFTMediaCode = eftMediaCodeAttribute.Value,
                                    Message = eftContentAttribute.Value.TranslateSymbols(),
                                    AnalyticsInfo = SYROTO.NewPOS.Events.AnalyticsEventArgs.FromJson(analyticsAttribute != null ? analyticsAttribute.Value : null, null, null)
                                });

                            break;

                        case "dlg_timeout_start":
                            NewPOSHelper.RaiseStartTimeout();
                            break;

                        case "dlg_timeout_stop":
                            NewPOSHelper.RaiseStopTimeout();
                            break;

                        case "dlg_msg_stop":
                            NewPOSHelper.RaiseCloseEFTMessage();
                            break;

                        case "ui_block":
                        case "ui_hard_block":
                            // The block-screen event is raised on every ui_block and
                            // ui_hard_block, even when the UI is already blocked. The session
                            // flags and the availability notice below happen only when
                            // Global.IsUIBlocked() still reports false.
                            NewPOSHelper.RaiseKioskBlockScreen();

                            if (!Global.IsUIBlocked())
                            {
                                Global.Session.Add("IsUIBlocked", true);

                                // A hard block also records IsUIHardBlocked, which ui_unblock
                                // checks. Nothing in this class sets it back.
                                if (eventName == "ui_hard_block")
                                {
                                    Global.Session.Add("IsUIHardBlocked", true);
                                }

                                // The text is chosen in this order: the Msg parameter if present;
                                // otherwise the translated RestaurantUnavailable text if
                                // translation is available; otherwise this fixed English sentence.
                                // The chosen text then goes through TranslateSymbols.
                                string avlMessage = "Sorry, this Kiosk is unavailable!";

                                WorkflowParameter avlMessageParameter =
                                    GetAsyncMessage(messageXml).Parameters.FirstOrDefault(
                                    parm => parm.Name == "Msg");

                                if (avlMessageParameter != null)
                                {
                                    avlMessage = avlMessageParameter.Value;
                                }
                                else
                                {
                                    if (FormatHelper.CanTranslate_I18N())
                                    {
                                        avlMessage = FormatHelper.Translate_I18N(I18NKeys.RestaurantUnavailable);
                                    }
                                }

                                NewPOSHelper.RaiseKioskAvailabilityChanged(
                                    new KioskAvailabilityEventArgs
                                    {
                                        Available = false,
                                        InternalMessage = avlMessage.TranslateSymbols()
                                    });
                            }
                            
                            break;

                        case "ui_unblock":

                            // The unblock-screen event is raised unconditionally. Availability is
                            // restored only when the UI is blocked and not hard blocked. After
                            // ui_hard_block, a ui_unblock therefore raises the screen event but
                            // leaves IsUIBlocked and availability unchanged.
                            NewPOSHelper.RaiseKioskUnblockScreen();

                            if (Global.IsUIBlocked() && !Global.IsUIHardBlocked())
                            {
                                Global.Session.Add("IsUIBlocked", false);

                                NewPOSHelper.RaiseKioskAvailabilityChanged(
                                    new KioskAvailabilityEventArgs
                                        {
                                            Available = true,
                                            InternalMessage = string.Empty
                                        });
                            }

                            break;

                        case "ui_shutdown":
                            NewPOSHelper.RaiseKioskShuttingDown();
                            break;
                        case "dlg_sys_playsound":

                            // A missing SoundName parameter or value attribute ends the case
                            // silently; otherwise the value is passed on as the sound key.
                            XElement soundValueEle =
                                messageXml.XPathSelectElement("Event/Parameter[@name='SoundName']");

                            if (soundValueEle == null)
                            {
                                break;
                            }

                            XAttribute soundValueAtt = soundValueEle.Attribute("value");

                            if (soundValueAtt == null)
                            {
                                break;
                            }

                            NewPOSHelper.RaisePlaySound(new PlaySoundEventArgs()
                                                          {
                                                              Key = soundValueAtt.Value
                                                          });

                            break;

                        case "dat_sys_exec_wf":
                            // WFName must be a direct child of Event; without it nothing runs. The
                            // workflow is executed by name with null parameters.
                            XElement wfNode = messageXml.XPathSelectElement("Event/WFName");

                            if (wfNode == null)
                            {
                                break;
                            }

                            NewPOSHelper.ExecuteWorkflowByName(wfNode.Value, null);

                            break;

                        case "dlg_sys_show_later_sumary":
                            // SingleOrDefault passes null when no DeliveryLater element exists and
                            // throws when there are several.
                            DeliveryLaterSummary sum = new DeliveryLaterSummary(messageXml.Descendants("DeliveryLater").SingleOrDefault());
                            NewPOSHelper.RaiseShowDeliveryLaterSummary(new DeliveryLaterEventArgs()
                                                                           {
                                                                               DeliveryLaterSummary = sum
                                                                           });
                            break;

                        case "dlg_sys_update_later_sumary":
                            // With no Item element anywhere in the message, the case ends without
                            // an update event.
                            if (messageXml.Descendants("Item").Count() <= 0)
                            {
                                break;
                            }

                            var statusByItem = new Dictionary<int, bool>();

                            // Every Item needs parseable index and later attributes. int.Parse and
                            // bool.Parse throw on missing or malformed values, and a repeated
                            // index makes Dictionary.Add throw ArgumentException; each of these
                            // escapes ProcessAsync. For example Item index="2" later="true" maps 2
                            // to true.
                            foreach (var item in messageXml.Descendants("Item"))
                            {
                                statusByItem.Add(
                                    int.Parse(item.Attribute("index").Value),
                                    bool.Parse(item.Attribute("later").Value));
                            }

                            NewPOSHelper.RaiseUpdateDeliveryLaterSummary(new DeliveryLaterUpdateEventArgs()
                                                                              {
                                                                                  UpdatedStatusByItemIndex = statusByItem
                                                                              });
                            break;

                        case "dlg_sys_close_later_sumary":
                            NewPOSHelper.RaiseCloseDeliveryLaterSummary();
                            break;

                        case "dlg_sys_show_earlier_sumary":
                            // Mirrors the later-summary case, using the DeliveryEarlier element
                            // with the same SingleOrDefault rules.
                            DeliveryEarlierSummary earlierSum = new DeliveryEarlierSummary(
                                messageXml.Descendants("DeliveryEarlier").SingleOrDefault());

                            NewPOSHelper.RaiseShowDeliveryEarlierSummary(
                                new DeliveryEarlierEventArgs()
                                {
                                    DeliveryEarlierSummary = earlierSum
                                });
                            break;

                        case "dlg_sys_update_earlier_sumary":
                            if (messageXml.Descendants("Item").Count() <= 0)
                            {
                                break;
                            }

                            var updatedStatusByItem = new Dictionary<int, bool>();

                            // Same parsing rules as the later-summary update, but the flag comes
                            // from the earlier attribute. For example Item index="0"
                            // earlier="false" maps 0 to false.
                            foreach (var item in messageXml.Descendants("Item"))
                            {
                                updatedStatusByItem.Add(
                                    int.Parse(item.Attribute("index").Value),
                                    bool.Parse(item.Attribute("earlier").Value));
                            }

                            NewPOSHelper.RaiseUpdateDeliveryEarlierSummary(new DeliveryEarlierUpdateEventArgs()
                            {
                                UpdatedStatusByItemIndex = updatedStatusByItem
                            });

                            break;

                        case "dlg_syroto_coupon_landing":
                            if (!messageXml.Descendants("Parameters").Any())
                            {
                                break;
                            }

                            // The first landingScreenNumber attribute found on any Parameters
                            // element, in document order, decides whether the landing screen is
                            // shown. The whole message, not just that attribute, is then handed to
                            // the event arguments.
                            XAttribute landingAttribute =
                                messageXml.Descendants("Parameters").Attributes("landingScreenNumber").FirstOrDefault();

                            if (landingAttribute == null || string.IsNullOrWhiteSpace(landingAttribute.ToString()))
                            {
                                break;
                            }

                            NewPOSHelper.RaiseShowCouponLandingScreen(new ShowCouponLandingScreenEventArgs(messageXml));
                            break;

                        case "dlg_sys_close_screenpopup":
                            // dlg_sys_close_screenpopup is used to close popup screens opened through dlg_sys_show_screen
                            NewPOSHelper.RaiseShowPreviousScreen();

                            break;

                        case "dlg_sys_close_all_screenpopup":
                            // Closing one popup and closing all popups both lead to a single
                            // RaiseShowPreviousScreen call.
                            NewPOSHelper.RaiseShowPreviousScreen();
                            break;

                        case "dlg_promo_product_selection":
                            // Both coupon cases pass the PromoProduct child to CouponEventArgs, or
                            // null when it is absent.
                            XElement Product = eventNode.Element("PromoProduct");
                            NewPOSHelper.RaiseShowCoupon(new CouponEventArgs(Product));
                            break;

                        case "dlg_promo_confirmproduct":
                            XElement productCouponConfirm = eventNode.Element("PromoProduct");
                            NewPOSHelper.RaiseCouponConfirm(new CouponEventArgs(productCouponConfirm));
                            break;

                        case "dlg_local_promotion_availability":
                            // The event is raised only when Event carries a value attribute. Its
                            // text is converted to bool through ParseValue with bool.TryParse.
                            if (eventNode == null)
                            {
                                break;
                            }

                            XAttribute available = eventNode.Attribute("value");

                            if (available == null)
                            {
                                break;
                            }

                            NewPOSHelper.RaisePromotionAvailabilityChanged(new PromotionAvailabilityEventArgs()
                                                                            {
                                                                                PromotionsAvailable =
                                                                                    available.ParseValue<bool>(bool.TryParse)
                                                                            });

                            break;
                        case "dat_sys_product_prices":
                            ProcessProductPrices(messageXml);
                            break;

                        case "dat_sys_sale_type":
                            // Ok, when on the old skins, this event was being called using the message processor from the showCycleComponent,
                            // without sending any value or creating any of the events
                            if (eventNode == null)
                            {
                                break;
                            }

                            // The saleType parameter and its value attribute are both required; if
                            // either is missing, the case ends without an event.
                            XElement saleTypeNode = messageXml.XPathSelectElement("Event/Parameter[@name='saleType']");

                            if (saleTypeNode == null)
                            {
                                break;
                            }

                            XAttribute saleTypeAttribute = saleTypeNode.Attribute("value");

                            if (saleTypeAttribute == null)
                            {
                                break;
                            }

                            string saleType = saleTypeAttribute.Value;

                            // Only the exact string "1" means take-out. Every other value,
                            // including "2", "01" or an empty string, means dine-in.
                            PriceType priceType = saleType == "1"
                                                      ? PriceType.TakeOut
                                                      : PriceType.DineIn;

                            NewPOSHelper.RaiseSaleTypeChanged(new SaleTypeEventArgs()
                                                              {
                                                                  CurrentSaleType = priceType
                                                              });
                            break;

                        case "dlg_sys_show_barcodereader":

                            // Optional Parameters
                            XElement attemptsNode = messageXml.XPathSelectElement("Event/Parameter[@name='Attempts']");
                            // Both parameters are optional. When one is absent, the previous value
                            // in the static field is kept, so a setting from an earlier
                            // barcode-reader event carries over before being range-checked.
                            XElement secondsLapseNode = messageXml.XPathSelectElement("Event/Parameter[@name='DetectInterval']");
                            
                            // Attempts
                            if (attemptsNode != null)
                            {
                                XAttribute attemptsAttribute = attemptsNode.Attribute("value");                                
                                if (attemptsAttribute != null && !attemptsAttribute.Value.Equals("undefined"))
                                {
                                    // int.Parse throws FormatException for a non-numeric count.
                                    // The exception escapes ProcessAsync and leaves the interval
                                    // below unchanged.
                                    BaseProcessMessage._barCodeRetry = int.Parse(attemptsAttribute.Value);
                                }
                            }

                            // A retry count outside 1 to 10 resets to 3; for example "12" and "0"
                            // both become 3, while "10" is kept.
                            if (BaseProcessMessage._barCodeRetry < 1 ||
                                BaseProcessMessage._barCodeRetry > 10)
                            {
                                BaseProcessMessage._barCodeRetry = 3;    
                            }



                            // DetectInterval
                            if (secondsLapseNode != null)
                            {
                                XAttribute secondsLapseAttribute = secondsLapseNode.Attribute("value");
                                if (secondsLapseAttribute != null && !secondsLapseAttribute.Value.Equals("undefined"))
                                {
                                    // double.Parse uses the current culture and throws on
                                    // unreadable text, just as the attempts value does above.
                                    BaseProcessMessage._barCodeDetectInterval = double.Parse(secondsLapseAttribute.Value);
                                }
                            }

                            // An interval outside 1 to 60 resets to 15; for example 0.5 and 90
                            // both become 15, while 60 is kept.
                            if (BaseProcessMessage._barCodeDetectInterval < 1 ||
                                BaseProcessMessage._barCodeDetectInterval > 60)
                            {
                                BaseProcessMessage._barCodeDetectInterval = 15;
                            }
                            break;

                        case "dat_sys_card_reader":

                            // Evaluate Smart Card Reader Events
                            string cardReaderEvent = GetAsyncMessage(messageXml).Parameters.Single(
                                parm => parm.Name == "Event").Value;

                            // 1: Card inserted, 2: Card removed, 3: Mag stripe card detected
                            switch(cardReaderEvent)
                            {
                                // The Event parameter must appear exactly once, because Single
                                // throws InvalidOperationException when there are none or several.
                                case "1":   // Card inserted
                                    NewPOSHelper.RaiseCardInserted();
                                    break;

                                case "2":   // Card removed
                                    NewPOSHelper.RaiseCardRemoved();
                                    break;

                                case "3":   // Mag stripe card detected in CSF, which is currently considered an incomplete read & ignored
                                    LogHelper.Log.WarnFormat("Received card reader INCOMPLETE_READ event, which isn't being handled currently.", LogEventID.SmartCardReader);
                                    break;               

                                default:
                                    // Any code other than 1, 2 or 3 is only logged as an error.
                                    LogHelper.Log.ErrorFormat("Unknown card reader event value: '{0}'.", cardReaderEvent, LogEventID.SmartCardReader);
                                    break;
                            }
                            break;


                        case "dat_sys_enqueuewf":
                            // The WFName text is only queued here; it runs when a later
                            // dat_sys_dequeuewf arrives. A missing Event or WFName queues nothing.
                            if (messageXml.Element("Event") != null)
                            {
                                if (messageXml.Element("Event").Element("WFName") != null)
                                {
                                    string wfName = messageXml.Element("Event").Element("WFName").Value;
                                    WorkflowQueue.Enqueue(wfName);
                                }
                            }
                            break;

                        case "dat_sys_dequeuewf":

                            // Each dequeue event runs at most one queued workflow, the one
                            // returned by Dequeue, with an empty parameter dictionary. An empty
                            // queue makes the event a no-op.
                            if (WorkflowQueue.Any())
                            {
                                NewPOSHelper.ExecuteWorkflowByName(WorkflowQueue.Dequeue(), new Dictionary<string, string>());
                            }

                            break;

                        case "dat_sys_hide_products_by_saletype":
                            // A SaleType element must carry selectedType, because its Value is
                            // read without a check. The selected type is stored as CurrentSaleType
                            // in the session, and notAvailableMessage, when present, is stored for
                            // the screens.
                            string newsaletype = null;
                            string saletypemsg = null;

                            if (messageXml.Element("Event") != null)
                            {
                                if (messageXml.Element("Event").Element("SaleType") != null)
                                {
                                    // Update the Current Sale Type
                                    newsaletype = messageXml.Element("Event").Element("SaleType").Attribute("selectedType").Value;
                                    Global.Session.Add("CurrentSaleType", newsaletype);

                                    // Retrieve custom message for sale type, if exists
                                    if (messageXml.Element("Event").Element("SaleType").Attribute("notAvailableMessage") != null)
                                    {
                                        saletypemsg = messageXml.Element("Event").Element("SaleType").Attribute("notAvailableMessage").Value;                                            
                                        Global.Session.Add("NotAvailableForSaleTypeMessage", saletypemsg);
                                    }
                                }
                            }

                            // Without a ScreenDb in the session, the sale type and message are
                            // still stored, but no buttons change.
                            ScreenDb screendb = Global.Session.Get("ScreenDb") as ScreenDb;

                            if (screendb == null)
                            {
                                break;
                            }

                            // Only product buttons that are not already hidden are evaluated;
                            // hidden ones keep whatever sale-type flags they had.
                            foreach (Screen screen in screendb.Screens)
                            {
                                foreach (ProductButton pb in screen.ProductButtons)
                                {
                                    if (!pb.Hide)
                                    {
                                        // Each evaluated button ends in one of three states.
                                        // Available clears both flags. Unavailable with no custom
                                        // message hides the button. Unavailable with a message
                                        // leaves it unhidden and flags it to show the message.
                                        // When no SaleType element came in, saletypemsg stays
                                        // null, so unavailable products are hidden.
                                        bool isAvailable = ProductDb.IsProductAvailableForCurrentSaleType(pb.ProductCode);
                                        if (isAvailable)
                                        {
                                            pb.HideInvalidSaleType = false;
                                            pb.ShowInvalidSaleTypeMessage = false;
                                        }
                                        else if (string.IsNullOrWhiteSpace(saletypemsg))
                                        {
                                            LogHelper.Log.DebugFormat("Product Code #{0} is unavailable for selected sale type, button will be hidden.", pb.ProductCode);
                                            pb.HideInvalidSaleType = true;
                                            pb.ShowInvalidSaleTypeMessage = false;
                                        }
                                        else
                                        {
                                            LogHelper.Log.DebugFormat("Product Code #{0} is unavailable for selected sale type, button will be disabled.", pb.ProductCode);                                               
                                            pb.HideInvalidSaleType = false;
                                            pb.ShowInvalidSaleTypeMessage = true;
                                        }
                                    }
                                }
                            }

                            break;
                        
                        case "dat_sys_clear_hide_products_by_saletype":
                            // Clearing removes both session entries and resets the sale-type flags
                            // on every entry of each screen's Buttons collection, not only on the
                            // product buttons. Without a ScreenDb, only the session entries are
                            // removed.
                            Global.Session.Remove("CurrentSaleType");
                            Global.Session.Remove("NotAvailableForSaleTypeMessage");

                            ScreenDb sdb = Global.Session.Get("ScreenDb") as ScreenDb;

                            if (sdb == null)
                            {
                                break;
                            }

                            foreach (Screen screen in sdb.Screens)
                            {
                                foreach (Button btn in screen.Buttons)
                                {
                                    btn.HideInvalidSaleType = false;
                                    btn.ShowInvalidSaleTypeMessage = false;
                                }
                            }

                            break;

                        case "dlg_nutritional_info":
                            NewPOSHelper.RaiseShowNutritionOptions(new NutritionalOptionsEventArgs(messageXml.Element("Event")));
                            break;

                        case "dlg_syroto_show_byb_grill":
                            // Unlike the value-meal start, this event sends only a BYB selection;
                            // ValueMeal is null.
                            XElement grillBybNode = eventNode.Element("BYB");

                            ValueMealEventArgs grillVmStartEventArgs = new ValueMealEventArgs
                                                                           {
                                                                               ValueMeal = null,
                                                                               BYB = (grillBybNode != null) ? BYBSelection.FromBYB(grillBybNode) : null
                                                                           };

                            NewPOSHelper.RaiseBYBGrillStarted(grillVmStartEventArgs);
                            break;

                        case "dlg_sys_show_screen_pre_built":
                            AsyncMessage preBuiltMessage = GetAsyncMessage(messageXml);

                            // Number must appear exactly once, or Single throws. Before
                            // DatabaseLoaded exists the event is dropped with nothing stored for
                            // later, unlike dlg_sys_show_screen, which parks the screen number in
                            // the session. No module arguments are passed.
                            string preBuiltScreenNumber = preBuiltMessage.Parameters
                                .Single(parm => parm.Name == "Number").Value;

                            if (!Global.Session.ContainsKey("DatabaseLoaded"))
                            {
                                break;
                            }

                            NewPOSHelper.RaiseShowPreBuildScreen(
                                new ShowScreenEventArgs(preBuiltScreenNumber, "false", messageXml, null));

                            break;

                        case "dlg_allergens_disclaimer":

                            // SingleOrDefault gives null when no Disclaimer element exists and
                            // throws when there are several.
                            XElement disclaimerEvent = messageXml.Descendants("Disclaimer").SingleOrDefault();

                            NewPOSHelper.RaiseShowAllergensDisclaimer(new AllergensDisclaimerEventArgs(disclaimerEvent));

                            break;

                        case "dlg_allergens_signal":

                            XElement allergenNode = messageXml.Element("Event");

                            NewPOSHelper.RaiseShowAllergensSignalScreen(new AllergensSignalScreenEventArgs(allergenNode));
                            break;

                        case "dlg_confirm_mobile_order":
                            // The three mobile-order cases share this preamble: close the block
                            // popup, report brute force as finished, and pass the CustomerId child
                            // of Event, possibly null, to RaiseIsMobileCheckin. Only
                            // dlg_show_welcome_msg passes true to RaiseCloseBlockPopup.
                            NewPOSHelper.RaiseCloseBlockPopup();
                            NewPOSHelper.RaiseBruteForceFinished(true);
                            NewPOSHelper.RaiseIsMobileCheckin(messageXml.Element("Event").Element("CustomerId"));

                            // The Params element and its WelcomeText attribute are required;
                            // otherwise a NullReferenceException escapes after the preamble has
                            // already run. The workflow receives an empty string first and the
                            // welcome text second.
                            string WelcomeMsg = messageXml.Element("Event").Element("Params").Attribute("WelcomeText").Value;

                            NewPOSHelper.ExecuteWorkflowByKey("WF_SYROTO_SHOW_ORDER_REVIEW", new[] { string.Empty, WelcomeMsg });
                            break;

                        case "dlg_show_invalid_items":
                            NewPOSHelper.RaiseCloseBlockPopup();
                            NewPOSHelper.RaiseBruteForceFinished(true);
                            NewPOSHelper.RaiseIsMobileCheckin(messageXml.Element("Event").Element("CustomerId"));

                            // InvalidItems and AnalyticsInfo may each be null when absent.
                            // SingleOrDefault throws only if InvalidItems appears more than once.
                            XElement invalidItems = messageXml.Descendants("InvalidItems").SingleOrDefault();
                            XElement invalidItemsAnalyticsInfo = messageXml.Element("Event").Element("AnalyticsInfo");
                            NewPOSHelper.RaiseShowPopup(new PopupEventArgs(invalidItems, invalidItemsAnalyticsInfo));
                            break;

                        case "dlg_show_welcome_msg":
                            NewPOSHelper.RaiseCloseBlockPopup(true);
                            NewPOSHelper.RaiseBruteForceFinished(true);
                            NewPOSHelper.RaiseIsMobileCheckin(messageXml.Element("Event").Element("CustomerId"));

                            // Same shape as dlg_show_invalid_items, but using the WelcomeMsg
                            // element.
                            XElement welcomeMsg = messageXml.Descendants("WelcomeMsg").SingleOrDefault();
                            XElement welcomeMsgAnalyticsInfo = messageXml.Element("Event").Element("AnalyticsInfo");
                            NewPOSHelper.RaiseShowWelcomeMsg(new PopupEventArgs(welcomeMsg , welcomeMsgAnalyticsInfo));
                        	break;

                        case "dlg_validate_item_discount":

                            // ItemDiscount and its rate, productCode and barcode attributes are
                            // all required. The call below takes product code, then rate, then
                            // barcode, which is not the order in which they are read.
                            string discountRate = messageXml.Element("Event").Element("ItemDiscount").Attribute("rate").Value;
                            string productCode = messageXml.Element("Event").Element("ItemDiscount").Attribute("productCode").Value;
                            string itembarcode = messageXml.Element("Event").Element("ItemDiscount").Attribute("barcode").Value;                            
                        	NewPOSHelper.RaiseItemDiscount(productCode, discountRate, itembarcode);
                            break;

                        case "dlg_grill_list":
                            // Nothing is shown when the message has no GrillableItem at any depth.
                            if (messageXml.Descendants("GrillableItem").Count() <= 0)
                            {
                                break;
                            }

                            // The changed attribute of Event is required, and Convert.ToBoolean
                            // accepts only "true" or "false" in any letter case. Any other text
                            // throws FormatException out of ProcessAsync.
                            GrillListEventArgs grillListEventArgs = new GrillListEventArgs
                                                          {
                                                              bChanged = Convert.ToBoolean(eventNode.Attribute("changed").Value.ToString()),
                                                              GrillList = new List<GrillList>()
                                                          };

                            foreach (var item in messageXml.Descendants("GrillableItem"))
                            {
                                // Each item needs an index attribute. Its Component and Product
                                // children are passed as found, possibly null, and items are added
                                // in document order.
                                GrillList grillList = new GrillList(item.Attribute("index").Value,
                                                                    item.Element("Component"), item.Element("Product"));

                                grillListEventArgs.GrillList.Add(grillList);
                            }

                            NewPOSHelper.RaiseShowGrillList(grillListEventArgs);

                            break;

                        case "dlg_syroto_vml_start_update_choice":

                            XElement sizesAdvNode = eventNode.Element("Sizes");
                            XElement ssalesAdvNode = eventNode.Element("SuggestiveSales");
                            XElement scrAdvNode = eventNode.Element("Screen");
                            XElement bybAdvNode = eventNode.Element("BYB");

                            // isGroup is true only when ProductSelected has an isGroup attribute
                            // equal to "true" in any letter case; a missing element or attribute
                            // leaves it false.
                            bool isGroup = false;

                            // The Sizes element is required here, unlike in
                            // dlg_syroto_vml_show_products, because ProductSelected is read from
                            // it directly.
                            XElement prodSelectAdvNode = sizesAdvNode.Element("ProductSelected");
                            if (prodSelectAdvNode != null)
                            {
                                var prodSelectAtt = prodSelectAdvNode.Attribute("isGroup");
                                if (prodSelectAtt != null)
                                {
                                    isGroup = (prodSelectAtt.Value.ToLower().Equals("true") ? true : false);
                                }
                            }

                            ValueMealEventArgs advanceEventArgs = new ValueMealEventArgs
                                                                      {
                                                                          ValueMeal = MealSelection.FromValueMeal(sizesAdvNode, ssalesAdvNode, scrAdvNode),
                                                                          BYB = (bybAdvNode != null) ? BYBSelection.FromBYB(bybAdvNode) : null,
                                                                          IsGroup = isGroup
                                                                      };

                            NewPOSHelper.RaiseValueMealUpdateOrderStarted(advanceEventArgs);

                            break;
                        //Handle Alert Pop-Up
                        case "dlg_popup_simple_message":
                            try
                            {
                                // title, message and labelOkButton are required children of Event.
                                // If one is missing, the code inside the try throws, the catch
                                // logs the error, and no popup is shown. AnalyticsInfo is optional
                                // and gives null when absent.
                                string title = messageXml.Element("Event").Element("title").Value.ToString();
                                string popupMessage = messageXml.Element("Event").Element("message").Value.ToString();
                                string okButton = messageXml.Element("Event").Element("labelOkButton").Value.ToString();
                                XElement analyticsElement = messageXml.Element("Event").Element("AnalyticsInfo");
                                string popupAnalyticsInfo = analyticsElement != null && analyticsElement.Value != null ? analyticsElement.Value.ToString() : null;

                                NewPOSHelper.RaiseShowSimpleMessagePopUp(title, popupMessage, okButton, popupAnalyticsInfo);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Log.ErrorFormat("Error processing AlertPopUp: {0}", ex.ToString(), LogEventID.ProcessingMessage);
                            }
                            break;

                        //Show LANRAREL screen 
                        case "dlg_sys_show_screen_selection_lanrarel":
                            //Checking for DatabaseLoad on session or if events triggering before finishing Data Loading
                            if (!Global.Session.ContainsKey("DatabaseLoaded"))
                            {
                                break;
                            }
                            // Like the pre-built screen case, this event is dropped, not deferred,
                            // while DatabaseLoaded does not exist. The whole message goes to the
                            // event arguments.
                            NewPOSHelper.RaiseShowLANRARELScreenSelection(
                                new ShowScreenSelectionLANRARELEventArgs(messageXml));

                            break;
                        case "dlg_syroto_lanrarel_show_barcode_reader":
                            NewPOSHelper.RaiseShowLANRARELBarcodeReader();
                            break;
                        case "dlg_syroto_lanrarel_show_barcode_warning":
                            NewPOSHelper.RaiseShowLANRARELBarcodeReaderWarning();
                            break;
                        case "dlg_syroto_lanrarel_show_barcode_error":
                            //Parameters
                            string errorMessageLANRAREL = string.Empty;
                            // All three LANRAREL error values default to empty strings and are
                            // filled only from attributes present on the LANRARELBarcode child of
                            // Event. The error event is raised in every case, even when all three
                            // values are empty.
                            string timeMessageLANRAREL = string.Empty;
                            string defaultScratchProductCode = string.Empty;

                            //Error Message
                            if (messageXml.Element("Event") != null)
                            {
                                if (messageXml.Element("Event").Element("LANRARELBarcode") != null)
                                {
                                    if (messageXml.Element("Event").Element("LANRARELBarcode").Attribute("errorMessage") != null)
                                    {
                                        errorMessageLANRAREL = messageXml.Element("Event").Element("LANRARELBarcode").Attribute("errorMessage").Value.ToString();
                                    }

                                    if (messageXml.Element("Event").Element("LANRARELBarcode").Attribute("timeRestrictionsPeriod") != null)
                                    {
                                        timeMessageLANRAREL = messageXml.Element("Event").Element("LANRARELBarcode").Attribute("timeRestrictionsPeriod").Value.ToString();
                                    }
                                    if (messageXml.Element("Event").Element("LANRARELBarcode").Attribute("defaultScratchProductCode") != null)
                                    {
                                        defaultScratchProductCode = messageXml.Element("Event").Element("LANRARELBarcode").Attribute("defaultScratchProductCode").Value.ToString();
                                    }

                                }

                            }
                            //Show Error
                            NewPOSHelper.RaiseShowLANRARELBarcodeReaderError(errorMessageLANRAREL, timeMessageLANRAREL, defaultScratchProductCode);

                            break;

                        case "dat_sys_switch_daypart":
                            try
                            {
                                int dayPartTimeout = 0;
                                // Timeout text that is not an integer falls back to 180 seconds
                                // with a warning. A missing Timeout element throws, and the catch
                                // below logs it without raising anything. Any integer, including 0
                                // or a negative one, is passed through unchanged; for example "90"
                                // gives 90 and "1.5" gives 180.
                                if (!int.TryParse(messageXml.Element("Event").Element("Timeout").Value, out dayPartTimeout))
                                {
                                    dayPartTimeout = 180;
                                    LogHelper.Log.WarnFormat("Could not set the given value {0} as Switch Day Part timeout. The timeout has been set to 180", messageXml.Element("Event").Element("Timeout").Value, LogEventID.DayPart);
                                }

                                NewPOSHelper.RaiseSwitchDayPartTimeout(dayPartTimeout);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Log.ErrorFormat("There was an error trying to Switch DayPart: {0}", ex.ToString(), LogEventID.ProcessingMessage);
                            }
                            break;

                        case "dat_sys_reset_daypart":
                            try
                            {
                                NewPOSHelper.RaiseResetDayPart();
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Log.ErrorFormat("There was an error trying to Reset DayPart: {0}", ex.ToString(), LogEventID.ProcessingMessage);
                            }
                            break;

                        case "dat_sys_energy_value_rounded":
                            try
                            {
                                // Energy and RequestID are both optional and default to empty
                                // strings. The values are passed on as text, without parsing.
                                string energyValue = "";
                                string requestId = "";

                                if (messageXml.Element("Event") != null && messageXml.Element("Event").Element("Energy") != null)
                                {
                                    energyValue = messageXml.Element("Event").Element("Energy").Value;
                                }

                                if (messageXml.Element("Event") != null && messageXml.Element("Event").Element("RequestID") != null)
                                {
                                    requestId = messageXml.Element("Event").Element("RequestID").Value;
                                }

                                NewPOSHelper.RaiseUpdateRoundedEnergyValue(energyValue, requestId);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Log.ErrorFormat("There was an error trying to set the energy value rounded: {0}", ex.ToString(), LogEventID.ProcessingMessage);
                            }
                            break;
                            
                        case "dlg_sys_show_grill":
                            // GrillInfo is required. Every Component child becomes one
                            // GrillComponent, in document order, and an empty GrillInfo gives an
                            // empty list.
                            XElement grillInfoNode = eventNode.Element("GrillInfo");
                            var grillInfo = grillInfoNode.Elements("Component").Select(p=>new GrillComponent(p)).ToList();
                            
                            NewPOSHelper.RaiseShowGrillScreen(grillInfo);
                            break;

                        case "dlg_sys_grill_result":
                            // The Product child and its grillOperations attribute are required.
                            // The same Product element feeds the grill results, the operations
                            // text, and an OrderItemProduct built with a null second argument.
                            XElement grillProductNode = eventNode.Element("Product");
                            ObservableCollection<MealSelection.Grill> gresults = MealSelection.Grill.FromValueMeal(grillProductNode);
                           
                            string grillOperations = grillProductNode.Attribute("grillOperations").Value;
                            
                            OrderItemProduct orderedItems = new OrderItemProduct(grillProductNode, null);

                            NewPOSHelper.RaiseUpdateGrillResult(new GrillResultEventArgs(gresults, grillOperations, orderedItems));
                            break;

                        case "dlg_order_review":
                            // Without an Event element nothing is shown. The three optional
                            // children are passed as found, possibly null, to build an in-progress
                            // order review; dlg_order_savings uses the same raise method for a
                            // finished order.
                            XElement eventElement = messageXml.Element("Event");
                            if (eventElement == null)
                                break;

                            XElement donationButtons = eventElement.Element("DonationButtons");
                            XElement eatingLocation = eventElement.Element("DisplayChangeEatingLocation");
                            XElement customGreetings = eventElement.Element("CustomGreeting");

                            NewPOSHelper.RaiseShowOrderReviewScreen(
                              OrderReviewLayoutEventArgs.InProgressOrder(donationButtons, eatingLocation, customGreetings)
                            );
                            break;

                        case "dlg_order_savings":
                            XElement orderSavingsEventElement = messageXml.Element("Event");
                            if (orderSavingsEventElement == null)
                                break;

                            // HasSavings is passed on as null when absent.
                            XElement hasSavings = orderSavingsEventElement.Element("HasSavings");

                            NewPOSHelper.RaiseShowOrderReviewScreen(
                              OrderReviewLayoutEventArgs.FinishedOrder(hasSavings)
                            );

                            break;

                        case "dat_get_global_promotion_info":
                            // The ShowPromotionScreen element is required, and its text must be
                            // "true" or "false" for Convert.ToBoolean. Data and DataInvalid are
                            // optional.
                            XElement promotionStepEventElement = messageXml.Element("Event");
                            if (promotionStepEventElement == null)
                                break;

                            XElement stepPromotionsData = promotionStepEventElement.Element("Data");
                            XElement stepPromotionsDataInvalid = promotionStepEventElement.Element("DataInvalid");
                            bool showPromotionScreen = Convert.ToBoolean(promotionStepEventElement.Element("ShowPromotionScreen").Value);
                            GlobalPromotionDataEventArgs globalPromotionInfo = new GlobalPromotionDataEventArgs(stepPromotionsData);

                            // The warning popup appears when DataInvalid exists and its text is
                            // anything other than exactly the two characters "[]".
                            if (stepPromotionsDataInvalid != null && stepPromotionsDataInvalid.Value != "[]")
                            {
                                GlobalPromotionDataEventArgs globalPromotionInfoInvalid = new GlobalPromotionDataEventArgs(stepPromotionsDataInvalid);

                                NewPOSHelper.RaisePromotionWarningPopup(globalPromotionInfoInvalid);
                            }

                            if (showPromotionScreen)
                            {
                                // When the promotion screen is requested, a message that carries
                                // DataInvalid (even "[]") and exactly one promotion ID skips the
                                // screen. It asks for that promotion's steps directly, with the
                                // allowed quantity from GlobalPromotionData. For example, one ID
                                // plus DataInvalid "[]" goes straight to the steps, while two IDs,
                                // or one ID without DataInvalid, show the screen.
                                if (stepPromotionsDataInvalid != null && globalPromotionInfo.PromotionIds.Count == 1)
                                {
                                    NewPOSHelper.GetPromotionSteps(globalPromotionInfo.PromotionIds.FirstOrDefault(), GlobalPromotionData.Instance.GetAllowedQuantity());
                                }
                                else
                                {
                                    NewPOSHelper.RaiseShowPromotionScreen(globalPromotionInfo);
                                }
                            }
                            break;

                        case "dlg_promotion_barcode_reader":
                            // The event arguments are deserialized from the whole Event root
                            // element. The monopoly barcode-reader case below uses the same path.
                            PromotionBarcodeReaderEventArgs promotionBarcodeReaderArgs = XmlSerializationHelper.Deserialize<PromotionBarcodeReaderEventArgs>(messageXml.Root);
                            NewPOSHelper.RaisePromotionBarcodeReader(promotionBarcodeReaderArgs);
                            break;

                        case "dlg_deal_error_popup":
                            // Only the deal error closes the block popup before showing its popup;
                            // the validation error case below shows its popup without closing it.
                            NewPOSHelper.RaiseCloseBlockPopup();
                            PromotionErrorPopupEventArgs dealErrorArgs = XmlSerializationHelper.Deserialize<PromotionErrorPopupEventArgs>(messageXml.Root);
                            NewPOSHelper.RaisePromotionErrorPopup(dealErrorArgs);
                            break;

                        case "dlg_validation_error_popup":
                            PromotionErrorPopupEventArgs validationErrorArgs = XmlSerializationHelper.Deserialize<PromotionErrorPopupEventArgs>(messageXml.Root);
                            NewPOSHelper.RaiseValidationErrorPopup(validationErrorArgs);
                            break;

                        case "dat_get_promotion_step":
                            // Without Event nothing happens. Otherwise IsOnEditMode is required
                            // and must read "true" or "false", and the steps are built from the
                            // Data and PromotionID children.
                            XElement event_element = messageXml.Element("Event");
                            if (event_element == null)
                                break;

                            XElement data_element = event_element.Element("Data");
                            XElement promotion_element = event_element.Element("PromotionID");
                            bool isOnEditMode = Convert.ToBoolean( event_element.Element("IsOnEditMode").Value );

                            ActiveModeStepInformation steps = GlobalPromotionDataEventArgs
                              .GetPromotionSteps(data_element, promotion_element);

                            // Brute force is reported finished and ungated scanning is re-enabled
                            // before either branch runs. dat_get_offer_step does not make these
                            // two calls.
                            NewPOSHelper.RaiseBruteForceFinished(true);
                            NewPOSHelper.RaiseUngatedScanEnableScan();

                            if (isOnEditMode)
                            {
                                NewPOSHelper.RaiseEditPromotionProductDetail(steps);
                                break;
                            }

                            NewPOSHelper.RaiseShowPromotionProductDetail(steps);
                            break;

                        case "dat_get_offer_step":
                            // Same flow as the promotion step, but the steps come from Data,
                            // OfferID and the DataBkp backup element, and no brute-force or scan
                            // events are raised.
                            XElement offerEventElement = messageXml.Element("Event");
                            if (offerEventElement == null)
                                break;

                            XElement dataOfferElement = offerEventElement.Element("Data");
                            XElement dataOfferBackupElement = offerEventElement.Element("DataBkp");
                            XElement offerElement = offerEventElement.Element("OfferID");
                            bool offereditmode = Convert.ToBoolean(offerEventElement.Element("IsOnEditMode").Value);

                            ActiveModeStepInformation offerSteps 
                                = GlobalPromotionDataEventArgs.GetOfferSteps(dataOfferElement, offerElement, dataOfferBackupElement);

                            if (offereditmode)
                            {
                                NewPOSHelper.RaiseEditPromotionProductDetail(offerSteps);
                                break;
                            }

                            NewPOSHelper.RaiseShowPromotionProductDetail(offerSteps);
                            break;


                        case "dat_are_deals_inside_limit":
                            XElement areDeals_element = messageXml.Element("Event");
                            if (areDeals_element == null)
                                break;

                            // AreDealsInsideLimit is required, and its text is passed on unparsed.
                            string areDealsInside = areDeals_element.Element("AreDealsInsideLimit").Value;

                            NewPOSHelper.RaiseDealLimitResult(new DealLimitResultEventArgs(areDealsInside));

                            break;

                        case "dat_choice_up_prices":
                            XElement choiceUpPricesEvent = messageXml.Element("Event");
                            if (choiceUpPricesEvent == null)
                                break;

                            // UpPrices is passed on as null when absent.
                            XElement choiceUpPricesElement = choiceUpPricesEvent.Element("UpPrices");

                            NewPOSHelper.RaiseUpdateChoicesUpPrices(new ChoiceUpPricesEventArgs(choiceUpPricesElement));

                            break;

                        case "dat_promotion_unfiltered":
                            XElement promotionUnfilteredEventElement = messageXml.Element("Event");
                            // Event and its Data child are both required here, since neither is
                            // checked for null. Data's text is converted to a list of
                            // GlobalPromoProduct.
                            XElement promotionUnfilteredDataElement = promotionUnfilteredEventElement.Element("Data");
                            
                            var promoProducts = promotionUnfilteredDataElement.Value.ToObject<List<GlobalPromoProduct>>();

                            // Each product is marked as a barcode promotion and registered with
                            // true as the second argument, unlike the welcome-offer case, which
                            // passes false.
                            foreach (var pp in promoProducts)
                            {
                                PromoProductInformation promoProductInformation = new PromoProductInformation(pp);
                                promoProductInformation.ProductData.IsBarcodePromotion = true;
                                GlobalPromotionData.Instance.AddPromoProductInformation(promoProductInformation, true);
                            }

                            // After all products are registered, the same Data text, with double
                            // quotes turned into single quotes, is handed on for the
                            // scanned-promotion check.
                            NewPOSHelper.RaiseCheckScannedPromotion(promotionUnfilteredDataElement.Value.Replace("\"", "'"));
                            break;


                        case "dlg_process_generic_barcode":
                            // Requires a barcode child of Event, with a lowercase name; without it
                            // nothing is raised.
                            if (messageXml.Element("Event") == null ||
                                messageXml.Element("Event").Element("barcode") == null) 
                                break;
                            
                            NewPOSHelper.RaiseGenericBarcodeSelected(new GenericBarcodeEventArgs { GenericBarcodeSelection = new GenericBarcode(messageXml.Element("Event").Element("barcode")) });
                            break;

                        case "dlg_ungated_scan_enable_scan":
                            NewPOSHelper.RaiseUngatedScanEnableScan();
                            break;

                        case "dlg_close_block_popup":
                            NewPOSHelper.RaiseCloseBlockPopup(true);
                            break;

                        case "dat_no_product_to_redeem":
                            // The error popup is raised with null arguments first, and then the
                            // block popup is closed.
                            NewPOSHelper.RaisePromotionErrorPopup(null);
                            NewPOSHelper.RaiseCloseBlockPopup();
                            break;
                        case "dlg_show_monopoly_barcode_reader":
                            PromotionBarcodeReaderEventArgs eventArgs2 = XmlSerializationHelper.Deserialize<PromotionBarcodeReaderEventArgs>(messageXml.Root);
                            NewPOSHelper.RaisePromotionBarcodeReader(eventArgs2);
                            break;
                        case "dlg_show_process_monopoly":
                            NewPOSHelper.RaiseShowProcessMonopoly();
                            break;
                        case "dlg_close_process_monopoly":
                            NewPOSHelper.RaiseCloseProcessMonopoly();
                            break;
                        case "dlg_show_next_monopoly_barcode":
                            /*
                             *  With this Element we can retrieve the Title.
                             */
                            string MonopolyTitle = null;
                            // Title is optional; without it the next-barcode event receives a null
                            // title.
                            if (messageXml.Element("Event") != null &&
                                messageXml.Element("Event").Element("Title") != null)
                            {
                                MonopolyTitle = messageXml.Element("Event").Element("Title").Value;
                            }
                            NewPOSHelper.RaiseShowNextMonopolyBarcode(MonopolyTitle);
                            break;
                        case "dlg_update_pdp_promotion_products":
                            if (messageXml.Element("Event") == null)
                                break;
                            XElement updatePDPPromotionProductsEvent = messageXml.Element("Event");
                            NewPOSHelper.RaiseUpdatePDPPromotionProducts(new PromotionProductUpdateEventArgs(updatePDPPromotionProductsEvent));
                            break;

                        case "dat_promotion_applied":
                            XElement promotionUpdateEvent = messageXml.Element("Event");
                            if (promotionUpdateEvent == null)
                                break;
                            // A PromoNotApplied child takes priority. Its rejectionCause
                            // attribute, which is required, goes to the overcharge error, and the
                            // applied-update event is not raised.
                            if (messageXml.Element("Event") != null &&
                                messageXml.Element("Event").Element("PromoNotApplied") != null)
                            {
                                NewPOSHelper.RaiseShowOverchargeError(
                                    messageXml.Element("Event").Element("PromoNotApplied").Attribute("rejectionCause").Value);
                                break;
                            }
                            NewPOSHelper.RaisePromotionAppliedUpdate(new PromotionUpdateEventArgs(promotionUpdateEvent));
                            break;
                    }
                }
            }
            else if (eventStatus == "fail")
            {
                // log error received
                if (eventNode.Attribute("action").Value == "POS_MESSAGES")
                {
                    // Reached only for status "fail". From here the action attribute is required,
                    // since its Value is read unchecked. The comparisons with action names are
                    // case-sensitive on the raw attribute value, unlike the lowercased
                    // eventAction. This branch also needs a Parameter named Msg, because First
                    // throws when there is none.
                    string errorMsg =
                        eventNode.Elements("Parameter")
                            .Where(p => p.Attribute("name").Value == "Msg")
                            .First()
                            .Attribute("value").Value;

                    LogHelper.Log.ErrorFormat("[EVT] - NewPOS workflow '{0}' failed with message: {1}", messageXml.Element("Event").Attribute("action").Value, errorMsg, LogEventID.ProcessingMessageError);

                    // This property that mark to the next screens to apply a translation.
                    // If the POS_MESSAGES fail is because the Workflow POS_MESSAGES_GETMESSAGE fails too,
                    // then the translation can be done and screens should retrive the message defined in CMS
                    Global.Session.Add("POS_MESSAGES_I18N_NOT_FOUND", true);

                    // After the session flag is set, the error text is also sent to the
                    // info-message channel.
                    NewPOSHelper.RaiseInfoMessage(errorMsg);
                }
                else if (eventNode.Attribute("action").Value == WorkflowName.PROD_OUTAGE_DB.ToString())
                {
                    // A PROD_OUTAGE_DB failure also requires a Msg parameter. It logs only a
                    // warning and passes the message to
                    // KioskEventTranslator.HandleConfigurationUiActionFinish, the same handler the
                    // configuration event uses.
                    string errorMsg =
                        eventNode.Elements("Parameter")
                            .Where(p => p.Attribute("name").Value == "Msg")
                            .First()
                            .Attribute("value").Value;

                    LogHelper.Log.WarnFormat("[EVT] - No productoutagedb.xml file was found for this restaurant.", LogEventID.ProcudctOutageDbFail);

                    KioskEventTranslator.HandleConfigurationUiActionFinish(messageXml);
                }
                else if (eventNode.Attribute("action").Value == "WF_CSO_DoRedeemBarCode")
                {
                    // This message is sent by CSO kiosks when the XML file redeemedbarcodes.xml is missing in the POS
                    // and is not necessary to process the whole Redeem Barcode Event as usual, because that
                    // will be done through the Promotion Service.
                    LogHelper.Log.Warn("[EVT] - Failed WF_CSO_DoRedeemBarCode message.", LogEventID.RedeemBarCodeEvent);
                }
                else
                {
                    // Any other failed action is logged as an error, with the Msg value when a Msg
                    // parameter exists and without it otherwise; nothing else changes.
                    if (eventNode.Elements("Parameter").Where(p => p.Attribute("name").Value == "Msg").Any())
                    {
                        string errorMsg =
                            eventNode.Elements("Parameter")
                                .Where(p => p.Attribute("name").Value == "Msg")
                                .First()
                                .Attribute("value").Value;

                        LogHelper.Log.ErrorFormat("[EVT] - NewPOS workflow '{0}' failed with message: {1}", messageXml.Element("Event").Attribute("action").Value, errorMsg, LogEventID.ProcessingMessageError);
                    }
                    else
                    {
                        LogHelper.Log.ErrorFormat("[EVT] - NewPOS workflow '{0}' failed.", messageXml.Element("Event").Attribute("action").Value, LogEventID.ProcessingMessageError);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the event synchronous.
        /// </summary>
        /// <param name="messageXml">The message XML.</param>
        public override void ProcessSync(XDocument messageXml)
        {
            //- When the name of the event doesn't exist, raise a log and return.
            if (messageXml.Element("Event").Attribute("name") == null)
            {
                // The Event root must exist. A missing name attribute stops processing here with
                // an error log and no response.
                LogHelper.Log.Error("[EVT] - Sync event message without name received from NewPOS", LogEventID.ProcessingMessageError);
                return;
            }

            // From here the message is converted by GetSyncMessage. It is either answered
            // immediately or dispatched by type, with syncMessage.ID usually passed along so the
            // eventual reply can name this message.
            SyncMessage syncMessage = GetSyncMessage(messageXml);

            // The info message names the type by its SyncMessageType enum member name.
            NewPOSHelper.RaiseInfoMessage("Sync message: " + Enum.GetName(typeof(SyncMessageType), syncMessage.Type));
            LogHelper.Log.InfoFormat("Sync message received - Type: {0}", syncMessage.Type, LogEventID.UI_FLOW);

            if (syncMessage.Type == SyncMessageType.PickList || syncMessage.Type == SyncMessageType.YesNo)
            {
                // PickList and YesNo messages are first checked against the skip table from
                // GetSkipMessageDictionary, which maps a message text to a ready answer.
                Dictionary<string, string> skipMessages = this.GetSkipMessageDictionary();

                // The Msg parameter is matched by name ignoring case, and it must exist, since
                // First throws otherwise. Every "HTML:;" marker is removed and then entities are
                // decoded; for example "HTML:;Keep order?" is looked up as "Keep order?".
                string option = syncMessage.Parameters.First(p => string.Compare(p.Name, "Msg", true) == 0)
                    .Value.Replace("HTML:;", "");

                //- By adding this line, the replace of the encoding using replace function
                //  will be evaluated first separating the Substring excluding it and later
                //  evaluating it again with the new encoding. This way we avoid to set the
                //  HTML:; at the beggining
                option = XmlHelper.DecodeXMLEntities(option);

                if (skipMessages.ContainsKey(option))
                {
                    string resp = skipMessages[option];

                    // An auto-answered message records its ID only when no ID has been recorded
                    // yet, whereas messages handled further down overwrite it.
                    if (LastSyncMessageId == null)
                    {
                        LastSyncMessageId = syncMessage.ID;
                    }

                    // The stored answer is sent right away and the method returns. A skipped
                    // message therefore gets no dialog, no popup close and no ChoiceList answer.
                    NewPOSHelper.SendEventResponse(syncMessage.ID, resp);

                    return;
                }
            }

            // WaitingFor messages leave LastSyncMessageId unchanged; every other type replaces it
            // with this message's ID.
            if (syncMessage.Type != SyncMessageType.WaitingFor)
            {
                LastSyncMessageId = syncMessage.ID;
            }

            // Close Blocked block to manage certain synchronous events
            NewPOSHelper.RaiseCloseBlockPopup();

            // The block popup has already been closed for every message that reaches this switch,
            // WaitingFor included. A type without a case ends here, after only that close and the
            // ID update.
            switch (syncMessage.Type)
            {
                case SyncMessageType.PickList:
                    // Scripted answers are sent in order while any remain. For example, with
                    // ChoiceList {"2","1"} the first pick list is answered "2" and the second "1".
                    // The third gets "0" and a debug log, as does any pick list when ChoiceList is
                    // null or empty.
                    if (ChoiceList != null && ChoiceList.Count() > 0 && choiceIndex < ChoiceList.Count())
                    {
                        NewPOSHelper.SendEventResponse(syncMessage.ID, ChoiceList[choiceIndex++]);
                    }
                    else
                    {
                        LogHelper.Log.Debug("dlg_pick_list - Unexpected event received");
                        NewPOSHelper.SendEventResponse(syncMessage.ID, "0");
                    }

                    break;

                case SyncMessageType.PromptNumber:

                    // Msg is optional here; without it the content is empty and falls through to
                    // the barcode-promotion branch. HTML:; markers are removed before the prefix
                    // checks.
                    WorkflowParameter msgParameter = syncMessage.Parameters.FirstOrDefault(p => p.Name == "Msg");

                    string promptNumberContent = (msgParameter != null) ? msgParameter.Value.Replace("HTML:;", "") : "";

                    // The prefixes are checked in order and case-sensitively: NUMERIC_PAD opens
                    // the numeric pad, DYNAMIC_FORM opens a dynamic form, and anything else only
                    // forwards the message ID. The first two pass the whole content, prefix
                    // included.
                    if (promptNumberContent.StartsWith("NUMERIC_PAD"))
                    {
                        NewPOSHelper.RaiseShowNumericPad(new NumericPadEventArgs(syncMessage.ID, promptNumberContent));
                    }
                    else if (promptNumberContent.StartsWith("DYNAMIC_FORM"))
                    {
                        NewPOSHelper.RaiseShowDynamicForm(new DynamicFormEventArgs(syncMessage.ID, promptNumberContent));
                    }
                    else
                    {
                        /*
                         * This event is needed to handle the skin event (dlg_prompt_number).
                         */
                        NewPOSHelper.RaisePromptBarcodePromotionSelectionResults(new PromptBarcodePromoSelectionResultEventArgs
                        {
                            SyncMessageID = syncMessage.ID
                        });
                    }
                    break;

                case SyncMessageType.InsertCard:
                    // Insert card and remove card build the same ForCardEvent arguments and differ
                    // only in DialogType.
                    ShowDialogEventArgs eventArgsInsertCard = ShowDialogEventArgs.ForCardEvent(syncMessage);
                    eventArgsInsertCard.DialogType = DialogType.CardInsertion;
                    NewPOSHelper.RaiseShowDialog(eventArgsInsertCard);
                    break;

                case SyncMessageType.RemoveCard:
                    ShowDialogEventArgs eventArgsRemoveCard = ShowDialogEventArgs.ForCardEvent(syncMessage);
                    eventArgsRemoveCard.DialogType = DialogType.CardRemoval;
                    NewPOSHelper.RaiseShowDialog(eventArgsRemoveCard);
                    break;


                case SyncMessageType.YesNo:
                    // YesNo and Simple messages are built the same way, through ForSimpleYesNo.
                    ShowDialogEventArgs yesNoEventArgs = ShowDialogEventArgs.ForSimpleYesNo(syncMessage);
                    NewPOSHelper.RaiseShowDialog(yesNoEventArgs);
                    break;

                case SyncMessageType.Simple:
                    ShowDialogEventArgs SimpleArgs = ShowDialogEventArgs.ForSimpleYesNo(syncMessage);
                    NewPOSHelper.RaiseShowDialog(SimpleArgs);
                    break;

                case SyncMessageType.PickImage:

                    // PickImage reuses generic parameter names: Msg is read into dialogType, Title
                    // into eventType and Images into images. Each branch below compares either
                    // dialogType or eventType against a name.
                    WorkflowParameter dialogType =
                        syncMessage.Parameters.FirstOrDefault(p => p.Name == "Msg");
                    WorkflowParameter eventType =
                        syncMessage.Parameters.FirstOrDefault(p => p.Name == "Title");
                    WorkflowParameter images =
                        syncMessage.Parameters.FirstOrDefault(p => p.Name == "Images");

                    // tickerText comes from Title and confirmResult from Images. Each is empty
                    // when its parameter is absent, and both pass through TranslateSymbols.
                    string tickerText = (eventType != null ? eventType.Value : string.Empty).TranslateSymbols();
                    string confirmResult = (images != null ? images.Value : string.Empty).TranslateSymbols();

                    // Without a Title the message is only logged as a warning, and no reply is
                    // sent from here.
                    if (eventType == null)
                    {
                        LogHelper.Log.Warn("PickImage event did not have an event type.", LogEventID.ProcessingMessageWarning);
                        break;
                    }

                    ShowDialogEventArgs PickImageEventArgs;

                    ShowDialogEventArgs promoVoucherArgs;
                    ShowDialogEventArgs pickImgWithAnswerEventArgs;

                    ShowDialogEventArgs cardRemExpeditingArgs;

                    ShowDialogEventArgs showPricesArgs;

                    ShowDialogEventArgs earlierOrder;

                    ShowDialogEventArgs redeemBarcode;
                    ShowDialogEventArgs barcodeRedemption;

                    ShowDialogEventArgs popupLayoutA;
                    ShowDialogEventArgs popupLayoutB;

                    CouponEventArgs couponArg;

                    ShowDialogEventArgs localPromotionRedeemTimeRestriction;

                    ShowDialogEventArgs promotionsGlobalPopupA;

                    ShowDialogEventArgs askIfTableServiceIsRequiredArgs;

                    ShowDialogEventArgs pickImageDialogEventArgsBruteForce;

                    ShowDialogEventArgs promotionErrorOneVariant;
                    
                    // From here dialogType must exist, because its Value is read without a check.
                    // Branches are tried top to bottom and the first match wins. Comparisons with
                    // DialogTypeCode use the enum member name from ToString("g") and are
                    // case-sensitive, while the String.Compare ones ignore case. A message that
                    // matches no branch gets no dialog and no reply here.
                    if (dialogType.Value == DialogTypeCode.AskUserNextChance.ToString("g"))
                    {
                        PickImageEventArgs = ShowDialogEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID);
                        PickImageEventArgs.ShowOrderSummary = true;
                        PickImageEventArgs.DialogType = DialogType.BruteForceDialog;
                        // This next-chance dialog shows the order summary, uses the brute-force
                        // dialog type, and marks every button to cause a transition.
                        PickImageEventArgs.Buttons.ForEach(b => b.CausesTransition = true);
                        NewPOSHelper.RaiseShowDialog(PickImageEventArgs);
                        break;
                    }
                    
                    //CSO Integration
                    else if (dialogType.Value == DialogTypeCode.PromoVoucherPrompt.ToString("g"))
                    {
                        promoVoucherArgs = ShowDialogEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowDialog(promoVoucherArgs);
                        break;                        
                    }
                    else if (dialogType.Value == DialogTypeCode.PromptPickImageDialogWithAnswerCode.ToString("g"))
                    {
                        pickImgWithAnswerEventArgs = ShowDialogEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID);                        
                        NewPOSHelper.RaiseShowDialog(pickImgWithAnswerEventArgs);
                        break;                       
                    }
                    else if (dialogType.Value == DialogTypeCode.CardRemovalExpeditingDialog.ToString("g"))
                    {
                        cardRemExpeditingArgs = ShowDialogEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID);
                        // Built like a plain pick-image dialog, then tagged as
                        // CardRemovalExpediting.
                        cardRemExpeditingArgs.DialogType = DialogType.CardRemovalExpediting;
                        NewPOSHelper.RaiseShowDialog(cardRemExpeditingArgs);
                        break;
                    }
                    else if (dialogType.Value == DialogTypeCode.PlaceOrderReceiptCode.ToString("g"))
                    {
                        //PlaceOrderReceipt: Handle dlg_sys_place_ticket dialog
                        NewPOSHelper.RaiseShowTableServiceDialog(TableServiceEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID));
                        break;
                    }
                    else if (String.Compare(eventType.Value, "dlg_sys_showprice", true) == 0)
                    {
                        // A Title of dlg_sys_showprice, in any letter case, goes to the price
                        // dialog rather than the generic dialog event.
                        showPricesArgs = ShowDialogEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowPrices(showPricesArgs);
                        break;
                    }
                    else if (String.Compare(eventType.Value, "sync_promo_dlg", true) == 0)
                    {
                        //this else is handling shared events called sync_promo_dlg
                        PromotionEventArgs promoEventArg = new PromotionEventArgs(images.Value, syncMessage.ID, dialogType.Value);
                        // Requires Images, because images.Value is read without a check. The Msg
                        // value is passed along as the dialog type.
                        NewPOSHelper.RaiseShowPromotions(promoEventArg);
                        break;
                    }
                    else if (String.Compare(eventType.Value, "dlg_sys_show_image", true) == 0 ||
                             String.Compare(eventType.Value, "dlg_sys_show_video", true) == 0 ||
                             String.Compare(eventType.Value, "dlg_sys_show_order_number", true) == 0 || 
                             String.Compare(eventType.Value, "dlg_sys_show_order_number_and_zone", true) == 0 ||
                             String.Compare(eventType.Value, "dlg_sys_show_place_ticket", true) == 0)
                    {
                        // Media dialogs receive the whole SyncMessage and the raw XML, so
                        // ForShowMedia reads whatever parameters it needs itself.
                        NewPOSHelper.RaiseShowDialog(ShowDialogEventArgs.ForShowMedia(syncMessage,messageXml));
                        break;
                    }
                    else if (dialogType.Value == DialogTypeCode.PromptForEarlierOrders.ToString("g"))
                    {
                        // Handling setting ForEarlierOrders
                        earlierOrder = ShowDialogEventArgs.ForAskForwardOrderToFC(tickerText, confirmResult, syncMessage.ID);
                        // Built through ForAskForwardOrderToFC, with the order summary turned off.
                        earlierOrder.ShowOrderSummary = false;
                        NewPOSHelper.RaiseShowDialog(earlierOrder);
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.PromotionsErrorLayoutA.ToString("g"))
                    {
                        // Both error layouts close the block popup a second time before raising.
                        // They pass the Msg value, not the translated title, as the first argument
                        // of ForPromotionError.
                        NewPOSHelper.RaiseCloseBlockPopup();
                        //this else is handling shared events called dlg_syroto_show_message_with_single_button 
                        ShowDialogEventArgs promoErrorEventArgs = ShowDialogEventArgs.ForPromotionError(dialogType.Value, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowPromotionError(promoErrorEventArgs);
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.OfferErrorLayoutA.ToString("g"))
                    {
                        NewPOSHelper.RaiseCloseBlockPopup();
                        //this else is handling shared events called dlg_syroto_show_message_with_single_button 
                        ShowDialogEventArgs offerErrorEventArgs = ShowDialogEventArgs.ForPromotionError(dialogType.Value, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowOfferError(offerErrorEventArgs);
                        break;
                    }
                    //Handle dlg_prompt_promocode event in MonopolyPromoLayoutA 
                    else if (eventType.Value == DialogTypeCode.PromoCodeEvent.ToString("g"))
                    {
                        // Passes the translated Images text together with the message ID and the
                        // Msg value.
                        NewPOSHelper.RaiseShowPromotionsForPrintedBarcode(new PromotionEventArgs(confirmResult, syncMessage.ID, dialogType.Value));
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.PromotionMixAndMatch.ToString("g"))
                    {
                        //this else is handling shared events called dat_sys_dlg_bc_additional_info
                        XDocument tempDoc;
                        const string tempFile = "eventFile.tmp"; 
                        // The promotion is read from a file named eventFile.tmp, resolved against
                        // the process's current working directory, not from this message. A
                        // missing or malformed file throws out of ProcessSync. The file's root
                        // must be Promotion; otherwise a null element is passed on.
                        tempDoc = XDocument.Load(tempFile);
                        BarcodePromoSelection promotion = new BarcodePromoSelection(tempDoc.Element("Promotion"), confirmResult);
                        NewPOSHelper.RaiseBarcodePromotionSelected(new BarcodePromoSelectionEventArgs { BarcodePromoSelection = promotion, SyncMessageID = syncMessage.ID });
                        break;
                    }
                    else if (String.Compare(eventType.Value, "dat_barcode_local_promotion_store", true) == 0)
                    {
                        // Send print barcode JSON request to database barcode service
                        try
                        {
                            // The Msg parameter value is HTML-decoded and parsed as an XML
                            // document. Parse errors, a missing Msg and a missing barcode
                            // attribute are all caught below.
                            XDocument tempDoc =
                                XDocument.Parse(
                                    HttpUtility.HtmlDecode(
                                        messageXml.Descendants("Parameter").First(
                                            x => x.Attribute("name").Value.ToString() == "Msg").Attribute("value").Value));

                            XElement promotionData = tempDoc.Element("Promotion");

                            // Answer codes used here: "1" when the barcode was stored, keyed by
                            // the Promotion barcode attribute with the whole decoded document as
                            // its content; "2" when the root is not Promotion or anything fails.
                            if (promotionData != null)
                            {
                                BarcodeOperation.StoreNewBarcode(promotionData.Attribute("barcode").Value,
                                                                 tempDoc.ToString());
                                NewPOSHelper.SendEventResponse(syncMessage.ID, "1");
                            }
                            else
                            {
                                NewPOSHelper.SendEventResponse(syncMessage.ID, "2");
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Log.ErrorFormat(
                                "[EVT] - Could not execute the event [{0}]: {1}", "dat_barcode_local_promotion_store", ex.Message,
                                LogEventID.ProcessingMessageError);

                            NewPOSHelper.SendEventResponse(syncMessage.ID, "2");
                        }
                        break;
                    }
                    else if (String.Compare(eventType.Value, "dat_localpromo_change_barcode_status", true) == 0)
                    {
                        // Update barcode status to DatabaseBarcode service
                        try
                        {
                            // The Images value carries three fields separated by "@": target
                            // status, barcode and lock timeout, for example "LOCKED@123456@90".
                            // With fewer than three fields, the indexing below throws and the
                            // catch answers "2".
                            string[] eventArgs =
                                messageXml.Descendants("Parameter").FirstOrDefault(
                                    x => x.Attribute("name").Value == "Images").Attribute("value").Value.Split('@');

                            string status = eventArgs[0];
                            string barcode = eventArgs[1];
                            double lockTimeoutSeconds = 180;
                            
                            // A timeout that double.TryParse cannot read, such as an empty third
                            // field, becomes 0, and the floor below raises it to 60; "90" stays
                            // 90.
                            if (eventArgs[2] != null)
                            {
                                double.TryParse(eventArgs[2], out lockTimeoutSeconds);
                            }

                            if (lockTimeoutSeconds < 60)
                            {
                                lockTimeoutSeconds = 60;
                            }

                            if (barcode != null && status != null)
                            {
                                BarcodeStatus currentStatus = BarcodeOperation.GetBarcodeCurrentStatus(barcode);

                                // Status names are compared case-insensitively, so "locked" sent
                                // for a LOCKED barcode counts as no change. That case is answered
                                // "1" without touching the barcode.
                                if (status.ToUpper() != currentStatus.ToString().ToUpper())
                                {
                                    // A barcode the service cannot find cannot change status. The
                                    // exception is caught and answered "2".
                                    if (currentStatus == BarcodeStatus.NOT_FOUND)
                                    {
                                        throw new Exception("Barcode " + barcode + " doesn't exist. The status can't be changed to " + status.ToUpper());
                                    }
                                    else
                                    {
                                        // When the new status is ACTIVE and the current status is LOCKED
                                        // we need to go with the UnlockBarcode option
                                        if (status.ToUpper() == BarcodeStatus.ACTIVE.ToString().ToUpper())
                                        {
                                            // Moving to ACTIVE unlocks the barcode unless it is
                                            // already USED; that move is refused with an exception
                                            // and answered "2".
                                            if (currentStatus == BarcodeStatus.USED)
                                            {
                                                throw new Exception("Can't change the barcode (" + barcode +
                                                    ") status from " + currentStatus.ToString().ToUpper()
                                                    + " to " + status.ToUpper());
                                            }
                                            else
                                            {
                                                BarcodeOperation.UnlockBarcode(barcode);
                                            }   
                                        }
                                        else if (status.ToUpper() == BarcodeStatus.USED.ToString().ToUpper())
                                        {
                                            // Any existing barcode can be marked USED, whatever
                                            // its current status.
                                            BarcodeOperation.UseBarcode(barcode);
                                        }
                                        else if (status.ToUpper() == BarcodeStatus.LOCKED.ToString().ToUpper())
                                        {
                                            // Locking uses the parsed timeout and is refused for a
                                            // USED barcode.
                                            if (currentStatus == BarcodeStatus.USED)
                                            {
                                                throw new Exception("Can't change the barcode (" + barcode +
                                                    ") status from " + currentStatus.ToString().ToUpper()
                                                    + " to " + status.ToUpper());
                                            }
                                            else
                                            {
                                                BarcodeOperation.LockBarcode(barcode, lockTimeoutSeconds);
                                            }    
                                        }
                                    }
                                }

                                // Every path that throws nothing reaches this "1" answer, whether
                                // or not the status actually changed.
                                NewPOSHelper.SendEventResponse(syncMessage.ID, "1");
                            }
                            else
                            {
                                NewPOSHelper.SendEventResponse(syncMessage.ID, "2");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures, including the refused transitions above, are logged and
                            // answered "2".
                            LogHelper.Log.Error(ex, LogEventID.ProcessingMessage);
                            NewPOSHelper.SendEventResponse(syncMessage.ID, "2");
                        }

                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.PromotionsErrorMode.ToString("g"))
                    {
                        // Built with ForYesNoPickImage rather than the plain pick-image dialog.
                        redeemBarcode = ShowDialogEventArgs.ForYesNoPickImage(tickerText, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowDialog(redeemBarcode);
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.LegalDisclaimer.ToString("g"))
                    {
                        // Behaviour when in sync_promo_dlg we found a LEGAL_DISCLAIMER_EVENT        
                        barcodeRedemption = ShowDialogEventArgs.ForLegalDisclaimer(tickerText, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowDialog(barcodeRedemption);
                        break;
                        
                    }
                    else if (eventType.Value == DialogTypeCode.PromptCouponRedeem.ToString("g"))
                    {
                        // Requires Images, read without a check. The raw Images text is passed,
                        // not the translated confirmResult.
                        couponArg = new CouponEventArgs(images.Value, syncMessage.ID, dialogType.Value);
                        NewPOSHelper.RaiseShowCoupon(couponArg);
                        break;
                    }
                    else if (dialogType.Value == DialogTypeCode.SyncEventMsgOnlyOfferAll.ToString("g"))
                    {
                        // Matched on the Msg value, not on the Title.
                        NewPOSHelper.RaiseShowOfferNotAppliedDialog(OfferNotAppliedEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID));
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.LocalPromotionRedeemTimeRestrictionFailed.ToString("g"))
                    {
                        // The Msg value is passed as the last argument.
                        localPromotionRedeemTimeRestriction = ShowDialogEventArgs.ForLocalPromotionRedeemTimeRestriction(tickerText,
                            confirmResult, syncMessage.ID, dialogType.Value.ToString());

                        NewPOSHelper.RaiseShowDialog(localPromotionRedeemTimeRestriction);
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.SyncPopupLayoutA.ToString("g"))
                    {
                        // The three sync popup layouts take the title from Msg and the message
                        // from Images, untranslated, each defaulting to empty. Layouts B and C are
                        // both built with PopUpType.LayoutBPopUp and differ only in which raise
                        // method receives them.
                        string title = (dialogType != null) ? dialogType.Value : string.Empty;
                        string message = (images != null) ? images.Value : string.Empty;

                        promotionsGlobalPopupA = ShowDialogEventArgs.ForSyncPopup(title, message, syncMessage.ID, PopUpType.LayoutAPopUp);
                        NewPOSHelper.RaiseShowSyncPopupLayoutA(promotionsGlobalPopupA);
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.SyncPopupLayoutB.ToString("g"))
                    {
                        string title = (dialogType != null) ? dialogType.Value : string.Empty;
                        string message = (images != null) ? images.Value : string.Empty;

                        popupLayoutA = ShowDialogEventArgs.ForSyncPopup(title, message, syncMessage.ID, PopUpType.LayoutBPopUp);

                        NewPOSHelper.RaiseShowSyncPopupLayoutB(popupLayoutA);
                        break;
                    }
                    else if (eventType.Value == DialogTypeCode.SyncPopupLayoutC.ToString("g"))
                    {
                        string title = (dialogType != null) ? dialogType.Value : string.Empty;
                        string message = (images != null) ? images.Value : string.Empty;

                        popupLayoutB = ShowDialogEventArgs.ForSyncPopup(title, message, syncMessage.ID, PopUpType.LayoutBPopUp);

                        NewPOSHelper.RaiseShowSyncPopupLayoutC(popupLayoutB);
                        break;
                    }
                    else if (dialogType.Value == DialogTypeCode.PromptTableServiceCode.ToString("g"))
                    {                        
                        askIfTableServiceIsRequiredArgs = ShowDialogEventArgs.ForAskTableServiceIsRequiredByCustomer(tickerText, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowDialog(askIfTableServiceIsRequiredArgs);
                        break;
                    }
                    else if (dialogType.Value == DialogTypeCode.PromoBruteForce.ToString("g"))
                    {
                        // Brute force is reported finished before the pick-image dialog is shown.
                        NewPOSHelper.RaiseBruteForceFinished(true);

                        pickImageDialogEventArgsBruteForce = ShowDialogEventArgs.ForPickImage(tickerText, confirmResult, syncMessage.ID);
                        NewPOSHelper.RaiseShowDialog(pickImageDialogEventArgsBruteForce);
                        break;
                    }
                    else if (dialogType.Value == DialogTypeCode.NoProductOffersSinglePopup.ToString("g"))
                    {
                        NewPOSHelper.RaiseBruteForceFinished(true);

                        // Unlike the layout popups above, this one uses the translated Title and
                        // Images texts.
                        promotionErrorOneVariant = ShowDialogEventArgs.ForSyncPopup(tickerText, confirmResult,
                            syncMessage.ID, PopUpType.LayoutAPopUp);
                        NewPOSHelper.RaiseShowSyncPopupLayoutA(promotionErrorOneVariant);

                        break;
                    }
                  
                    // Reached only when no branch above matched; nothing is shown or answered.
                    break;

                case SyncMessageType.WaitingFor:
                    // WaitingFor only logs and raises the waiting event; it did not update
                    // LastSyncMessageId above.
                    LogHelper.Log.Debug("waiting_for - Do nothing");
                    NewPOSHelper.RaiseWaitingFor();
                    break;

                case SyncMessageType.ExecuteClick:
                    try
                    {
                        // X and Y are required. A missing one throws NullReferenceException, which
                        // the catch logs, and no click is executed. The coordinates are passed on
                        // as text.
                        string x = syncMessage.Parameters.FirstOrDefault(p => p.Name == "X").Value;
                        string y = syncMessage.Parameters.FirstOrDefault(p => p.Name == "Y").Value;

                        ExecuteClickEventArgs eventClickArgs = new ExecuteClickEventArgs(x, y, syncMessage.ID);
                        NewPOSHelper.ExecuteClick(eventClickArgs);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Log.ErrorFormat("Error processing ExecuteClick: {0}", ex.ToString(), LogEventID.ProcessingMessage);
                    }
                    break;
            }
        }

        /// <summary>
        /// Records the title of the screen named by a screen number in the session, under
        /// ActualScreenTitle. Each guard below returns without changing the session: an empty
        /// number, no ScreenDb, a non-numeric ID or an unknown screen.
        /// </summary>
        public void StoreScreenTitle(string screenNumber)
        {
            if (string.IsNullOrWhiteSpace(screenNumber))
            {
                return;
            }

            ScreenDb screenDb = Global.Session.Get("ScreenDb") as ScreenDb;

            if (screenDb == null)
            {
                return;
            }

            // A number may carry two fields separated by "|", and then the second one is the
            // screen ID. For example "3|105" and "105" both look up screen 105, while "3|x" stores
            // nothing. Fields after the second are ignored.
            string[] fields = screenNumber.Split('|');

            if (!fields.Any())
            {
                return;
            }

            string screenId = fields.Length > 1 ? fields[1] : fields[0];

            int id;

            if (!int.TryParse(screenId, out id))
            {
                return;
            }

            Screen screen = screenDb.GetScreen(id);

            if (screen == null)
            {
                return;
            }

            string title = screen.Title;

            // The screen's title is stored as it is, whatever its value.
            Global.Session.Add("ActualScreenTitle", title);
        }
    }
}
