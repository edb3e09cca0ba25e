/*
 * Turns kiosk dialog messages into the event arguments used to show a dialog. Each static factory
 * parses one message format into message text, media names, analytics info and a list of buttons.
 * The formats are pipe and '@' separated strings, SyncMessage parameters or an XML document. Every
 * factory starts from the private constructor, so Buttons is an empty list until parsing fills it.
 * Most factories catch and log any parsing exception and return the partly filled instance instead
 * of throwing. Two factories run ForPickImage first and then adjust its result, and ForSimpleYesNo
 * builds its buttons through ParseYesNoButton.
 */
#region Dependencies

using SYROTO.Common;
using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;
using SYROTO.Common.Util;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

#endregion Dependencies

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// Holds what the dialog shows and how it reacts. Unless a factory changes them, DialogType is
    /// INFO and ShowImage is true.
    /// </summary>
    public class ShowDialogEventArgs : KioskEventArgs
    {
        #region Members

        /// <summary>
        /// The backing field defaults to INFO. In this file only ForAskForwardOrderToFC and
        /// ForSimpleYesNo set another type.
        /// </summary>
        public DialogType DialogType { get { return _dialogType; } set { _dialogType = value; } }
        public string Message { get; set; }
        public string WelcomeMessage { get; set; }
        public string Image { get; set; }
        public string Sound { get; set; }
        public string Video { get; set; }
        public List<DialogButton> Buttons { get; set; }
        /// <summary>
        /// Stays null unless ForShowMedia finds a Timeout entry.
        /// </summary>
        public int? TimeoutSeconds { get; set; }
        public bool ShowOrderSummary { get; set; }
        public bool ShowImage { get { return _showImage; } set { _showImage = value; } }
        /// <summary>
        /// In this file only ForShowMedia sets this, and only as its last step, so it is true only
        /// when that parse fully succeeds.
        /// </summary>
        public bool IgnoreBacodeReadings { get { return _ignoreBacodeReadings; } set { _ignoreBacodeReadings = value; } }
        /// <summary>
        /// Filled only by the SyncMessage overload of ForCardEvent, from its "Workflow" parameter.
        /// </summary>
        public string WorkflowOnClose { get; set; }
        /// <summary>
        /// Filled only by ForAskTableServiceIsRequiredByCustomer, from the label of the button it
        /// removes.
        /// </summary>
        public string ExplanationMessage { get; set; }
        public bool ShowExplanationMessage { get; set; }
        public AnalyticsEventArgs AnalyticsInfo { get; set; }
        /// <summary>
        /// Holds the text after the colon of field 6 of the first title segment in ForPickImage.
        /// </summary>
        public string UngatedScanMsg { get; set; }
        #endregion Members

        #region Private Members

        /// <summary>
        /// These are positions in the '@' split first segment of the title string in ForPickImage.
        /// Positions 1 to 3 are not read in this file.
        /// </summary>
        private const int TITLE_FIELD_LBL = 00;
        private const int TITLE_FIELD_LBL_COLOR = 01;
        private const int TITLE_FIELD_SCR_BG_COLOR = 02;
        private const int TITLE_FIELD_SCR_BORDER_COLOR = 03;
        private const int TITLE_FIELD_IMAGE_PNG = 04;
        private const int TITLE_FIELD_ANALYTICS_INFO = 05;
        private const int TITLE_FIELD_UNGATED_SCAN_MSG = 06;
        private const int TITLE_FIELD_ANALYTICS_PHASE2 = 07;

        private DialogType _dialogType = DialogType.INFO;
        private bool _showImage = true;
        private bool _ignoreBacodeReadings;

        /// <summary>
        /// Construction goes only through the factories. Buttons starts as an empty list, so
        /// callers can enumerate it even when parsing fails before any buttons are assigned.
        /// </summary>
        private ShowDialogEventArgs()
        {
            Buttons = new List<DialogButton>();
        }

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Reads the "Images" parameter as "label1|label2" and makes two buttons with response
        /// values "1" and "2". The "Msg" parameter supplies the translated message, with optional
        /// analytics JSON after a '|'. With Images "Yes" only, the first button is added and then
        /// imageParams[1] throws. The result keeps its message and one button, and the exception is
        /// logged.
        /// </summary>
        public static ShowDialogEventArgs ForBalloonDialog(SyncMessage message)
        {
            var result = new ShowDialogEventArgs();

            try
            {
                var images = message.Parameters.FirstOrDefault(p => p.Name == "Images");
                // A missing Images parameter makes images null, so this line throws before
                // anything is set. The logged result then has no message and an empty button list.
                var imageParams = images.Value.Split('|');

                var msg = message.Parameters.FirstOrDefault(p => p.Name == "Msg");
                var msgValues = msg?.Value.Split('|');
                // When there is no Msg parameter, Message becomes the empty string rather than
                // null.
                result.Message = (msgValues != null && msgValues.Count() > 0) ? msgValues[0].Translate_I18N() : string.Empty;

                result.SyncMessageID = message.ID;
                // This replaces the constructor's list. If the second button fails, the list holds
                // only the first.
                result.Buttons = new List<DialogButton>();
                result.AnalyticsInfo = (msgValues != null && msgValues.Count() > 1) ? AnalyticsEventArgs.FromJson(msgValues[1]) : null;

                result.Buttons.Add(new DialogButton
                {
                    Label = imageParams[0],
                    ResponseValue = "1"
                });

                result.Buttons.Add(new DialogButton
                {
                    Label = imageParams[1],
                    ResponseValue = "2"
                });
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a balloon dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return result;
        }

        /// <summary>
        /// The three parameters are independent and optional: a missing one leaves its property
        /// null. Message gets symbol translation, with a null value treated as empty.
        /// </summary>
        public static ShowDialogEventArgs ForCardEvent(SyncMessage message)
        {
            var result = new ShowDialogEventArgs();

            try
            {
                var msg = message.Parameters.FirstOrDefault(p => p.Name == "Msg");
                if (msg != null)
                {
                    result.Message = FormatHelper.TranslateSymbols(msg.Value ?? string.Empty);
                }

                var media = message.Parameters.FirstOrDefault(p => p.Name == "Media");
                if (media != null)
                {
                    result.Image = media.Value;
                }

                var workflowOnRemove = message.Parameters.FirstOrDefault(p => p.Name == "Workflow");
                if (workflowOnRemove != null)
                {
                    result.WorkflowOnClose = workflowOnRemove.Value;
                }
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a card insert/remove dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return result;
        }

        /// <summary>
        /// Same as the SyncMessage overload but reads no "Workflow" parameter, so WorkflowOnClose
        /// stays null.
        /// </summary>
        internal static ShowDialogEventArgs ForCardEvent(AsyncMessage message)
        {
            var result = new ShowDialogEventArgs();

            try
            {
                var msg = message.Parameters.FirstOrDefault(p => p.Name == "Msg");
                if (msg != null)
                {
                    result.Message = FormatHelper.TranslateSymbols(msg.Value ?? string.Empty);
                }

                var media = message.Parameters.FirstOrDefault(p => p.Name == "Media");
                if (media != null)
                {
                    result.Image = media.Value;
                }
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing an 'insert card' dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return result;
        }

        /// <summary>
        /// This overload has no try/catch, so an exception from TranslateSymbols reaches the
        /// caller.
        /// </summary>
        public static ShowDialogEventArgs ForCardEvent(string msg, string media)
        {
            return new ShowDialogEventArgs
            {
                Message = FormatHelper.TranslateSymbols(msg),
                Image = media
            };
        }

        public static ShowDialogEventArgs ForPickImage(string title, string images, string id)
        {
            var dialog = new ShowDialogEventArgs();

            try
            {
                dialog.SyncMessageID = id;

                //title|welcomemessage
                var titleFields = title.Split('|');

                //msg@image
                var firstTitleFields = titleFields[0].Split('@');
                // A title with no '@' still works: the whole first segment becomes Message.
                dialog.Message = firstTitleFields[TITLE_FIELD_LBL];
                //image is in png format
                if (firstTitleFields.Count() > TITLE_FIELD_IMAGE_PNG)
                {
                    dialog.Image = firstTitleFields[TITLE_FIELD_IMAGE_PNG]; //title image
                }

                // With no '|' in the title, WelcomeMessage is the empty string rather than null.
                if (titleFields.Length >= 2)
                {
                    var welcomeMsgFields = titleFields[1].Split('@');
                    dialog.WelcomeMessage = welcomeMsgFields[0]; //secondary title
                }
                else
                {
                    dialog.WelcomeMessage = string.Empty;
                }

                // The analytics JSON is parsed before the buttons are built because each button is
                // given its ScreenNameKey. The dialog message is passed along with the JSON.
                if (firstTitleFields.Count() > TITLE_FIELD_ANALYTICS_INFO)
                {
                    dialog.AnalyticsInfo = AnalyticsEventArgs.FromJson(firstTitleFields[TITLE_FIELD_ANALYTICS_INFO], dialog.Message);
                }

                if (firstTitleFields.Count() > TITLE_FIELD_UNGATED_SCAN_MSG)
                {
                    var ungatedScanMsg = firstTitleFields[TITLE_FIELD_UNGATED_SCAN_MSG];
                    if (!string.IsNullOrEmpty(ungatedScanMsg))
                    {
                        string[] lineUngatedScanMsg = ungatedScanMsg.Split(':');
                        // The field must look like "key:text", with the key matched
                        // case-insensitively. "UngatedScanMsgKey:Scan again" gives "Scan again",
                        // and only the text before any second colon is kept. A value with no colon
                        // throws at index 1, and the outer catch skips the rest, including the
                        // buttons.
                        if (!string.IsNullOrEmpty(lineUngatedScanMsg[0]) && lineUngatedScanMsg[0].ToLower().Equals("ungatedscanmsgkey") && !string.IsNullOrEmpty(lineUngatedScanMsg[1]))
                        {
                            dialog.UngatedScanMsg = lineUngatedScanMsg[1];
                        }
                        else
                        {
                            LogHelper.Log.ErrorFormat("Ungated scan Error. Unexpected value: {0}", ungatedScanMsg, LogEventID.COMMUNICATION);
                        }
                    }
                    else
                    {
                        LogHelper.Log.ErrorFormat("Ungated scan Error. titleFields[{0}] null or empty", TITLE_FIELD_UNGATED_SCAN_MSG, LogEventID.COMMUNICATION);
                    }
                }

                var imagesFields = images.Split('|');

                // Button positions are 1-based. The ScreenNameKey is null when no analytics info
                // was parsed.
                dialog.Buttons = imagesFields.Select((i, index) => new DialogButton(i, index + 1, dialog.AnalyticsInfo  == null ? null : dialog.AnalyticsInfo.ScreenNameKey)).ToList();

                if (titleFields.Length >= 2)
                {
                    var welcomeMsgFields = titleFields[1].Split('@');
                    dialog.WelcomeMessage = welcomeMsgFields[0]; //secondary title
                }

                // The value after the first colon of field 7 is handed to the analytics helper. A
                // field with no colon throws here, but by then the buttons and welcome message are
                // already set.
                if (firstTitleFields.Length > TITLE_FIELD_ANALYTICS_PHASE2)
                {
                    var conciergerKey = firstTitleFields[TITLE_FIELD_ANALYTICS_PHASE2];
                    var conciergerValue = conciergerKey.Split(':')[1];
                    NewPOSHelper.RaiseTrackAnalyticsIfScanError(conciergerValue);
                }
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a PickImage dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        /// <summary>
        /// Expects images as "imagePath@ConfirmLabel|CancelLabel". "img.png@Yes|No" gives Image
        /// "img.png" and the buttons [No (red, position 2), Yes (green, position 1)]. Neither
        /// button causes a transition.
        /// </summary>
        public static ShowDialogEventArgs ForYesNoPickImage(string title, string images, string id)
        {
            var dialog = new ShowDialogEventArgs();

            try
            {
                dialog.SyncMessageID = id;

                //FORMAT: imagePath@ConfirmTag|CancelTag
                var imageFields = images.Split('@');
                // The string must contain exactly one '@'. Otherwise the throw leaves Image unset
                // and Buttons as the empty list.
                if (imageFields.Count() != 2)
                {
                    throw new Exception(string.Format("YesNoPickImage Message not sending correct parameters: {0}", images));
                }

                dialog.Image = imageFields[0];

                var buttonFields = imageFields[1].Split('|');
                dialog.Buttons = buttonFields.Select((i, index) =>
                        new DialogButton(i, index + 1, null) {CausesTransition = false}).ToList();

                // With three labels the buttons are already assigned when this throws, so the
                // returned dialog keeps all three, uncolored and in their original order.
                if (dialog.Buttons.Count() != 2)
                {
                    throw new Exception(string.Format("YesNoPickImage Message dose not have two buttons: {0}", images));
                }

                dialog.Buttons[0].ForegroundColor = "green";
                dialog.Buttons[1].ForegroundColor = "red";

                // Colors are set before the reverse, so the red cancel button ends up first in the
                // list while keeping the position it was created with.
                dialog.Buttons.Reverse();
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a 'yes/no' PickImage dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        /// <summary>
        /// msgInfo is "text|analyticsJson", and images is a '|' list with one button per entry. The
        /// buttons get the screen name key, or "" when there is no analytics info, unlike the null
        /// that ForPickImage passes.
        /// </summary>
        public static ShowDialogEventArgs ForPromotionError(string msgInfo, string images, string id)
        {
            var dialog = new ShowDialogEventArgs();

            try
            {
                dialog.SyncMessageID = id;

                var msgInfoFields = msgInfo.Split('|');

                dialog.Message = FormatHelper.TranslateSymbols(msgInfoFields[0]);
                if (msgInfoFields.Count() > 1)
                {
                    dialog.AnalyticsInfo = AnalyticsEventArgs.FromJson(msgInfoFields[1]);
                }

                var imagesFields = images.Split('|');

                dialog.Buttons = imagesFields.Select((i, index) => new DialogButton(i, index + 1, dialog.AnalyticsInfo == null? "": dialog.AnalyticsInfo.ScreenNameKey)).ToList();

                // For buttons that carry their own analytics info, the category key and params are
                // overwritten with the dialog's, so every button reports under the dialog's
                // screen.
                foreach (DialogButton buttons in dialog.Buttons)
                {
                    if ((buttons.AnalyticsInfo != null) && (dialog.AnalyticsInfo != null))
                    {
                        buttons.AnalyticsInfo.EventCategoryKey = dialog.AnalyticsInfo.ScreenNameKey;
                        buttons.AnalyticsInfo.Params = dialog.AnalyticsInfo.Params;
                    }
                }
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a promotion error dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        /// <summary>
        /// Creates a ShowDialogEventArgs instance for a Sync Popup call.
        /// </summary>
        /// <param name="title">encoded args Title field.</param>
        /// <param name="buttons">encoded buttons to be parsed.</param>
        /// <param name="id">SyncMessageID.</param>
        /// <returns>ShowDialogEventArgs.</returns>
        public static ShowDialogEventArgs ForSyncPopup(string title, string buttons, string id, PopUpType layoutType)
        {
            var dialog = new ShowDialogEventArgs();
            try
            {
                dialog.SyncMessageID = id;

                /* Title Item1:Message Item2:AnalyticsInfo */
                string[] titleItems = title.Split('|');
                // Translation runs before symbol substitution. Analytics JSON after a '|' is
                // optional.
                dialog.Message = titleItems[0].Translate_I18N().TranslateSymbols();

                if (titleItems.Count() > 1)
                {
                    dialog.AnalyticsInfo = AnalyticsEventArgs.FromJson(titleItems[1]);
                }

                /* Buttons */
                var buttonsArray = buttons.Split('|');

                // In the Cancellable layout each field is "Title@Key=Value@...".
                // "OK@IsDefault=true|Back@IsCancel=true" gives OK as default button 1 and Back as
                // back button 2. Pairs without exactly one '=' are dropped. A repeated key or a
                // non-boolean value throws, which leaves Buttons as the empty list because ToList
                // never completes.
                if (layoutType == PopUpType.Cancellable)
                {
                    dialog.Buttons = buttonsArray
                        .Select(buttonField =>
                            new { ButtonField = buttonField, HasParameters = buttonField.Contains('@') })
                        .Select(tuple => 
                            new
                            {
                                Title = tuple.HasParameters ? tuple.ButtonField.Substring(0, tuple.ButtonField.IndexOf('@')) : tuple.ButtonField,
                                Parameters = tuple.HasParameters ? tuple.ButtonField.Split('@').Skip(1).Select(parameter => parameter.Split('=')).Where(parameterPair => parameterPair.Length == 2).ToDictionary(parameterPair => parameterPair[0], parameterPair => parameterPair[1]) : null
                            })
                        .Select((tuple, index) => {
                            DialogButton button = DialogButton.ForSyncPopup(tuple.Title.Translate_I18N().TranslateSymbols(), index + 1);
                            if (tuple.Parameters != null)
                            {
                                if (tuple.Parameters.ContainsKey("IsDefault"))
                                {
                                    button.IsDefault = bool.Parse(tuple.Parameters["IsDefault"]);
                                }
                                if (tuple.Parameters.ContainsKey("IsCancel"))
                                {
                                    button.IsBackButton = bool.Parse(tuple.Parameters["IsCancel"]);
                                }
                            }
                            return button;
                        }).ToList();
                }
                else if (layoutType == PopUpType.CallAssistance)
                {
                    // In the CallAssistance layout the fields are used raw, with no translation
                    // and no '@' parsing. Any other layout type leaves Buttons empty.
                    dialog.Buttons = buttonsArray
                        .Select((p, index) => DialogButton.ForSyncPopup(p, index + 1)).ToList();
                }
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a ForSyncPopup message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        /// <summary>
        /// Reuses ForPickImage parsing, then marks as the back button the last button whose Image
        /// is null or whitespace. If ForPickImage produced no buttons, none is marked.
        /// </summary>
        public static ShowDialogEventArgs ForAskForwardOrderToFC(string title, string images, string id)
        {
            var dialog = ForPickImage(title, images, id);
            dialog.DialogType = DialogType.ASK_FORWARD_ORDER_TO_FC;

            try
            {
                if (dialog.Buttons.Any(b => String.IsNullOrWhiteSpace(b.Image)))
                {
                    dialog.Buttons.Last(b => String.IsNullOrWhiteSpace(b.Image)).IsBackButton = true;
                }
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a 'forward order to front counter' dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        public static ShowDialogEventArgs ForShowMedia(SyncMessage message, XDocument messageXml)
        {
            var result = new ShowDialogEventArgs();

            try
            {
                result.SyncMessageID = message.ID;

                var imagesElement = messageXml.XPathSelectElement("Event/Parameter[@name='Images']");
                if (imagesElement == null)
                {
                    throw new Exception("ShowDialogEventArgs.ForShowMedia requires Event/Parameter/Images element.");
                }

                var imagesValueAttribute = imagesElement.Attribute("value");
                if (imagesValueAttribute == null)
                {
                    throw new Exception("ShowDialogEventArgs.ForShowMedia requires 'value' attribute of Parameter element.");
                }

                var messageElement = messageXml.XPathSelectElement("Event/Parameter[@name='Msg']");
                if (messageElement == null)
                {
                    throw new Exception("ShowDialogEventArgs.ForShowMedia requires Event/Parameter/Msg element.");
                }

                var messageValueAttribute = messageElement.Attribute("value");
                if (messageValueAttribute == null)
                {
                    throw new Exception("ShowDialogEventArgs.ForShowMedia requires 'value' attribute of Msg element.");
                }

                string[] parameters = imagesValueAttribute.Value.Split(new char[] { '|' });
                // Empty parts are removed before counting, and entries with fewer than two parts
                // are dropped. In "a@b@c" only "b" is kept as the value of "a". A repeated name
                // makes ToDictionary throw, which ends the parse.
                var parameterTable = parameters.Select(parameter => parameter.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries)).Where(parameterParts => parameterParts.Length >= 2).ToDictionary(parameterParts => parameterParts[0], parameterParts => parameterParts[1]);
                result.Image = parameterTable.ContainsKey("ImageName") ? parameterTable["ImageName"] : null;
                result.Sound = parameterTable.ContainsKey("SoundName") ? parameterTable["SoundName"] : null;
                result.Video = parameterTable.ContainsKey("VideoName") ? parameterTable["VideoName"] : null;
                // A non-numeric Timeout makes Convert.ToInt32 throw, so the media names above are
                // kept but message, analytics and barcode flag are not.
                result.TimeoutSeconds = parameterTable.ContainsKey("Timeout") ? Convert.ToInt32(parameterTable["Timeout"]) : (int?) null;

                // The "Value" entry in Images wins. The Msg attribute is the fallback when that
                // entry is missing or yields only whitespace.
                result.Message = (parameterTable.ContainsKey("Value") ? parameterTable["Value"] : null).TranslateSymbols();
                if (String.IsNullOrWhiteSpace(result.Message))
                {
                    result.Message = messageValueAttribute.Value.TranslateSymbols();
                }

                result.AnalyticsInfo = parameterTable.ContainsKey("AnalyticsInfo") ? AnalyticsEventArgs.FromJson(parameterTable["AnalyticsInfo"], result.Message) : null;
                result.IgnoreBacodeReadings = true;
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a 'show media' dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return result;
        }

        /// <summary>
        /// A name like "Label@NO_TRANSITION" gives a translated "Label" that causes no transition,
        /// and any other suffix causes one. A name without '@' is translated whole, and "MSG_YES"
        /// or "MSG_NO" also colors the button green or red. The parameter value becomes the
        /// response. Errors are rethrown wrapped, so ForSimpleYesNo's catch logs them.
        /// </summary>
        private static DialogButton ParseYesNoButton(WorkflowParameter param)
        {
            try
            {
                string[] mmsgparam = param.Name.Split('@');
                if (mmsgparam.Count() > 1)
                {
                    return new DialogButton
                    {
                        Label = mmsgparam[0].Translate_I18N(),
                        CausesTransition = mmsgparam[1].ToUpper() != "NO_TRANSITION",
                        ResponseValue = param.Value
                    };
                }
                else 
                {
                    string msgcolor = null;
                    if (mmsgparam[0] == "MSG_YES")
                        msgcolor = "green";
                    else if (mmsgparam[0] == "MSG_NO")
                        msgcolor = "red";

                    return new DialogButton
                    {
                        Label = param.Name.Translate_I18N (),
                        CausesTransition = true,
                        ResponseValue = param.Value,
                        ForegroundColor = msgcolor
                    };
                }
            }

            catch (Exception e)
            {
                throw new Exception("Error parsing a yes/no dialog button: " + e.ToString());
            }
        }

        /// <summary>
        /// The "Msg" value has every "HTML:;" removed before symbol translation. The code
        /// "CSO_MSG_TIME_OUT_ORDER" switches the type to CSO_TIMEOUT.
        /// </summary>
        public static ShowDialogEventArgs ForSimpleYesNo(SyncMessage message)
        {
            var result = new ShowDialogEventArgs();

            try
            {
                result.SyncMessageID = message.ID;

                if(message.Parameters.Where(p => p.Name == "Msg").FirstOrDefault() != null)
                    result.Message = message.Parameters.Where(p => p.Name == "Msg").First().Value.Replace("HTML:;","").TranslateSymbols();

                if (message.Parameters.Any(p => p.Name == "Code"))
                {
                    var code = message.Parameters.First(p => p.Name == "Code").Value;
                    if (code == "CSO_MSG_TIME_OUT_ORDER")
                    {
                        result.DialogType = DialogType.CSO_TIMEOUT;
                    }
                }
                
                // Buttons follow the order of the BUTTON parameters. If one fails to parse, ToList
                // never completes and Buttons stays the empty list.
                result.Buttons = message.Parameters
                                                .Where(p => p.Type == "BUTTON")
                                                .Select(ParseYesNoButton)
                                                .ToList();
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a simple yes/no dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return result;
        }

        /// <summary>
        /// Built from fixed translated keys: one enabled OK button that causes no transition, and
        /// no SyncMessageID.
        /// </summary>
        public static ShowDialogEventArgs ForBarCodeServiceDown()
        {
            var result = new ShowDialogEventArgs();

            try
            {
                result.Message = I18NKeys.BARCODE_SERVICE_DOWN.Translate_I18N();
                result.Buttons = new List<DialogButton>() { 
                        new DialogButton { Label = I18NKeys.OK.Translate_I18N(), Enabled = true , CausesTransition = false}
                    };
            }

            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception creating a 'barcode service down' dialog: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return result;
        }

        /// <summary>
        /// The title goes to WelcomeMessage, not Message. The buttons follow the same exactly-two,
        /// green then red, reversed pattern as ForYesNoPickImage, with no image part.
        /// </summary>
        public static ShowDialogEventArgs ForLegalDisclaimer(string title, string images, string id)
        {
            var dialog = new ShowDialogEventArgs();

            try
            {
                dialog.SyncMessageID = id;
                dialog.WelcomeMessage = title;

                var imageFields = images.Split('|');

                dialog.Buttons = imageFields.Select((i, index) =>
                        new DialogButton(i, index + 1, null) { CausesTransition = false }).ToList();

                if (dialog.Buttons.Count() != 2)
                {
                    throw new Exception(string.Format("ForLegalDisclaimer Message does not have two buttons: {0}", images));
                }

                dialog.Buttons[0].ForegroundColor = "green";
                dialog.Buttons[1].ForegroundColor = "red";

                dialog.Buttons.Reverse();
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a 'yes/no' Legal Disclaimer dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        /// <summary>
        /// The title becomes WelcomeMessage and parameters becomes Message. Any number of buttons
        /// is accepted, each with its Label set to the raw field text after construction.
        /// </summary>
        public static ShowDialogEventArgs ForLocalPromotionRedeemTimeRestriction(string title, string images, string id, string parameters)
        {
            var dialog = new ShowDialogEventArgs();

            try
            {
                dialog.SyncMessageID = id;
                dialog.WelcomeMessage = title;
                dialog.Message = parameters;

                var imageFields = images.Split('|');

                dialog.Buttons = imageFields.Select((i, index) =>
                        new DialogButton(i, index + 1, null) { Label = imageFields[index] }).ToList();
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a time restrictions' local promotion redeem dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }

        public static ShowDialogEventArgs ForAskTableServiceIsRequiredByCustomer(string title, string images, string id)
        {
            // If ForPickImage produced no buttons, Last throws. The catch logs it and leaves
            // ExplanationMessage unset.
            var dialog = ForPickImage(title, images, id);
            try
            {
                // Because in backend it doesn't help to modify the number of fields in the image field of the dialog messsage, 
                // this hack is invoked: we add a dummy button and we get its label to pass the table service verification message
                var buttonToRemove = dialog.Buttons.Last();
                dialog.Buttons.Remove(buttonToRemove);
                dialog.ExplanationMessage = buttonToRemove.Label;
                // For images "a.png|b.png|Please confirm", two buttons remain and the explanation
                // is the label of the removed third one. An empty label hides the explanation.
                dialog.ShowExplanationMessage = !String.IsNullOrEmpty(buttonToRemove.Label);
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a 'for ask table service is required by customer' dialog message: {0}", e.ToString(), LogEventID.COMMUNICATION);
            }

            return dialog;
        }
        #endregion Public Methods

    }
}
