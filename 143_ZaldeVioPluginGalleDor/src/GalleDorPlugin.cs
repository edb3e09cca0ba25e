/*
 * Runs one monitor side of a grill production screen. It turns order summaries from the message
 * hub into proteins, places them into platen cells, relays cook actions (start, stop, reset,
 * serve, cancel) to smart routing, and republishes UI state messages. OnLoad derives the side name
 * and subscribes to hub topics. OnStart builds a GalleDorState from config, platen setup and
 * persisted data, then releases every method waiting on _isStarted. Mutating entry points take
 * _mutex, change State, settle platen assignments and platen states, refill free cells and publish
 * refresh messages, while StoreState persists the platen layout so a restart with an unchanged
 * layout reloads orders and cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.GalleDor.Config;
using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Model;
using ZaldeVio.Plugin.GalleDor.Persistence;
using ZaldeVio.Plugin.GalleDor.UiMessages;
using ZaldeVio.Plugin.GalleDor.UiMessages.Model;
using Alert = ZaldeVio.Plugin.GalleDor.Model.Alert;
using Config = ZaldeVio.Plugin.GalleDor.Config.Config;
using SavePlatenStatus = ZaldeVio.Plugin.GalleDor.Controllers.SavePlatenStatus;
using ZaldeVio.Contracts.TalvoNo.Config;
using System.Collections;
using ZaldeVio.Plugin.GalleDor.Controllers.AlertAcknowledge;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.GalleDor
{
	/// <summary>
	/// Exported through MEF as IGalleDorPlugin; the members marked [Import] are supplied by
	/// composition rather than created here.
	/// </summary>
	[Export(typeof(IGalleDorPlugin))]
	public class GalleDorPlugin : PluginBase, IGalleDorPlugin
	{
		/// <summary>
		/// Serialises State changes from UI calls, hub handlers and the delay timer. C# locks are
		/// re-entrant, so methods such as CancelAndStopPlaten, ExecuteMonitorSideOrderPanelMessage
		/// and ResetProteinInThisMonitor can call other locking methods while already holding it.
		/// </summary>
		private readonly object _mutex = new object();
		/// <summary>
		/// Starts unset and is set once in OnStart after the first SetConfiguration, so the Refresh
		/// methods and the handlers that call WaitOne block until State exists and never block
		/// after that.
		/// </summary>
		private readonly ManualResetEvent _isStarted = new ManualResetEvent(false);
		
		[Import]
		public IScheduler Scheduler;

		/// <summary>
		/// A key containing "FAKE_" counts as fake. A null key also yields false, because
		/// null?.Contains gives null and null == false is false. Fake keys are filtered out of the
		/// commands sent to smart routing.
		/// </summary>
		protected Func<string, bool> ProteinIsNotFake = delegate(string proteinKey) { return proteinKey?.Contains("FAKE_") == false; };
		public readonly Config.Config Config = new Config.Config();
		/// <summary>
		/// Timer that delays placement of a lone first order; set in HandleSummaryMessage and
		/// cleared when it fires or when another order arrives while it is pending.
		/// </summary>
		private ITimer _timer;
		/// <summary>
		/// Segment given to proteins whose summary carries no segment; also passed into
		/// GalleDorState.
		/// </summary>
		private const string NoSegmentKey = "no segmentation";
		/// <summary>
		/// Both this and _monitorSide are set in OnLoad to the same lower-cased node name.
		/// _nodeName is used for State, UI messages and platen calls, _monitorSide for smart
		/// routing commands and hub subscription filters.
		/// </summary>
		private string _nodeName;
		private string _monitorSide;

		private MonitorState MonitorState
		{
			get
			{
				// Looks up this side's entry in the side list last received through
				// RefreshMonitorListMessage; a side missing from the list counts as Enabled.
				return State.MonitorSideStateList.Find(x => x.Side == _nodeName)?.State ?? MonitorState.Enabled;
			}
		}

		private bool IsDisabled
		{
			get
			{
				// A side switched to Disabled keeps working until its last order is gone; only
				// Disabled together with zero orders makes user actions and most handlers return
				// early.
				return MonitorState == MonitorState.Disabled && !State.Orders.Any();
			}
		}

		[Import]
		public IMessageHub MessageHub { get; set; }

		[Import]
		public IPluginContext PluginContext { get; set; }

		[Import]
		public IWebHostService WebHostService { get; set; }

		[Import]
		public ISmartRouting SmartRouting { get; set; }

		[Import]
		public IHttpMediaDb MediaDb { get; set; }

		[Import]
		public II18N I18N { get; set; }

		[Import]
		public I18NTexts I18NTexts { get; set; }

		[Import]
		public IProductsDb ProductsDb { get; set; }

		[Import]
		public IPersistenceService PersistenceService { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// A new instance replaces this on every SetConfiguration, so a reference taken before a
		/// config change points at the discarded State.
		/// </summary>
		public GalleDorState State { get; private set; }

		public override void OnLoad()
		{
			// Only names and subscriptions are prepared here; State is first built in OnStart.
			base.OnLoad();
			// Example: node name "Side2" gives "side2"; a null or blank node name gives an empty
			// string.
			_monitorSide = !string.IsNullOrWhiteSpace(PluginContext.NodeName)
				? PluginContext.NodeName.ToLower(CultureInfo.InvariantCulture)
				: string.Empty;
			_nodeName = !string.IsNullOrWhiteSpace(_monitorSide) ? _monitorSide : "";
			SubscribeMessageHub();
			SubscribeToConfigChanges();
		}

		private void SubscribeMessageHub()
		{
			// Most topics get a filter object carrying this side's name; the config topic gets
			// IgnoreMonitorSide, and the product database, monitor list and restore topics are
			// subscribed without a filter.
			var monitorSideOther = new { MonitorSide = _monitorSide };
			var alwaysTrue = new { IgnoreMonitorSide = true };
			MessageHub.Subscribe<NewOrderSummaryMessage>("NewOrderSummaryMessage", monitorSideOther, HandleSummaryMessage);
			MessageHub.Subscribe<DraviDexOrderMessage>("DraviDexOrderMessage", monitorSideOther, HandleUnblockMessage);
			MessageHub.Subscribe<DraviDexOverringMessage>("DraviDexOverringMessage", monitorSideOther, HandleCancelMessage);
			MessageHub.Subscribe<MonitorSideOrderPanelMessage>("MonitorSideOrderPanel", monitorSideOther, HandleMonitorSideOrderPanelMessage);
			MessageHub.Subscribe<LanrarelConfigMessage>("LanrarelConfigMessage", alwaysTrue, HandleConfigMessage);
			MessageHub.Subscribe<ProductDbModifiedMessage>(ProductDbModifiedMessage.DefaultTopic, HandleProductDbModifiedMessage);
			MessageHub.Subscribe<OrderRecalledMessage>("OrderRecalledMessage", monitorSideOther, HandleOrderRecalledMessage);
			MessageHub.Subscribe<LanrarelGlobalServeOrderMessage>("LanrarelGlobalServeOrderMessage", monitorSideOther, HandleLanrarelGlobalServeOrderMessage);
			MessageHub.Subscribe<RefreshMonitorListMessage>("RefreshMonitorListMessage", HandleRefreshMonitorListMessage);
			MessageHub.Subscribe<RestoreAssignmentsMessage>("RestoreAssignmentsMessage", HandleRestoreAssignmentMessage);
		}

		public void SubscribeToConfigChanges()
		{
			// Every section change rebuilds the configuration, which replaces State with a new
			// GalleDorState reloaded from persistence, then republishes every panel.
			Config.SectionChanged += delegate
			{
				SetConfiguration();
				Refresh();
			};
		}

		public override void OnStart()
		{
			base.OnStart();
			// Must run before _isStarted.Set, because the methods released by the event read State
			// immediately.
			SetConfiguration();
			_isStarted.Set();
			ConfigureWebHost();
			// An empty update list is never refused by SendUpdateMonitorSideList, so start always
			// publishes one UpdateMonitorListMessage.
			SendUpdateMonitorSideList(new List<DraviDexSideUpdate>());
			Refresh();
		}

		private void SetConfiguration()
		{
			// Order matters: the locale first, then a fresh State with its platens, then protein
			// configs and alerts loaded into those platens.
			ConfigureLanguage();
			ConfigureState();
			LoadProteinsAndAlerts();
		}

		private void ConfigureLanguage()
		{
			CurrentLocale = Config.Language.Value;
		}

		private void ConfigureState()
		{
			var platens = GetPlatens();
			// Only a comparison snapshot of the current platen setup for ShouldLoadPersistedData;
			// it is not stored.
			var newPlatens = platens.Select(a => new PersistedPlaten { Key = a.PlatenKey, Cols = a.PlatenColumns, Rows = a.PlatenRows, State = a.State }).ToList();
			// SemiAutomatic is true only for the exact value "SEMI-AUTOMATIC"; any other spelling
			// or case gives false.
			State = new GalleDorState(Logger, PersistenceService, Config, SmartRouting, _nodeName, NoSegmentKey, I18N, MediaDb, platens)
			{
				Manual = Config.ManualMode.Value,
				SemiAutomatic = Config.ManualRoutingMode.Value == "SEMI-AUTOMATIC"
			};
			var persistedState = PersistenceService.LoadPersistedState();
			if (persistedState != null)
			{
				// Orders, history and grill cells are reloaded only when the stored layout matches
				// the current one; otherwise everything persisted is deleted and the new State
				// starts without orders.
				if (ShouldLoadPersistedData(persistedState, newPlatens))
				{
					LoadPersistedPlatenChanges(persistedState.Platens);
					var orders = PersistenceService.LoadOrders().ToList();
					orders.Each(order =>
					{
						order.Proteins.ForEach((protein =>
						{
							// Reloaded proteins get the same status-change hook
							// HandleSummaryMessage attaches to new ones, so their status changes
							// still reach other sides.
							protein.ProteinStatusChanged += SendNotificationForOtherMonitors;
						}));
					});
					var orderHistory = PersistenceService.LoadOrderHistory();
					var grillPanelCells = PersistenceService.LoadGrillPanelCells();
					// Orders are loaded and hooked before State receives them together with
					// history and cell contents.
					State.LoadPersistedState(orders, orderHistory, grillPanelCells);
				}
				else
				{
					PersistenceService.DeleteAllData();
				}
			}
			// Runs whether or not anything was loaded, writing the current layout so the next
			// start compares against it.
			StoreState();
		}

		private void LoadPersistedPlatenChanges(List<PersistedPlaten> persistedPlatens)
		{
			// Stored assignments and platen states only matter in clamshell mode; otherwise the
			// freshly built platens stay as configured.
			if (!State.IsClamshellEnabled)
			{
				return;
			}

			var platenAssignmentChangedList = new List<Platen>();
			var refreshPlatenStateList = new List<Platen>();
			foreach (var persistedPlaten in persistedPlatens) 
			{
				var platen = State.GrillPanel.GetPlaten(persistedPlaten.Key);
				// Assignment, platen state and pending assignment are applied separately; an
				// assignment change is reported to smart routing, while a state or
				// pending-assignment change only needs a status message.
				var assignmentChanged = platen.ApplyPersistedAssignment(persistedPlaten);
				if (assignmentChanged)
				{
					platenAssignmentChangedList.Add(platen);
				}
				var stateChanged = platen.ApplyPersistedPlatenState(persistedPlaten);
				var pendingAssignmentChanged = platen.ApplyPersistedPendingAssignment(persistedPlaten);
				if (stateChanged || pendingAssignmentChanged)
				{
					refreshPlatenStateList.Add(platen);
				}
			}

			// Smart routing is told after the loop, so it sees every restored platen assignment,
			// one call per changed platen.
			platenAssignmentChangedList.Each(platen => SmartRouting.ChangeProteinAssignmentOfPlaten(_nodeName, platen.Key, platen.IsInClamshellMode, platen.ProteinAssignment));
			RefreshPlatenStatuses(refreshPlatenStateList);
		}

		private void StoreState()
		{
			// Snapshots each platen's size, state and both assignments; LoadPersistedPlatenChanges
			// reads these back and ShouldLoadPersistedData compares them on the next start.
			var persistedPlatenList = State.GrillPanel.Platens.Values.Select(a => new PersistedPlaten { Key = a.Key, Cols = a.Cols, Rows = a.Rows, State = a.PlatenState, PendingProteinAssignment = a.PendingProteinAssignment, ProteinAssignment = a.ProteinAssignment }).ToList();
			PersistenceService.StoreState(new PersistedState
			{
				Cols = Config.GrillCellCols.Value,
				Rows = Config.GrillCellRows.Value,
				ProteinOperationMode = Config.ProteinOperationMode.Value,
				PlatenCols = Config.GrillPlatenCols.Value,
				PlatenRows = Config.GrillPlatenRows.Value,
				Platens = persistedPlatenList
			});
		}

		/// <summary>
		/// Default platen used when smart routing gives no setup: enabled, unnamed, with no
		/// assignment or segments, priority 1, and a grid size taken from the cell config defaults
		/// rather than their current values.
		/// </summary>
		private PlatenConfig CreatePlaten(int platenKey, bool clamshellMode)
		{
			return new PlatenConfig
			{
				IsEnabled = true,
				PlatenKey = platenKey,
				PlatenName = string.Empty,
				ProteinAssignment = new List<string>(),
				IsClamshellCooking = clamshellMode,
				State = PlatenState.Enabled,
				PlatenCellSequence = "1,2,3,4,5,6,7,8,9",
				PlatenColumns = Config.GrillCellCols.DefaultValue,
				PlatenRows = Config.GrillCellRows.DefaultValue,
				PlatenPriority = 1,
				Segments = new List<SegmentConfig>()
			};
		}

		private List<PlatenConfig> GetPlatens()
		{
			try
			{
				// If smart routing has no platen setup for this side, a default is built: three
				// clamshell platens in CLAMSHELL mode, otherwise one plain platen. While smart
				// routing is not yet serving, the start fails and the kernel starts the plugin again.
				return SmartRouting.GetLanrarelMonitorPlatenConfig(_nodeName).ToList();
			}
			catch (Exception ex) when (!(ex is ServiceNotFoundException))
			{
				// Any other error is only logged and falls through to the default setup below; a
				// ServiceNotFoundException is not caught and leaves GetPlatens.
				Logger.WriteDebug("An error has occurred when trying to get platen level segment of this monitor{0}".Fmt(_nodeName), ex);
			}

			// The mode must equal "CLAMSHELL" exactly to get platens keyed 1 to 3; every other
			// value gives a single platen keyed 1.
			return Config.ProteinOperationMode.Value == "CLAMSHELL"
				? new List<PlatenConfig> { CreatePlaten(1, true), CreatePlaten(2, true), CreatePlaten(3, true) }
				: new List<PlatenConfig> { CreatePlaten(1, false) };
		}

		private void ConfigureWebHost()
		{
			WebHostService.Open();
		}

		/// <summary>
		/// Rebuilds per-platen cooking time configs and the product information list from smart
		/// routing for this side. Any exception is only logged at debug level, so startup and
		/// config handling carry on with whatever was loaded before it.
		/// </summary>
		private void LoadProteinsAndAlerts()
		{
			try
			{
				var proteinConfigsByPlaten = SmartRouting.GetAllProteinConfigsByMonitor(_monitorSide);
				// Every platen's configs are cleared first so configs removed in smart routing
				// disappear; a platen key that smart routing returns but the grill panel lacks is
				// skipped by the null check.
				State.GrillPanel.Platens.Each(a => a.Value.ClearConfigs());
				foreach (var kvpProteinConfig in proteinConfigsByPlaten)
				{
					var platen = State.GrillPanel.GetPlaten(kvpProteinConfig.Key);
					foreach (var proteinConfig in kvpProteinConfig.Value)
					{
						platen?.AddConfig(new ProteinCookingTimeConfiguration(proteinConfig, I18N));
					}
				}

				// Each product code is looked up once even when several platens share it; code 101
				// on platens 1 and 2 gives one ProteinProductInformation.
				var productCodes = proteinConfigsByPlaten.SelectMany(a => a.Value.Select(b => b.ProductCode)).Distinct();
				State.ProteinProductInformationList.Clear();
				foreach (var code in productCodes)
				{
					var product = ProductsDb.LoadProductByCode(code);
					State.ProteinProductInformationList.Add(new ProteinProductInformation(code, product, Config.ProductNameType.Value));
				}

				Logger.WriteDebug(
					"Finished Load Proteins And Alerts. {0} configurations found".Fmt(State.GrillPanel.Platens.SelectMany(platen => platen.Value.ProteinCookingTimeConfigurationList).Count()));
			}
			catch (Exception exception)
			{
				Logger.WriteDebug("There was an error trying to update protein configs.", exception);
			}
		}

		private void TriggerPlacing(NewOrderSummaryMessage newOrderMessage)
		{
			// Placement runs first so both panel messages already show the new cells; messages
			// queued for this order are replayed last.
			State.FillGrillCellAutomatically();
			RefreshGrillPanel();
			RefreshOrdersPanel();
			HandleMessages(newOrderMessage);
		}

		private void HandleMessages(NewOrderSummaryMessage newOrderMessage)
		{
			// Replays side-panel actions and recall messages that arrived before the order
			// existed, then drops them from their queues so each runs once.
			State.MonitorMessages.Where(a => a.OrderKey == newOrderMessage.Orderkey).Each(ExecuteMonitorSideOrderPanelMessage);
			State.MonitorMessages = State.MonitorMessages.Where(a => a.OrderKey != newOrderMessage.Orderkey).ToList();
			State.RecalledMessages.Where(a => a.Orderkey == newOrderMessage.Orderkey).Each(ExecuteOrderRecalledMessage);
			State.RecalledMessages = State.RecalledMessages.Where(a => a.Orderkey != newOrderMessage.Orderkey).ToList();
		}

		private void SendProteinServeToSmartRouting(string proteinKey)
		{
			// Single-key serve: a fake key sends nothing and skips the status refresh; otherwise
			// the key goes as ScheduledOrderkey.
			if (ProteinIsNotFake(proteinKey))
			{
				SmartRouting.ProcessDraviDexCommand(new DraviDexCommandMessage
				{
					Command = DraviDexCommand.Serve,
					ScheduledOrderkey = proteinKey
				}, _monitorSide);
				RefreshPlatenStatus();
			}
		}

		private void SendProteinServeToSmartRouting(IEnumerable<string> proteinKeys)
		{
			// List serve: fake keys are filtered out but the command is still sent if none remain;
			// a null list sends nothing.
			if(proteinKeys != null)
				SmartRouting.ProcessDraviDexCommand(new DraviDexCommandMessage
				{
					Command = DraviDexCommand.Serve,
					ProteinKeys = proteinKeys.Where(ProteinIsNotFake).ToArray()
				}, _monitorSide);
		}

		public void ServePlaten(IEnumerable<string> proteinKeys, int platenKey)
		{
			// Serves all given keys on one platen: smart routing first, then State, then pending
			// assignment and scheduled platens are settled and cells refilled.
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				var platen = State.GrillPanel.GetPlaten(platenKey);
				if (platen == null)
				{
					return;
				}

				// A null key list becomes empty, so the settle and refresh steps below still run.
				var proteinKeyList = proteinKeys != null ? proteinKeys.ToList() : null;

				if (proteinKeyList == null)
				{
					proteinKeyList = new List<string>();
				}

				SendProteinServeToSmartRouting(proteinKeyList);

				proteinKeyList.Each((proteinKey) => { State.ServeProtein(proteinKey, platenKey); });

				State.FillGrillCellAutomatically();
				// Unlike ServeProtein, the pending assignment is passed on without checking
				// whether the platen is empty; HandleAssignmentChanges decides through
				// TryChangeProteinAssignment whether it takes effect.
				if (platen.PendingProteinAssignment != null)
				{
					HandleAssignmentChanges(new[] { new PlatenProteinAssignmentModel { PlatenKey = platen.Key, ProteinTypes = platen.PendingProteinAssignment } });
				}
				DisableScheduledPlatensIfPossibleWithoutTriggerPlacing();
				// Filling runs again after platen states may have changed, so cells on platens
				// that changed state are considered.
				State.FillGrillCellAutomatically();
				RefreshGrillPanel();
				RefreshOrdersPanel();
				RefreshPlatenStatus();
				RefreshProteinAssignmentScreen();
			}
		}

		public void StartProtein(string proteinKey, int platenKey)
		{
			StartProtein(new [] { proteinKey }, platenKey);
		}

		public void StartProtein(string[] proteinKeys, int platenKey)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// The start command goes to smart routing before local state changes; expired
				// orders are removed before the cells are started.
				SmartRouting.ProcessDraviDexCommand(new DraviDexCommandMessage
				{
					Command = DraviDexCommand.Start,
					ProteinKeys = proteinKeys.Where(ProteinIsNotFake)
										.ToArray()
				}, _monitorSide);

				State.RemoveExpiredOrders();
				proteinKeys.Each((proteinKey) => { State.GrillPanel.StartProtein(proteinKey, platenKey); });
				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void UpdateProteinStatus(string proteinKey, string orderKey, ProteinStatus status)
		{
			// Takes no lock itself; ExecuteMonitorSideOrderPanelMessage calls it while the lock is
			// held.
			State.UpdateProteinStatus(proteinKey, orderKey, status);
		}

		public void StopProteins(string[] proteinKeys)
		{
			if (IsDisabled)
			{
				return;
			}

			// Other sides hear about each stop before the local stop changes State; this loop runs
			// outside the lock, the local part inside it.
			foreach (var proteinKey in proteinKeys)
			{
				SendNotificationForOtherMonitors(proteinKey, "stop");
			}

			StopProteinInThisMonitor(proteinKeys);
		}


		public void StopProtein(string proteinKey)
		{
			StopProteins(new string[] { proteinKey });
		}
		/// <summary>
		/// Shared with the "stop" action from other sides, so it sends no notifications of its own.
		/// </summary>
		public void StopProteinInThisMonitor(string[] proteinKeys)
		{
			lock (_mutex)
			{
				SmartRouting.ProcessDraviDexCommand(new DraviDexCommandMessage
				{
					Command = DraviDexCommand.Stop,
					ProteinKeys = proteinKeys.Where(ProteinIsNotFake)
									.ToArray()
				}, _monitorSide);

				// Collected before State.StopProtein: every distinct platen holding an unserved
				// protein of the affected orders. After the stop, those that became empty and
				// carry a pending assignment get it applied.
				var platensToUpdateState = proteinKeys.Select(a => State.FindOrderFromProtein(a, false))
											.SelectMany(a => a.OrderedProteins)
											.Where(a => !a.IsServed && State.GrillPanel.GetPlaten(a.PlatenKey) != null)
											.Select(a => State.GrillPanel.GetPlaten(a.PlatenKey))
											.Distinct()
											.ToList();

				// Stopping happens between the two platen passes so IsEmpty reflects the cells
				// after the stop.
				proteinKeys.Each(State.StopProtein);

				var platenAssignmentModels = platensToUpdateState.Where(a => a.IsEmpty && a.PendingProteinAssignment != null)
											.Select(a => new PlatenProteinAssignmentModel { PlatenKey = a.Key, ProteinTypes = a.PendingProteinAssignment });
				HandleAssignmentChanges(platenAssignmentModels);
				DisableScheduledPlatensIfPossibleWithoutTriggerPlacing();
				State.FillGrillCellAutomatically();
				RefreshGrillPanel();
				RefreshOrdersPanel();
				RefreshPlatenStatus();
				RefreshProteinAssignmentScreen();
			}
		}

		public void ResetProtein(string proteinKey, int platenKey)
		{
			ResetProteins(new[] { proteinKey }, platenKey);
		}

		public void ResetProteins(string[] proteinKeys, int platenKey)
		{
			if (IsDisabled)
			{
				return;
			}

			// Unlike StopProteins, fake keys are left out of the notifications to other sides.
			foreach (var proteinKey in proteinKeys.Where(ProteinIsNotFake))
			{
				SendNotificationForOtherMonitors(proteinKey, "reset");
			}

			ResetProteinInThisMonitor(proteinKeys, platenKey);
		}

		/// <summary>
		/// Also run for the "reset" action from other sides, with platenKey -1.
		/// </summary>
		public void ResetProteinInThisMonitor(string[] proteinKeys, int platenKey)
		{
			lock (_mutex)
			{
				SmartRouting.ProcessDraviDexCommand(new DraviDexCommandMessage
				{
					Command = DraviDexCommand.Reset,
					ProteinKeys = proteinKeys.Where(ProteinIsNotFake)
									.ToArray()
				}, _monitorSide);

				// Keys the fake filter rejects are remembered with their cell index and protein
				// before the reset, because the reset changes State; they are re-added at the end
				// with the same product code, cell and platen.
				var addManuallyProtein = proteinKeys.Where(a => !ProteinIsNotFake(a))
										.Select(a => new
										{
											cellIndex = State.FindGrillPanelCellIndexByProteinKey(a, platenKey),
											protein = State.FindOrderFromProtein(a, true)?.FindProtein(a)
										}).ToList();

				var platensToUpdateState = proteinKeys.Select(a => State.FindOrderFromProtein(a, false))
											.SelectMany(a => a.OrderedProteins)
											.Where(a => !a.IsServed && State.GrillPanel.GetPlaten(a.PlatenKey) != null)
											.Select(a => State.GrillPanel.GetPlaten(a.PlatenKey))
											.Distinct()
											.ToList();

				// Every key is reset on the given platen, fake or not.
				proteinKeys.Each(proteinKey => { State.ResetProtein(proteinKey, platenKey); });

				var platenAssignmentModels = platensToUpdateState.Where(a => a.IsEmpty && a.PendingProteinAssignment != null)
											.Select(a => new PlatenProteinAssignmentModel { PlatenKey = a.Key, ProteinTypes = a.PendingProteinAssignment });
				HandleAssignmentChanges(platenAssignmentModels);
				DisableScheduledPlatensIfPossibleWithoutTriggerPlacing();
				RefreshGrillPanel();
				RefreshOrdersPanel();
				RefreshPlatenStatus();
				RefreshProteinAssignmentScreen();

				// Runs after the refreshes; AddManualProtein re-enters the lock, checks IsDisabled
				// and refreshes the panels again, creating new keys for each re-added protein.
				addManuallyProtein.Each(a => AddManualProtein(a.protein.ProductCode, a.cellIndex, platenKey));
			}
		}

		public void CancelProtein(string proteinKey)
		{
			CancelProteins(new[] { proteinKey });
		}

		public void CancelAndStopPlaten(int platenKey, string[] proteinKeys)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// An unknown platen does nothing; otherwise the platen's own occupied cells decide
				// which keys are handled.
				var platen = State.GrillPanel.GetPlaten(platenKey);
				if (platen == null)
				{
					return;
				}

				// Canceled proteins go through CancelProteins and all others through StopProteins,
				// so stops also notify other sides.
				var canceled = platen.Cells.Where(a => a.Protein != null && a.Protein.IsCanceled).Select(a => a.Protein.Key).ToArray();
				var active = platen.Cells.Where(a => a.Protein != null && !a.Protein.IsCanceled).Select(a => a.Protein.Key).ToArray();

				CancelProteins(canceled);
				StopProteins(active);
			}
		}

		public void CancelProteins(string[] proteinKeys)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// Canceling sends a Serve command for the keys to smart routing before they are
				// canceled in State.
				SendProteinServeToSmartRouting(proteinKeys);
				proteinKeys.Each(State.CancelProtein);
				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void StartProteinManually(int cell)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// Manual placement works only outside clamshell mode and needs a selected protein.
				if (State.IsClamshellEnabled || State.SelectedProtein == null)
				{
					return;
				}

				string errorReason;
				if (!State.ProteinCanBeStartedInThisCell(cell, _nodeName, out errorReason))
				{
					Logger.WriteDebug(errorReason);
					return;
				}

				var protein = State.SelectedProtein;
				// Fake proteins are placed locally without a start command to smart routing.
				if (!protein.IsFake)
				{
					SmartRouting.ProcessDraviDexCommand(new DraviDexCommandMessage
					{
						Command = DraviDexCommand.Start,
						ScheduledOrderkey = protein.Key
					}, _monitorSide);
				}

				// The cell is always filled on platen 1, while the start uses the protein's own
				// platen key.
				State.GrillPanel.GetPlaten(1).TryFillCell(cell, protein);
				State.GrillPanel.StartProtein(protein.Key, protein.PlatenKey);
				State.FillGrillCellAutomatically();
				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void ServeProtein(string proteinKey, int platenKey)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// An unknown platen key does nothing at all, not even a smart routing command.
				var platen = State.GrillPanel.GetPlaten(platenKey);
				if (platen != null)
				{
					SendProteinServeToSmartRouting(proteinKey);
					State.ServeProtein(proteinKey, platenKey);
					// A pending assignment is applied only once the serve has left the platen
					// empty.
					if (platen.IsEmpty && platen.PendingProteinAssignment != null)
					{
						HandleAssignmentChanges(new[] { new PlatenProteinAssignmentModel { PlatenKey = platen.Key, ProteinTypes = platen.PendingProteinAssignment } });
					}
					DisableScheduledPlatensIfPossibleWithoutTriggerPlacing();
					State.FillGrillCellAutomatically();
					RefreshGrillPanel();
					RefreshOrdersPanel();
					RefreshPlatenStatus();
					RefreshProteinAssignmentScreen();
				}
			}
		}

		public void AddManualProteinToPlaten(int proteinCode, int platenKey)
		{
			// Picks the next free cell of the platen; an unknown platen or a full one is logged
			// and ignored.
			var freeCellNum = State.GrillPanel.GetPlaten(platenKey)?.FindNextFreeCell();

			if (freeCellNum == null)
			{
				Logger.WriteDebug("No free cell was found for protein '{0}' on platen '{1}' to place it in.".Fmt(proteinCode, platenKey));
				return;
			}

			AddManualProtein(proteinCode, freeCellNum.Value, platenKey);
		}

		public void AddManualProtein(int proteinCode, int cell, int platenKey)
		{
			// Creates a stand-alone protein for a product code on a chosen cell; the platen must
			// hold a cooking config for that code and must survive the platen filter for the
			// product's protein type.
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				var platen = State.GrillPanel.GetPlaten(platenKey);
				var config = platen?.ProteinCookingTimeConfigurationList.FirstOrDefault(configuration => configuration.ProductCode == proteinCode);

				var dedicatedProteinType = State.ProteinProductInformationList.SingleOrDefault(a => a.ProductCode == proteinCode)?.ProteinType;

				//check if protein fits on selected platen
				var filteredPlatens = ProteinsRouters.PlatenFilterHelper.SortAndFilterPlatens(State.GrillPanel.Platens.Values, State.GrillPanel.CookingMethods, dedicatedProteinType);
				// A missing config, a null filter result or a platen outside the filtered set is
				// logged and ignored.
				if (config == null || filteredPlatens == null || filteredPlatens.All(p => p.Key != platenKey))
				{
					Logger.WriteDebug("The manual protein '{0}' cannot be placed on the selected platen {1}".Fmt(proteinCode, platenKey));
					return;
				}

				// The protein key and a "FAKE_"-prefixed order key are new GUIDs; the platen's
				// current cooking time becomes both base and smart routing time.
				var proteinKey = Guid.NewGuid().ToString();
				var protein = new Protein(proteinKey, false, true)
				{
					OrderKey = "FAKE_" + Guid.NewGuid(),
					ProductCode = config.ProductCode,
					SmartRoutingCookingTime = config.CurrentCookingTime,
					BaseCookingTime = config.CurrentCookingTime,
					Status = ProteinStatus.Waiting
				};

				// A protein that fails either platen check is dropped without a log entry.
				if (platen.ProteinCanNotBePlacedOnThisPlaten(protein) || !ProteinsRouters.PlatenFilterHelper.PlatenHasSameCookingTimeProteins(platen, protein))
				{
					return;
				}

				// Alerts are copied from config with fresh ids; a non-blank audio file becomes a
				// media URL, and alerts that need no acknowledgement start acked.
				protein.Alerts = config.Alerts.Select(alertConfig => new Alert
				{
					Id = Guid.NewGuid(),
					Name = I18N.GetTranslation(alertConfig.Key),
					Time = alertConfig.CurrentTime,
					AudioFile = !string.IsNullOrWhiteSpace(alertConfig.AudioFile) ? MediaDb.GetMediaUrl(alertConfig.AudioFile, string.Empty).ToString() : alertConfig.AudioFile,
					RequireAck = alertConfig.RequireAck,
					Acked = !alertConfig.RequireAck
				}).ToList();

				var productInformation = State.ProteinProductInformationList.FirstOrDefault(a => a.ProductCode == protein.ProductCode);
				// Without product information the protein keeps no name, type or segment from the
				// product list.
				if (productInformation != null)
				{
					protein.Name = productInformation.Name;
					protein.ProteinType = productInformation.ProteinType;
					protein.Segment = productInformation.Segment;
				}

				State.AddManualProtein(protein, cell, platen);
				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void SelectProtein(string orderKey, string proteinKey)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				var order = State.FindOrder(orderKey);
				var protein = order?.FindProtein(proteinKey);
				// A missing order or protein only triggers cleanup and refresh, so the panels drop
				// orders that expired meanwhile.
				if (protein == null)
				{
					Logger.WriteDebug("Protein was not found when selecting it.");
					State.RemoveExpiredOrders();
					RefreshOrdersPanel();
					RefreshGrillPanel();
					return;
				}

				string errorReason;
				// A failed selection check is only logged; the cleanup and refreshes still run.
				if (!State.ProteinCanBeSelected(orderKey, proteinKey, _nodeName, out errorReason))
				{
					Logger.WriteDebug(errorReason);
				}
				else
				{
					State.SelectProtein(order, protein);
				}

				State.RemoveExpiredOrders();
				RefreshOrdersPanel();
				RefreshGrillPanel();
			}
		}

		public void AlertDone(string orderKey, string proteinKey, Guid alertId, int platenKey)
		{
			lock (_mutex)
			{
				State.AlertDone(orderKey, proteinKey, alertId, platenKey);
				RefreshGrillPanel();
			}
		}

		public void ToggleMode()
		{
			// Mode switching is refused while disabled and in clamshell mode; the config message
			// is republished along with both panels.
			if (IsDisabled || State.IsClamshellEnabled)
			{
				return;
			}

			lock (_mutex)
			{
				State.ToggleMode();
				RefreshConfig();
				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void SaveProteinConfig(IEnumerable<FoodSafetyConfig> foodSafetyConfigs)
		{
			lock (_mutex)
			{
				// Only configs with at least one protein or alert change count; if any of them
				// would make a time negative, nothing is saved.
				var dirtyFoodSafetyConfigs = foodSafetyConfigs.Where(a => !a.ProteinAlerts.Count.Equals(0) || !a.Proteins.Count.Equals(0)).ToArray();
				if (!dirtyFoodSafetyConfigs.Any())
				{
					return;
				}

				if (!AreFoodsafetyConfigsValid(dirtyFoodSafetyConfigs))
				{
					Logger.WriteDebug("The food safety configurations were not valid i.e.: resulting negative cooking time. They will be not saved.");
					return;
				}

				// Keyed by platen; two dirty configs for the same platen make Dictionary.Add
				// throw.
				var changedPlatenFoodSafetyDictionary = new Dictionary<int, ChangedFoodSafetyConfig>();
				dirtyFoodSafetyConfigs.Each(dirtyConfig =>
				{
					var newChangedFoodSafetyConfig = new ChangedFoodSafetyConfig();
					dirtyConfig.Proteins.Each(a =>
					{
						var protein = new ChangedFoodSafetyProtein { ProductCode = a.ProductCode, Adjustment = a.Adjustment };
						newChangedFoodSafetyConfig.Proteins.Add(a.ProductCode, protein);

						// The local platen config is updated inside the loop, before smart routing
						// is told, so the refreshes below already show the new times.
						State.GrillPanel.GetPlaten(dirtyConfig.PlatenKey)?.UpdateProteinConfigTime(a.ProductCode, a.Adjustment);
					});
					dirtyConfig.ProteinAlerts.Each(alertConfig =>
					{
						ChangedFoodSafetyProtein changedFoodSafetyProtein;
						// An alert change for a product with no protein change still gets a
						// protein entry, without an adjustment, to hold its alerts.
						if (!newChangedFoodSafetyConfig.Proteins.TryGetValue(alertConfig.ProteinProductCode, out changedFoodSafetyProtein))
						{
							changedFoodSafetyProtein = new ChangedFoodSafetyProtein { ProductCode = alertConfig.ProteinProductCode };
							newChangedFoodSafetyConfig.Proteins.Add(changedFoodSafetyProtein.ProductCode, changedFoodSafetyProtein);
						}

						alertConfig.Alerts.Each(alert =>
						{
							changedFoodSafetyProtein.Alerts.Add(new ChangedFoodSafetyAlert { Key = alert.Key, Time = alert.Time, Adjustment = alert.Adjustment });

							State.GrillPanel.GetPlaten(dirtyConfig.PlatenKey)?.UpdateAlertConfigTime(alertConfig.ProteinProductCode, alert.Key, alert.Time, alert.Adjustment);
						});
					});

					changedPlatenFoodSafetyDictionary.Add(dirtyConfig.PlatenKey, newChangedFoodSafetyConfig);
				});

				// One call carries the changes of every platen for this side.
				SmartRouting.SetChangedFoodSafetiesByMonitor(changedPlatenFoodSafetyDictionary, _monitorSide);
				RefreshFoodSafety();
				RefreshInfo();
			}
		}

		public string GetNodeName()
		{
			return _nodeName;
		}

		private bool AreFoodsafetyConfigsValid(IEnumerable<FoodSafetyConfig> dirtyFoodSafetyConfigs)
		{
			// Invalid when a non-negative time plus its adjustment drops below zero. Example:
			// cooking time 60 with adjustment -90 gives -30 and rejects the whole batch; a time of
			// -1 is not checked.
			return
				!dirtyFoodSafetyConfigs
					.Any(foodSafetyConfig => foodSafetyConfig.Proteins.Any(foodSafetyProteinConfig => (foodSafetyProteinConfig.CookingTime >= 0) && (foodSafetyProteinConfig.CookingTime + foodSafetyProteinConfig.Adjustment < 0)) ||
											 foodSafetyConfig.ProteinAlerts.SelectMany(a => a.Alerts).Any(foodSafetyAlertConfig => (foodSafetyAlertConfig.Time >= 0) && (foodSafetyAlertConfig.Time + foodSafetyAlertConfig.Adjustment < 0))
					);
		}

		public void Refresh()
		{
			// Publishes every panel in turn; each Refresh method also waits on the event, which
			// returns at once after start.
			_isStarted.WaitOne();
			RefreshGrillPanel();
			RefreshOrdersPanel();
			RefreshConfig();
			RefreshFoodSafety();
			RefreshManualProteinPanel();
			RefreshInfo();
			RefreshMonitorControl();
			RefreshPlatenStatus();
			RefreshProteinAssignmentScreen();
		}

		public void RefreshGrillPanel()
		{
			_isStarted.WaitOne();
			// PublishAsync is given State itself, so the message reflects State as the message
			// type reads it.
			MessageHub.PublishAsync(new GrillPanelMessage(_nodeName, State));
		}

		public void RefreshOrdersPanel()
		{
			_isStarted.WaitOne();
			MessageHub.PublishAsync(new OrdersPanelMessage(_nodeName, State));
		}

		public void RefreshConfig()
		{
			_isStarted.WaitOne();
			MessageHub.PublishAsync(new ConfigMessage(_nodeName, State, Config, MediaDb, I18NTexts));
		}

		public void RefreshFoodSafety()
		{
			_isStarted.WaitOne();
			MessageHub.PublishAsync(new FoodSafetyMessage(_nodeName, State));
		}

		public void RefreshProteinAssignmentScreen()
		{
			_isStarted.WaitOne();
			MessageHub.PublishAsync(new ProteinAssignmentUiMessage(_nodeName, State));
		}

		public void RefreshManualProteinPanel()
		{
			_isStarted.WaitOne();
			MessageHub.PublishAsync(new ManualProteinPanelMessage(_nodeName, State));
		}

		public void RefreshInfo()
		{
			_isStarted.WaitOne();
			MessageHub.PublishAsync(new InfoMessage(_nodeName, State));
		}

		public void RefreshMonitorControl()
		{
			_isStarted.WaitOne();
			// Side names are translated before publishing.
			var list = ConvertToDraviDexSideStateList(State.MonitorSideStateList);

			MessageHub.PublishAsync(new MonitorControlMessage(_nodeName, list));
		}

		public void CloseFailover()
		{
			_isStarted.WaitOne();

			MessageHub.PublishAsync(new CloseDraviDexFailover(_nodeName));
		}

		public void RefreshPlatenStatus()
		{
			_isStarted.WaitOne();

			// Disabling platens are shown as Enabled; the count is the number of occupied cells.
			var list = State.GrillPanel.Platens.Select(platen => new PlatenDataModel
			{
				PlatenName = platen.Key.ToString(),
				PlatenState = platen.Value.PlatenState == PlatenState.Disabling ? PlatenState.Enabled : platen.Value.PlatenState,
				PlacedProteinCount = platen.Value.Cells.Count(c => c.Protein != null)
			});

			MessageHub.PublishAsync(new PlatenControlMessage(_nodeName, list));
		}

		private void DisableScheduledPlatensIfPossibleWithoutTriggerPlacing()
		{
			// Asks for every Enabled or Disabling platen to stay on and every other platen to go
			// off; UpdatePlatenStates decides which of these apply.
			IEnumerable<SavePlatenStatus.PlatenStatusConfig> config = State.GrillPanel.Platens.Select(platen => new SavePlatenStatus.PlatenStatusConfig
			{
				PlatenKey = platen.Value.Key,
				Enabled = platen.Value.PlatenState == PlatenState.Enabled || platen.Value.PlatenState == PlatenState.Disabling
			} );
			bool platenStateChanged = UpdatePlatenStates(config);
			if (!platenStateChanged)
			{
				return;
			}

			// Layout is persisted only when a platen state actually changed.
			StoreState();
		}

		public bool UpdatePlatenStates(IEnumerable<SavePlatenStatus.PlatenStatusConfig> config)
		{
			var configList = config.ToList();
			// Returns false without change outside clamshell mode, when any key is unknown, or
			// when every entry is a disable request or targets a platen whose pending assignment
			// conflicts with it.
			if (!State.IsClamshellEnabled || configList.Any(change => State.GrillPanel.GetPlaten(change.PlatenKey) == null) || configList.All(change =>
			{
				var platenToChange = State.GrillPanel.GetPlaten(change.PlatenKey);
				return !change.Enabled || platenToChange.PendingProteinAssignment != null && platenToChange.IsProteinAssignmentConflicting(platenToChange.PendingProteinAssignment);
			}))
			{
				return false;
			}

			// ToList runs each TryEnablePlaten or TryDisablePlaten once; the filter keeps the
			// entries whose call reported a change.
			var forServing = configList.Where(change => change.Enabled ? State.GrillPanel.GetPlaten(change.PlatenKey).TryEnablePlaten() : State.GrillPanel.GetPlaten(change.PlatenKey).TryDisablePlaten()).ToList();
			if (!forServing.Any())
			{
				return false;
			}

			// Only the changed platens are published, each with its state after the change.
			RefreshPlatenStatusMessage platenStatusChanged = new RefreshPlatenStatusMessage()
			{
				SideName = GetNodeName(),
				PlatenStatusRefreshes = forServing.Select(a => new PlatenStatusRefreshState()
				{
					PlatenKey = a.PlatenKey,
					PlatenState = State.GrillPanel.GetPlaten(a.PlatenKey).PlatenState
				}).ToList()
			};
			MessageHub.PublishAsync(platenStatusChanged);

			return true;
		}

		public void SavePlatenStatus(IEnumerable<SavePlatenStatus.PlatenStatusConfig> config)
		{
			_isStarted.WaitOne();
			// Null or empty input is ignored; after a change the layout is persisted, cells are
			// refilled and all panels refresh.
			if (config.IsNullOrEmpty())
			{
				return;
			}

			if (!UpdatePlatenStates(config))
			{
				return;
			}

			StoreState();
			State.FillGrillCellAutomatically();
			Refresh();
		}

		private static int GetSideId(string sideName)
		{
			int sideId = 0;
			if (string.IsNullOrEmpty(sideName))
				return sideId;

			// Takes the number at the end of the side name: "side12" gives 12. No trailing digits
			// or an empty name gives 0, and a number too large for int also gives 0 because
			// TryParse sets 0 on failure.
			string numPart = Regex.Match(sideName, @"\d+$").Value;
			if (string.IsNullOrEmpty(numPart))
				return sideId;

			int.TryParse(numPart, NumberStyles.Integer, CultureInfo.InvariantCulture, out sideId);
			return sideId;
		}

		private List<DraviDexSideData> ConvertToDraviDexSideStateList(IEnumerable<DraviDexSideState> monitorSideStateList)
		{
			var items = new List<DraviDexSideData>();
			foreach (var state in monitorSideStateList)
			{
				var model = new DraviDexSideData
				{
					PendingOrders = state.PendingOrders,
					Side = state.Side,
					State = state.State,
					InternationalizedSiteName = string.Empty
				};

				if(I18N != null)
					model.InternationalizedSiteName = I18N.GetTranslation("DRAVIDEX_ALRIDEX_NAME_{0}".Fmt(GetSideId(state.Side)));

				if (string.IsNullOrWhiteSpace(model.InternationalizedSiteName))
				{
					model.InternationalizedSiteName = model.Side;
				}

				items.Add(model);
			}
			return items;
		}

		private bool ShouldLoadPersistedData(PersistedState persistedState, IEnumerable<PersistedPlaten> currentPlatens)
		{
			var sameColsAndRows = Config.GrillCellCols.Value == persistedState.Cols && Config.GrillCellRows.Value == persistedState.Rows;

			// If the stored mode is not clamshell (compared ignoring case), only the grid cols and
			// rows must match.
			if (string.IsNullOrWhiteSpace(persistedState.ProteinOperationMode) ||
			    !string.Equals(persistedState.ProteinOperationMode, "CLAMSHELL", StringComparison.InvariantCultureIgnoreCase))
			{
				return sameColsAndRows;
			}

			// In clamshell mode the config mode must equal the stored one exactly, platen cols and
			// rows must match, and the platen lists must match in order under
			// PersistedPlatenComparer.
			var sameMode = Config.ProteinOperationMode.Value == persistedState.ProteinOperationMode;
			var samePlatens = currentPlatens.SequenceEqual(persistedState.Platens, new PersistedPlatenComparer());
			var samePlatenColsAndRows = Config.GrillPlatenCols.Value == persistedState.PlatenCols && Config.GrillPlatenRows.Value == persistedState.PlatenRows;
			return sameMode && samePlatenColsAndRows && samePlatens;
		}

		public void HandleSummaryMessage(NewOrderSummaryMessage newOrderMessage)
		{
			_isStarted.WaitOne();
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// Orders already in history are ignored, so a repeated summary adds nothing.
				if (State.OrderHistory.ContainsKey(newOrderMessage.Orderkey))
				{
					return;
				}

				var proteinList = new List<Protein>();
				foreach (var proteinInfo in newOrderMessage.ProteinList)
				{
					// Example: base cook time 120 with adjustment 15 gives 135 for smart routing,
					// while BaseCookingTime stays 120.
					var newProtein = new Protein(proteinInfo.ScheduledOrderKey, State.SemiAutomatic)
					{
						Name = State.GetProteinProductInformation(Convert.ToInt32(proteinInfo.Code))?.Name,
						OrderKey = newOrderMessage.Orderkey,
						Major = newOrderMessage.Major,
						Minor = newOrderMessage.Minor,
						PosSource = newOrderMessage.PosSource,
						ProductCode = Convert.ToInt32(proteinInfo.Code),
						SmartRoutingCookingTime = proteinInfo.BaseCookTime + proteinInfo.Adjustment,
						BaseCookingTime = proteinInfo.BaseCookTime,
						Adjustment = proteinInfo.Adjustment,
						MonitorSide = proteinInfo.MonitorSide,
						OrderPos = OrderHelper.GetOrderPosFromOrderKey(newOrderMessage.Orderkey),
						ProteinType = proteinInfo.ProteinType,
						PlatenKey = proteinInfo.PlatenKey,
						Segment = (proteinInfo?.Segment) ?? NoSegmentKey,
						CookingMethod = CookingMethod.Traditional
					};

					// The method becomes Clamshell only when the first configured cooking method
					// matching the protein type has the value "CLAMSHELL"; otherwise it stays
					// Traditional.
					if (Config.CookingMethods.Elements.FirstOrDefault(c => newProtein.ProteinType.CompareIgnoreCase(c.ProteinType.Value))?.CookingMethod.Value == "CLAMSHELL")
					{
						newProtein.CookingMethod = CookingMethod.Clamshell;
					}

					// Status changes of the new protein are forwarded to the other sides of the
					// order.
					newProtein.ProteinStatusChanged += SendNotificationForOtherMonitors;
					// Ingredient codes are looked up one by one; an unknown product leaves the
					// name empty, and quantity is always 1.
					proteinInfo.IngredientList?.Each(ingredient =>
					{
						int ingredientCode = Convert.ToInt32(ingredient);
						var ingredientName = string.Empty;
						Product product = ProductsDb.LoadProductByCode(ingredientCode);
						if (product != null)
						{
							ingredientName = product.GetName(Config.ProductNameType.Value);
						}

						newProtein.AddIngredient(new Ingredient { Code = ingredientCode, Name = ingredientName, Quantity = 1 });
					});
					proteinList.Add(newProtein);
				}

				var newOrder = new Order(newOrderMessage.Orderkey, newOrderMessage.ProductionOrderStart, proteinList, _nodeName, newOrderMessage.PosSource, newOrderMessage.Major, newOrderMessage.Minor);
				State.AddOrder(newOrder);
				
				// The delay applies only when this is the only order, it has one protein and every
				// cell on every platen is empty.
				if (Config.EnableDelaySingleProtein.Value && State.Orders.Count() == 1 && newOrder.Proteins.Count == 1 && State.GrillPanel.Platens.All(platen => platen.Value.Cells.All(cell => cell.Protein == null)))
				{
					var delaySeconds = TimeSpan.FromSeconds(Config.DelaySingleProteinTime.Value);
					// The callback places the order under the lock after DelaySingleProteinTime
					// seconds and clears the timer.
					_timer = Scheduler.CreateTimer("DelayFirstOrder", (Action) delegate
					{
						lock (_mutex)
						{
							TriggerPlacing(newOrderMessage);
							_timer = null;
						}
					}, delaySeconds);

				}
				else
				{
					// Another order arrives while the delay is pending: the timer is changed with
					// due time 0 and cleared, and only this order's queued messages are replayed
					// here.
					if (_timer!= null)
					{
						_timer.Change(0, Timeout.Infinite);
						_timer = null;
						HandleMessages(newOrderMessage);
					}
					else
					{
						TriggerPlacing(newOrderMessage);
					}
				}
			}
		}

		public void HandleUnblockMessage(DraviDexOrderMessage message)
		{
			// Only order-level unblock messages are handled; a message with a ScheduledOrderKey is
			// ignored.
			if (IsDisabled || message.Message.ScheduledOrderKey != null)
			{
				return;
			}

			lock (_mutex)
			{
				// The snapshot taken before the changes lets the refresh be skipped when IsChanged
				// reports no difference.
				State.Snapshot();
				message.Message.UnblockedScheduleOrderKeys.Each(a => State.UnblockProtein(message.Message.OrderKey, a));
				State.FillGrillCellAutomatically();
				if (!State.IsChanged())
				{
					return;
				}

				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void HandleCancelMessage(DraviDexOverringMessage message)
		{
			if (IsDisabled)
			{
				return;
			}

			lock (_mutex)
			{
				// In manual mode, unstarted proteins of this side get a Serve command to smart
				// routing before the order is canceled locally.
				if (State.Manual)
				{
					var order = State.FindOrder(message.OrderKey);
					if (order != null)
					{
						order.Proteins
							.Where(a => a.MonitorSide == _monitorSide && !a.IsStarted)
							.Each((a) =>
							{
								SendProteinServeToSmartRouting(a.Key);
							});
					}
				}

				State.CancelOrder(message.OrderKey);
				RefreshGrillPanel();
				RefreshOrdersPanel();
			}
		}

		public void AlertAcknowledge(AlertAck[] alertsAcks)
		{
			lock (_mutex)
			{
				// Applies every ack first, then one grill refresh for the batch.
				foreach (var alert in alertsAcks)
				{
					AlertAcknowledge(alert.OrderKey, alert.ProteinKey, alert.AlertId, alert.PlatenKey, alert.Acked);
				}

				RefreshGrillPanel();
			}
		}

		public void SaveProteinAssignments(IEnumerable<PlatenProteinAssignmentModel> newPlatenProteinAssignments)
		{
			_isStarted.WaitOne();

			// Ignored outside clamshell mode; otherwise assignments are applied and all panels
			// refresh.
			if (!State.IsClamshellEnabled)
			{
				return;
			}

			HandleAssignmentChanges(newPlatenProteinAssignments);
			Refresh();
		}

		private void HandleAssignmentChanges(IEnumerable<PlatenProteinAssignmentModel> platenProteinAssignmentModels)
		{
			// The input is materialised once because it is scanned for every platen below and
			// iterated again afterwards.
			var workingSet = platenProteinAssignmentModels as PlatenProteinAssignmentModel[] ?? platenProteinAssignmentModels.ToArray();
			// Nothing happens when every platen is Scheduled, Disabled, misconfigured or in
			// conflict with the assignment it is given; a null type list counts as empty.
			if (State.GrillPanel.Platens.All(a =>
			{
				var platen = a.Value;
				var platenAssignmentModel = workingSet.FirstOrDefault(assignmentModel => assignmentModel.PlatenKey == platen.Key);
				return platen.PlatenState == PlatenState.Scheduled || platen.PlatenState == PlatenState.Disabled || platen.Misconfigured || (platenAssignmentModel != null && platen.IsProteinAssignmentConflicting(platenAssignmentModel.ProteinTypes?.ToList() ?? new List<string>()));
			}))
			{
				return;
			}

			var changeInMemoryValuesAndPersist = false;
			var refreshPlatenStateList = new List<Platen>();
			var platenAssignmentChangedList = new List<Platen>();
			foreach (var ppam in workingSet)
			{
				var platen = State.GrillPanel.GetPlaten(ppam.PlatenKey);
				if (platen != null)
				{
					var handledProteinTypes = ppam.ProteinTypes?.ToList() ?? new List<string>();
					// A changed assignment goes to smart routing, plus a status refresh if the
					// platen is misconfigured; an unchanged platen with a pending assignment only
					// gets the refresh. Either case persists the layout.
					if (platen.TryChangeProteinAssignment(handledProteinTypes))
					{
						platenAssignmentChangedList.Add(platen);
						if (platen.Misconfigured)
						{
							refreshPlatenStateList.Add(platen);
						}
						changeInMemoryValuesAndPersist = true;
					}
					else if (platen.PendingProteinAssignment != null)
					{
						changeInMemoryValuesAndPersist = true;
						refreshPlatenStateList.Add(platen);
					}
				}
			}
			if (changeInMemoryValuesAndPersist)
			{
				StoreState();
			}

			// Smart routing hears about changes only after the layout is stored.
			platenAssignmentChangedList.Each(platen => SmartRouting.ChangeProteinAssignmentOfPlaten(_nodeName, platen.Key, platen.IsInClamshellMode, platen.ProteinAssignment));
			RefreshPlatenStatuses(refreshPlatenStateList);
		}

		private void RefreshPlatenStatuses(List<Platen> platensToUpdateState)
		{
			if (platensToUpdateState.Any())
			{
				var refreshPlatenStatusMessage = new RefreshPlatenStatusMessage
				{
					SideName = _nodeName,
					PlatenStatusRefreshes = platensToUpdateState.Select(a => new PlatenStatusRefreshState
					{
						PlatenKey = a.Key,
						PlatenState = a.PlatenState
					}).ToList()
				};
				MessageHub.PublishAsync(refreshPlatenStatusMessage);
			}
		}

		public void RestoreProteinAssignments()
		{
			_isStarted.WaitOne();

			if (IsDisabled || !State.IsClamshellEnabled)
			{
				return;
			}

			// Every platen is handed its DefaultProteinAssignment through the normal assignment
			// path.
			var restoreModels = State.GrillPanel.Platens.Values.Select(a => new PlatenProteinAssignmentModel { PlatenKey = a.Key, ProteinTypes = a.DefaultProteinAssignment });
			HandleAssignmentChanges(restoreModels);
			Refresh();
		}

		private void AlertAcknowledge(string orderKey, string proteinKey, Guid alertId, string platenKey, bool acked)
		{
			State.AlertAcknowledge(orderKey, proteinKey, alertId, platenKey, acked);
		}

		public void HandleMonitorSideOrderPanelMessage(MonitorSideOrderPanelMessage message)
		{
			if (IsDisabled || message == null)
			{
				return;
			}

			Logger.WriteDebug("MonitorSideOrderPanelMessage action: {0} in protein: {1} received from {2} to {3}".Fmt(message.ActionType, message.ProteinKey, message.MonitorSideOrigin, message.MonitorSide));

			lock (_mutex)
			{
				// Actions for an order this side does not know yet are queued in MonitorMessages
				// and replayed by HandleMessages once the summary arrives.
				if (State.FindOrder(message.OrderKey) == null)
				{
					State.MonitorMessages.Add(message);
				}
				else
				{
					ExecuteMonitorSideOrderPanelMessage(message);
				}
			}
		}

		public void ExecuteMonitorSideOrderPanelMessage(MonitorSideOrderPanelMessage message)
		{
			// An unknown action type changes nothing but still triggers a full refresh.
			switch (message.ActionType)
			{
				case "stop":
					StopProteinInThisMonitor(new[] { message.ProteinKey });
					break;

				case "reset":
					ResetProteinInThisMonitor(new[] { message.ProteinKey }, -1);
					break;

				case "updateStatus":
					UpdateProteinStatus(message.ProteinKey, message.OrderKey, message.Status);
					// After the status update, expired orders are removed, cells refilled and
					// served orders dropped.
					State.RemoveExpiredOrders();
					State.FillGrillCellAutomatically();
					State.RemoveServedOrders();
					break;
			}

			Refresh();
		}

		public void HandleConfigMessage(LanrarelConfigMessage message)
		{
			lock (_mutex)
			{
				// Protein configs are reloaded, then only food safety and info panels are
				// republished.
				LoadProteinsAndAlerts();
				RefreshFoodSafety();
				RefreshInfo();
			}
		}

		public void HandleProductDbModifiedMessage(ProductDbModifiedMessage productDbModifiedMessage)
		{
			lock (_mutex)
			{
				// A product change can alter names and configs, so every panel is republished.
				LoadProteinsAndAlerts();
				Refresh();
			}
		}

		public void HandleLanrarelGlobalServeOrderMessage(LanrarelGlobalServeOrderMessage obj)
		{
			if (IsDisabled)
			{
				return;
			}

			// Global serve is ignored unless AcceptGlobalServe is on and the order is known here.
			if (!Config.AcceptGlobalServe.Value)
			{
				return;
			}
			var order = State.FindOrder(obj.OrderKey);
			if (order == null)
			{
				return;
			}
			// Each protein goes through ServeProtein, which takes the lock itself and skips
			// unknown platen keys.
			order.Proteins.Each(protein =>
			{
				ServeProtein(protein.Key, protein.PlatenKey);
			});
		}

		public void HandleOrderRecalledMessage(OrderRecalledMessage message)
		{
			Logger.WriteDebug("OrderRecalledMessage orderKey: {0} posSource: {1} monitorSide: {2}".Fmt(message.Orderkey, message.PosSource, message.MonitorSide));
			_isStarted.WaitOne();
			lock (_mutex)
			{
				// Queued like side-panel messages when the order is not known yet.
				if (State.FindOrder(message.Orderkey) == null)
				{
					State.RecalledMessages.Add(message);
				}
				else
				{
					ExecuteOrderRecalledMessage(message);
				}
			}
		}

		public void ExecuteOrderRecalledMessage(OrderRecalledMessage message)
		{
			_isStarted.WaitOne();
			var order = State.FindOrder(message.Orderkey);
			if (order == null)
			{
				return;
			}

			// Recaller data goes onto the order and its proteins, and the order is persisted.
			order.Proteins.ForEach(a => a.SetRecallerData(message.PosSource, message.PodType, message.RemPodType));
			order.SetRecallerData(message.PosSource, message.PodType, message.RemPodType);
			PersistenceService.StoreOrder(order);

			var cells = State.GrillPanel.AllPlatenCells.ToList();
			cells.Select(a => a.Protein).Where(a => a != null && a.OrderKey == message.Orderkey).Each(a => a.SetRecallerData(message.PosSource, message.PodType, message.RemPodType));
			// Each cell of the order is persisted by its index in the flattened list of cells
			// across all platens.
			for (var index = 0; index < cells.Count; index++)
			{
				var cell = cells[index];
				if (cell.Protein != null && cell.Protein.OrderKey == message.Orderkey)
				{
					cell.Protein.SetRecallerData(message.PosSource, message.PodType, message.RemPodType);
					PersistenceService.StoreGrillPanelCell(cell.PlatenKey, index, cell.Protein);
				}
			}

			RefreshGrillPanel();
			RefreshOrdersPanel();
		}

		private void HandleRefreshMonitorListMessage(RefreshMonitorListMessage message)
		{
			_isStarted.WaitOne();

			lock (_mutex)
			{
				// Replacing the list changes MonitorState and IsDisabled for every later call.
				State.MonitorSideStateList = message.DraviDexSideStates;
				RefreshMonitorControl();
			}
		}

		private void HandleRestoreAssignmentMessage(RestoreAssignmentsMessage message)
		{
			RestoreProteinAssignments();
		}

		public bool SendUpdateMonitorSideList(List<DraviDexSideUpdate> draviDexSideUpdates)
		{
			// Refuses, returning false and publishing nothing, when a non-empty update only
			// disables sides and every side outside it is already not Enabled. Example: a Enabled,
			// b Disabled; disabling a is refused.
			if (draviDexSideUpdates != null && draviDexSideUpdates.Any() && draviDexSideUpdates.All(x => x.Enable == false) && State.MonitorSideStateList.Where(x => !draviDexSideUpdates.Exists(y => y.Side == x.Side)).All(x => x.State != MonitorState.Enabled))
			{
				return false;
			}

			MessageHub.PublishAsync(new UpdateMonitorListMessage { DraviDexSideUpdates = draviDexSideUpdates });
			return true;
		}

		public void SendNotificationForOtherMonitors(string proteinKey, string actiontype)
		{
			// Finds the order from the protein key; an unknown protein sends nothing.
			var order = State.FindOrderFromProtein(proteinKey, false);

			if (order == null)
			{
				return;
			}

			var protein = order.FindProtein(proteinKey);

			SendNotificationForOtherMonitors(order, protein, actiontype);
		}

		public void SendNotificationForOtherMonitors(Protein protein, string actiontype)
		{
			// Finds the order by the protein's order key; no order, no message.
			var order = State.FindOrder(protein.OrderKey);

			if (order == null)
			{
				return;
			}

			SendNotificationForOtherMonitors(order, protein, actiontype);
		}

		public void SendNotificationForOtherMonitors(Order order, Protein protein, string actiontype)
		{
			// A protein without a side sends nothing.
			if (string.IsNullOrEmpty(protein.MonitorSide))
			{
				return;
			}
			// One message per other side in the order: proteins with the same key or the same side
			// are left out and the rest grouped by side. Example: protein on a, others on a, b, b
			// and c gives messages to b and c.
			order.OrderedProteinsFromAllMonitors.Where(p => p.Key != protein.Key && p.MonitorSide != protein.MonitorSide)
				.GroupBy(p => p.MonitorSide)
				.Each(proteingroup =>
				{
					MessageHub.PublishAsync(new MonitorSideOrderPanelMessage {
						OrderKey = order.OrderKey,
						ProteinKey = protein.Key,
						ActionType = actiontype,
						MonitorSide = proteingroup.First().MonitorSide.ToString(),
						Status = protein.Status,
						MonitorSideOrigin = protein.MonitorSide
					});
				});
		}


	}
}
