/*
 * Connects a loopback listener to the message hub and keeps the shared display state. Incoming
 * text is split into messages by CommandProcessor. Each message goes to a handler, chosen by its
 * CommandId, that updates _alridexState and builds a model-changed message, which is then
 * published. Every published message gets a pending response id with a 1.5 s timer. SendResponse
 * or the timer, whichever removes the id first, writes the one answer back to the listener. The
 * public methods send bump bar, key, answer and performance commands outward and need OnStart to
 * have created the state and started the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using ZaldeVio.Contracts.ALRIDEX;
using ZaldeVio.Contracts.ALRIDEX.Configurations;
using ZaldeVio.Contracts.ALRIDEX.Messages;
using ZaldeVio.Contracts.ALRIDEX.Model;
using ZaldeVio.Contracts.ALRIDEX.Model.Configuration;
using ZaldeVio.Contracts.ALRIDEX.Model.Orders;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;
using ZaldeVio.Plugin.ALRIDEX.Helpers;
using ZaldeVio.Plugin.ALRIDEX.AlridexService;
using Order = ZaldeVio.Contracts.ALRIDEX.Model.Orders.Order;

namespace ZaldeVio.Plugin.ALRIDEX
{
    [Export(typeof(IAlridexPlugin))]
    public class AlridexPlugin : PluginBase, IAlridexPlugin
    {
        /// <summary>
        /// Maps an incoming CommandId to the handler that builds the message to publish. The lookup
        /// uses the default ordinal comparer, so "next" does not match "NEXT". A handler that
        /// returns null gets an empty answer and nothing is published.
        /// </summary>
        private readonly Dictionary<string, Func<AlridexMessage, AlridexModelChangedMessage>> _commands;
        private static string _alridexName;
        private AlridexState _alridexState;
        /// <summary>
        /// Bit flag tested in AlridexMessage.Hint; a Hint of 3 has this bit set, so the order list
        /// is rebuilt even for commands that do not force it.
        /// </summary>
        private const int HintRefreshOrders = 1;
        /// <summary>
        /// Action names carried by the published messages, one per handler in _commands.
        /// </summary>
        private const string InitMessageAction = "init";
        private const string RefreshMessageAction = "refresh";
        private const string HeldScrollMessageAction = "heldScroll";
        private const string RecallMessageAction = "recall";
        private const string HomeMessageAction = "home";
        private const string NextMessageAction = "next";
        private const string RunnerNextMessageAction = "runnerNext";
        private const string NextBunBufferMessageAction = "nextBunBuffer";
        private const string PreviousMessageAction = "previous";
        private const string SoundMessageAction = "sound";
        /// <summary>
        /// Selects the Param element named orderID under the root Command element;
        /// NextCommandHandler reads its value attribute.
        /// </summary>
        private const string OrderIdAttributePath = "/Command/Param[@name='orderID']";
        private static readonly System.Xml.Linq.XName ValueAttributeName = "value";

        #region Dependencies

        [Import]
        internal IMessageHub MessageHub;

        [Import]
        internal IWebHostService WebHostService;

        [Import]
        internal IPluginContext PluginContext;

        [Import]
        internal AlridexService.IAlridexServiceListener AlridexServiceListener;

        [Import]
        internal ILogger Logger;

        [Import]
        internal IHttpMediaDb MediaDb;

        [Import]
        internal ITrace Trace;

        [Import]
        internal IMediaPathConverter MediaPathConverter;

        #endregion

        public readonly Config Config = new Config();
        /// <summary>
        /// Pending responses keyed by ResponseId, each with the timer that answers empty if no
        /// response arrives. Removing an entry is what decides which path sends the answer.
        /// </summary>
        private readonly ConcurrentDictionary<long, Timer> _responseIds = new ConcurrentDictionary<long, Timer>();
        /// <summary>
        /// Guards _alridexState during message handling and selection updates, and makes removals
        /// from _responseIds atomic.
        /// </summary>
        private readonly object _syncLock = new object();

        public AlridexPlugin()
        {
            // Gives Trace a no-op default before composition fills the imported fields.
            Trace = EmptyTrace.Instance;

            // Keys are compared with AlridexMessage.CommandId; "AUXNEXT" is routed to the
            // bun-buffer handler.
            _commands = new Dictionary<string, Func<AlridexMessage, AlridexModelChangedMessage>>
                            {
                                {"INIT", InitCommandHandler},
                                {"REFRESH", RefreshCommandHandler},
                                {"HELDSCROLL", HeldScrollCommandHandler},
                                {"RECALL", RecallCommandHandler},
                                {"HOME", HomeCommandHandler},
                                {"NEXT", NextCommandHandler},
                                {"RUNNERNEXT", RunnerNextCommandHandler},
                                {"AUXNEXT", NextBunBufferCommandHandler},
                                {"PREVIOUS", PreviousCommandHandler},
                                {"SOUND", SoundCommandHandler}
                            };
        }

        #region Plugin overrides

        public override void OnStart()
        {
            // A blank node name falls back to "ALRIDEX". The name is static, so it is shared by every
            // instance and used as the sender name in every message.
            _alridexName = string.IsNullOrWhiteSpace(PluginContext.NodeName) ? "ALRIDEX" : PluginContext.NodeName;
            // The media database path is prefixed with "../../.." to form the state's media root.
            _alridexState = new AlridexState(_alridexName, @"../../.." + MediaDb.Path, Config);

            WebHostService.Open();

            // The listener accepts only loopback connections, on the port from Config.
            AlridexServiceListener.Start(new IPEndPoint(IPAddress.Parse("127.0.0.1"), Config.Port.Value));

            AlridexServiceListener.MessageReceived += AlridexServiceListenerOnMessageReceived;
        }

        public override void OnStop()
        {
            AlridexServiceListener.Dispose();
        }

        #endregion

        #region IAlridexPlugin interface implementation

        /// <summary>
        /// Returns null until OnStart has run.
        /// </summary>
        public AlridexState GetAlridexState()
        {
            return _alridexState;
        }

        public void SendBumpBarCommand(string command)
        {
            // A blank or whitespace-only command is rejected with ArgumentNullException, not just
            // a null one.
            if (string.IsNullOrWhiteSpace(command)) throw new ArgumentNullException("command");

            Logger.WriteDebug($"[{_alridexName}] - '{command}' command received");

            var commandFormatted = CommandProcessor.GenerateBumpBarCommand(command);

            Trace.Write(commandFormatted);

            AlridexServiceListener.Write(commandFormatted);
        }

        /// <summary>
        /// The order key is appended after a "|". For example, "NEXT" with key "42" becomes
        /// "NEXT|42", and a blank key sends "NEXT" alone.
        /// </summary>
        public void SendSoftBumpBarCommand(string command, string orderKey = null)
        {
            if (string.IsNullOrWhiteSpace(command)) throw new ArgumentNullException("command");

            Logger.WriteDebug($"[{_alridexName}] - '{command}' command and '{orderKey}' order key received");

            var commandBuilder = new StringBuilder();

            commandBuilder.Append(command);

            if (!string.IsNullOrWhiteSpace(orderKey))
            {
                commandBuilder.Append("|");
                commandBuilder.Append(orderKey);
            }

            var commandFormatted = CommandProcessor.GenerateSoftBumpBarCommand(commandBuilder.ToString());

            Trace.Write(commandFormatted);

            AlridexServiceListener.Write(commandFormatted);
        }

        /// <summary>
        /// Translates a key code through the Chrome extension mapping and forwards it as a soft
        /// bump bar command. Keys with no mapping are only logged.
        /// </summary>
        public void SendChromeExtensionBumpBarKey(int key)
        {
            var bumpBarCommand = ConvertKeyCodeToBumpBarCommand(key);

            if (!string.IsNullOrWhiteSpace(bumpBarCommand))
            {
                Trace.Write(bumpBarCommand);

                Logger.WriteDebug($"[{_alridexName}] - '{key}' key received, translated to '{bumpBarCommand}' command");
                SendSoftBumpBarCommand(bumpBarCommand);
            }
            else {
                Logger.WriteDebug($"[{_alridexName}] - '{key}' key does not match any bump bar command");
            }
        }

        private string ConvertKeyCodeToBumpBarCommand(int key)
        {
            // The key is turned into lower-case hex, so 13 becomes "d" and is searched for as
            // "0xd". Because this is a substring match, the first parameter in configured order
            // whose value contains that text wins.
            var hexaKey = key.ToString("X").ToLower();
            var command = Config.BumpBarChromeExtensionConfig.BumpBarChromeExtensionCommand.InternalSection.Parameters.FirstOrDefault(
                p => !string.IsNullOrWhiteSpace(p.ValueString) && p.ValueString.ToLower().Contains($"0x{hexaKey}"));
            return command == null ? string.Empty : command.Name;
        }

        public void SendKeyboardKey(string keyChar)
        {
            var bumpBarCommand = ConvertKeyCharToBumpBarCommand(keyChar);

            if (!string.IsNullOrWhiteSpace(bumpBarCommand))
            {
                Trace.Write(bumpBarCommand);

                Logger.WriteDebug($"[{_alridexName}] - '{keyChar}' key received, translated to '{bumpBarCommand}' command");
                SendSoftBumpBarCommand(bumpBarCommand);
            }
            else
            {
                Logger.WriteDebug($"[{_alridexName}] - '{keyChar}' key does not match any bump bar command");
            }
        }

        /// <summary>
        /// The key character is searched for wrapped in single quotes, so "a" matches a parameter
        /// value containing "'a'". The match is case-sensitive.
        /// </summary>
        private string ConvertKeyCharToBumpBarCommand(string keyChar)
        {
            var command = Config.KeyboardCommand.InternalSection.Parameters.FirstOrDefault(
                p => !string.IsNullOrWhiteSpace(p.ValueString) && p.ValueString.Contains($"'{keyChar}'"));
            return command == null ? string.Empty : command.Name;
        }

        /// <summary>
        /// Answers a published message with the consumer's response XML, then applies the
        /// consumer's order selection to the state.
        /// </summary>
        public void SendResponse(Response response)
        {
            if (response == null) throw new ArgumentNullException("response");

            // If the timer has already answered this id, or the id is unknown, the response is
            // dropped. This keeps each id to exactly one answer.
            if (!RemoveResponse(response.ResponseId))
            {
                return;
            }

            var answer = CommandProcessor.GenerateAnswerCommand(response.ToXml().ToString());

            AlridexServiceListener.Write(answer);

            lock (_syncLock)
            {
                // The selection is updated under the lock so it cannot interleave with a handler
                // that is replacing OrdersInfo.
                _alridexState.OrdersInfo.SetSelected(response.SelectedOrder, response.RunnerSelectedOrder, response.BunBufferSelectedOrder, response.RecallShift);
            }
        }

        #endregion

        #region Command handlers

        private AlridexModelChangedMessage InitCommandHandler(AlridexMessage message)
        {
            // INIT re-parses config data and main settings from the payload. PerformanceEnabled is
            // then overwritten with the plugin's own configured value.
            _alridexState.ConfigData.Parse(message.Payload);
            _alridexState.ConfigData.PerformanceEnabled = Config.PerformanceEnabled.Value;
            _alridexState.MainSettings.Parse(message.Payload);

            var response = new AlridexModelChangedMessage(_alridexName, InitMessageAction);

            response.Payload.ConfigData = _alridexState.ConfigData;
            response.Payload.MainSettings = _alridexState.MainSettings;
            response.Payload.ZoomParameters = _alridexState.ZoomParameters;
            response.Payload.PerformanceEnabled = _alridexState.ConfigData.PerformanceEnabled;

            return response;
        }

        private AlridexModelChangedMessage RefreshCommandHandler(AlridexMessage message)
        {
            // REFRESH, HELDSCROLL and RECALL always rebuild the order list. The other basic
            // handlers rebuild it only when the Hint bit is set.
            return CreateBasicAlridexModelChangedMessage(RefreshMessageAction, message, true);
        }

        private AlridexModelChangedMessage HeldScrollCommandHandler(AlridexMessage message)
        {
            return CreateBasicAlridexModelChangedMessage(HeldScrollMessageAction, message, true);
        }

        private AlridexModelChangedMessage RecallCommandHandler(AlridexMessage message)
        {
            return CreateBasicAlridexModelChangedMessage(RecallMessageAction, message, true);
        }

        private AlridexModelChangedMessage HomeCommandHandler(AlridexMessage alridexMessage)
        {
            return CreateBasicAlridexModelChangedMessage(HomeMessageAction, alridexMessage);
        }

        private AlridexModelChangedMessage NextCommandHandler(AlridexMessage message)
        {
            var result = CreateBasicAlridexModelChangedMessage(NextMessageAction, message);

            // Adds the order id to the message only when the payload carries an orderID param with
            // a value attribute.
            var element = message.Payload.XPathSelectElement(OrderIdAttributePath);
            var attributeByName = element?.Attribute(ValueAttributeName);

            if (attributeByName != null)
                result.Payload.OrderId = attributeByName.Value;

            return result;
        }

        private AlridexModelChangedMessage RunnerNextCommandHandler(AlridexMessage alridexMessage)
        {
            return CreateBasicAlridexModelChangedMessage(RunnerNextMessageAction, alridexMessage);
        }

        private AlridexModelChangedMessage NextBunBufferCommandHandler(AlridexMessage alridexMessage)
        {
            return CreateBasicAlridexModelChangedMessage(NextBunBufferMessageAction, alridexMessage);
        }

        private AlridexModelChangedMessage PreviousCommandHandler(AlridexMessage message)
        {
            return CreateBasicAlridexModelChangedMessage(PreviousMessageAction, message);
        }

        private AlridexModelChangedMessage SoundCommandHandler(AlridexMessage message)
        {
            // The orders are parsed from this message only to count them for "FIRST";
            // _alridexState.OrdersInfo is not replaced here.
            var ordersInfo = new OrdersInfoFactory(_alridexState.ConfigData, Config, MediaDb).CreateNew(message.Payload);
            Uri sound;

            // A null return here makes the caller send an empty answer instead of publishing.
            if (ShouldForwardSoundCommand(message, ordersInfo, out sound))
            {
                var response = CreateBasicAlridexModelChangedMessage(SoundMessageAction, message);

                response.Payload.Sound = sound;
                return response;
            }

            return null;
        }

        /// <summary>
        /// Chooses whether a SOUND command is published and which media URL it plays. Sound
        /// disabled, no Command params, or no SoundType all yield false with a null URI.
        /// </summary>
        private bool ShouldForwardSoundCommand(AlridexMessage message, OrdersInfo ordersInfo, out Uri soundUri)
        {
            var beepFileName = MediaPathConverter.GetSupportedFormatByName(Config.SoundConfig.BeepOnBump.Value);
            var beepUrl = MediaDb.GetMediaUrl(beepFileName, string.Empty);
            var cmdFileName = MediaPathConverter.GetSupportedFormatByName(Config.SoundConfig.Command.Value);
            var cmdUrl = MediaDb.GetMediaUrl(cmdFileName, string.Empty);

            if (!Config.SoundConfig.Enabled.Value)
            {
                soundUri = null;
                return false;
            }

            var soundParams = SoundCommandParse(message);

            if (soundParams == null || !soundParams.ContainsKey("SoundType"))
            {
                soundUri = null;
                return false;
            }

            var soundType = soundParams["SoundType"];

            // "beep" always plays the bump sound. "cmd" depends on the BeepOnNewOrder mode, and
            // any other type plays nothing.
            switch (soundType)
            {
                case "beep":
                {
                    soundUri = beepUrl;
                    return true;
                }
                case "cmd":
                {
                    // The mode is upper-cased, so "first" and "First" behave like "FIRST".
                    // Unrecognised modes behave like "NEVER".
                    switch (Config.SoundConfig.BeepOnNewOrder.Value.ToUpper())
                    {
                        case "FIRST":
                        {
                            // Example: with Timeout 30, a no-orders stamp 45 s old and exactly one
                            // order, 45 > 30, so the sound plays. While the stamp is MaxValue, the
                            // difference is negative and this stays false.
                            var firstSound = DateTime.Now.Subtract(_alridexState.DateTimeWithoutOrders).TotalSeconds >
                                                Config.SoundConfig.Timeout.Value && ordersInfo.Orders.Count() == 1;
                            if (firstSound)
                            {
                                // Setting MaxValue disarms "FIRST" until
                                // CreateBasicAlridexModelChangedMessage sees an empty order list and
                                // stamps a new start time.
                                _alridexState.DateTimeWithoutOrders = DateTime.MaxValue;
                                soundUri = cmdUrl;
                                return firstSound;
                            }
                            soundUri = null;
                            return firstSound;
                        }
                        case "ALWAYS":
                        {
                            soundUri = cmdUrl;
                            return true;
                        }
                        case "NEVER":
                        default:
                        {
                            soundUri = null;
                            return false;
                        }
                    }
                }
                default:
                {
                    soundUri = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds a name-to-value map from every child of the payload's Command element. A missing
        /// Command element yields an empty map, and a repeated name keeps its last value.
        /// </summary>
        private static Dictionary<string, string> SoundCommandParse(AlridexMessage message)
        {
            var result = new Dictionary<string, string>();

            (message.Payload.Element("Command") ?? new XElement("Command")).Elements().ToList()
                .ForEach(param => result[param.GetAttribute("name")] = param.GetAttribute("value"));

            return result;
        }

        #endregion


        /// <summary>
        /// Handles every message resolved from one received chunk in order. Each message gets
        /// either a published model-changed message or an immediate empty answer.
        /// </summary>
        private void AlridexServiceListenerOnMessageReceived(string message)
        {
            Trace.Write(message);

            var messages = CommandProcessor.ResolveMessages(message).ToList();

            if (!messages.Any()) return;

            messages.ForEach(msg =>
            {
                try
                {
                    // Unknown commands are answered empty at once and never published.
                    if (!_commands.ContainsKey(msg.CommandId))
                    {
                        AlridexServiceListener.Write(CommandProcessor.GenerateAnswerCommand(""));
                        return;
                    }

                    // Handlers read and replace parts of _alridexState, and SendResponse updates the
                    // selection under the same lock. Each message is therefore handled as one step
                    // against the other.
                    lock (_syncLock)
                    {
                        var alridexMessage = _commands[msg.CommandId].Invoke(msg);

                        if (alridexMessage == null)
                        {
                            AlridexServiceListener.Write(CommandProcessor.GenerateAnswerCommand(""));
                            return;
                        }

                        // The timer first fires after 1500 ms. If RemoveResponse still finds the
                        // id, the timer sends the empty answer itself. Otherwise SendResponse
                        // already answered and removed the entry, which also disposed the timer.
                        _responseIds.GetOrAdd(alridexMessage.ResponseId, new Timer(_ =>
                        {
                            if (RemoveResponse(alridexMessage.ResponseId))
                            {
                                AlridexServiceListener.Write(CommandProcessor.GenerateAnswerCommand(""));
                            }
                        }, null, 1500, 1500));

                        // Publishing is started inside the lock and not awaited, so the next
                        // message can be handled before consumers finish.
                        MessageHub.PublishAsync(alridexMessage);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug($"[{_alridexName}] - Error handling message: COMMAND: {msg.CommandId} - EXCEPTION: {ex.Message}");
                    AlridexServiceListener.Write(CommandProcessor.GenerateAnswerCommand(""));
                }

            });
        }

        /// <summary>
        /// Returns true only for the single caller that actually removed the id. The timer is
        /// disposed outside the lock.
        /// </summary>
        private bool RemoveResponse(long responseId)
        {
            Timer timer;

            lock (_syncLock)
            {
                if (!_responseIds.TryRemove(responseId, out timer))
                {
                    return false;
                }
            }

            timer?.Dispose();

            return true;
        }

        /// <summary>
        /// Builds the common model-changed message. Main settings, orders and the footer are
        /// attached only when they changed or were requested. AlridexInfo and performance data are
        /// attached every time.
        /// </summary>
        private AlridexModelChangedMessage CreateBasicAlridexModelChangedMessage(string action, AlridexMessage alridexMessage, bool refreshOrders = false)
        {
            var response = new AlridexModelChangedMessage(_alridexName, action);
            var newMainSettings = new MainSettings();

            newMainSettings.Parse(alridexMessage.Payload);

            // Relies on MainSettings.Equals, so unchanged settings are neither stored again nor
            // resent.
            if (!newMainSettings.Equals(_alridexState.MainSettings))
            {
                var zoom = _alridexState.MainSettings.ZoomFactor;
                _alridexState.MainSettings = newMainSettings;
                response.Payload.MainSettings = newMainSettings;

                // Zoom parameters are resent only when the zoom factor itself changed, not on
                // other settings changes.
                if (zoom != newMainSettings.ZoomFactor)
                    response.Payload.ZoomParameters = _alridexState.ZoomParameters;
            }

            if (refreshOrders || (alridexMessage.Hint & HintRefreshOrders) > 0)
            {
                var ordersFactory = new OrdersInfoFactory(_alridexState.ConfigData, Config, MediaDb);

                _alridexState.OrdersInfo = ordersFactory.CreateNew(alridexMessage.Payload);
                response.Payload.OrdersInfo = _alridexState.OrdersInfo;

                // Stamps the start of a no-orders period only while it is disarmed at MaxValue,
                // which the "FIRST" sound sets. An empty list therefore re-arms the timeout
                // measured in ShouldForwardSoundCommand.
                if (Config.SoundConfig.Enabled.Value && !_alridexState.OrdersInfo.Orders.Any() && _alridexState.DateTimeWithoutOrders == DateTime.MaxValue)
                {
                    _alridexState.DateTimeWithoutOrders = DateTime.Now;
                }
            }

            // The state's AlridexInfo is re-parsed from each message and always sent with it.
            _alridexState.AlridexInfo.Parse(alridexMessage.Payload);
            response.Payload.AlridexInfo = _alridexState.AlridexInfo;
            response.Payload.PerformanceData = new PerformanceData(alridexMessage.CommandId,
                                                                   alridexMessage.PerformanceCommandId);

            var footerMessage = new FooterMessage(_alridexState.ConfigData);
            footerMessage.Parse(alridexMessage.Payload);

            // A footer whose parsed text is blank or whitespace is left off the message.
            if (!string.IsNullOrWhiteSpace(footerMessage.Message))
                response.Payload.FooterMessage = footerMessage;

            return response;
        }

        /// <summary>
        /// Sends the processed command names, their ids and the time as performance XML straight to
        /// the listener. It registers no pending response id.
        /// </summary>
        public void SendPerformanceCommand(string[] processedCommands, long[] processedIds, long time)
        {
            var message = CommandProcessor.GeneratePerformanceCommand(
                new PerformanceResponse(processedCommands, processedIds, time).ToXml().ToString());

            AlridexServiceListener.Write(message);
        }
    }
}
