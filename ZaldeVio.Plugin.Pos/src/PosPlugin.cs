using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZaldeVio.Contracts.Pos;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Messages;
using ZaldeVio.Contracts.Pos.Models.Dialogs;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ButtonPickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Message;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PrintPreview;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ScPwdDiscount;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TabView;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript;
using ZaldeVio.Contracts.Pos.Models.MessageAreas;
using ZaldeVio.Contracts.Pos.Models.Numpad;
using ZaldeVio.Contracts.Pos.Models.Pinpad;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.Pos.Models.Screens.DraviDex;
using ZaldeVio.Contracts.Pos.Models.Screens.Mobile;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;
using ZaldeVio.Contracts.Pos.Models.Screens.RecallByPreview;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad;
using ZaldeVio.Contracts.Pos.UI;
using ZaldeVio.Contracts.Pos.UI.Messages;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.ButtonPickList;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.Detail;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.Message;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.PickList;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.PrintPreview;
using ZaldeVio.Contracts.Pos.UI.Messages.NumpadMessages;
using ZaldeVio.Contracts.Pos.UI.Messages.PindpadMessages;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.EmergencyRollback;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.FloatingScreen;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.LanrarelScreen;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MessageAreaMessages;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MobileRecall;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.OutageScreen;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ProductTaggingDialog;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScPwdDiscount;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScreenGrillPanel;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScreenNumpad;
using ZaldeVio.Contracts.Pos.UI.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.UI.Models.Dialogs.PickList;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.PanelIndicator;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.RecallByPreview;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using Newtonsoft.Json.Linq;
using Db = ZaldeVio.Contracts.ScreenDb.Model;
using DoubleCrew = ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew.DoubleCrew;
using DoubleCrewCarImage = ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew.DoubleCrewCarImage;
using GenericCounterData = ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew.GenericCounterData;
using Screen = ZaldeVio.Contracts.Pos.Models.Screens.Screen;
using TitleBar = ZaldeVio.Contracts.Pos.Models.TitleBar.TitleBar;

namespace ZaldeVio.Plugin.Pos
{
    /// <summary>
    /// The terminal's UI service: 100 (ZaldeVio.Drivers.Pos.Ui) sends it the NP6 core's screen commands, and it
    /// publishes each to the terminal's UI as a message on the hub (topic PosUiMessages). Screens are the screen
    /// database's (screen.xml in the data folder: a Screen element per screen, a Button element per button and Action
    /// elements with Parameter elements, their attributes named after the ScreenDb model's properties). A dialog call
    /// waits for the UI's answer: a PosDialogResponseMessage on PosMessages, DialogButtonAction or ResolveDialog.
    /// </summary>
    [Export(typeof(IPos))]
    public class PosPlugin : PosBase
    {
        private const string ScreenFile = "screen.xml";
        /// <summary>How the UI messages carry a time.</summary>
        private const string UiTimeFormat = "yyyy-MM-ddTHH:mm:ss.fff";

        private readonly object _sync = new object();
        private Dictionary<int, Screen> _screens = new Dictionary<int, Screen>();
        private readonly Dictionary<string, string> _dynamicProperties = new Dictionary<string, string>();
        private Screen _screen;
        private Screen _floatingScreen;
        private UiPanelIndicatorMessage _indicator;
        private SalesPanel _salesPanel;
        private RecallByPreview _recallByPreview;
        private bool _recallByPreviewDetails;
        private ScreenGrillPanel _grillPanel;
        private MessageDialog _messageDialog;
        private DetailDialog _detailDialog;
        private TaskCompletionSource<DialogResponse> _dialog = new TaskCompletionSource<DialogResponse>();
        private TaskCompletionSource<ScreenNumpadResponse> _screenNumpad = new TaskCompletionSource<ScreenNumpadResponse>();

        public PosPlugin()
        {
            Logger = EmptyLogger.Instance;
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        private string Node => PluginContext.NodeName;

        /// <summary>The POS number, when the service's logical name is one.</summary>
        private int PosId => int.TryParse(PluginContext.ServiceLogicalName, out var posId) ? posId : 0;

        public override void OnStart()
        {
            var path = Path.Combine(SystemProperties.Get(DefaultSystemProperties.DataFolder), ScreenFile);
            if (File.Exists(path))
            {
                _screens = XElement.Load(path).Elements("Screen").Select(ReadScreen)
                    .GroupBy(s => s.Number).ToDictionary(g => g.Key, g => new Screen(g.Last(), null));
            }
            Logger.WriteDebug("{0} screens read from {1}.".Fmt(_screens.Count, path));
            _indicator = new UiPanelIndicatorMessage(Node, PosId);
            // One subscription to the topic (a second one of the plugin's would replace it): the UI's answers to a dialog.
            MessageHub.Subscribe<JObject>(PosMessageBase.Topic, new { NodeName = Node }, m =>
            {
                var subTopic = (string)m["SubTopic"];
                if (subTopic == PosDialogResponseMessage.SubTopic) _dialog.TrySetResult(m["DialogResponse"].ToObject<DialogResponse>());
                else if (subTopic == PosScreenNumpadResponseMessage.SubTopic) _screenNumpad.TrySetResult(m["Response"].ToObject<ScreenNumpadResponse>());
            });
        }

        public override void OnUnload()
        {
            MessageHub.Unsubscribe(PosMessageBase.Topic);
        }

        #region Screen database

        private static Db.Screen ReadScreen(XElement element)
        {
            var screen = Read<Db.Screen>(element);
            screen.Actions = new HashSet<Db.Action>(element.Elements("Action").Select(ReadAction));
            screen.Buttons = element.Elements("Button").Select(b =>
            {
                var button = Read<Db.Button>(b);
                button.Actions = new HashSet<Db.Action>(b.Elements("Action").Select(ReadAction));
                return button;
            }).ToList();
            return screen;
        }

        private static Db.Action ReadAction(XElement element)
        {
            var action = Read<Db.Action>(element);
            action.Parameters = element.Elements("Parameter").Select(Read<Db.Parameter>).ToList();
            return action;
        }

        /// <summary>Sets each attribute on the property of its name.</summary>
        private static T Read<T>(XElement element) where T : new()
        {
            var value = new T();
            foreach (var attribute in element.Attributes())
            {
                var property = typeof(T).GetProperty(attribute.Name.LocalName);
                if (property == null) continue;
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(value, Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture));
            }
            return value;
        }

        private Screen FindScreen(int number)
        {
            if (_screens.TryGetValue(number, out var screen)) return screen;
            Logger.WriteDebug("Screen {0} is not in the screen database.".Fmt(number));
            return null;
        }

        #endregion

        #region Screens

        public override void Initialize()
        {
            Publish(new UiPosConnection(Node, PosId, true));
        }

        public override void KeepAlive()
        {
        }

        public override void ShowScreen(int screenNumber)
        {
            lock (_sync)
            {
                _screen = FindScreen(screenNumber);
                PublishScreen();
            }
        }

        public override void ShowFloatingScreen(int floatingScreenNumber)
        {
            lock (_sync)
            {
                _floatingScreen = FindScreen(floatingScreenNumber);
                PublishFloatingScreen();
            }
        }

        public override void CloseFloatingScreen()
        {
            lock (_sync)
            {
                _floatingScreen = null;
                Publish(new UiFloatingScreenMessage(Node, PosId) { Visible = false });
            }
        }

        public override IEnumerable<string> GetScreenProducts(int screenNumber)
        {
            var screen = FindScreen(screenNumber);
            return screen == null ? new List<string>() : screen.ValidVisibleButtons.Select(b => b.ProductCode)
                .Where(code => !string.IsNullOrEmpty(code)).Distinct().ToList();
        }

        public override void SetScreenButtonProperties(ScreenButtonProperties screenButtonProperties)
        {
            SetScreenButtonsProperties(new[] { screenButtonProperties });
        }

        public override void SetScreenButtonsProperties(IEnumerable<ScreenButtonProperties> screenButtonsProperties)
        {
            lock (_sync)
            {
                if (_screen == null) return;
                screenButtonsProperties.Each(p => Apply(p, Button(_screen, p.Number)));
                PublishScreen();
            }
        }

        public override void SetFloatingScreenButtonProperties(ScreenButtonProperties screenButtonProperties)
        {
            SetFloatingScreenButtonsProperties(new[] { screenButtonProperties });
        }

        public override void SetFloatingScreenButtonsProperties(IEnumerable<ScreenButtonProperties> screenButtonsProperties)
        {
            lock (_sync)
            {
                if (_floatingScreen == null) return;
                screenButtonsProperties.Each(p => Apply(p, Button(_floatingScreen, p.Number)));
                PublishFloatingScreen();
            }
        }

        public override void SetScreenButtonsState(IEnumerable<ScreenButtonStateWrapper> screenButtonsState)
        {
            lock (_sync)
            {
                foreach (var state in screenButtonsState)
                {
                    var screen = FindScreen(state.ScreeNumber);
                    if (screen != null) Button(screen, state.ButtonNumber).State = state.State;
                }
                PublishScreen();
                PublishFloatingScreen();
            }
        }

        public override void ShowPricesOnScreen(IEnumerable<ShowPriceProperties> showPriceProperties)
        {
            lock (_sync)
            {
                SetPrices(_screen, showPriceProperties);
                PublishScreen();
            }
        }

        public override void ShowPricesOnFloatingScreen(IEnumerable<ShowPriceProperties> showPriceProperties)
        {
            lock (_sync)
            {
                SetPrices(_floatingScreen, showPriceProperties);
                PublishFloatingScreen();
            }
        }

        public override void HidePrices()
        {
            lock (_sync)
            {
                new[] { _screen, _floatingScreen }.Where(s => s != null).SelectMany(s => s.Buttons).Each(b => b.Price = null);
                PublishScreen();
                PublishFloatingScreen();
            }
        }

        /// <summary>The key is the placeholder ("{$Name}") that button texts show in place of its value.</summary>
        public override void SetDynamicProperty(DynamicProperty dynamicProperty)
        {
            lock (_sync)
            {
                _dynamicProperties[dynamicProperty.PropertyKey] = dynamicProperty.Value;
                PublishScreen();
                PublishFloatingScreen();
            }
        }

        public override void ExecuteAction(Db.Action action)
        {
            var message = new PosExecuteActionMessage(Node, PosId) { Action = action.Name, Type = action.Type };
            action.Parameters.Each(p => message.Parameters[p.Name] = p.Value);
            Publish(message);
        }

        private static void SetPrices(Screen screen, IEnumerable<ShowPriceProperties> prices)
        {
            if (screen == null) return;
            foreach (var price in prices)
                screen.Buttons.Where(b => b.ProductCode == price.ProductCode).Each(b => b.Price = price.Price);
        }

        private static ScreenButton Button(Screen screen, int number)
        {
            var button = screen.Buttons.FirstOrDefault(b => b.Number == number);
            if (button == null)
            {
                button = new ScreenButton { Number = number, Visible = true };
                screen.Buttons.Add(button);
            }
            return button;
        }

        private static void Apply(ScreenButtonProperties p, ScreenButton b)
        {
            if (!string.IsNullOrEmpty(p.ProductCode)) b.ProductCode = p.ProductCode;
            if (p.ColSpan > 0) b.ColSpan = p.ColSpan;
            if (p.RowSpan > 0) b.RowSpan = p.RowSpan;
            Set(p.Visible, v => b.Visible = v);
            Set(p.Text, v => b.Text = v);
            Set(p.FontColor, v => b.FontColor = v);
            Set(p.FontColorClicked, v => b.FontColorClicked = v);
            Set(p.Image, v => b.Image = v);
            Set(p.ImageClicked, v => b.ImageClicked = v);
            Set(p.ImageOverlay, v => b.ImageOverlay = v);
            Set(p.BackgroundColor, v => b.BackgroundColor = v);
            Set(p.BackgroundColorClicked, v => b.BackgroundColorClicked = v);
            Set(p.FontSize, v => b.Font.Size = v);
            Set(p.FontStyle, v => b.Font.Style = v);
            Set(p.FontWeight, v => b.Font.Weight = v);
            Set(p.FontDecoration, v => b.Font.Decoration = v);
            Set(p.FontFamily, v => b.Font.Family = v);
            Set(p.Price, v => b.Price = v);
            Set(p.Pressed, v => b.Pressed = v);
            Set(p.Disable, v => b.Disable = v);
            Set(p.Actions, v => b.Actions = v);
            Set(p.Languages, v => b.Languages = v);
            Set(p.Outage, v => b.Outage = v);
            Set(p.Reverse, v => b.Reverse = v);
            Set(p.OutageMode, v => b.OutageMode = v);
        }

        private static void Set<T>(Optional<T> value, Action<T> set)
        {
            if (value.WasSet) set(value.Value);
        }

        private void PublishScreen()
        {
            if (_screen != null) Publish(ScreenMessage(_screen));
        }

        private void PublishFloatingScreen()
        {
            if (_floatingScreen == null) return;
            var message = new UiFloatingScreenMessage(Node, PosId) { Visible = true, Number = _floatingScreen.Number, Type = _floatingScreen.Type };
            _floatingScreen.ValidVisibleButtons.Select(ToUi).Each(b => message.Buttons.Add(b));
            Publish(message);
        }

        private UiScreenMessage ScreenMessage(Screen screen)
        {
            var message = new UiScreenMessage(Node, PosId)
            {
                Number = screen.Number, Type = screen.Type, Title = screen.Title, BackgroundImage = screen.BackgroundImage
            };
            screen.ValidVisibleButtons.Select(ToUi).Each(b => message.Buttons.Add(b));
            return message;
        }

        private UiScreenButton ToUi(ScreenButton b)
        {
            return b == null ? null : new UiScreenButton
            {
                Number = b.Number, ColSpan = b.ColSpan, RowSpan = b.RowSpan, Text = WithDynamicProperties(b.Text), Font = b.Font,
                FontColor = b.FontColor, FontColorClicked = b.FontColorClicked, BgColor = b.BackgroundColor, BgColorClicked = b.BackgroundColorClicked,
                Image = b.Image, ImageClicked = b.ImageClicked, Price = b.Price, KeyScan = b.KeyScan, KeyModifiers = b.KeyModifiers,
                SoundClicked = b.SoundClicked, Disable = b.Disable, Pressed = b.Pressed, Visible = b.Visible, ImageOverlay = b.ImageOverlay,
                Outage = b.Outage, OutageModeButtonDisabled = b.OutageModeButtonDisabled, ProductCode = b.ProductCode, OutageMode = b.OutageMode
            };
        }

        private string WithDynamicProperties(string text)
        {
            return text == null ? null : _dynamicProperties.Aggregate(text, (t, p) => t.Replace(p.Key, p.Value));
        }

        #endregion

        #region Screen numpad

        public override void ActivateScreenNumpadAsync(ScreenNumpad screenNumpad)
        {
            Publish(ScreenNumpadMessage(screenNumpad, true));
        }

        public override ScreenNumpadResponse ActivateScreenNumpad(ScreenNumpad screenNumpad)
        {
            var pending = _screenNumpad = new TaskCompletionSource<ScreenNumpadResponse>();
            Publish(ScreenNumpadMessage(screenNumpad, true));
            return pending.Task.Result;
        }

        public override void DeactivateScreenNumpad()
        {
            Publish(ScreenNumpadMessage(new ScreenNumpad(), false));
            _screenNumpad.TrySetResult(new ScreenNumpadResponse { Command = ScreenNumpadCommand.Cancel });
        }

        private UiScreenNumpadMessage ScreenNumpadMessage(ScreenNumpad numpad, bool active)
        {
            return new UiScreenNumpadMessage(Node, PosId)
            {
                Active = active, TopLeftDisplay = numpad.TopLeftDisplay?.Value, TopRightDisplay = numpad.TopRightDisplay?.Value,
                BottomLeftDisplay = numpad.BottomLeftDisplay?.Value, BottomRightDisplay = numpad.BottomRightDisplay?.Value,
                CurrencySymbol = numpad.CurrencySymbol?.Value
            };
        }

        #endregion

        #region Panel indicator

        public override void SetStatus(Status status) => Indicator(i => i.OperationIcon = status);

        public override void SetQuantity(int quantity) => Indicator(i => i.Quantity = quantity.ToString(CultureInfo.InvariantCulture));

        public override void ClearQuantity() => Indicator(i => i.Quantity = null);

        public override void StartOrderTime(DateTime startTime, int alertThreshold) =>
            Indicator(i => i.OrderTime = new UiOrderTimerIndicator { StartTime = startTime.ToString(UiTimeFormat), AlertThreshold = alertThreshold });

        public override void StopOrderTime() => Indicator(i => i.OrderTime = null);

        public override void SetOrderMemory(string orderMemory) => Indicator(i => i.OrderMemory = orderMemory);

        public override void SetOperatorName(string operatorName) => Indicator(i => i.Operator = operatorName);

        public override void SetDimension(string dimension) => Indicator(i => i.Dimension = dimension);

        public override void SetTerminalId(string terminalId) => Indicator(i => i.TerminalId = terminalId);

        public override void SetOperationMode(string operationMode) => Indicator(i => i.PodMode = operationMode);

        public override void SetStoredOrders(int storedOrders) => Indicator(i => i.StoredOrders = storedOrders.ToString(CultureInfo.InvariantCulture));

        public override void SetCashDrawerStatus(string cashDrawerStatus) => Indicator(i => i.CashDrawerStatus = cashDrawerStatus);

        public override void SetMessage(string message, bool isAlert) => Indicator(i => i.Message = new UiMessageIndicator { Text = message, IsAlert = isAlert });

        /// <summary>The panel keeps every indicator: each change publishes all of them.</summary>
        private void Indicator(Action<UiPanelIndicatorMessage> set)
        {
            lock (_sync)
            {
                set(_indicator);
                Publish(_indicator);
            }
        }

        #endregion

        #region Dialogs

        public override DialogResponse ShowMessageDialog(MessageDialog messageDialog)
        {
            _messageDialog = messageDialog;
            try
            {
                return Dialog(new UiMessageDialogMessage(Node, PosId) { Message = messageDialog.Message, Buttons = messageDialog.Buttons }, messageDialog.Timeout);
            }
            finally
            {
                _messageDialog = null;
            }
        }

        public override MessageDialog GetMessageDialog() => _messageDialog;

        public override void UpdateMessageDialog(MessageDialog messageDialog)
        {
            if (_messageDialog == null) return;
            _messageDialog = messageDialog;
            Publish(new UiMessageDialogMessage(Node, PosId) { Message = messageDialog.Message, Buttons = messageDialog.Buttons });
        }

        public override DialogResponse ShowButtonPickListDialog(ButtonPickListDialog buttonPickListDialog)
        {
            return Dialog(new UiButtonPickListDialogMessage(Node, PosId)
            {
                Message = buttonPickListDialog.Message, Title = buttonPickListDialog.Title, Buttons = buttonPickListDialog.Buttons
            }, buttonPickListDialog.Timeout);
        }

        public override DialogResponse ShowPickListDialog(PickListDialog pickListDialog)
        {
            return Dialog(new UiPickListDialogMessage(Node, PosId)
            {
                Message = pickListDialog.Message, Buttons = pickListDialog.Buttons, AllowMultipleSelection = pickListDialog.AllowMultipleSelection,
                AllowHorizontalScroll = pickListDialog.AllowHorizontalScroll,
                Options = pickListDialog.Options.Select(o => new UiPickListDialogOption { Value = o.Value, IsSelected = o.IsSelected, IsSelectable = o.IsSelectable }).ToList()
            }, pickListDialog.Timeout);
        }

        public override DialogResponse ShowDetailDialog(DetailDialog detailDialog)
        {
            _detailDialog = detailDialog;
            try
            {
                return Dialog(DetailDialogMessage(detailDialog), detailDialog.Timeout);
            }
            finally
            {
                _detailDialog = null;
            }
        }

        public override void UpdateDetailDialogOptionDetail(int optionIndex, TextContainer detail)
        {
            var dialog = _detailDialog;
            if (dialog == null) return;
            dialog.UpdateOptionDetail(optionIndex, detail);
            var message = DetailDialogMessage(dialog);
            message.Detail = detail;
            Publish(message);
        }

        private UiDetailDialogMessage DetailDialogMessage(DetailDialog dialog)
        {
            return new UiDetailDialogMessage(Node, PosId)
            {
                Type = dialog.Type, Title = dialog.Title, Info = dialog.Info, Buttons = dialog.Buttons, AllowMultipleSelection = dialog.AllowMultipleSelection,
                AllowHorizontalScroll = dialog.AllowHorizontalScroll, Detail = dialog.Options.Where(o => o.IsSelected).Select(o => o.Detail).LastOrDefault(),
                Options = dialog.Options.Select(o => new UiDetailDialogOption { Left = o.Left, Right = o.Right, IsSelected = o.IsSelected, IsSelectable = o.IsSelectable }).ToList()
            };
        }

        public override DialogResponse ShowPrintPreviewDialog(PrintPreviewDialog printPreviewDialog)
        {
            return Dialog(new UiPrintPreviewDialogMessage(Node, PosId) { Message = printPreviewDialog.Message, Buttons = printPreviewDialog.Buttons },
                printPreviewDialog.Timeout);
        }

        public override void CloseDialog()
        {
            Publish(new UiCloseDialogMessage(Node, PosId));
            _dialog.TrySetResult(Response(DialogResponseTrigger.Closed));
        }

        public override void DialogButtonAction(int buttonIndex, IEnumerable<int> selectedOptionsIndexes)
        {
            _dialog.TrySetResult(new DialogResponse
            {
                Trigger = DialogResponseTrigger.ButtonPressed, ButtonIndex = buttonIndex, SelectedOptionsIndexes = selectedOptionsIndexes ?? new List<int>()
            });
        }

        public override void ResolveDialog(DialogResponse dialogResponse)
        {
            if (_dialog.TrySetResult(dialogResponse)) Publish(new UiCloseDialogMessage(Node, PosId));
        }

        /// <summary>
        /// Shows the dialog and waits for its answer; past its timeout (none when unset or not positive) the answer is a
        /// timeout and the UI is told to close the dialog.
        /// </summary>
        private DialogResponse Dialog(UiMessageBase message, TimeSpan? timeout)
        {
            var pending = _dialog = new TaskCompletionSource<DialogResponse>();
            Publish(message);
            if (!pending.Task.Wait(timeout > TimeSpan.Zero ? timeout.Value : Timeout.InfiniteTimeSpan) && pending.TrySetResult(Response(DialogResponseTrigger.Timeout)))
            {
                Publish(new UiCloseDialogMessage(Node, PosId));
            }
            return pending.Task.Result;
        }

        private static DialogResponse Response(DialogResponseTrigger trigger)
        {
            return new DialogResponse { Trigger = trigger, SelectedOptionsIndexes = new List<int>() };
        }

        // The contracts carry no message for the UI's answer to the numpad, pinpad and the dialogs below: each is shown
        // and the call returns no answer, which 100 reads as cancelled.

        public override NumpadResponse ShowNumpad(Numpad numpad)
        {
            Publish(new UiNumpadMessage(Node, PosId) { Visible = true, Display = numpad.Display, Message = numpad.Message, HasValue = !string.IsNullOrEmpty(numpad.Display?.Value) });
            return null;
        }

        public override PinpadResponse ShowPinpad(Pinpad pinpad)
        {
            Publish(new UiPimpadMessage(Node, PosId) { Visible = true, Display = pinpad.Display, Message = pinpad.Message, HasValue = !string.IsNullOrEmpty(pinpad.Display?.Value) });
            return null;
        }

        public override EmergencyRollbackResponse ShowEmergencyRollback(EmergencyRollbackDialog d)
        {
            Publish(new UiEmergencyRollback(Node, PosId)
            {
                Title = d.Title, WarningText = d.WarningText, RollBackButtonTitle = d.RollBackButtonTitle, RollBackText = d.RollBackText,
                StoreWideRollBackButtonTitle = d.StoreWideRollBackButtonTitle, StoreWideRollBackText = d.StoreWideRollBackText,
                CloseButtonTitle = d.CloseButtonTitle, CloseText = d.CloseText, CancelButtonTitle = d.CancelButtonTitle, CancelText = d.CancelText
            });
            return null;
        }

        public override ScPwdDialogResponse ShowScPwdDialog(ScPwdDialog scPwdDialog)
        {
            Publish(new UiScPwdDiscount(Node, PosId) { ScPwdDialogMode = scPwdDialog.Mode });
            return null;
        }

        public override ProductTaggingDialogResponse ShowProductTaggingDialog(ProductTaggingDialog dialog)
        {
            Publish(new UiProductTaggingDialog(Node, PosId) { Mode = dialog.Mode, Items = dialog.Items });
            return null;
        }

        public override EditOutageDialogResponse ShowEditOutageDialog(EditOutageDialog dialog)
        {
            Publish(new UiEditOutageDialogMessage(Node, PosId) { Title = dialog.Title, SelectedDisplayType = dialog.SelectedDisplayType, SelectedMessage = dialog.SelectedMessage });
            return null;
        }

        /// <summary>No UI message shows these two.</summary>
        public override TestScriptDialogResponse ShowTestScriptDialog(TestScriptDialog dialog) => null;

        public override TabWaveDialogResponse ShowTabWaveDialog(TabWaveDialog dialog) => null;

        #endregion

        #region Panels

        public override void SetSalesPanel(SalesPanel salesPanel)
        {
            _salesPanel = salesPanel;
            PublishSalesPanel();
        }

        public override void ToggleSalesPanelPosition()
        {
            if (_salesPanel == null) return;
            _salesPanel.Position = _salesPanel.Position == SalesPanelPosition.Left ? SalesPanelPosition.Right : SalesPanelPosition.Left;
            PublishSalesPanel();
        }

        private void PublishSalesPanel()
        {
            var s = _salesPanel;
            Publish(new UiSalesPanelMessage(Node, PosId)
            {
                OrderNumber = s.OrderNumber, EatInTakeOut = s.EatInTakeOut, ProductionSide = s.ProductionSide, Quantity = s.Quantity, Position = s.Position,
                OrderStartTime = s.OrderStartTime?.ToString(UiTimeFormat), Order = new UiSalesPanelOrder { Items = ToUi(s.Order).Items }
            });
        }

        public override void SetRecallByPreview(RecallByPreview recallByPreview)
        {
            _recallByPreview = recallByPreview;
            PublishRecallByPreview();
        }

        public override void ToggleRecallByPreviewDetailVisibility()
        {
            _recallByPreviewDetails = !_recallByPreviewDetails;
            PublishRecallByPreview();
        }

        private void PublishRecallByPreview()
        {
            Publish(new UiRecallByPreviewMessage(Node, PosId)
            {
                ShowDetails = _recallByPreviewDetails,
                Orders = (_recallByPreview?.Orders ?? Enumerable.Empty<RecallByPreviewOrder>()).Select(o => new UiRecallByPreviewOrder
                {
                    OrderKey = o.OrderKey, Header = o.Header, IsSelected = o.IsSelected, HasPicture = !string.IsNullOrEmpty(o.Picture), Contents = ToUi(o.Contents)
                }).ToList()
            });
        }

        /// <summary>An order's lines: its items (with their sub-items) and its tender lines.</summary>
        private static UiOrderWidgetsPanel ToUi(SalesPanelOrder order)
        {
            var lines = order?.Lines ?? Enumerable.Empty<SalesPanelLine>();
            return new UiOrderWidgetsPanel
            {
                Items = lines.OfType<SalesPanelItem>().Select(i => new UiSalesPanelItem
                {
                    Id = i.Id, Text = i.Text, Price = i.Price, Font = i.Font, FontColor = i.FontColor, IsVoid = i.IsVoid, IsSelected = i.IsSelected,
                    IsSelectable = i.IsSelectable, HasSeparator = i.HasSeparator, SubItems = ToUiSubItems(i.SubItems)
                }).ToList(),
                TenderInfo = lines.OfType<SalesPanelTenderInfo>().Select(t => new UiSalesPanelTenderInfo
                {
                    Text = t.Text, Amount = t.Price, Font = t.Font, FontColor = t.FontColor, CurrencySymbol = t.CurrencySymbol?.Value, HasSeparator = t.HasSeparator
                }).ToList()
            };
        }

        private static List<UiSalesPanelSubItem> ToUiSubItems(IEnumerable<SalesPanelLine> lines)
        {
            return (lines ?? Enumerable.Empty<SalesPanelLine>()).Select(l => new UiSalesPanelSubItem
            {
                Text = l.Text, Price = l.Price, Font = l.Font, FontColor = l.FontColor, HasSeparator = l.HasSeparator,
                SubItems = ToUiSubItems((l as SalesPanelSubItem)?.SubItems)
            }).ToList();
        }

        public override void ShowSaleMessageArea(SaleMessageArea a)
        {
            Publish(new UiSaleMessageAreaMessage(Node, PosId) { Visible = true, IsAlert = a.IsAlert, BackgroundColor = a.BackgroundColor, Title = a.Title, Message = a.Message });
        }

        public override void HideSaleMessageArea() => Publish(new UiSaleMessageAreaMessage(Node, PosId) { Visible = false });

        public override void ShowPromotionMessageArea(PromotionMessageArea a)
        {
            Publish(new UiPromotionMessageAreaMessage(Node, PosId) { Visible = true, Message = a.Message, Info = a.Info, Type = a.Type });
        }

        public override void HidePromotionMessageArea() => Publish(new UiPromotionMessageAreaMessage(Node, PosId) { Visible = false });

        public override void SetTitleBar(TitleBar titleBar) => Publish(new UiTitleBarMessage(Node, PosId) { Text = titleBar.Text });

        public override void ShowDoubleCrew(DoubleCrew d)
        {
            Publish(new UiDoubleCrewMessage(Node, PosId)
            {
                Mode = d.Mode, OrderKey = d.OrderKey, Order = ToUi(d.Order), ProductionSide = d.ProductionSide, SaleType = d.SaleType, OrderId = d.OrderId,
                LastAddedItemTime = d.LastAddedItemTime?.ToString(UiTimeFormat), OrderSelected = d.OrderSelected, OrdersQuantity = d.OrdersQuantity
            });
        }

        public override void ShowDoubleCrewCarImage(DoubleCrewCarImage d)
        {
            Publish(new UiDoubleCrewCarImageMessage(Node, PosId) { Mode = d.Mode, OrderKey = d.OrderKey, Order = ToUi(d.Order) });
        }

        public override void HideDoubleCrewPanel() => Publish(new UiCloseDoubleCrewPanelMessage(Node, PosId));

        public override void SetDoubleCrewPanelMode(DoubleCrewPanelMode mode) =>
            Publish(new UiDoubleCrewPanelModeMessage(Node, PosId) { Visible = mode == DoubleCrewPanelMode.Visible });

        public override void SetGenericCounter(GenericCounterData genericCounterData) =>
            Publish(new UiGenericCounterData(Node, PosId) { Active = genericCounterData.Active, Timeout = genericCounterData.Timeout });

        public override void SetScreenGrillPanel(ScreenGrillPanel screenGrillPanel)
        {
            _grillPanel = screenGrillPanel;
            PublishGrillPanel();
        }

        public override void SetScreenGrillPanelButtonProperties(string itemId, int buttonIndex, ScreenButtonProperties screenButtonProperties)
        {
            var item = _grillPanel?.Items.FirstOrDefault(i => i.Id == itemId);
            var button = buttonIndex == 0 ? item?.ActionButton0 : buttonIndex == 1 ? item?.ActionButton1 : buttonIndex == 2 ? item?.ActionButton2 : buttonIndex == 3 ? item?.ActionButton3 : null;
            if (button == null) return;
            Apply(screenButtonProperties, button);
            PublishGrillPanel();
        }

        private void PublishGrillPanel()
        {
            Publish(new UiScreenGrillPanelMessage(Node, PosId)
            {
                Header = _grillPanel.Header,
                Tabs = _grillPanel.Tabs.Select(t => new UiScreenGrillPanelTab { IsSelected = t.IsSelected, Text = t.Text }).ToList(),
                Items = _grillPanel.Items.Select(i => new UiScreenGrillPanelItem
                {
                    Id = i.Id, Image = i.Image, Name = i.Name, Price = i.Price, HasSeparator = i.HasSeparator, ActionButton0 = ToUi(i.ActionButton0),
                    ActionButton1 = ToUi(i.ActionButton1), ActionButton2 = ToUi(i.ActionButton2), ActionButton3 = ToUi(i.ActionButton3)
                }).ToList()
            });
        }

        public override void PosSetLanrarelGroupButtons(LanrarelGroupButtons g)
        {
            Publish(new UiListLanrarelGroupButtons(Node, PosId)
            {
                Number = _screen?.Number ?? 0,
                UiLanrarelGroupButtons = new List<UiLanrarelGroupButtons>
                {
                    new UiLanrarelGroupButtons
                    {
                        Category = g.Category, StartButton = g.StartButton, EndButton = g.EndButton,
                        GroupButtons = g.GroupButtons.Select(b => new UiLanrarelButton { ScreenButton = ToUi(b.ScreenButton), ProductCode = b.ProductCode, ScreenNumber = _screen?.Number ?? 0 }).ToList()
                    }
                }
            });
        }

        public override void PosShowMoreLanrarelProductsOfGroup(string category) => Publish(new UiMoreLanrarelProductsOfGroup(Node, PosId) { Category = category });

        public override void ShowOutageScreen(OutageScreen outageScreen)
        {
            Publish(new UiOutageScreenMessage(Node, PosId) { DynamicButtons = outageScreen.DynamicButtons, Type = outageScreen.Type.ToString() });
        }

        public override void UpdateOutageScreenItems(OutageScreenItems items)
        {
            Publish(new UiUpdateOutageScreenMessage(Node, PosId)
            {
                PreFilters = items.PreFilters, SelectedItems = items.SelectedItems,
                AvailableItems = (items.AvailableItems ?? Enumerable.Empty<string>()).Select(code => new OutageItems { ProductCode = code }).ToList()
            });
        }

        public override void ShowAutoComplete() => Publish(new UiOutageAutoCompleteMessage(Node, PosId));

        public override void ShowMobileRecallScreen(MobileRecallScreen s)
        {
            Publish(new UiMobileRecallScreen(Node, PosId) { Orders = s.Orders, IsLocalSearch = s.IsLocalSearch, SearchTitle = s.SearchTitle, SearchMessage = s.SearchMessage });
        }

        public override void ShowMobileRecallOrder(MobileRecallOrderView v)
        {
            Publish(new UiMobileRecallOrderView(Node, PosId) { Index = v.Index, HasInvalidItems = v.HasInvalidItems, Lines = v.Lines });
        }

        public override void ShowMobileSearchScreen(MobileSearchScreen s)
        {
            var keyboard = FindScreen(s.ScreenNumber);
            Publish(new UiMobileSearchScreen(Node, PosId)
            {
                Number = s.ScreenNumber, IsLocalSearch = s.IsLocalSearch, SearchText = s.SearchText, KeyBoardScreen = keyboard == null ? null : ScreenMessage(keyboard)
            });
        }

        #endregion

        private void Publish(MessageBase message)
        {
            // Not awaited, as 158 and 138 publish.
            MessageHub.PublishAsync(message);
        }
    }
}
