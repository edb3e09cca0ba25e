/*
 * Keeps the in-memory orders, order history and grill panel for the grill plugin, and mirrors
 * every change into the persistence service. Commands such as serve, stop, reset, cancel and add
 * change `_orders` and the `GrillPanel`, then store or delete the affected records. Most of them
 * then call `RemoveExpiredOrders`, and several also call `FillGrillCellAutomatically`. Automatic
 * placement is handed to a `ProteinRouter` chosen once in the constructor, which is given this
 * instance. Each time placement puts proteins on platens, their keys and platen keys are reported
 * to smart routing. Change detection compares JSON snapshots of the whole object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.GalleDor.Config;
using ZaldeVio.Plugin.GalleDor.Persistence;
using ZaldeVio.Plugin.GalleDor.ProteinsRouters;
using ZaldeVio.Plugin.GalleDor.UiMessages;
using ZaldeVio.Contracts.TalvoNo.Config;
using Newtonsoft.Json;
using System.Collections.Concurrent;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class GalleDorState
    {
        private readonly ILogger _logger;
        private readonly IPersistenceService _persistenceService;
        private readonly ISmartRouting _smartRouting;
        private readonly string _nodeName;
        /// <summary>
        /// JSON written by `Snapshot` and compared by `IsChanged`; it is null until the first
        /// `Snapshot`, so `IsChanged` reports true before then.
        /// </summary>
        private string _lastState;
        /// <summary>
        /// Only `FillGrillCellAutomatically` takes this lock; the other methods that change orders
        /// or cells do not.
        /// </summary>
        private readonly object _mutex = new object();

        public GalleDorState(ILogger logger, IPersistenceService persistenceService, Config.Config config, ISmartRouting smartRouting, string nodeName, string noSegmentKey, II18N i18N, IHttpMediaDb mediaDb, IEnumerable<PlatenConfig> platens)
        {
            _logger = logger;
            _persistenceService = persistenceService;
            _smartRouting = smartRouting;
            GrillPanel = new GrillPanel(persistenceService, config, i18N, platens, logger, mediaDb, smartRouting);
            // Counts the distinct entries in each platen's `GeneralCellSequence` and adds them up;
            // for example, sequences [1,2,2,3] and [1,2] give 3 + 2 = 5.
            AutomaticCellsAvailable = GrillPanel.Platens.Sum(a => a.Value.GeneralCellSequence.Distinct().Count());
            OrderHistory = new Dictionary<string, DateTime>();
            _nodeName = nodeName;
            MonitorMessages = new List<MonitorSideOrderPanelMessage>();
            MonitorSideStateList = new List<DraviDexSideState>();
            RecalledMessages = new List<OrderRecalledMessage>();

            // The upper-casing makes the match case-insensitive, so "clamshell" also enables
            // clamshell mode; any other value selects the automatic router below.
            IsClamshellEnabled = config.ProteinOperationMode.Value.ToUpper() == "CLAMSHELL";

            // True only when the selection order reads "SEQUENTIAL" in any letter case.
            PlatenFilterHelper.ShouldConsiderUsedPlatens = config.PlatenSelectionOrder.Value.ToUpper() == "SEQUENTIAL";
            MaxNumberOfOrdersToSkip = config.MaxNumberOfOrdersToSkip.Value;

            // Built last because the router receives this instance; the cast gives the conditional
            // expression a common type.
            ProteinRouter = IsClamshellEnabled ? (ProteinRouter)new ClamshellProteinRouter(this, _persistenceService, noSegmentKey) : new AutomaticProteinRouter(this, _persistenceService, noSegmentKey);
        }

        public ProteinRouter ProteinRouter { get; set; }

        public List<ProteinProductInformation> ProteinProductInformationList { get; } = new List<ProteinProductInformation>();

        public List<MonitorSideOrderPanelMessage> MonitorMessages { get; set; }
        public List<DraviDexSideState> MonitorSideStateList { get; set; }
        public List<OrderRecalledMessage> RecalledMessages { get; set; }
        public GrillPanel GrillPanel { get; set; }
        /// <summary>
        /// Unsorted backing list; callers read it through `Orders`. Several methods swap in a new
        /// filtered list instead of removing items in place.
        /// </summary>
        private List<Order> _orders = new List<Order>();
        public Dictionary<string, DateTime> OrderHistory { get; set; }

        public bool Manual { get; set; }
        public bool SemiAutomatic { get; set; }
        public int AutomaticCellsAvailable { get; protected set; }

        public bool IsClamshellEnabled { get; set; }
        public int MaxNumberOfOrdersToSkip { get; set; }

        /// <summary>
        /// Re-sorted by `StartDate` on every access, so the earliest order comes first wherever
        /// this is enumerated.
        /// </summary>
        public IEnumerable<Order> Orders => _orders.OrderBy(order => order.StartDate);
        /// <summary>
        /// First selected protein in start-date order, or null when nothing is selected.
        /// </summary>
        public Protein SelectedProtein => Orders.SelectMany(a => a.OrderedProteins).FirstOrDefault(a => a.Selected);
        public int GetNotPlacedOrdersCount => Orders.Count(a => a.HasntPlaced);
        public List<string> SelectableOrdersKeys
        {
            get
            {
                // In semi-automatic mode only the earliest order with waiting or blocked proteins
                // is selectable; if there is none, the list holds a single null. Otherwise every
                // order key is returned.
                return SemiAutomatic ? new List<string> { Orders.Where(a => a.HasProteinsWaitingOrBlocked).Select(a => a.OrderKey).FirstOrDefault() } : Orders.Select(a => a.OrderKey).ToList();
            }
        }

        internal void SelectProtein(Order selectedOrder, Protein selectedProtein)
        {
            // Clears the selection in every order first, so the protein picked below is the only
            // one selected by this call; a null order just clears them all.
            foreach (var order in Orders)
            {
                order.UnselectProteins();
            }

            selectedOrder?.SelectProtein(selectedProtein);
        }

        internal void UnblockProtein(string orderKey, string proteinKey)
        {
            var order = FindOrder(orderKey);
            var orderedProtein = order?.FindProtein(proteinKey);

            // An unknown order or protein key makes this a no-op.
            if (orderedProtein == null) return;

            // Outside clamshell mode, or for clamshell-cooked proteins, the protein is marked
            // Unblockable before the order unblocks it.
            if (!IsClamshellEnabled || orderedProtein.CookingMethod == CookingMethod.Clamshell)
                orderedProtein.BlockStatus = ProteinBlockStatus.Unblockable;

            order.UnblockProtein(proteinKey);
            // With a `PlatenKey` of 0, the cell lookup and all persistence in this method are
            // skipped.
            if (orderedProtein.PlatenKey != 0)
            {
                // Yields -1 when no cell on that platen holds the protein; the null-conditional
                // guards against empty cell slots.
                var founGrillPanelCellIndex = Array.FindIndex(GrillPanel.GetPlaten(orderedProtein.PlatenKey).Cells, cell => cell?.Protein != null && cell.Protein.Key == proteinKey);

                // A protein becomes Placed again only if it sits in a cell and is not blocked,
                // started or canceled.
                if (founGrillPanelCellIndex > -1 && orderedProtein.BlockStatus == ProteinBlockStatus.NotBlocked && !orderedProtein.IsStarted && !orderedProtein.IsCanceled)
                {
                    orderedProtein.Status = ProteinStatus.Placed;
                }

                _persistenceService.StoreOrder(order);
                _persistenceService.StoreGrillPanelCell(orderedProtein.PlatenKey, founGrillPanelCellIndex, orderedProtein);
            }
        }

        internal void AlertDone(string orderKey, string proteinKey, Guid alertId, int platenKey)
        {
            GrillPanel.AlertDone(proteinKey, alertId, platenKey);
            RemoveExpiredOrders();
        }

        internal void ToggleMode()
        {
            // In clamshell mode the manual flag stays as it is, but expiry and automatic filling
            // still run.
            if (!IsClamshellEnabled)
            {
                Manual = !Manual;
            }

            RemoveExpiredOrders();
            FillGrillCellAutomatically();
        }

        internal void ServeProtein(string proteinKey, int platenKey)
        {
            GrillPanel.ServeProtein(proteinKey, platenKey);

            // Searches only this monitor's proteins, so an order found only through other monitors
            // is not re-stored here.
            var order = FindOrderFromProtein(proteinKey);
            if (order != null)
            {
                _persistenceService.StoreOrder(order);
            }
            // Served orders are dropped before the expiry pass runs.
            RemoveServedOrders();
            RemoveExpiredOrders();
        }

        internal void StopProtein(string proteinKey)
        {
            // Searches proteins from all monitors, so stopping any protein removes the whole order
            // that owns it.
            var order = FindOrderFromProtein(proteinKey, true);
            if (order == null) return;

            // The grill is given the order key, not the protein key.
            GrillPanel.StopProtein(order.OrderKey);
            _orders = Orders.Where(o => o.OrderKey != order.OrderKey).ToList();
            // The order is also removed from the router's priority list, so it is not routed
            // again.
            ProteinRouter.PrioritizedOrders = ProteinRouter.PrioritizedOrders.Where(o => o.OrderKey != order.OrderKey).ToList();

            _persistenceService.DeleteOrder(order.OrderKey);
            RemoveExpiredOrders();
            FillGrillCellAutomatically();
        }

        /// <summary>
        /// Unlike `StopProtein`, this also erases the order's history entry. It leaves the router's
        /// priority list alone and does not refill the grill.
        /// </summary>
        internal void ResetProtein(string proteinKey, int platenKey)
        {
            var order = FindOrderFromProtein(proteinKey, true);
            if (order == null) return;
            GrillPanel.ResetProteins(order.OrderKey, platenKey);

            _orders = Orders.Where(o => o.OrderKey != order.OrderKey).ToList();
            _persistenceService.DeleteOrder(order.OrderKey);

            // Rebuilds the history without this key; the persisted entry is deleted right after.
            OrderHistory = OrderHistory.Where(oh => oh.Key != order.OrderKey).ToDictionary(a => a.Key, a => a.Value);
            _persistenceService.DeleteOrderHistory(order.OrderKey);

            RemoveExpiredOrders();
        }

        public int FindGrillPanelCellIndexByProteinKey(string proteinKey, int platenKey)
        {
            // Adds one to make the index 1-based, the numbering that
            // `ProteinCanBeStartedInThisCell` expects (it subtracts one).
            return GrillPanel.GetIndex(proteinKey, platenKey) + 1;
        }

        internal void CancelProtein(string proteinKey)
        {
            // The grill cancels first; then the whole order holding the protein (this monitor's
            // proteins only) is removed.
            GrillPanel.CancelProtein(proteinKey);

            var order = FindOrderFromProtein(proteinKey);
            if (order != null)
            {
                _orders = Orders.Where(o => o.OrderKey != order.OrderKey).ToList();
                _persistenceService.DeleteOrder(order.OrderKey);
            }
            RemoveExpiredOrders();
            FillGrillCellAutomatically();
        }

        internal void CancelOrder(string orderKey)
        {
            var order = FindOrder(orderKey);
            if (order == null) return;

            // If none of the order's proteins is on the grill, the order is dropped outright; an
            // order with no proteins also takes this branch. Otherwise it is kept and stored with
            // every protein canceled.
            if (order.Proteins.All(x => GrillPanel.IsProteinNotPlacedOnGrill(x.Key)))
            {
                _orders = Orders.Where(o => o.OrderKey != orderKey).ToList();
                _persistenceService.DeleteOrder(order.OrderKey);

            }
            else
            {
                GrillPanel.CancelProteinsByOrderKey(orderKey);
                order.OrderedProteins.Each(protein => protein.Cancel());
                _persistenceService.StoreOrder(order);
            }
            RemoveExpiredOrders();
            FillGrillCellAutomatically();
        }

        internal void AddManualProtein(Protein protein, int cell, Platen platen)
        {
            // A manual protein starts unblocked and gets its own single-protein order, keyed by
            // the protein's order key, stamped with the current UTC time and this node's name.
            protein.BlockStatus = ProteinBlockStatus.NotBlocked;
            var order = new Order(protein.OrderKey, DateTime.UtcNow, new List<Protein> { protein }, _nodeName, "", 1, 0, true);
            _orders.Add(order);

            order.UnblockProtein(protein.Key);
            _persistenceService.StoreOrder(order);

            // Gives null when the platen is null; only a true result is reported to smart routing.
            var isCellFilled = FillGrillCell(protein, platen, cell, order.OrderKey);

            if (isCellFilled == true)
            {
                var placedProteints = new Dictionary<string, int>
                {
                    {protein.Key, protein.PlatenKey}
                };
                SendPlacedProteinsToSmartRouting(placedProteints);
            }
            // On a platen that is not in clamshell mode, the protein starts cooking at once.
            if (platen != null && !platen.IsInClamshellMode)
                GrillPanel.StartProtein(protein.Key, platen.Key);

            RemoveExpiredOrders();
        }

        internal void AddOrder(Order order)
        {
            // Flags the order as first only when no orders were held before it was added.
            order.FirstOrder = _orders.Count == 0;
            // Keys are not checked for duplicates; adding the same key twice keeps both entries.
            _orders.Add(order);
            _persistenceService.StoreOrder(order);
            // History keeps the first start date seen for a key.
            if (!OrderHistory.ContainsKey(order.OrderKey))
            {
                OrderHistory.Add(order.OrderKey, order.StartDate);
            }

            // Replaces a stale copy in the router's priority list while keeping its position; an
            // order not already listed is not inserted.
            var index = ProteinRouter.PrioritizedOrders.FindIndex(o => o.OrderKey == order.OrderKey);
            if (index != -1) ProteinRouter.PrioritizedOrders[index] = order;

            RemoveExpiredOrders();
        }

        public Order FindOrder(string orderKey)
        {
            return Orders.FirstOrDefault(order => order.OrderKey == orderKey);
        }

        public ProteinProductInformation GetProteinProductInformation(int code)
        {
            // Returns the first entry with that product code, or null.
            return ProteinProductInformationList.FirstOrDefault(a => a.ProductCode == code);
        }

        public Order FindOrderFromProtein(string proteinKey, bool lookInAllMonitors = false)
        {
            // The flag chooses whether proteins from all monitors or only this monitor's proteins
            // are searched.
            return Orders.FirstOrDefault(order => lookInAllMonitors ? order.OrderedProteinsFromAllMonitors.Any(p => p.Key == proteinKey) : order.OrderedProteins.Any(p => p.Key == proteinKey));
        }

        internal void LoadPersistedState(IEnumerable<Order> orders, IEnumerable<PersistedOrderHistory> orderHistory, IEnumerable<PersistedGrillPanelCell> persistedGrillPanelCells)
        {
            // Appends to any orders already held. The history `ToDictionary` throws if two
            // persisted entries share a key.
            _orders.AddRange(orders);
            OrderHistory = orderHistory.ToDictionary(a => a.OrderKey, a => a.StartDate);
            GrillPanel.LoadPersistedState(persistedGrillPanelCells);
            GrillPanel.AllPlatenCells.Each(c =>
            {
                if (c.Protein == null) return;
                // Rebinds each cell to the protein instance inside its loaded order, so status
                // changes are shared. Each persisted cell protein must belong to a loaded order on
                // this monitor.
                c.Protein = FindOrderFromProtein(c.Protein.Key).FindProtein(c.Protein.Key);
            });
            // Throws if the same protein key sits in two cells.
            var placedProteints = GrillPanel.AllPlatenCells.Where(cell => cell.Protein != null).ToDictionary(a => a.Protein.Key, a => a.Protein.PlatenKey);
            SendPlacedProteinsToSmartRouting(placedProteints);

            RemoveExpiredOrders();
            FillGrillCellAutomatically();
        }

        internal void RemoveExpiredOrders()
        {
            // One timestamp is used for every check. An order expires once `now` reaches its start
            // plus 120 minutes, so one that is 119 minutes old is kept.
            var now = DateTime.UtcNow;

            if (Orders.Any(order => order.StartDate.AddMinutes(120) <= now))
            {
                Orders.Where(order => order.StartDate.AddMinutes(120) <= now).Each(expiredOrder =>
                {
                    _logger.WriteDebug("The order {0} - {1} expired and it is going to be removed from the GalleDor".Fmt(expiredOrder.OrderKey, expiredOrder.StartDate));
                    _persistenceService.DeleteOrder(expiredOrder.OrderKey);
                });

                // `ToList` copies the orders at this point, so the keys still name the expired
                // orders after `_orders` is replaced below.
                var orderKeysToRemove = Orders.ToList().Where(order => order.StartDate.AddMinutes(120) <= now).Select(a => a.OrderKey);
                _orders = Orders.Where(order => !orderKeysToRemove.Contains(order.OrderKey)).ToList();

                // Expired keys are also purged from the priority list, monitor messages and recall
                // messages.
                ProteinRouter.PrioritizedOrders = ProteinRouter.PrioritizedOrders.Where(order => !orderKeysToRemove.Contains(order.OrderKey)).ToList();

                MonitorMessages = MonitorMessages.Where(message => !orderKeysToRemove.Contains(message.OrderKey)).ToList();
                RecalledMessages = RecalledMessages.Where(message => !orderKeysToRemove.Contains(message.Orderkey)).ToList();

                // Clears, and deletes from persistence, every cell whose protein no longer belongs
                // to any remaining order. This sweep runs only when at least one order expired.
                GrillPanel.Platens.Values.Each(platen =>
                {
                    platen.Cells.Where(p => p.Protein != null).ToList().Each(cell =>
                    {
                        // Finds the first cell holding an orphaned protein with this key; its
                        // index is also used for the persisted cell record.
                        var foundGrillPanelCellIndex = Array.FindIndex(platen.Cells, p => p.Protein != null && cell.Protein != null && p.Protein.Key == cell.Protein.Key && !Orders.Any(o => o.Proteins.Any(op => op.Key == p.Protein.Key)));
                        if (foundGrillPanelCellIndex <= -1) return;

                        var protein = platen.Cells[foundGrillPanelCellIndex].Protein;
                        if (protein != null)
                        {
                            _logger.WriteDebug("The order {0} was expired, removing its protein {1}".Fmt(protein.OrderKey, protein.Key));
                        }
                        platen.Cells[foundGrillPanelCellIndex].Protein = null;

                        _persistenceService.DeleteGrillPanelCell(platen.Key, foundGrillPanelCellIndex);
                        
                    });
                });
            }
            // History expires on the same 120-minute rule but is checked on every call, whether or
            // not any order expired.
            var toRemoveKeys = OrderHistory.Where(order => order.Value.AddMinutes(120) <= now).ToArray();

            if (toRemoveKeys.Any())
            {
                toRemoveKeys.Each(a =>
                {
                    _persistenceService.DeleteOrderHistory(a.Key);
                });
                // `Except` on key-value pairs removes only the exact pairs collected above.
                OrderHistory = OrderHistory.Except(toRemoveKeys).ToDictionary(a => a.Key, a => a.Value);
            }
        }

        internal void RemoveServedOrders()
        {
            Func<Protein, bool> servedProtein = protein => protein.IsServed;

            // Quick exit when no order has all of this monitor's proteins served; an order with no
            // proteins counts as served.
            var hasOrderWithServedProtein = Orders.Any(order => order.OrderedProteins.All(servedProtein));

            if (!hasOrderWithServedProtein) return;

            // Removal is stricter: an order goes only when its proteins from all monitors are
            // served.
            var servedOrdersFromAllMonitors = Orders.Where(order => order.OrderedProteinsFromAllMonitors.All(servedProtein)).ToArray();
            var servedOrderKeys = servedOrdersFromAllMonitors.Select(order => order.OrderKey).ToArray();

            _persistenceService.DeleteOrder(servedOrderKeys);

            _orders = Orders.Except(servedOrdersFromAllMonitors).ToList();
        }

        internal bool IsChanged()
        {
            // Serializes the whole public state with Json.NET and compares the result with the
            // last snapshot as plain strings.
            var serialized = JsonConvert.SerializeObject(this);
            return _lastState != serialized;
        }

        internal void Snapshot()
        {
            _lastState = JsonConvert.SerializeObject(this);
        }

        public void AlertAcknowledge(string orderKey, string proteinKey, Guid alertId,string platenKey, bool acked)
        {
            GrillPanel.AlertAcknowledge(proteinKey, alertId, platenKey, acked);
            RemoveExpiredOrders();
        }


        public void FillGrillCellAutomatically()
        {
            lock (_mutex)
            {
                // Manual mode stops automatic filling unless semi-automatic is also on.
                if (Manual && !SemiAutomatic) return;
                if (!Orders.Any()) return;
                // Records which cells are empty before routing; those holding a protein afterwards
                // are the ones just filled, and only these are reported.
                var availableCells = GrillPanel.AllPlatenCells.Where(cell => cell.Protein == null).ToList();

                ProteinRouter.FillGrillCellAutomatically();

                var placedProteints = availableCells.Where(cell => cell.Protein != null).ToDictionary(a => a.Protein.Key, a => a.Protein.PlatenKey);
                SendPlacedProteinsToSmartRouting(placedProteints);
            }
        }

        private void SendPlacedProteinsToSmartRouting(Dictionary<string, int> placedProteints)
        {
            // An empty set is not sent to smart routing at all.
            if (placedProteints.Any())
            {
                _smartRouting.SetPlatenKeysOfPlacedProteins(placedProteints);
            }
        }

        public bool ProteinCanBeStartedInThisCell(int cell, string nodeName, out string reason)
        {
            reason = null;

            // Without valid segments any cell is accepted, even if no protein is selected.
            if (!GrillPanel.HasValidSegments) return true;
            // A protein must already be selected here; `SelectedProtein` is read without a null
            // check.
            if (!SelectedProtein.IsWaiting)
            {
                reason = "Only proteins with waiting status can be placed in the grill";
                return false;
            }

            var grillPanelCells = GrillPanel.AllPlatenCells.ToArray();
            // `cell` is 1-based: cell 1 maps to array index 0.
            if (grillPanelCells[cell - 1].Segments.Count == 0)
            {
                reason = "The cell {0} has no segments defined, no protein can be placed".Fmt(cell);
                return false;
            }

            // A protein with a segment must go to a cell with that segment if any cell has it; if
            // no cell has it, any cell with segments will do.
            if (!string.IsNullOrWhiteSpace(SelectedProtein.Segment) && grillPanelCells.Any(a => a.Segments.Any(__ => __.Equals(SelectedProtein.Segment))) && !grillPanelCells[cell - 1].Segments.Any(a => a.Equals(SelectedProtein.Segment)))
            {
                reason = "The cell {0} does not have this protein segment {1}, but there is a cell with this segment in this grill".Fmt(cell, SelectedProtein.Segment);
                return false;
            }

            return ProteinIsFromAnotherMonitor(nodeName, SelectedProtein, out reason);
        }

        public bool ProteinIsFromAnotherMonitor(string nodeName, Protein protein, out string reason)
        {
            reason = null;
            // A protein with no monitor side can be used on any monitor. True means allowed,
            // despite the method name.
            if (!string.IsNullOrWhiteSpace(protein.MonitorSide) && protein.MonitorSide != nodeName)
            {
                reason = "This protein can only be selected in monitor {0}".Fmt(protein.MonitorSide);
                return false;
            }
            return true;
        }

        public bool ProteinCanBeSelected(string orderKey, string proteinKey, string nodeName, out string reason)
        {
            var order = FindOrder(orderKey);
            // The order and protein must exist; neither lookup is checked for null.
            var protein = order.FindProtein(proteinKey);
            if (!protein.IsWaiting)
            {
                reason = "Only proteins with waiting status can be selected - protein: {0}, status: {1}".Fmt(proteinKey, protein.Status);
                return false;
            }

            if (!SemiAutomatic) return ProteinIsFromAnotherMonitor(nodeName, protein, out reason);

            // In semi-automatic mode only the protein with the order's highest cook time can be
            // picked; after that, the order must be the selectable one.
            if (protein.SmartRoutingCookingTime != order.HighestCookTime)
            {
                reason = "Only proteins with highest cooktime can be selected - protein: {0}, status: {1}".Fmt(proteinKey, protein.Status);
                return false;
            }

            if (!SelectableOrdersKeys.Contains(orderKey))
            {
                reason = "Order {0} needs to be completelly placed in the grill before items from next order {1} could be selected".Fmt(SelectableOrdersKeys.FirstOrDefault(), orderKey);
                return false;
            }
            return ProteinIsFromAnotherMonitor(nodeName, protein, out reason);
        }

        internal void UpdateProteinStatus(string proteinKey, string orderKey, ProteinStatus status)
        {
            var foundOrder = FindOrder(orderKey);
            // The status change is not broadcast, but the order is persisted straight away.
            foundOrder.FindProtein(proteinKey).SetStatusAndDoNotBroadCastChange(status);
            _persistenceService.StoreOrder(foundOrder);
        }

        public bool? FillGrillCell(Protein protein, Platen platen, int cell, string orderKey)
        {
            // Returns null when no platen is given; otherwise returns the platen's own result.
            return platen?.TryFillCell(cell, protein);
        }
    }
}
