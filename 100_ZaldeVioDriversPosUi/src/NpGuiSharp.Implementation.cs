/*
 * Connects a point-of-sale core with an HTML user interface. Methods called by the core build UI
 * models and turn them into named commands sent through IPosServiceCommunicator. UI events come
 * back as JSON from a message-hub subscription and are routed by their SubTopic to Np6DriverDll
 * calls. Commands that need no answer are queued, while dialogs and other requests that need a
 * result block on the express channel until the UI replies, and that reply is mapped to an integer
 * code. Screen-button events run one after another on a task chain, each held until the shared
 * AutoResetEvent is signalled, while all other events run in parallel. Initialize must run first,
 * because it sets the node filter, subscribes and starts the keep-alive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Extensions;
using ZaldeVio.Contracts.Pos.Messages;
using ZaldeVio.Contracts.Pos.Models.Dialogs;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ButtonPickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Message;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PrintPreview;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ScPwdDiscount;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript;
using ZaldeVio.Contracts.Pos.Models.MessageAreas;
using ZaldeVio.Contracts.Pos.Models.Numpad;
using ZaldeVio.Contracts.Pos.Models.Pinpad;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.Pos.Models.Screens.DraviDex;
using ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew;
using ZaldeVio.Contracts.Pos.Models.Screens.RecallByPreview;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;
using ZaldeVio.Contracts.Pos.Models.Screens.Mobile;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad;
using ZaldeVio.Contracts.Pos.Models.TitleBar;
using ZaldeVio.Drivers.Pos.Ui.Communicator;
using ZaldeVio.Drivers.Pos.Ui.Screen;
using ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Drivers.Pos.Ui.Dialog;
using ZaldeVio.Drivers.Pos.Ui.Enums;
using ZaldeVio.Drivers.Pos.Ui.Extensions;
using ZaldeVio.Contracts.ScreenDb;
using ZaldeVio.Drivers.Pos.Ui.Helpers;
using ZaldeVio.Sdk.Communicator.MessageHub;

namespace ZaldeVio.Drivers.Pos.Ui
{
	/// <summary>
	/// Keeps per-terminal UI state (current screen numbers, dialog flag, float-screen offset,
	/// detail-dialog rows, double-crew data). The core-facing methods write this state and the
	/// message-hub event handlers read it, often on other threads.
	/// </summary>
	public class NpGuiSharp : INpGuiSharp, IDisposable
	{
		/// <summary>
		/// Together with MaxAttempts this bounds the subscription retry loop. 99 sleeps of 5
		/// seconds come before the final attempt's WebException is rethrown, so Initialize can
		/// block for roughly eight minutes.
		/// </summary>
		private const int IntervalBetweenAttemptsInSeconds = 5;
		private const int MaxAttempts = 100;

		private const string SaveButtonImageName = "btnSave.bmp";
		private const string PrintButtonImageName = "btnPrint.bmp";
		private const string BackButtonImageName = "btnBack.bmp";
		private const string RecallButtonImageName = "btnRecall.bmp";
		private const string RefreshButtonImageName = "btnRefresh.bmp";

		/// <summary>
		/// Internal and not readonly, so a client assigned before Initialize is kept by the
		/// null-coalescing assignment there instead of being replaced by a new HTTP client.
		/// </summary>
		internal IMessageHubClient MessageHubClient;
		private readonly IPosServiceCommunicator _posServiceCommunicator;
		private string _nodeName;
		/// <summary>
		/// Selects which double-crew command ShowDoubleCrew sends. Only DoubleCrewType.DoubleCrew
		/// sends the crew panel; every other value sends the car image.
		/// </summary>
		private DoubleCrewType _currenDoubleCrewType;
		private bool _dynamicCrewVisible;
		/// <summary>
		/// Set true by the mobile screens and false by ShowScreen. While true,
		/// HandleScreenButtonAction accepts actions whatever their screen number.
		/// </summary>
		private bool _isDialog;
		/// <summary>
		/// TypeNameHandling.None stops Newtonsoft from honouring $type metadata in incoming hub
		/// messages, so only the requested target types are built.
		/// </summary>
		private readonly JsonSerializerSettings _settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.None
		};

		private readonly CompositionContainer _container;
		private readonly RecallByPreviewData _recallByPreviewData = new RecallByPreviewData();

		private readonly CancellationTokenSource _cancellationToken = new CancellationTokenSource();

		private ScreenNumPad _currentScreenNumPad;

		private readonly ILog _logger = new Np6Logger();
		private readonly FloatScreen _floatScreen;
		private readonly DoubleCrewCarImage _doubleCrewCarImage = new DoubleCrewCarImage();

		/// <summary>
		/// With _currentFloatScreenNumber this is the filter for incoming screen-button actions. An
		/// action whose ScreenNumber matches neither, while no dialog is open, is dropped.
		/// </summary>
		private int _currentScreenNumber;
		private int _currentFloatScreenNumber;
		/// <summary>
		/// Rows of the last detail dialog shown. DialogSelectOptionAction events index into this
		/// list to fetch receipt text, so it must still hold the rows of the dialog now on screen.
		/// </summary>
		private List<ReceiptData> _detailDialogData = new List<ReceiptData>();
		private DoubleCrew _doubleCrew = new DoubleCrew();
		/// <summary>
		/// Starts at "UP", so with dynamic crew enabled ShowDoubleCrew shows nothing until
		/// SetDynamicCrewPanel("DOWN") is called.
		/// </summary>
		private string _dynamicCrewCurrentState = "UP";
		private int _iSrv;
		/// <summary>
		/// Shared by SetFloatScreenDynamicList and the MoreAction rotation. A rotation moves it,
		/// and the next list sent uses the rotated offset until ResetFloatingScreenOffset sets it
		/// back to 0.
		/// </summary>
		private int _floatingScreenOffset;
		private bool _doubleCrewVisible = true;

		/// <summary>
		/// Guards the swap of _lastEvent so that two callbacks arriving together each append to the
		/// chain and neither overwrites the other's continuation.
		/// </summary>
		private readonly object _lastEventMutex = new object();
		/// <summary>
		/// Tail of the chain of screen-button events. It is seeded with an already completed task
		/// so the first ContinueWith runs at once.
		/// </summary>
		private Task _lastEvent = GetCompletedTask();
		/// <summary>
		/// Each queued screen-button event waits on this before the chain moves on. It is released
		/// by EndEvent or by HandleScreenButtonAction itself. As an AutoResetEvent, a Set with no
		/// waiter stays signalled, so the next WaitOne returns at once.
		/// </summary>
		private readonly AutoResetEvent _hasProcessedEvent = new AutoResetEvent(false);
		/// <summary>
		/// Taken by ShowMessageDialog and ShowMessageDialogEx so that those two show one message
		/// dialog at a time.
		/// </summary>
		private readonly object _mutexDialog = new object();

		/// <summary>
		/// Filled by MEF during ComposeParts in the constructor. It must be set before the
		/// FloatScreen is built from it.
		/// </summary>
		[Import]
		public IFloatScreenDynamicButtonConverter FloatScreenDynamicButtonConverter { get; set; }

		public NpGuiSharp(IPosServiceCommunicator posServiceCommunicator)
		{
			_posServiceCommunicator = posServiceCommunicator;

			// Composition must run before the FloatScreen constructor, because ComposeParts fills
			// the imported converter that FloatScreen receives. Swapping the two steps would pass
			// null.
			var executingAssembly = Assembly.GetExecutingAssembly();
			var catalog = new AssemblyCatalog(executingAssembly);
			_container = new CompositionContainer(catalog);
			_container.ComposeParts(this);

			_floatScreen = new FloatScreen(FloatScreenDynamicButtonConverter);
		}

		#region Initialize and Subscription

		/// <summary>
		/// Call order matters. The node name must be stored before subscribing, because
		/// AttemptToSubscribe filters hub messages by _nodeName. The visibility flags gate
		/// ShowDoubleCrew. _iSrv is passed to every Np6DriverDll call.
		/// </summary>
		public void Initialize(string nodeName, string logicalName, string hostAddress, int portNumber, string httpPrefix, bool isDynamicCrewVisible, bool isDoubleCrewVisible, int iSrv)
		{
			_nodeName = nodeName;
			_dynamicCrewVisible = isDynamicCrewVisible;
			_doubleCrewVisible = isDoubleCrewVisible;
			_iSrv = iSrv;

			var httpClientOption = new MessageHubHttpClientOptions("http", hostAddress, portNumber, httpPrefix);
			// Keeps an already assigned client, so only the first Initialize (or a pre-injected
			// client) decides which client is used.
			MessageHubClient = MessageHubClient ?? new MessageHubHttpClient(httpClientOption);

			// Blocks until the subscription succeeds or the retry limit is reached. A WebException
			// escaping here means the keep-alive is never started.
			SubscribeToPosMessages("PosMessages", AsyncEventCallback);

			AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
			{
				_logger.WriteInfo($"NpGuiSharp unhandled exception. Error: {args.ExceptionObject}");
			};

			_logger.WriteInfo("NpGuiSharp .net module successfully initialized!");

			// Runs last, so keep-alives only start once the event subscription is in place.
			SendKeepAlive();
		}

		private void SendKeepAlive()
		{
			_logger.WriteInfo("Starting POS HTML KeepAlive requests!");

			// The timer fires every 1000 ms on a thread-pool thread. It is held only by this
			// local, and its Elapsed handler sends an express command each tick.
			var timer = new System.Timers.Timer(1000);

			timer.Elapsed += OnTick;
			timer.Start();
		}

		private void OnTick(object source, ElapsedEventArgs e)
		{
			// Uses the express, fire-and-forget variant, so keep-alives go to the front of the
			// queue and never block the timer thread.
			SendCommand("KeepAlive");
		}


		private void SubscribeToPosMessages(string messageTopic, Action<string> handler)
		{
			// Subscribes first and then attaches the reconnect handlers. A failure in the first
			// attempt throws out before any handler is attached.
			AttemptToSubscribe(messageTopic, handler);

			// On disconnect or error the old subscription is dropped and the same retry loop runs
			// again on the thread raising the event, blocking it for up to the full retry time.
			MessageHubClient.Disconnected += (sender, args) =>
			{
				_logger.WriteWarning($"Disconnected from [{messageTopic}]. Error: {args.Exception.Message}");

				MessageHubClient.Unsubscribe();
				AttemptToSubscribe(messageTopic, handler);
			};
			MessageHubClient.ErrorOccurred += (sender, args) =>
			{
				_logger.WriteWarning($"Error on subscription [{messageTopic}]. Error: {args.Exception.Message}");

				MessageHubClient.Unsubscribe();
				AttemptToSubscribe(messageTopic, handler);
			};
		}

		private void AttemptToSubscribe(string messageTopic, Action<string> handler)
		{
			// Tries up to MaxAttempts times. Only WebException is retried, and any other exception
			// leaves the loop at once. The break after a successful Subscribe ends the loop, while
			// continue after a sleep starts the next attempt.
			for (var attempt = 1; attempt <= MaxAttempts; attempt++)
			{
				try
				{
					// The anonymous filter object limits delivered messages to those for this
					// node. Its property name NodeName is what gets serialised.
					var filterData = new { NodeName = _nodeName };
					MessageHubClient.Subscribe(new SubscriptionData { Topic = messageTopic, Filters = filterData }, handler);
					_logger.WriteInfo($"Successfully subscribed to [{messageTopic}] topic.");
				}
				catch (WebException)
				{
					if (attempt == MaxAttempts)
					{
						_logger.WriteWarning($"Error trying to subscribe to [{messageTopic}] topic. Please check if zaldevio is running.");
						// On the last attempt the WebException is rethrown to the caller instead
						// of sleeping again.
						throw;
					}

					_logger.WriteWarning($"Unnable to subscribe to topic [PosCoreMessages] and subtopic [ExecuteAction]. Trying again...");
					Thread.Sleep(TimeSpan.FromSeconds(IntervalBetweenAttemptsInSeconds));
					continue;
				}

				break;
			}
		}

		#endregion Initialize and Subscription

		#region Asynchronous Methods

		private void HandleScreenButtonAction(string message)
		{
			// Screen filtering happens before any work. An action from a screen that is neither
			// the current screen nor the open floating screen is ignored unless a dialog is open,
			// and the event is released at once so the chain keeps moving.
			var messageData = JsonConvert.DeserializeObject<PosScreenButtonActionMessage>(message, _settings);

			if ((_currentScreenNumber != messageData.ScreenNumber)
			    && (_currentFloatScreenNumber != messageData.ScreenNumber)
			    && !_isDialog)
			{
				_logger.WriteDebug($"Screen number different than expected. The action [{messageData.Action}] will not be exectuted.");
				// Must signal here, because ExecuteAndWaitEndEvent is waiting. Returning without
				// Set would stall every later screen-button event.
				this._hasProcessedEvent.Set();
				return;
			}

			// MoreAction is handled locally by rotating the float-screen dynamic buttons. The
			// button category comes from the "ButtonCategory" parameter and must be an integer
			// string.
			if (messageData.Action == "MoreAction")
			{
				var category = int.Parse(messageData.Parameters.FirstOrDefault((x) => x.Key == "ButtonCategory").Value);
				RotateFloatScreenDynamicButtons(category);
				// Handled entirely in this class, so the event is released here. Other actions go
				// to Np6DriverDll and stay pending until EndEvent is called.
				this._hasProcessedEvent.Set();
			}
			else
			{
				Np6DriverDll.ExecuteScreenButtonAction(message, _iSrv);
			}
		}

		/// <summary>
		/// Dispatches on the message's SubTopic string. Each case pulls its own fields from the
		/// parsed JObject or deserialises the full message into a typed model, and then forwards to
		/// Np6DriverDll with _iSrv. Unknown subtopics are only logged.
		/// </summary>
		private void HandleAsyncEvents(string message)
		{
			var jsonObject = JsonConvert.DeserializeObject<JObject>(message, _settings);
			// Every hub message is expected to carry a SubTopic property. Without it the indexer
			// gives null and Value<string>() fails before the switch.
			var subTopic = jsonObject["SubTopic"].Value<string>();

			switch (subTopic)
			{
				case "ClearQuantity":
					Np6DriverDll.HandleClearQuantityEvent(message, _iSrv);
					break;

				case "SalesPanelSelectItem":
					var itemId = jsonObject["ItemId"].Value<int>();
					Np6DriverDll.SalesPanelSelectItemEvent(itemId, _iSrv);
					break;

				case "ExecuteAction":
					Np6DriverDll.ExecuteAction(message, _iSrv);
					break;

				case "ScreenButtonAction":
					HandleScreenButtonAction(message);
					break;

				case "ScreenNumpadResponse":
					var screenNumpadResponseMessage = JsonConvert.DeserializeObject<PosScreenNumpadResponseMessage>(message, _settings);
					switch (screenNumpadResponseMessage.Response.Command)
					{
						// Cancel and Timeout are passed as their lower-cased enum names ("cancel",
						// "timeout"). Every other command is passed as the single character from
						// ToChar().
						case ScreenNumpadCommand.Cancel:
						case ScreenNumpadCommand.Timeout:
							Np6DriverDll.HandleScreenNumPadOnCoreEvent(screenNumpadResponseMessage.Response.Command.ToString().ToLower(), _iSrv);
							break;
						default:
							Np6DriverDll.HandleScreenNumPadOnCoreEvent(screenNumpadResponseMessage.Response.Command.ToChar(), _iSrv);
							break;
					}
					break;

				case "RecallByPreviewSelectOrder":
					var orderKey = jsonObject["OrderKey"].Value<string>();
					Np6DriverDll.HandleRecallByPreviewSelectedOrder(orderKey, _iSrv);
					break;

				case "ToggleDynamicCrewPanel":
					// The state is upper-cased so that a message carrying "down" reaches the
					// driver as "DOWN", the same spelling SetDynamicCrewPanel compares against.
					var toggleDynamicCrewPanelState = jsonObject["CurrentState"].Value<string>().ToUpper();
					Np6DriverDll.HandleToggleDynamicCrewPanelEvent(toggleDynamicCrewPanelState, _iSrv);
					break;

				case "DoubleCrewAction":
					// The order key is upper-cased here, unlike DoubleCrewCarImageAction below,
					// which forwards its key unchanged.
					var orderKeyDoubleCrewAction = jsonObject["OrderKey"].Value<string>().ToUpper();
					var buttonCommand = jsonObject["Command"].Value<string>();
					Np6DriverDll.HandleDoubleCrewEvent(orderKeyDoubleCrewAction, buttonCommand, _iSrv);
					break;

				case "DoubleCrewCarImageAction":
					var orderKeyDoubleCrewCarImage = jsonObject["OrderKey"].Value<string>();
					Np6DriverDll.HandleDoubleClickEvent(orderKeyDoubleCrewCarImage, _iSrv);
					break;

				case "ScreenTimeout":
					var screenNumberTimeout = jsonObject["ScreenNumber"].Value<int>();
					Np6DriverDll.HandleScreenTimeout(screenNumberTimeout, _iSrv);
					break;

				case "DialogSelectOptionAction":
					// Uses the rows stored by the last detail dialog. OptionIndex must be within
					// _detailDialogData, and the receipt text for that row is sent back to the UI
					// as a queued UpdateDetailDialogOptionDetail command.
					var optionIndex = jsonObject["OptionIndex"].Value<int>();
					var buttonContainer = new TextContainer { Value = ReceiptFileParser.GetCleanText(_detailDialogData[optionIndex].FilePath) };
					EnqueueCommand("UpdateDetailDialogOptionDetail", new { optionIndex, detail = buttonContainer });
					break;

				case "ScreenGrillPanelSelectTab":
					var tabIndex = jsonObject["TabIndex"].Value<int>();
					Np6DriverDll.HandleGrillSelectTab(tabIndex, _iSrv);
					break;

				case "ExecuteGrillPanelActionButtonAction":
					var itemIdGrill = jsonObject["ItemId"].Value<string>();
					var grillButtonIndex = jsonObject["ButtonIndex"].Value<int>();
					Np6DriverDll.ExecuteGrillAction(itemIdGrill, grillButtonIndex, _iSrv);
					break;

				case "OutageCommand":
					Np6DriverDll.ExecuteOutageCommand(jsonObject["Command"].Value<string>(), jsonObject["Parameters"].Value<string>(), _iSrv);
					break;

				case "PosOutageSetSelectedPreFiltersMessage":
					var outageSetSelectedPreFiltersMessage = JsonConvert.DeserializeObject<PosOutageSetSelectedPreFiltersMessage>(message, _settings);
					// Lists are flattened with "|" for the driver; for example, prefilters
					// ["A","B"] become "A|B". The next three outage cases use the same joining.
					Np6DriverDll.SetSelectedPrefilters(string.Join("|", outageSetSelectedPreFiltersMessage.SelectedPreFilters), _iSrv);
					break;

				case "PosOutageSetSelectedAvailableItemsMessage":
					var outageSetSelectedAvailableItemsMessage = JsonConvert.DeserializeObject<PosOutageSetSelectedAvailableItemsMessage>(message, _settings);
					Np6DriverDll.SetSelectedAvailableItems(string.Join("|", outageSetSelectedAvailableItemsMessage.SelectedProductCodes), _iSrv);
					break;

				case "PosOutageSetSelectedOutageItemsMessage":
					var outageSetSelectedOutageItemsMessage = JsonConvert.DeserializeObject<PosOutageSetSelectedOutageItemsMessage>(message, _settings);
					Np6DriverDll.SetSelectedOutageItems(string.Join("|", outageSetSelectedOutageItemsMessage.SelectedOutageProductCodes), _iSrv);
					break;

				case "OutageClickOnSearch":
					var outageClickOnSearchMessage = JsonConvert.DeserializeObject<PosOutageClickOnSearchMessage>(message, _settings);
					Np6DriverDll.OutageClickOnSearch(string.Join("|", outageClickOnSearchMessage.SelectedSearch), _iSrv);
					break;

				case "PosOutageToggleExactMatchMessage":
					// Note the lower-case "exactMatch" key, unlike the Pascal-case keys read
					// elsewhere.
					Np6DriverDll.ToggleExactMatch(jsonObject["ProductCode"].Value<string>(), jsonObject["exactMatch"].Value<bool>(), _iSrv);
					break;

				default:
					this._logger.WriteWarning($"Received event from unknown subtopic: {subTopic} Full message: {message}");
					break;
			}
		}

		/// <summary>
		/// Entry point for every hub message. Screen-button actions are serialised on the event
		/// chain, and all other subtopics each get their own task, so their order and concurrency
		/// are not controlled.
		/// </summary>
		private void AsyncEventCallback(string message)
		{
			var jsonObject = JsonConvert.DeserializeObject<JObject>(message, _settings);
			var subTopic = jsonObject["SubTopic"].Value<string>();

			if (subTopic == "ScreenButtonAction")
			{
				// The wrapped work both handles the message and waits for the processed signal, so
				// the next screen-button event cannot start until this one is finished.
				EnqueueAsyncEvents(() => ExecuteAndWaitEndEvent(message));
			}
			else
			{
				// The message is passed as the task state object, so each task handles its own
				// message.
				Task.Factory.StartNew((e) => HandleAsyncEvents((string)e), message);
			}
		}

		private void EnqueueAsyncEvents(Action action)
		{
			lock (_lastEventMutex)
			{
				// Each action is chained after the previous tail. ContinueWith runs the action
				// whether the earlier one finished normally or faulted, so one failing event does
				// not stop later ones.
				this._lastEvent = this._lastEvent.ContinueWith(t => action());
			}
		}

		private void ExecuteAndWaitEndEvent(string message)
		{
			this.HandleAsyncEvents(message);
			// Blocks the chain's worker thread until _hasProcessedEvent is signalled. If
			// HandleAsyncEvents throws, this wait is never reached and that task faults instead.
			this._hasProcessedEvent.WaitOne();
		}

		public void EndEvent()
		{
			// Releases the screen-button event now waiting on the chain. A call with no event
			// waiting leaves the signal set, and the next queued event then passes straight
			// through.
			this._hasProcessedEvent.Set();
		}

		public void FinalizeNpSharGui()
		{
			this._logger.WriteWarning("Finalize NpSharGui.cs");
			// Unsubscribes before disposing so the hub stops delivering events to a disposed
			// instance.
			this.MessageHubClient.Unsubscribe();
			this.Dispose();
		}

		#endregion Asynchronous Methods

		#region Finalize and Disposal

		public void Dispose()
		{
			// Disposes the hub client, cancels the cancellation source and then disposes the MEF
			// container.
			this.MessageHubClient.Dispose();
			this._cancellationToken.Cancel();
			this._container.Dispose();
		}

		#endregion Finalize and Disposal

		#region ExpressCommand

		//New implementation: EnqueueCommand is for queued commands and SendCommand is for express commands.
		//Must use the appropriate command method depending on the type of command required.

		private static Task GetCompletedTask()
		{
			// A TaskCompletionSource with its result already set gives a finished task, which
			// works as the empty starting point of the event chain.
			var source = new TaskCompletionSource<int>();
			source.SetResult(0);
			return source.Task;
		}

		//This method is to queue requests that don't need a response (methods that returns void).
		private void EnqueueCommand(string commandName, object parameters = null)
		{
			// Every command is offered to CommandLogger before it is handed to the communicator,
			// in all four send helpers.
			CommandLogger.TryLogCommand(commandName, parameters);
			_posServiceCommunicator.EnqueueCommand<object>(commandName, parameters);
		}

		//This method is to queue requests that require to be sent sequentially and that need a response (methods that returns values)
		private T EnqueueCommand<T>(string commandName, object parameters = null)
		{
			CommandLogger.TryLogCommand(commandName, parameters);
			// Blocks the calling thread until the queued command completes, then returns its
			// result. Results are ordered behind everything already queued.
			return _posServiceCommunicator.EnqueueCommand<T>(commandName, parameters).WaitCompletion().Result;
		}


		//This method is to sento to the front of the queue requests that don't need a response.
		private void SendCommand(string commandName, object parameters = null)
		{
			CommandLogger.TryLogCommand(commandName, parameters);
			// Fire-and-forget. The returned task is not awaited, so the caller continues at once.
			_posServiceCommunicator.SendExpressCommand<object>(commandName, parameters);
		}

		//This method is to send to the front of the queue requests that need a response.
		private T SendCommand<T>(string commandName, object parameters = null)
		{
			CommandLogger.TryLogCommand(commandName, parameters);
			// Blocks like the queued typed variant, but the request jumps the queue. All blocking
			// dialogs use this so that they do not wait behind queued display updates.
			return _posServiceCommunicator.SendExpressCommand<T>(commandName, parameters).WaitCompletion().Result;
		}

		#endregion ExpressCommand

		#region Implementation methods

		#region Screen methods

		public void ShowScreen(int screenNumber)
		{
			// Changing screens resets the button filter to this screen, ends dialog mode and
			// forgets any numpad, all before the ShowScreen command is queued.
			_currentScreenNumber = screenNumber;
			_isDialog = false;
			_currentScreenNumPad = null;
			EnqueueCommand("ShowScreen", new { ScreenNumber = screenNumber });

			// Recall-by-preview data collected through AddPreviewCell is only pushed when the data
			// object reports ShouldSetPreviewScreen. Reset then clears that state for the next
			// screen.
			if (!_recallByPreviewData.ShouldSetPreviewScreen)
			{
				return;
			}

			SetRecallByPreview();
			_recallByPreviewData.Reset();
		}

		public void SetPosStatus(string posStatus)
		{
			Status status;
			// Maps the core's lower-case status codes to the Status enum. An unrecognised code is
			// logged and no command is sent.
			switch (posStatus)
			{
				case "notinit": status = Status.NotInit; break;
				case "closed": status = Status.Closed; break;
				case "opened": status = Status.Opened; break;
				case "oper": status = Status.Oper; break;
				case "block": status = Status.Block; break;
				case "operblk": status = Status.OperBlk; break;
				default:
					_logger.WriteDebug($"Invalid pos status {posStatus}");
					return;
			}
			EnqueueCommand("SetStatus", new { Status = status });
		}

		#region Screen Buttons Methods

		public void ChangeFloatScreenButton(int buttonNumber, string productCode, string property)
		{
			ChangeButtonProperties(buttonNumber, productCode, property, "SetFloatingScreenButtonProperties");
		}

		public void ChangeScreenButton(int buttonNumber, string productCode, string property)
		{
			ChangeButtonProperties(buttonNumber, productCode, property, "SetScreenButtonProperties");
		}

		public void ChangeFloatScreenButtons(List<ButtonProperties> buttonPropertyDictionary)
		{
			ChangeButtonsProperties(buttonPropertyDictionary, "SetFloatingScreenButtonsProperties");
		}

		public void ChangeScreenButtons(List<ButtonProperties> buttonPropertyDictionary)
		{
			ChangeButtonsProperties(buttonPropertyDictionary, "SetScreenButtonsProperties");
		}

		/// <summary>
		/// Builds all buttons first and sends them in one command. If any entry parses to null, the
		/// whole batch is dropped and nothing is sent.
		/// </summary>
		private void ChangeButtonsProperties(IEnumerable<ButtonProperties> buttonPropertyDictionary, string commandName)
		{
			var buttons = new List<ScreenButtonProperties>();
			foreach (var button in buttonPropertyDictionary)
			{
				var buttonProperty = GetScreenButtonProperties(button.ButtonNumber, button.ProductCode, button.Properties);
				if (buttonProperty == null)
				{
					_logger.WriteDebug($"Invalid button property: button number {button.ButtonNumber}, product code {button.ProductCode}, property {button.Properties}");
					return;
				}

				buttons.Add(buttonProperty);
			}

			EnqueueCommand(commandName, new { Buttons = buttons });
		}

		private void ChangeButtonProperties(int buttonNumber, string productCode, string properties, string commandName)
		{
			var buttonProperty = GetScreenButtonProperties(buttonNumber, productCode, properties);
			if (buttonProperty == null)
			{
				_logger.WriteDebug($"Invalid button property: {properties}");
				return;
			}

			EnqueueCommand(commandName, new { Button = buttonProperty });
		}

		/// <summary>
		/// Parses a comma-separated list of key|value pairs; for example,
		/// "visible|true,title|Burger" sets Visible=true and Text="Burger". Unknown keys are
		/// ignored. Returns null only when every entry had a value but none had a known key.
		/// </summary>
		private ScreenButtonProperties GetScreenButtonProperties(int buttonNumber, string productCode, string properties)
		{
			var property = new ScreenButtonProperties(buttonNumber, productCode);
			var hasProperties = false;
			var multiProperties = properties.Split(new[] { ',' });
			foreach (var prop in multiProperties)
			{
				var singleProperty = prop.Split(new[] { '|' });
				if (singleProperty.Length < 2)
				{
					_logger.WriteDebug($"ChangeScreenButton received invalid properties: {properties}");
					// An entry without a '|' ends parsing early and returns the partly filled
					// object rather than null. For "visible|true,bad", Visible is set and "bad"
					// stops the loop.
					return property;
				}
				if (singleProperty[0] == "visible")
				{
					hasProperties = true;
					// Booleans are true only for the exact lower-case text "true". Any other
					// value, such as "True", gives false.
					property.Visible = singleProperty[1] == "true";
				}
				else if (singleProperty[0] == "title")
				{
					hasProperties = true;
					property.Text = singleProperty[1];
				}
				else if (singleProperty[0] == "textup")
				{
					hasProperties = true;
					property.FontColor = singleProperty[1];
				}
				else if (singleProperty[0] == "textdn")
				{
					hasProperties = true;
					property.FontColorClicked = singleProperty[1];
				}
				else if (singleProperty[0] == "bitmap")
				{
					hasProperties = true;
					property.Image = singleProperty[1];
				}
				else if (singleProperty[0] == "bitmapdn")
				{
					hasProperties = true;
					property.ImageClicked = singleProperty[1];
				}
				else if (singleProperty[0] == "bgup")
				{
					hasProperties = true;
					property.BackgroundColor = singleProperty[1];
				}
				else if (singleProperty[0] == "bgdn")
				{
					hasProperties = true;
					property.BackgroundColorClicked = singleProperty[1];
				}
				else if (singleProperty[0] == "font")
				{
					hasProperties = true;
					property.FontFamily = singleProperty[1];
				}
				else if (singleProperty[0] == "price")
				{
					hasProperties = true;
					property.Price = singleProperty[1];
				}
				else if (singleProperty[0] == "invert")
				{
					hasProperties = true;
					property.Pressed = singleProperty[1] == "true";
				}
				else if (singleProperty[0] == "disable")
				{
					hasProperties = true;
					property.Disable = singleProperty[1] == "true";
				}
				else if (singleProperty[0] == "outage")
				{
					hasProperties = true;
					// If TryParse fails, productOutage keeps the enum's default value. Outage is
					// then true for any value other than NoOutage, and OutageMode is set only for
					// InOutageWithOutageMode.
					Enum.TryParse(singleProperty[1], out ProductOutageType productOutage);
					property.Outage = productOutage != ProductOutageType.NoOutage;
					if (productOutage == ProductOutageType.InOutageWithOutageMode)
					{
						property.OutageMode = true;
					}
				}
				else if (singleProperty[0] == "v")
				{
					hasProperties = true;
					// The span is parsed only when IsNotNull() returns true for the value.
					if (singleProperty[1].IsNotNull())
					{
						// int.Parse throws on a non-numeric span value; it does not fall back to a
						// default.
						property.ColSpan = int.Parse(singleProperty[1]);
					}
				}
				else if (singleProperty[0] == "h")
				{
					hasProperties = true;
					if (singleProperty[1].IsNotNull())
					{
						property.RowSpan = int.Parse(singleProperty[1]);
					}
				}
			}

			return !hasProperties ? null : property;
		}

		public List<string> GetProductCodeList(int screenNumber)
		{
			return EnqueueCommand<List<string>>("GetScreenProducts", new { ScreenNumber = screenNumber });
		}

		#endregion Screen Buttons Methods

		#region Show Prices

		public void ShowPrices(List<ShowPriceInfo> showPriceInfo, bool fromFloatScreen)
		{
			// Converts the price list once so that the same list is used for both the floating
			// screen and the main screen.
			var showPrices = showPriceInfo.Select(e => e.ToShowPriceProperties()).ToList();
			if (fromFloatScreen)
			{
				// The float screen stores the prices first, so the button properties read next
				// already include them. Both floating-screen commands are queued before the
				// main-screen command.
				_floatScreen.SetPrices(showPriceInfo);
				var buttons = _floatScreen.GetAllButtonProperties().ToList();
				EnqueueCommand("SetFloatingScreenButtonsProperties", new { Buttons = buttons });
				EnqueueCommand("ShowPricesOnFloatingScreen", new { ShowPriceInfo = showPrices });
			}

			EnqueueCommand("ShowPricesOnScreen", new { ShowPriceInfo = showPrices });
		}

		public void HidePrices()
		{
			EnqueueCommand("HidePrices");
		}

		#endregion Show Prices

		#region NumPad

		/// <summary>
		/// Stores the numpad as the current one. An on-core numpad is activated with a queued
		/// asynchronous command. Otherwise a background task shows it synchronously and forwards
		/// the user's answer to Np6DriverDll.
		/// </summary>
		public void SetScreenNumPad(bool onCore, NumpadFormat numpadFormat, int decimalPlaces, string text, string textTopLeft, string textBottomLeft, string textTopRigth, string value, string currencySymbol)
		{
			_currentScreenNumPad = new ScreenNumPad
			{
				OnCore = onCore,
				NumpadFormat = ToType(numpadFormat),
				DecimalPlaces = decimalPlaces,
				Text = text,
				TextBottomLeft = textBottomLeft,
				TextTopLeft = textTopLeft,
				TextTopRigth = textTopRigth,
				Value = value,
				CurrencySymbol = currencySymbol
			};

			if (!onCore)
			{
				// Started on another task because SendCommand<T> blocks until the user answers,
				// and the caller of SetScreenNumPad must not wait for that.
				Task.Factory.StartNew(SendSyncActivateScreenNumPadThread);
				return;
			}

			var screenNumpad = _currentScreenNumPad.ToCoreScreenNumpad();
			EnqueueCommand("ActivateScreenNumpadAsync", new { ScreenNumpad = screenNumpad });
		}

		public void DeactivateScreenNumPad()
		{
			_currentScreenNumPad = null;
			EnqueueCommand("DeactivateScreenNumpad");
		}

		private void SendSyncActivateScreenNumPadThread()
		{
			// Reads _currentScreenNumPad when the task runs, not when SetScreenNumPad was called.
			var screenNumpad = _currentScreenNumPad.ToCoreScreenNumpad();
			var responseObject = SendCommand<ScreenNumpadResponse>("ActivateScreenNumpad", new { ScreenNumpad = screenNumpad });
			Np6DriverDll.HandleScreenNumPadOnUserInterfaceEvent(Convert.ToString(responseObject.Command), responseObject.Value, responseObject.Timeout, _iSrv);
		}

		#endregion NumPad

		public void SetDynamicProperty(string propertyKey, string value)
		{
			// The key is wrapped as "{$key}"; for example, "total" becomes "{$total}".
			var property = new DynamicProperty
			{
				PropertyKey = "{$" + propertyKey + "}",
				Value = value
			};

			EnqueueCommand("SetDynamicProperty", new { DynamicProperty = property });
		}

		public void SetScreenButtonsState(IEnumerable<ScreenButtonStateWrapper> screenButtonsState)
		{
			EnqueueCommand("SetScreenButtonsState", new { ScreenButtonStateWrappers = screenButtonsState });
		}

		public void SetTerminalId(string terminalId)
		{
			EnqueueCommand("SetTerminalId", new { TerminalId = terminalId });
		}

		public void SetInfoText(string text)
		{
			EnqueueCommand("SetMessage", new { Message = text, InfoArea = true });
		}

		public void SetOperatorName(string operatorName)
		{
			EnqueueCommand("SetOperatorName", new { OperatorName = operatorName });
		}

		public void SetOperationMode(string mode)
		{
			EnqueueCommand("SetOperationMode", new { Mode = mode });
		}

		public void SetDimension(string dimension)
		{
			EnqueueCommand("SetDimension", new { Dimension = dimension });
		}

		public void SetStoredOrders(int storedOrders)
		{
			EnqueueCommand("SetStoredOrders", new { StoredOrders = storedOrders });
		}

		public void SetCashDrawerStatus(string status)
		{
			EnqueueCommand("SetCashDrawerStatus", new { Status = status });
		}

		public void SetQuantityIndicator(int quantity)
		{
			// -1 is a sentinel meaning "clear". Any other value, zero included, is shown as a
			// quantity.
			if (quantity == -1)
			{
				EnqueueCommand("ClearQuantity");
			}
			else
			{
				EnqueueCommand("SetQuantity", new { Quantity = quantity });
			}
		}

		public void StartOrderTime(int initialTime, int alertThreshold)
		{
			// initialTime is elapsed seconds. For 30, the start time sent is now minus 30 seconds,
			// so the UI's running clock already shows 30 seconds. Zero or negative values start
			// from now.
			var startTime = DateTime.Now;
			if (initialTime > 0)
			{
				startTime = startTime.AddSeconds(Convert.ToDouble(initialTime * -1));
			}

			EnqueueCommand("StartOrderTime", new { startTime, alertThreshold });
		}

		public void StopOrderTime()
		{
			EnqueueCommand("StopOrderTime");
		}

		public void SetOrderMemoryIndicator(string orderMemory)
		{
			EnqueueCommand("SetOrderMemory", new { OrderMemory = orderMemory });
		}

		#endregion Screen methods

		#region Dialogs and Info Messages
		public void SetGenericCounter(bool active, int timeout)
		{
			var genericCounterData = new GenericCounterData
			{
				Active = active,
				Timeout = timeout
			};

			EnqueueCommand("SetGenericCounter", new { Counter = genericCounterData });
		}

		/// <summary>
		/// Shows a blocking numpad. It returns -3 on no response, timeout or Cancel, and -2
		/// otherwise. The out response is filled only for Enter, so other commands return -2 with
		/// an empty response.
		/// </summary>
		public int ShowNumpadDialog(NumpadFormat format, string message, string textBackgroundColor, string maxValueAllowed, string initialValue, int maxDigits, int timeout, out string response)
		{
			var display = new TextContainer
			{
				Type = ToType(format),
				MaxLength = maxDigits <= 0 ? (int?)null : maxDigits,
				Value = initialValue
			};

			var numpad = new Numpad
			{
				Display = display,
				Message = new TextContainer
				{
					BackgroundColor = textBackgroundColor,
					Value = message,
					VerticalAlign = VerticalAlign.Center,
					HorizontalAlign = HorizontalAlign.Center,
					Type = TextContainerType.Normal
				},
				Timeout = TimeSpan.FromMilliseconds(timeout)
			};

			var responseObject = SendCommand<NumpadResponse>("ShowNumpad", new { Numpad = numpad });

			response = string.Empty;
			if (responseObject == null || responseObject.Timeout || responseObject.Command == NumpadCommand.Cancel)
			{
				return -3;
			}

			if (responseObject.Command == NumpadCommand.Enter)
			{
				response = responseObject.Value ?? "";
			}

			return -2;
		}


		/// <summary>
		/// Same contract as ShowNumpadDialog, but a negative timeout leaves the pinpad without a
		/// timeout instead of sending a negative span.
		/// </summary>
		public int ShowPinpadDialog(PinpadFormat format, string message, string textBackgroundColor, string maxValueAllowed, string initialValue, int maxDigits, int timeout, out string response)
		{
			var display = new TextContainer
			{
				Type = ToType(format),
				MaxLength = maxDigits <= 0 ? (int?)null : maxDigits,
				Value = initialValue
			};

			var pinpad = new Pinpad
			{
				Display = display,
				Message = new TextContainer
				{
					BackgroundColor = textBackgroundColor,
					Value = message,
					VerticalAlign = VerticalAlign.Center,
					HorizontalAlign = HorizontalAlign.Center,
					Type = TextContainerType.Normal
				}
			};

			if (timeout >= 0)
			{
				pinpad.Timeout = TimeSpan.FromMilliseconds(timeout);
			}

			var responseObject = SendCommand<PinpadResponse>("ShowPinpad", new { Pinpad = pinpad });

			response = string.Empty;
			if (responseObject == null || responseObject.Timeout || responseObject.Command == PinpadCommand.Cancel)
			{
				return -3;
			}

			if (responseObject.Command == PinpadCommand.Enter)
			{
				response = responseObject.Value ?? "";
			}

			return -2;
		}

		public int ShowPickListDialog(PickListDialogData pickListDialogData, out string response)
		{
			response = "";
			// Blocks until the UI answers. No response returns 0 and a timeout returns -3.
			// Otherwise the selected indexes are joined by AggregateByPipe into the out string,
			// and the code comes from the dialog data's mapping of the pressed button.
			var responseObject = SendCommand<DialogResponse>("ShowPickListDialog", new { Dialog = pickListDialogData.GetCorePickListDialog() });

			if (responseObject == null)
			{
				return 0;
			}

			if (responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return -3;
			}

			response = responseObject.SelectedOptionsIndexes.AggregateByPipe();
			return pickListDialogData.GetResponseCode(responseObject.ButtonIndex);
		}

		/// <summary>
		/// Numpad formats without a masked type, including any not listed, fall back to Numeric.
		/// </summary>
		private static TextContainerType ToType(NumpadFormat format)
		{
			switch (format)
			{
				case NumpadFormat.Date:
					return TextContainerType.MaskedDate;
				case NumpadFormat.DateTime:
					return TextContainerType.MaskedDateTime;
				case NumpadFormat.Decimal:
					return TextContainerType.MaskedDecimal;
				case NumpadFormat.Hour:
					return TextContainerType.MaskedTime;
				case NumpadFormat.Password:
					return TextContainerType.MaskedPassword;
				case NumpadFormat.Time:
					return TextContainerType.MaskedTimeshort;
				case NumpadFormat.Percent:
					return TextContainerType.MaskedPercentage;
				default:
					return TextContainerType.Numeric;
			}
		}

		/// <summary>
		/// Only Password is masked; Normal and any other format show plain text.
		/// </summary>
		private static TextContainerType ToType(PinpadFormat format)
		{
			switch (format)
			{
				case PinpadFormat.Normal:
					return TextContainerType.Normal;

				case PinpadFormat.Password:
					return TextContainerType.MaskedPassword;

				default:
					return TextContainerType.Normal;
			}
		}

		public int ShowDialog()
		{
			return 0;
		}

		#region Message Dialog

		public int ShowMessageDialog(string message, string buttonMessage, bool isDefaultFont, int timeout)
		{
			// Dialogs guarded by _mutexDialog are shown one at a time. CloseDialog does not take
			// this lock, so it closes an open dialog.
			lock (_mutexDialog)
			{
				// A negative timeout is passed to TimeSpan.FromMilliseconds unchanged. The button
				// is added only when buttonMessage has characters, so an empty string gives a
				// dialog without buttons.
				var dialog = new MessageDialog
				{
					Message = new TextContainer { Value = message, VerticalAlign = VerticalAlign.Top, HorizontalAlign = HorizontalAlign.Center },
					Timeout = TimeSpan.FromMilliseconds(timeout)
				};
				if (buttonMessage.Any())
				{
					dialog.AddButton(new Button { Text = buttonMessage });
				}

				var responseObject = SendCommand<DialogResponse>("ShowMessageDialog", new { Dialog = dialog });
				// Only a ResolveDialog trigger, as sent by ResolveDialog(-2), returns 0. A press,
				// a timeout or no response all return -2.
				if (responseObject != null && responseObject.Trigger == DialogResponseTrigger.ResolveDialog)
				{
					return 0;
				}

				return -2;
			}
		}

		/// <summary>
		/// Each non-blank button text adds a button, so indexes shift if button1Text is blank. It
		/// returns -3 on no response or timeout, 0 when resolved by ResolveDialog, -2 for the first
		/// button and -3 for any other.
		/// </summary>
		public int ShowMessageDialogEx(string message, bool isDefaultFont, string button1Text, string button2Text, int timeout)
		{
			lock (_mutexDialog)
			{
				var dialog = new MessageDialog
				{
					Message = new TextContainer { Value = message, VerticalAlign = VerticalAlign.Top, HorizontalAlign = HorizontalAlign.Center },
					Timeout = TimeSpan.FromMilliseconds(timeout)
				};

				if (!string.IsNullOrWhiteSpace(button1Text))
				{
					dialog.AddButton(new Button { Text = button1Text });
				}

				if (!string.IsNullOrWhiteSpace(button2Text))
				{
					dialog.AddButton(new Button { Text = button2Text });
				}

				var responseObject = SendCommand<DialogResponse>("ShowMessageDialog", new { Dialog = dialog });

				if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
				{
					return -3;
				}

				if (responseObject.Trigger == DialogResponseTrigger.ResolveDialog)
				{
					return 0;
				}

				return responseObject.ButtonIndex == 0 ? -2 : -3;
			}
		}

		public void CloseDialog()
		{
			SendCommand("CloseDialog");
		}

		public void UpdateMessageDialog(string message, string buttonText, int timeout)
		{
			// Reads the dialog the UI is showing. If none is open, it falls back to
			// ShowMessageDialog, which blocks this call until that new dialog ends.
			var responseObject = SendCommand<MessageDialog>("GetMessageDialog");
			if (responseObject == null)
			{
				ShowMessageDialog(message, buttonText, true, timeout);
				return;
			}

			// A negative timeout keeps the open dialog's current timeout.
			if (timeout >= 0)
			{
				responseObject.Timeout = TimeSpan.FromMilliseconds(timeout);
			}

			responseObject.Message.Value = message;
			// Only the first button's text is replaced; a blank buttonText leaves it unchanged.
			if (responseObject.Buttons.Any() && !string.IsNullOrWhiteSpace(buttonText))
			{
				responseObject.Buttons.First().Text = buttonText;
			}

			SendCommand("UpdateMessageDialog", new { Dialog = responseObject });
		}

		public int ShowYesNoDialog(string message, string yesButtonText, string noButtonText, bool defaultYes, bool isDefaultFont, int timeout)
		{
			// The Yes button is added first, so index 0 means Yes. defaultYes chooses both the
			// focused button and the answer used on timeout or when no response comes.
			var dialog = new MessageDialog { Message = new TextContainer { Value = message, VerticalAlign = VerticalAlign.Top, HorizontalAlign = HorizontalAlign.Center }, Timeout = TimeSpan.FromMilliseconds(timeout) };
			dialog.AddButton(new Button { Text = yesButtonText, IsFocused = defaultYes });
			dialog.AddButton(new Button { Text = noButtonText, IsFocused = !defaultYes });

			var responseObject = SendCommand<DialogResponse>("ShowMessageDialog", new { Dialog = dialog });
			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return defaultYes ? DialogResponseCode.DialogBoxYes : DialogResponseCode.DialogBoxNo;
			}

			//0 == Yes Button
			return responseObject.ButtonIndex == 0 ? DialogResponseCode.DialogBoxYes : DialogResponseCode.DialogBoxNo;
		}

		/// <summary>
		/// Returns the 1-based index of the pressed button; for example, the third button gives 3.
		/// A timeout or no response returns defaultResponse. The caller's Button objects are
		/// changed in place when focus is set.
		/// </summary>
		public int ShowCustomDialog(string message, List<Button> buttons, int defaultResponse, int indexFocused, int timeout)
		{
			var dialog = new MessageDialog { Message = new TextContainer { Value = message, VerticalAlign = VerticalAlign.Top, HorizontalAlign = HorizontalAlign.Center }, Timeout = TimeSpan.FromMilliseconds(timeout) };
			for (var i = 0; i < buttons.Count; i++)
			{
				// An indexFocused outside 0..Count-1 leaves every button unfocused.
				if (indexFocused == i)
				{
					buttons[i].IsFocused = true;
				}
				dialog.AddButton(buttons[i]);
			}

			var responseObject = SendCommand<DialogResponse>("ShowMessageDialog", new { Dialog = dialog });
			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return defaultResponse;
			}
			return responseObject.ButtonIndex + 1;
		}

		public void ResolveDialog(int dialogResponseCode)
		{
			// Only -2 is acted on; every other code is ignored. The ResolveDialog trigger it sends
			// makes a waiting ShowMessageDialog return 0.
			switch (dialogResponseCode)
			{
				case -2:
					var response = new DialogResponse { Trigger = DialogResponseTrigger.ResolveDialog };
					this.SendCommand<DialogResponse>("ResolveDialog", new { Response = response });
					break;
			}
		}

		#endregion Message Dialog

		#region Button Pick List Dialog

		public int ShowPickListButtonDialog(string title, string message, string key, string buttonInfo, int timeout)
		{
			var dialog = new ButtonPickListDialog
			{
				Message = new TextContainer { Value = message, VerticalAlign = VerticalAlign.Top, HorizontalAlign = HorizontalAlign.Center },
				Title = new TextContainer { Value = title, VerticalAlign = VerticalAlign.Top, HorizontalAlign = HorizontalAlign.Center },
				Timeout = TimeSpan.FromMilliseconds(timeout)
			};

			// Each "|"-separated entry becomes one button whose Image and Text are both that
			// entry; for example, "A|B" gives two buttons.
			buttonInfo.Split('|').ToList().ForEach(info => dialog.AddButton(new Button { Image = info, Text = info }));

			var responseObject = SendCommand<DialogResponse>("ShowButtonPickListDialog", new { Dialog = dialog });
			// Returns 0 on timeout or no response, otherwise the 1-based button index, so 0 never
			// stands for a pressed button.
			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return 0;
			}

			return responseObject.ButtonIndex + 1;
		}

		#endregion Button Pick List Dialog

		#region Floating Screen

		public void ShowFloatingScreen(int floatingScreenNumber, Dictionary<int, List<int>> dynamicButtonNumbers)
		{
			// Recording the number lets HandleScreenButtonAction accept actions from the floating
			// screen. WasDynamicButtonsModified is cleared before the dynamic button numbers are
			// registered for the new screen.
			_currentFloatScreenNumber = floatingScreenNumber;
			_floatScreen.CurrentFloatScreenNumber = floatingScreenNumber;
			_floatScreen.WasDynamicButtonsModified = false;

			_floatScreen.AddDynamicButtonsNumber(dynamicButtonNumbers);
			EnqueueCommand("ShowFloatingScreen", new { ScreenNumber = floatingScreenNumber });
		}

		public void CloseFloatingScreen()
		{
			// -1 makes later floating-screen actions fail the screen filter unless a screen uses
			// -1 as its number.
			_currentFloatScreenNumber = -1;
			_floatScreen.ClearFloatScreen();
			EnqueueCommand("CloseFloatingScreen");
		}

		public void SetFloatScreenDynamicList(FloatScreenDynamicList floatScreenDynamicList)
		{
			_floatScreen.AddFloatScreenDynamicList(floatScreenDynamicList);
			// Sends the new list at the current rotation offset, which is not reset here, so a
			// list set after a MoreAction rotation starts at the rotated position.
			SendFloatScreenDynamicButtons(floatScreenDynamicList, _floatingScreenOffset);
		}

		public void TryClearFloatScreenDynamicList()
		{
			// Leaves the list alone once dynamic buttons were changed since the floating screen
			// opened. Otherwise it sends an empty list for the first dynamic category, which
			// replaces that category's buttons.
			if (_floatScreen.WasDynamicButtonsModified)
			{
				return;
			}

			var floatScreenDynamicList = new FloatScreenDynamicList
			{
				ButtonCategory = _floatScreen.FirstDynamicButtonsCategory
			};
			SetFloatScreenDynamicList(floatScreenDynamicList);
		}

		private void SendFloatScreenDynamicButtons(FloatScreenDynamicList floatScreenDynamicList, int offset)
		{
			var buttons = _floatScreen.GetButtonPropertiesByOffset(floatScreenDynamicList.ButtonCategory, offset).ToList();
			EnqueueCommand("SetFloatingScreenButtonsProperties", new { Buttons = buttons });
		}

		private void RotateFloatScreenDynamicButtons(int category)
		{
			// The float screen works out the next offset for the category, and that offset is
			// stored for later list updates.
			_floatingScreenOffset = _floatScreen.GetNextListOffset(category);
			var buttons = _floatScreen.GetButtonPropertiesByOffset(category, _floatingScreenOffset).ToList();
			EnqueueCommand("SetFloatingScreenButtonsProperties", new { Buttons = buttons });
		}

		public void ResetFloatingScreenOffset()
		{
			_floatingScreenOffset = 0;
		}

		#endregion Floating Screen

		#region Sales Panel

		public void SetSalesPanel(SalesPanel coreSalesPanel, string date, string startTime)
		{
			// Only a yyyyMMdd date (8 characters) with an HHmmss time (6 characters) is turned
			// into a start time, and any other length clears it. Matching lengths with non-digits
			// or out-of-range parts make int.Parse or the DateTime constructor throw.
			if (startTime.Length == 6 && date.Length == 8)
			{
				coreSalesPanel.OrderStartTime = new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(4, 2)), int.Parse(date.Substring(6, 2)), int.Parse(startTime.Substring(0, 2)), int.Parse(startTime.Substring(2, 2)), int.Parse(startTime.Substring(4, 2)));
			}
			else
			{
				coreSalesPanel.OrderStartTime = null;
			}

			EnqueueCommand("SetSalesPanel", new { SalesPanel = coreSalesPanel });
		}

		public void ToggleSalesPanelPosition()
		{
			EnqueueCommand("ToggleSalesPanelPosition");
		}

		#endregion Sales Panel

		#region Recall By Preview

		public void AddPreviewCell(string orderKey, string header, bool isSelected, byte[] picture, SalesPanelOrder cell)
		{
			// Orders without lines are not stored. Set() is still called, so the data is marked
			// even when nothing was added.
			if (cell.Lines.Any())
			{
				var base64String = picture == null ? null : Convert.ToBase64String(picture);
				_recallByPreviewData.AddCell(orderKey, header, isSelected, base64String, cell);
			}

			_recallByPreviewData.Set();
		}

		public void SetRecallByPreview()
		{
			// Copies OrderList into a new list, so later ClearOrders calls do not change the list
			// already handed to the command.
			var rbp = new RecallByPreview
			{
				Orders = new List<RecallByPreviewOrder>(_recallByPreviewData.OrderList)
			};
			EnqueueCommand("SetRecallByPreview", new { RecallByPreview = rbp });
		}

		public void ClearRecallByPreviewOrderList()
		{
			_recallByPreviewData.ClearOrders();
		}

		public void TogglePreviewMode()
		{
			EnqueueCommand("ToggleRecallByPreviewDetailVisibility");
		}

		#endregion Recall By Preview

		#region Print Preview

		/// <summary>
		/// Buttons are added as Print, Save, Back. Index 0 maps to Print, 1 to Save, and Back,
		/// timeout or no response to Cancel. A timeout of -1 sends no timeout.
		/// </summary>
		public int SetPrintPreview(string text, bool isDefaultFont, int timeout)
		{
			var printPreviewDialog = new PrintPreviewDialog
			{
				Message = new TextContainer
				{
					Value = text,
					Font = new Font { Weight = isDefaultFont ? FontWeight.Normal : FontWeight.Bold }
				},
				Timeout = timeout == -1 ? (TimeSpan?)null : TimeSpan.FromMilliseconds(timeout)
			};

			printPreviewDialog.AddButton(new Button { Image = PrintButtonImageName, ImageClicked = "ibtnPrint.bmp", Text = "" });
			printPreviewDialog.AddButton(new Button { Image = SaveButtonImageName, ImageClicked = "ibtnSave.bmp", Text = "" });
			printPreviewDialog.AddButton(new Button { Image = BackButtonImageName, ImageClicked = "ibtnBack.bmp", Text = "" });

			var responseObject = SendCommand<DialogResponse>("ShowPrintPreviewDialog", new { Dialog = printPreviewDialog });

			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return DialogResponseCode.Cancel;
			}

			switch (responseObject.ButtonIndex)
			{
				case 0:
					return DialogResponseCode.Print;

				case 1:
					return DialogResponseCode.Save;
			}

			return DialogResponseCode.Cancel;
		}

		#endregion Print Preview

		#endregion Dialogs and Info Messages

		#region Message Areas

		public void ShowSaleMessageArea(string message, bool isQuestion)
		{
			// A plain message is split "Title|Body"; for example, "Offer|Two for one" gives title
			// "Offer" and body "Two for one", and any further parts are dropped. A question keeps
			// the whole text as the title and is marked as an alert.
			var messages = new List<string>();
			// An empty message hides the area and nothing is shown.
			if (!message.Any())
			{
				HideSaleMessageArea();
				return;
			}

			if (!isQuestion)
			{
				messages = message.Split('|').ToList();
			}
			else
			{
				messages.Add(message);
			}

			// Title = { Value = ... } is a nested initializer. It sets Value on the Title object
			// the area already holds and does not create a new one.
			var saleMessageArea = new SaleMessageArea
			{
				Title = { Value = messages[0] },
				IsAlert = isQuestion
			};

			if (messages.Count > 1)
			{
				saleMessageArea.Message.Value = messages[1];
			}

			_logger.WriteDebug($"Call ShowSaleMessageArea: {JsonConvert.SerializeObject(saleMessageArea)}");
			EnqueueCommand("ShowSaleMessageArea", new { SaleMessageArea = saleMessageArea });
		}

		public void HideSaleMessageArea()
		{
			_logger.WriteDebug($"Call HideSaleMessageArea");
			EnqueueCommand("HideSaleMessageArea");
		}

		public void ShowPromotionMessage(PromotionMessageArea message)
		{
			EnqueueCommand("ShowPromotionMessageArea", new { Area = message });
		}

		public void HidePromotionMessage()
		{
			EnqueueCommand("HidePromotionMessageArea");
		}

		#endregion Message Areas

		#region Recall By List

		public int ShowRecallByListDialog(IEnumerable<DetailDialogOption> options, int timeout, out int selectedIndex)
		{
			// selectedIndex stays -1 when nothing is selected. A timeout of -1 sends no timeout.
			selectedIndex = -1;
			var dialog = new DetailDialog
			{
				Timeout = timeout == -1 ? (TimeSpan?)null : TimeSpan.FromMilliseconds(timeout)
			};

			options.Each(dialog.AddOption);
			dialog.AddButton(new Button { Image = RecallButtonImageName, ImageClicked = "ibtnRecall.bmp", Text = "" });
			dialog.AddButton(new Button { Image = RefreshButtonImageName, ImageClicked = "ibtnRefresh.bmp", Text = "" });
			dialog.AddButton(new Button { Image = BackButtonImageName, ImageClicked = "ibtnBack.bmp", Text = "" });

			var responseObject = SendCommand<DialogResponse>("ShowDetailDialog", new { Dialog = dialog });

			// Returns 1 for Recall (button 0) and 2 for Refresh (button 1). Back, timeout or no
			// response return 3.
			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return 3;
			}

			if (responseObject.SelectedOptionsIndexes.Any())
			{
				selectedIndex = responseObject.SelectedOptionsIndexes.First();
			}

			switch (responseObject.ButtonIndex)
			{
				case 0:
					return 1;

				case 1:
					return 2;

				default:
					return 3;
			}
		}

		#endregion Recall By List

		#region Double Crew

		public void SetDoubleCrewType(DoubleCrewType type)
		{
			// Every setter in this region stores its data and then calls ShowDoubleCrew, which
			// decides whether anything is actually sent.
			_currenDoubleCrewType = type;
			ShowDoubleCrew();
		}

		public void SetDynamicCrewPanel(string state)
		{
			_dynamicCrewCurrentState = state;
			// Values other than "UP" and "DOWN" are stored without sending anything. The stored
			// state still gates later ShowDoubleCrew calls.
			switch (state)
			{
				case "UP":
					HideDoubleCrewPanel();
					break;

				case "DOWN":
					ShowDoubleCrew();
					break;
			}
		}

		public void SetDoubleCrewCarImage(SalesPanelOrder order, DoubleCrewMode mode)
		{
			_doubleCrewCarImage.Order = order;
			_doubleCrewCarImage.Mode = mode;
			ShowDoubleCrew();
		}

		public void HideDoubleCrewPanel()
		{
			EnqueueCommand("HideDoubleCrewPanel");
		}

		public void SetPicture(string orderKey, byte[] picture)
		{
			_doubleCrewCarImage.OrderKey = orderKey;
			_doubleCrewCarImage.Base64Picture = picture == null ? null : Convert.ToBase64String(picture);
			ShowDoubleCrew();
		}

		public void SetDoubleCrew(DoubleCrew doubleCrew)
		{
			_doubleCrew = doubleCrew;
			ShowDoubleCrew();
		}

		private void ShowDoubleCrew()
		{
			// Nothing is sent when double crew is hidden, or when dynamic crew is enabled and its
			// panel is "UP".
			if (!_doubleCrewVisible)
			{
				return;
			}

			if (_dynamicCrewVisible && _dynamicCrewCurrentState == "UP")
			{
				return;
			}

			switch (_currenDoubleCrewType)
			{
				case DoubleCrewType.DoubleCrew:
					EnqueueCommand("ShowDoubleCrew", new { DoubleCrew = _doubleCrew });
					break;
				default:
					EnqueueCommand("ShowDoubleCrewCarImage", new { DoubleCrewCarImage = _doubleCrewCarImage });
					break;
			}
		}

		public void SetDoubleCrewPanelMode(int mode)
		{
			// Parses the integer's string form. Enum.TryParse accepts any numeric value, even one
			// with no named member. Off queues a hide and then the mode is sent as an express
			// command.
			Enum.TryParse(mode.ToString(), out DoubleCrewPanelMode dcpMode);
			if (dcpMode == DoubleCrewPanelMode.Off)
			{
				HideDoubleCrewPanel();
			}

			SendCommand("SetDoubleCrewPanelMode", new { Mode = dcpMode });
		}

		#endregion Double Crew

		#region Detail Dialog

		public int ShowReprintPreviewDialog(string infoMessage, List<ReceiptData> receiptDataList, int timeout, out string selectedFile)
		{
			// Keeps the rows so that DialogSelectOptionAction events can load receipt text for any
			// option the user taps while this dialog is open.
			this._detailDialogData = receiptDataList;
			string detailMessage;
			// "A|B" becomes two lines, "A\nB". Parts after the second are dropped, and text
			// without '|' is used as is.
			var info = infoMessage.Split('|');
			if (info.Length > 1)
			{
				detailMessage = info[0] + '\n' + info[1];
			}
			else
			{
				detailMessage = infoMessage;
			}

			var detailDialog = new DetailDialog
			{
				Timeout = timeout == -1 ? (TimeSpan?)null : TimeSpan.FromMilliseconds(timeout),
				Info = new TextContainer { Value = detailMessage }
			};

			var detailDialogOptions = receiptDataList.Select(r => new DetailDialogOption { Left = new TextContainer { Value = r.Description } }).ToArray();
			// The last row is preselected and its receipt text is loaded up front. receiptDataList
			// must not be empty, because Last() throws on an empty array.
			detailDialogOptions.Last().Detail = new TextContainer { Value = ReceiptFileParser.GetCleanText(this._detailDialogData[receiptDataList.Count - 1].FilePath) };
			detailDialogOptions.Last().IsSelected = true;
			detailDialogOptions.Each(o => detailDialog.AddOption(o));

			detailDialog.AddButton(new Button { Image = PrintButtonImageName, ImageClicked = "ibtnPrint.bmp", Text = "" });
			detailDialog.AddButton(new Button { Image = SaveButtonImageName, ImageClicked = "ibtnSave.bmp", Text = "" });
			detailDialog.AddButton(new Button { Image = BackButtonImageName, ImageClicked = "ibtnBack.bmp", Text = "" });

			detailDialog.Type = DetailDialogType.ReprintPreview;
			selectedFile = string.Empty;

			var responseObject = SendCommand<DialogResponse>("ShowDetailDialog", new { Dialog = detailDialog });
			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return DialogResponseCode.Cancel;
			}

			// Relies on the response holding at least one selected index. The file is taken before
			// the button check and cleared again when Back was pressed.
			selectedFile = this._detailDialogData[responseObject.SelectedOptionsIndexes.First()].FilePath;

			// Buttons were added as Print, Save, Back, so indexes 0 and 1 map to Print and Save
			// and anything else to Cancel.
			switch (responseObject.ButtonIndex)
			{
				case 0:
					return DialogResponseCode.Print;
				case 1:
					return DialogResponseCode.Save;
				default:
					selectedFile = string.Empty;
					return DialogResponseCode.Cancel;
			}
		}

		public int ShowRefundDialog(string infoMessage, List<ReceiptData> receiptDataList, int timeout, out string selectedFile)
		{
			this._detailDialogData = receiptDataList;
			string detailMessage;
			var info = infoMessage.Split('|');
			if (info.Length > 1)
			{
				detailMessage = info[0] + '\n' + info[1];
			}
			else
			{
				detailMessage = infoMessage;
			}

			var detailDialog = new DetailDialog
			{
				Timeout = timeout == -1 ? (TimeSpan?)null : TimeSpan.FromMilliseconds(timeout),
				Info = new TextContainer { Value = detailMessage }
			};

			var detailDialogOptions = this._detailDialogData.Select(r => new DetailDialogOption { Left = new TextContainer { Value = r.Description } }).ToArray();
			detailDialogOptions.Last().Detail = new TextContainer { Value = ReceiptFileParser.GetCleanText(this._detailDialogData[this._detailDialogData.Count - 1].FilePath) };
			detailDialogOptions.Last().IsSelected = true;
			detailDialogOptions.Each(o => detailDialog.AddOption(o));

			detailDialog.AddButton(new Button { Text = "OK" });
			detailDialog.AddButton(new Button { Text = "CANCEL" });

			detailDialog.Type = DetailDialogType.Refund;
			selectedFile = string.Empty;

			var responseObject = SendCommand<DialogResponse>("ShowDetailDialog", new { Dialog = detailDialog });
			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return DialogResponseCode.Cancel;
			}

			// Only OK (button 0) reads the selected row's file. CANCEL, timeout or no response
			// return Cancel with an empty file.
			switch (responseObject.ButtonIndex)
			{
				case 0:
					selectedFile = this._detailDialogData[responseObject.SelectedOptionsIndexes.First()].FilePath;
					return DialogResponseCode.Ok;
				default:
					return DialogResponseCode.Cancel;
			}
		}

		public int ShowRecallFromMemoryDialog(List<ReceiptData> receiptDataList, int timeout, out int selectedIndex)
		{
			// Same preselection rule as the other detail dialogs: the list must hold at least one
			// row. selectedIndex is 0 on timeout or no response, which return 3. SERVE returns 1
			// and Back returns 3.
			this._detailDialogData = receiptDataList;
			var detailDialog = new DetailDialog
			{
				Timeout = timeout == -1 ? (TimeSpan?)null : TimeSpan.FromMilliseconds(timeout)
			};
			var detailDialogOptions = receiptDataList.Select(r => new DetailDialogOption { Left = new TextContainer { Value = r.Description } }).ToArray();

			detailDialogOptions.Last().Detail = new TextContainer { Value = ReceiptFileParser.GetCleanText(_detailDialogData[receiptDataList.Count - 1].FilePath) };
			detailDialogOptions.Last().IsSelected = true;
			detailDialogOptions.Each(o => detailDialog.AddOption(o));

			detailDialog.AddButton(new Button { Text = "SERVE" });
			detailDialog.AddButton(new Button { Image = BackButtonImageName, ImageClicked = "ibtnBack.bmp", Text = "" });

			detailDialog.Type = DetailDialogType.RecallFromMemory;
			selectedIndex = 0;

			var responseObject = SendCommand<DialogResponse>("ShowDetailDialog", new { Dialog = detailDialog });

			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return 3;
			}

			selectedIndex = responseObject.SelectedOptionsIndexes.First();
			switch (responseObject.ButtonIndex)
			{
				case 0:
					return 1;
				default:
					return 3;
			}
		}

		public int ShowSelectOrderDialog(List<ReceiptData> receiptDataList, string okButtonText, string cancelButtonText, int timeout, out string selectedFile)
		{
			this._detailDialogData = receiptDataList;
			// No timeout is set on this dialog, so it waits until the user answers.
			var detailDialog = new DetailDialog();
			var detailDialogOptions = receiptDataList.Select(r => new DetailDialogOption { Left = new TextContainer { Value = r.Description } }).ToArray();
			detailDialogOptions.Last().Detail = new TextContainer { Value = ReceiptFileParser.GetCleanText(_detailDialogData[receiptDataList.Count - 1].FilePath) };
			detailDialogOptions.Last().IsSelected = true;
			detailDialogOptions.Each(o => detailDialog.AddOption(o));

			detailDialog.AddButton(new Button { Text = okButtonText });
			detailDialog.AddButton(new Button { Text = cancelButtonText });

			detailDialog.Type = DetailDialogType.SelectOrder;
			selectedFile = string.Empty;

			var responseObject = SendCommand<DialogResponse>("ShowDetailDialog", new { Dialog = detailDialog });

			if (responseObject == null || responseObject.Trigger == DialogResponseTrigger.Timeout)
			{
				return DialogResponseCode.Cancel;
			}

			// The file is set from the first selected index for any button, so Cancel also returns
			// a non-empty selectedFile.
			selectedFile = _detailDialogData[responseObject.SelectedOptionsIndexes.First()].FilePath;

			switch (responseObject.ButtonIndex)
			{
				case 0:
					return DialogResponseCode.Ok;
				default:
					return DialogResponseCode.Cancel;
			}
		}

		#endregion Detail Dialog

		#region Outage Screen

		public void ShowOutageScreen(List<string> dynamicButtons, ScreenType screenType)
		{
			var outageScreen = new OutageScreen
			{
				DynamicButtons = dynamicButtons,
				Type = screenType
			};
			
			EnqueueCommand("ShowOutageScreen", new { OutageScreen = outageScreen});
		}

		public void UpdateOutageScreenItems(OutageScreenItems outageScreenItems)
		{
			EnqueueCommand("UpdateOutageScreenItems", new { OutageScreenItems = outageScreenItems });
		}

		#endregion

		#region Lanrarel/Grill Screen

		public void SetLanrarelGroupButtons(LanrarelGroupButtons lanrarelGroupButtons)
		{
			EnqueueCommand("PosSetLanrarelGroupButtons", new { LanrarelGroupButtons = lanrarelGroupButtons });
		}

		#endregion

		#region Mobile Screen

		public void ShowMobileRecallScreen(MobileRecallScreen mobileRecallScreen)
		{
			// Mobile screens put the class in dialog mode, so screen-button actions from them pass
			// the screen-number filter until the next ShowScreen.
			_isDialog = true;
			EnqueueCommand("ShowMobileRecallScreen", new { MobileRecallScreen = mobileRecallScreen });
		}

		public void ShowMobileRecallOrderView(MobileRecallOrderView mobileRecallOrderView)
		{
			_isDialog = true;
			EnqueueCommand("ShowMobileRecallOrder", new { MobileRecallOrderView = mobileRecallOrderView });
		}

		public void ShowMobileSearchScreen(MobileSearchScreen mobileSearchScreen)
		{
			_isDialog = true;
			EnqueueCommand("ShowMobileSearchScreen", new { MobileSearchScreen= mobileSearchScreen});
		}

		#endregion

		#region Title Bar
		public void SetTitleBar(string title)
		{
			var titleBar = new TitleBar
			{
				Text = new TextContainer
				{
					Value = title,
					HorizontalAlign = HorizontalAlign.Center,
					VerticalAlign = VerticalAlign.Center
				}
			};

			EnqueueCommand("SetTitleBar", new { TitleBar = titleBar });
		}
		#endregion

		#region Dialogs

		#region EmergencyRollback
		public int ShowEmergencyRollback(EmergencyRollbackDialog dialog, int timeout)
		{
			// A negative timeout keeps whatever timeout the dialog already has.
			if (timeout >= 0)
			{
				dialog.Timeout = TimeSpan.FromMilliseconds(timeout);
			}

			var response = SendCommand<EmergencyRollbackResponse>("ShowEmergencyRollback", new { Dialog = dialog });

			// Returns -3 on timeout or no response. Each named command maps to its own fixed code,
			// and any other command maps to the default code.
			if (response == null || response.Timeout)
			{
				return -3;
			}

			switch (response.Command)
			{
				case EmergencyRollbackCommand.Recall:
					return 1155;
				case EmergencyRollbackCommand.Serve:
					return 1153;
				case EmergencyRollbackCommand.Export:
					return 1150;
				default:
					return 1158;
			}
		}
		#endregion

		#region SCPWD
		public BasicDialogCommand ShowScPwdDialog(ScPwdDialog dialog, out int quantity)
		{
			quantity = 0;
			var response = SendCommand<ScPwdDialogResponse>("ShowScPwdDialog", new { Dialog = dialog });

			// With no response, quantity stays 0 and Cancel is returned. Otherwise the UI's
			// command and quantity are passed through.
			if (response == null)
			{
				return BasicDialogCommand.Cancel;
			}

			quantity = response.Quantity;

			return response.Command;
		}
		#endregion

		#region ProductTagging
		public List<ProductTaggingItem> ShowProductTaggingDialog(ProductTaggingDialog dialog, out BasicDialogCommand responseCommand)
		{
			var response = SendCommand<ProductTaggingDialogResponse>("ShowProductTaggingDialog", new { Dialog = dialog });

			// With no response the caller gets null items and a Cancel command, so callers must
			// handle a null list.
			if (response == null)
			{
				responseCommand = BasicDialogCommand.Cancel;

				return null;
			}

			responseCommand = response.Command;

			return response.Items;
		}
		#endregion

		#region EditOutage
		public EditOutageDialogResponse ShowEditOutageDialog(EditOutageDialog dialog)
		{
			// Passes the UI's response straight through, so a missing response reaches the caller
			// as null.
			return SendCommand<EditOutageDialogResponse>("ShowEditOutageDialog", new { Dialog = dialog });
		}
        #endregion
        
        #region TestScript
        public int ShowTestScriptDialog(TestScriptDialog dialog, out string functionNameToExecute)
        {
            functionNameToExecute = null;
            var response = SendCommand<TestScriptDialogResponse>("ShowTestScriptDialog", new { Dialog = dialog });

            // Returns -2 only for Execute. No response or any other command returns -3, but the
            // function name from the response is still passed out.
            if (response == null)
            {
                return -3;
            }

            functionNameToExecute = response.FunctionName;
            if (response.Command != BasicDialogCommand.Execute)
            {
                return -3;
            }

            return -2;
        }
        #endregion

        #endregion
        #endregion Implementation methods
    }
}
