/*
 * Assigns each incoming list of proteins to one monitor side and keeps that side's pending work
 * and enabled state up to date. OnStart builds the Monitors dictionary from Config, keyed by side,
 * reads each side's saved state, puts back unserved proteins and then publishes the side list.
 * SetProteinsMonitorSide wraps each available monitor in an availability object and filters those
 * objects through a cascade of capability checks. It ranks the ones that pass, and RouteByMode
 * gives the whole group to one monitor chosen by the routing mode. Removal, enable/disable updates
 * and platen refreshes all change the same dictionary, and most of them publish a
 * RefreshMonitorListMessage afterwards. OnStart must run before routing, because it sets the mode
 * and segmentation flags as well as the monitors.
 */
using System;
using Newtonsoft.Json;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;
using ZaldeVio.Plugin.SmartRouting.Persistence;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    /// <summary>
    /// Exported through MEF as IMonitorRoutingHelper; the container sets the [Import] properties
    /// after construction, so the constructor must not use them.
    /// </summary>
    [Export(typeof (IMonitorRoutingHelper))]
    public class MonitorRoutingHelper : IMonitorRoutingHelper
    {
        #region Properties

        [Import]
        public Config Config { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        internal ISmartRoutingPersistence SmartRoutingPersistence { get; set; }

        /// <summary>
        /// Keyed by monitor side. OnStart replaces it, OnStop empties it, and ConfigureMonitor
        /// skips duplicate sides, so each side appears at most once.
        /// </summary>
        internal Dictionary<string, Monitor> Monitors { get; set; }

        /// <summary>
        /// Returns the dictionary's live Values view, so later changes to Monitors show up through
        /// it.
        /// </summary>
        public IEnumerable<Monitor> GetGalleDor()
        {
            return Monitors.Values;
        }

        /// <summary>
        /// Ranking functions passed to GetRankedMonitors. RouteByMode treats a higher rank as
        /// better, except in overflow mode, where it first looks for the smallest rank that fits.
        /// </summary>
        private readonly Func<MonitorAvailibilityBase, List<Protein>, int> _rankBySegmentedRpc = 
            (ma, prot) => ma.GetRelativeSegmentedProteinCount(prot);

        private readonly Func<MonitorAvailibilityBase, List<Protein>, int> _rankByRpc =
            (ma, prot) => ma.GetRelativeProteinCount(prot);

        /// <summary>
        /// Ignores the protein list and ranks only by the monitor's overall cell-versus-protein
        /// figure; the routing code uses it when no monitor can take the group outright.
        /// </summary>
        private readonly Func<MonitorAvailibilityBase, List<Protein>, int> _rankByAllAvailibility =
            (ma, prot) => ma.GetCellVsProtein();

        #endregion

        /// <summary>
        /// Both flags are set only in OnStart and keep their previous values when OnStart returns
        /// early.
        /// </summary>
        private bool _isRoutingModeOverFlow;
        private bool _isSegmentationEnabled;

        /// <summary>
        /// Starting with an empty dictionary means a routing call made before OnStart finds zero
        /// monitors and only logs.
        /// </summary>
        public MonitorRoutingHelper()
        {
            Monitors = new Dictionary<string, Monitor>();
        }

        #region Monitor configuration and start and stop

        /// <summary>
        /// Called every time GalleDor is enabled
        /// </summary>
        public void OnStart()
        {
            // A fresh dictionary each time the feature is enabled, so sides removed from config
            // don't survive a restart.
            Monitors = new Dictionary<string, Monitor>();

            // Without config the monitor list stays empty and no refresh message is published.
            if (Config == null || Config.DraviDexConfig.Count == 0)
            {
                return;
            }

            // Case-insensitive match; any other mode value sends each group to the top-ranked
            // monitor.
            _isRoutingModeOverFlow = StringHelper.CompareIgnoreCase("OVERFLOW", Config.RoutingMode.Value);
            _isSegmentationEnabled = Config.SegmentationEnabled.Value;

            foreach (var monitor in Config.DraviDexConfig)
            {
                // May skip a side that is empty or duplicated, so the lookup below can come back
                // empty.
                ConfigureMonitor(monitor, Config.SegmentationEnabled.Value);

                // restore the unserved proteins already assigned to this monitor side
                var monitorModel = Monitors.FirstOrDefault(a => a.Value.Side == monitor.Side.Value);

                // Across all orders, unserved proteins already tagged with this side are added
                // back to the monitor, so its pending count reflects work that was routed before
                // the restart.
                ModelRepository.Orders
                               .SelectMany(a => a.Value.ProteinList)
                               .Where(a => a.MonitorSide == monitorModel.Key && !a.Served )
                               .Each(a =>
                                     {
                                         monitorModel.Value.AddProteinToMonitor(a.FullSubOrderKey);
                                     });
            }

            // if all monitors got disabled, then enable them, because we must not stop the routing
            if (Monitors.Values.All(x => x.MonitorState != MonitorState.Enabled))
            {
                // All() is true on an empty dictionary too, in which case this logs a count of
                // zero and enables nothing.
                Logger.WriteDebug($"All {Monitors.Values.Count} GalleDor found are Disabled. Re - enabling all to allow routing");

                Monitors.Values.Each(x => x.EnableMonitor());
                // Persisting the new states matters because ConfigureMonitor reads each side's
                // state back from persistence on the next start.
                GetCurrentMonitorSideStateList().Each(a =>
                                                      {
                                                          SmartRoutingPersistence.SetMonitorSideState(a.Side, a.State);
                                                      });
            }

            SendRefreshMonitorListMessage();
        }

        /// <summary>
        /// Called when the Plugin is unloading
        /// </summary>
        public void OnStop()
        {
            Monitors.Clear();
        }

        #endregion

        #region Routing

        /// <summary>
        /// Clamshell monitors get a ClamshellMonitorAvailibility and all others a
        /// TraditionalMonitorAvailibility. The result is lazy, so callers call ToList to build each
        /// object once per routing call.
        /// </summary>
        private IEnumerable<MonitorAvailibilityBase> CalculateMonitorAvailibilities()
        {
            var availibleMonitors = GetAvailableMonitors();

            return availibleMonitors.Select(availableMonitor => availableMonitor.IsClamShellMode
                    ? new ClamshellMonitorAvailibility(Config, ModelRepository, availableMonitor) as
                          MonitorAvailibilityBase
                    : new TraditionalMonitorAvailibility(Config, ModelRepository, availableMonitor) as
                          MonitorAvailibilityBase);
        }

        internal class RankedMonitor
        {
            public int Rank;
            public Monitor Monitor;
        }

        /// <summary>
        /// Computes the rank once per availability object, for the given protein group.
        /// </summary>
        private List<RankedMonitor> GetRankedMonitors(List<Protein> proteins, IEnumerable<MonitorAvailibilityBase> monitorAvailibilities, Func<MonitorAvailibilityBase, List<Protein>, int> rankingFunc)
        {
            return monitorAvailibilities
                   .Select(a => new RankedMonitor { Monitor = a.Monitor, Rank = rankingFunc(a, proteins) }).ToList();
        }

        /// <summary>
        /// Example with ranks A=2, B=5, C=9. In overflow mode a group of 4 proteins goes to B, the
        /// smallest rank that fits; a group of 12 finds no fit and falls back to C, the highest
        /// rank. In the other mode both groups go to C. Both sorts are stable, so on equal ranks
        /// the earlier availability object wins.
        /// </summary>
        private void RouteByMode(List<Protein> proteins, List<RankedMonitor> rankedMonitors)
        {
            var rankedList = rankedMonitors.OrderByDescending(a => a.Rank).ToList();
            var monitor =
                _isRoutingModeOverFlow ? rankedMonitors.OrderBy(a => a.Rank)
                                                      .FirstOrDefault(a => a.Rank >= proteins.Count)?.Monitor ??
                                        rankedList[0].Monitor : rankedList[0].Monitor;

            // Every protein in the group goes to the same monitor, and each one is both tagged
            // with the side and counted on the monitor.
            proteins.Each(protein =>
                          {
                              protein.MonitorSide = monitor.Side;
                              monitor.AddProteinToMonitor(protein.FullSubOrderKey);
                          });
        }

        /// <summary>
        /// Groups by type ignoring case. Proteins with a null type form one group, and groups keep
        /// the order in which each type first appears.
        /// </summary>
        private List<List<Protein>> DivideProteinsByType(List<Protein> proteins)
        {
            return proteins.GroupBy(a => a.ProteinType?.ToLowerInvariant()).Select(a => a.ToList()).ToList();
        }

        private List<List<Protein>> DivideProteinsBySegment(List<Protein> proteins)
        {
            return proteins.GroupBy(a => a.Segment?.ToLowerInvariant()).Select(a => a.ToList()).ToList();
        }

        /// <summary>
        /// Keeps the whole list on one monitor when any monitor can cook all of it, preferring
        /// those that can start at once. Otherwise it routes each protein type on its own: first to
        /// monitors that can cook that type, then to monitors that can cook it by method, and last
        /// to any monitor, ranked by overall availability.
        /// </summary>
        private void RouteByMonitorAvailibilities(List<Protein> proteins)
        {
            var monitorAvailibilities = CalculateMonitorAvailibilities().ToList();

            var availabileMonitorAvailibilities =
                monitorAvailibilities.Where(a => a.CanCookAllProteins(proteins)).ToArray();

            if (availabileMonitorAvailibilities.Any())
            {
                // When some monitor can start immediately, only those monitors are ranked; the
                // wider set is used only when none can.
                var monitorsReadyForJustWait =
                    availabileMonitorAvailibilities.Where(a => a.CanCookAllProteinsImmidietaly(proteins)).ToArray();

                if (monitorsReadyForJustWait.Any())
                {
                    RouteByMode(proteins, GetRankedMonitors(proteins, monitorsReadyForJustWait, _rankByRpc));
                }
                else
                {
                    RouteByMode(proteins, GetRankedMonitors(proteins, availabileMonitorAvailibilities, _rankByRpc));
                }
            }
            else
            {
                // From here on, one order can be split across several sides, one per protein type.
                foreach (var proteinsOfAType in DivideProteinsByType(proteins))
                {
                    var availabileMonitorAvailibilitiesOfType =
                        monitorAvailibilities.Where(a => a.CanCookAllProteins(proteinsOfAType)).ToArray();

                    if (availabileMonitorAvailibilitiesOfType.Any())
                    {
                        RouteByMode(proteinsOfAType,
                                    GetRankedMonitors(proteinsOfAType, availabileMonitorAvailibilitiesOfType, _rankByRpc));
                    }
                    else
                    {
                        var monitors =
                            monitorAvailibilities.Where(a => a.CanCookAllProteinsByMethod(proteinsOfAType)).ToArray();

                        if (monitors.Any())
                        {
                            RouteByMode(proteinsOfAType,
                                        GetRankedMonitors(proteinsOfAType, monitors, _rankByAllAvailibility));
                        }
                        else
                        {
                            RouteByMode(proteinsOfAType,
                                        GetRankedMonitors(proteinsOfAType, monitorAvailibilities,
                                                          _rankByAllAvailibility));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like RouteByMonitorAvailibilities, but it checks segments instead of proteins, and
        /// when the whole list doesn't fit it splits the list by segment rather than by type.
        /// </summary>
        private void RouteBySegmentedMonitorAvailibilities(List<Protein> proteins)
        {
            var monitorAvailibilities = CalculateMonitorAvailibilities().ToList();

            var availabileMonitorAvailibilities =
                monitorAvailibilities.Where(a => a.CanCookAllSegmentedProteins(proteins)).ToArray();

            if (availabileMonitorAvailibilities.Any())
            {
                var monitorsReadyForJustWait =
                    availabileMonitorAvailibilities.Where(a => a.CanCookAllSegmentedProteinsImmidietaly(proteins))
                                                   .ToArray();

                if (monitorsReadyForJustWait.Any())
                {
                    RouteByMode(proteins, GetRankedMonitors(proteins, monitorsReadyForJustWait, _rankBySegmentedRpc));
                }
                else
                {
                    RouteByMode(proteins, GetRankedMonitors(proteins, availabileMonitorAvailibilities, _rankBySegmentedRpc));
                }
            }
            else
            {
                // Segment keys are compared here exactly as stored, while DivideProteinsBySegment
                // below groups them ignoring case.
                var proteinSegments = proteins.GroupBy(a => a.Segment).Select(a => a.Key).ToList();

                // When no monitor has segments at all, or none has any of these proteins'
                // segments, splitting by segment cannot help. The whole list then goes to a
                // monitor without segments if one exists, otherwise to any monitor.
                if (monitorAvailibilities.All(a => !a.HasSegments()) ||
                    monitorAvailibilities.All(ma => proteinSegments.All(segment => !ma.HasSegment(segment))))
                {
                    var monitorsWithoutSegments = monitorAvailibilities.Where(a => !a.HasSegments()).ToList();

                    if (monitorsWithoutSegments.Any())
                    {
                        RouteByMode(proteins, GetRankedMonitors(proteins, monitorsWithoutSegments, _rankByAllAvailibility));
                    }
                    else
                    {
                        RouteByMode(proteins, GetRankedMonitors(proteins, monitorAvailibilities, _rankByAllAvailibility));
                    }
                }
                else
                {
                    // Each segment group is routed on its own: first to monitors that can cook
                    // that segment, otherwise to unsegmented monitors, otherwise to any monitor.
                    foreach (var proteinSegment in DivideProteinsBySegment(proteins))
                    {
                        var monitors =
                            monitorAvailibilities.Where(a => a.CanCookAllSegmentedProteins(proteinSegment)).ToArray();

                        if (monitors.Any())
                        {
                            RouteByMode(proteinSegment, GetRankedMonitors(proteinSegment, monitors, _rankBySegmentedRpc));
                        }
                        else
                        {
                            var monitorsWithoutSegments = monitorAvailibilities.Where(a => !a.HasSegments()).ToList();

                            if (monitorsWithoutSegments.Any())
                            {
                                RouteByMode(proteinSegment,
                                            GetRankedMonitors(proteinSegment, monitorsWithoutSegments,
                                                              _rankByAllAvailibility));
                            }
                            else
                            {
                                RouteByMode(proteinSegment,
                                            GetRankedMonitors(proteinSegment, monitorAvailibilities,
                                                              _rankByAllAvailibility));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set Monitor position to proteins
        /// </summary>
        /// <param name="proteins"></param>
        public void SetProteinsMonitorSide(List<Protein> proteins)
        {
            // With no monitors configured the proteins keep whatever MonitorSide they already had
            // and no message is sent.
            if (Monitors.Count == 0)
            {
                Logger.WriteDebug("It was not found any GalleDor. Please check your configuration.");
                return;
            }

            if (_isSegmentationEnabled)
            {
                RouteBySegmentedMonitorAvailibilities(proteins);
            }
            else
            {
                RouteByMonitorAvailibilities(proteins);
            }

            // Published after routing so listeners see the new pending counts.
            SendRefreshMonitorListMessage();
        }

        #endregion

        #region Lanrarel Monitor Management

        /// <summary>
        /// Remove Monitor position from proteins
        /// </summary>
        /// <param name="orders"></param>
        public void RemoveProteinsFromOrders(List<OrderModel> orders)
        {
            // Releases each protein on its own, so a list of n routed proteins can publish up to n
            // refresh messages.
            orders.SelectMany(order => order.ProteinList).Each(RemoveMonitorSideToProtein);
        }

        public void RemoveMonitorSideToProtein(Protein protein)
        {
            // An empty or whitespace side means the protein was never routed, and it returns
            // before any refresh message is published.
            if (string.IsNullOrWhiteSpace(protein.MonitorSide))
            {
                // MonitorSide already not set, nothing to do.
                return;
            }
            // A side removed from the config has no monitor, so there is nothing to release.
            var monitor = Monitors.FirstOrDefault(a => a.Value.Side == protein.MonitorSide).Value;
            if (monitor == null)
            {
                return;
            }
            monitor.RemoveProteinFromMonitorAndPlaten(protein);
            // A monitor in Disabling keeps taking back finished work and becomes Disabled only
            // when its last pending order is released.
            if (monitor.MonitorState == MonitorState.Disabling && monitor.PendingOrders == 0)
            {
                monitor.DisableMonitor();
            }

            SendRefreshMonitorListMessage();
        }

        /// <summary>
        /// Supported only for a side with exactly one platen that doesn't cook in clamshell mode.
        /// Zero or several platens get the same NotSupportedException as a clamshell platen. The
        /// side match is case-sensitive.
        /// </summary>
        public IEnumerable<SegmentConfig> GetLanrarelMonitorSegmentConfig(string side)
        {
            var monitor = Monitors.Values.FirstOrDefault(a => a.Side.Equals(side));

            if (monitor == null)
            {
                throw new InvalidParameterValueException("The value '{0}' is an invalid side value.".Fmt(side));
            }

            if (monitor.Platens.Count() == 1 && !monitor.Platens.ToList()[0].IsClamshellCooking)
            {
                return monitor.Platens.First().Segments.Select(
                        a =>
                        new SegmentConfig {Name = a.Name, Cells = a.Cells});
            }

            throw new NotSupportedException(
                "The {0} monitor runs in clamshell mode that does not support this function".Fmt(side));
        }

        public IEnumerable<PlatenConfig> GetPlatenConfig(string side)
        {
            var monitor = Monitors.Values.FirstOrDefault(a => a.Side.Equals(side));

            if (monitor == null)
            {
                throw new InvalidParameterValueException("The value '{0}' is an invalid side value.".Fmt(side));
            }

            // Returns the monitor's own Platens reference rather than a copy.
            return monitor.Platens;
        }

        /// <summary>
        /// A config entry with an empty side, or a side already added, is logged and skipped, so
        /// the first entry for a side wins. The state comes from persistence, so an enable or
        /// disable survives restarts. Two cooking-method entries with the same protein type make
        /// ToDictionary throw.
        /// </summary>
        private void ConfigureMonitor(MonitorConfig monitorConfig, bool segmentationEnabled)
        {
            if (string.IsNullOrWhiteSpace(monitorConfig.Side.Value))
            {
                Logger.WriteDebug("Monitor Router: Side is empty.");
                return;
            }

            if (Monitors.Any(a => a.Value.Side == monitorConfig.Side.Value))
            {
                Logger.WriteDebug($"Monitor Router: Side '{monitorConfig.Side.Value}' is duplicated.");
                return;
            }

            var monitor = new Monitor
            {
                IsClamShellMode = monitorConfig.IsClamshellMode.Value,
                Side = monitorConfig.Side.Value,
                CellsCount = monitorConfig.CellCount.Value,
                Platens = GeneratePlatensFromConfig(monitorConfig.Platens, segmentationEnabled),
                MonitorState = SmartRoutingPersistence.GetMonitorSideState(monitorConfig.Side.Value),
                CookingMethods = this.Config.CookingMethods.ToDictionary(a => a.ProteinType.Value,
                                                                         a => a.CookingMethod.Value)
            };
            // The priority string is a comma-separated list of platen keys, and a key's position
            // gives its 1-based priority.
            var platenPriority = (string)monitorConfig.PlatenPriority.Value;

            if (!platenPriority.IsNullOrEmpty())
            {
                // GeneratePlatensFromConfig builds a list, so the priorities set below stay on the
                // same platen objects the monitor keeps.
                var platenPriorityList =
                    platenPriority.Split(new[] { ',' }).ToList().ToInt();
                var platenCount = monitor.Platens.Count();

                monitor.Platens.Each(
                    platen =>
                    {
                        var index = platenPriorityList.IndexOf(platen.PlatenKey);
                        // Example with three platens keyed 1, 2 and 3 and priority "3,1": platen 3
                        // gets 1, platen 1 gets 2, and the unlisted platen 2 gets 3+2=5, which
                        // ranks it after the listed ones.
                        platen.PlatenPriority = index == -1 ? platenCount + platen.PlatenKey : index + 1;
                    });
            }
            
            Monitors.Add(monitor.Side, monitor);

            Logger.WriteDebug(
                "Monitor Router: Added monitor side {0}, is clamshell mode {1}, total cells {2}".Fmt(
                                                                                                      monitorConfig.Side
                                                                                                                   .Value,
                                                                                                      monitorConfig.IsClamshellMode
                                                                                                                   .Value,
                                                                                                      monitorConfig.CellCount
                                                                                                                   .Value));
        }

        /// <summary>
        /// A platen disabled in config starts in the Disabled state and keeps IsEnabled false;
        /// RefreshPlatenStatus later changes only its State through SetPlatenState.
        /// </summary>
        private IEnumerable<PlatenConfig> GeneratePlatensFromConfig(IEnumerable<PlatenConfigSection> platenConfigs,
                                                                    bool segmentationEnabled)
        {
            return
                platenConfigs.Select(
                    platenConfig =>
                    new PlatenConfig
                    {
                        PlatenKey = platenConfig.PlatenKey.Value,
                        IsClamshellCooking = platenConfig.IsClamshellCooking.Value,
                        IsEnabled = platenConfig.IsEnabled.Value,
                        State = platenConfig.IsEnabled.Value ? PlatenState.Enabled : PlatenState.Disabled,
                        PlatenCellSequence = platenConfig.PlatenCellSequence.Value,
                        PlatenColumns = platenConfig.PlatenColumns.Value,
                        PlatenRows = platenConfig.PlatenRows.Value,
                        PlatenName = platenConfig.PlatenName.Value,
                        ProteinAssignment = SplitProteinAssignment(platenConfig.ProteinAssignment.Value),
                        Segments = GenerateSegmentsFromConfig(platenConfig.PlatenSegments, segmentationEnabled)
                    }).ToList();
        }

        /// <summary>
        /// Returns an empty list when segmentation is off or the platen has no segment section, and
        /// drops segments whose name is blank.
        /// </summary>
        private IEnumerable<SegmentConfig> GenerateSegmentsFromConfig(
            ListSectionHolder<PlatenSegment> platenSegments, bool segmentationEnabled)
        {
            var platenSegmentList = new List<SegmentConfig>();

            if (!segmentationEnabled || platenSegments == null)
            {
                return platenSegmentList;
            }

            platenSegmentList.AddRange(
                platenSegments.Where(platenSegment => !string.IsNullOrWhiteSpace(platenSegment.Name.Value))
                              .Select(platenSegment => new SegmentConfig
                              {
                                  Name = platenSegment.Name.Value,
                                  Cells = platenSegment.Cells.Value
                              }));

            return platenSegmentList;
        }

        /// <summary>
        /// Split the protein assignment and create case insensitive unique list
        /// </summary>
        /// <param name="proteinAssignment"></param>
        /// <returns></returns>
        private static List<string> SplitProteinAssignment(string proteinAssignment)
        {
            // Example: "beef| Chicken | |BEEF" splits into "beef", " Chicken ", " " and "BEEF".
            // The blank entry is dropped, the rest are trimmed and upper-cased, and Distinct
            // leaves BEEF and CHICKEN.
            return
                proteinAssignment.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries)
                                 .Where(a => !string.IsNullOrWhiteSpace(a))
                                 .Select(a => a.Trim().ToUpperInvariant()).Distinct().ToList();
        }

        /// <summary>
        /// Get available DraviDex Monitors to keep them Enable
        /// </summary>
        /// <returns></returns>
        private List<Monitor> GetAvailableMonitors()
        {
            // Available means the monitor is Enabled and has at least one Enabled platen.
            var enabledMonitors = Monitors.Values.Where(x => x.MonitorState == MonitorState.Enabled).ToList();

            var monitorsWithEnabledPlatens = enabledMonitors.Where(x => x.Platens.Any(platen => platen.State == PlatenState.Enabled)).ToList();

            if (monitorsWithEnabledPlatens.Any())
            {
                return monitorsWithEnabledPlatens;
            }

            // When no enabled monitor has an enabled platen, routing still gets a target: the
            // first enabled monitor.
            return new List<Monitor> { enabledMonitors[0] } ;
        }

        public void UpdateMonitorList(UpdateMonitorListMessage message)
        {
            // A null or empty update only republishes the current states, so the sender can
            // resync.
            if (message == null || message.DraviDexSideUpdates.IsNullOrEmpty())
            {
                SendRefreshMonitorListMessage();
                return;
            }
            // A rejected or no-op update is neither persisted nor published.
            if (!SetCurrentMonitorSideStateList(message.DraviDexSideUpdates))
            {
                return;
            }

            // Saves every side's state, not only the ones that changed.
            GetCurrentMonitorSideStateList().Each(a =>
                                                  {
                                                      SmartRoutingPersistence.SetMonitorSideState(a.Side, a.State);
                                                  });

            SendRefreshMonitorListMessage();
        }

        public MonitorState GetMonitorState(string monitorSide)
        {
            // An unknown side is reported as Disabled; the key lookup is case-sensitive.
            var monitor = Monitors.ContainsKey(monitorSide) ? Monitors[monitorSide] : null;
            return monitor?.MonitorState ?? MonitorState.Disabled;
        }

        private void SendRefreshMonitorListMessage()
        {
            // The message carries each side's key, state and pending order count.
            MessageHub.PublishAsync(new RefreshMonitorListMessage {DraviDexSideStates = GetCurrentMonitorSideStateList()});
        }

        public List<DraviDexSideState> GetCurrentMonitorSideStateList()
        {
            return Monitors.Select(pro => new DraviDexSideState {Side = pro.Key, State = pro.Value.MonitorState, PendingOrders = pro.Value.PendingOrders}).ToList();
        }

        /// <summary>
        /// Refuses an update that would leave no side enabled. Example: L is Enabled and R is
        /// Disabled; an update that only disables L leaves R as the only other side, and R isn't
        /// Enabled, so it returns false.
        /// </summary>
        public bool SetCurrentMonitorSideStateList(List<DraviDexSideUpdate> sideStateUpdates)
        {
            // only disable updates and no other monitor side left enabled
            if (sideStateUpdates.All(x => !x.Enable) && GetCurrentMonitorSideStateList().Where(x => !sideStateUpdates.Exists(y => y.Side == x.Side)).All(x => x.State != MonitorState.Enabled))
            {
                return false;
            }
            // check if anything is supposed to be changed
            var changes = false;
            // Every update is applied, even after a change is found. A side missing from Monitors
            // makes the indexer throw KeyNotFoundException.
            sideStateUpdates.Each(a =>
                                    {
                                        // The bool results of EnableMonitor and DisableMonitor are
                                        // taken as "state changed", and any true result makes the
                                        // method return true.
                                        if (a.Enable ? Monitors[a.Side].EnableMonitor() : Monitors[a.Side].DisableMonitor())
                                        {
                                            changes = true;
                                        }
                                    });
            return changes;
        }

        #endregion

        #region DraviDex Control

        /// <summary>
        /// The message is applied whole or not at all. It is dropped if the side is unknown, if the
        /// refresh list is empty, or if it names a platen this side lacks.
        /// </summary>
        public void RefreshPlatenStatus(RefreshPlatenStatusMessage message)
        {
            if (string.IsNullOrEmpty(message?.SideName) || !Monitors.ContainsKey(message.SideName) ||
                message.PlatenStatusRefreshes.IsNullOrEmpty())
            {
                Logger.WriteDebug(
                                  "Refreshing platens could not be executed, because the message didn't have a SideName, or PlarenStatusRefreshes properly attached.");
                return;
            }

            var monitor = Monitors[message.SideName];
            var monitorPlatenKeys = monitor.Platens.Select(platen => platen.PlatenKey).ToList();
            var refreshPlatenKey = message.PlatenStatusRefreshes.Select(platen => platen.PlatenKey).ToList();

            if (refreshPlatenKey.Any(platenKey => !monitorPlatenKeys.Contains(platenKey)))
            {
                Logger.WriteDebug(
                                  "Refreshing platens could not be executed, because there is a platen in the message, which SmartRouting doesn't know about.");
                return;
            }

            var remainingMonitorPlatenKeys = monitor.Platens.Where(platen => !refreshPlatenKey.Contains(platen.PlatenKey)).ToList();

            if (message.PlatenStatusRefreshes.Any())
            {
                // When every refresh disables, the platens not named in the message are checked by
                // IsEnabled, the flag read from config, not by their current State. Example:
                // platens 1, 2 and 3, a message disabling 1 and 2, and platen 3 configured
                // disabled: the message is dropped.
                if (message.PlatenStatusRefreshes.All(x => x.PlatenState != PlatenState.Enabled))
                {
                    if (remainingMonitorPlatenKeys.All(platen => !platen.IsEnabled))
                    {
                        Logger.WriteDebug(
                                          "Refreshing platens could not be executed, because the message would disable all platens.");
                        return;
                    }
                }
            }

            // Changes platen states only; no refresh message is published here.
            message.PlatenStatusRefreshes.Each(platenResfresh => { monitor.SetPlatenState(platenResfresh.PlatenKey, platenResfresh.PlatenState); });
        }

        /// <summary>
        /// The dictionary maps protein keys to platen keys; keys the repository can't find are
        /// skipped without logging.
        /// </summary>
        public void SetPlatenKeysOfPlacedProteins(Dictionary<string, int> proteinPlatenKeyDictionary)
        {
            foreach (var pair in proteinPlatenKeyDictionary)
            {
                var protein = ModelRepository.GetProtein(pair.Key);
                if (protein != null)
                {
                    protein.PlatenKey = pair.Value;
                }
            }
        }

        /// <summary>
        /// An unknown side or platen key is ignored without logging. The new list is stored as
        /// given, without the trimming and upper-casing SplitProteinAssignment applies to config
        /// values.
        /// </summary>
        public void ChangeProteinAssignmentOfPlaten(string side, int platenKey, bool isClamshellMode, List<string> newAssignment)
        {
            if (Monitors.ContainsKey(side))
            {
                var platenConfig = Monitors[side].Platens.FirstOrDefault(a => a.PlatenKey == platenKey);

                if (platenConfig != null)
                {
                    platenConfig.IsClamshellCooking = isClamshellMode;
                    platenConfig.ProteinAssignment = newAssignment;
                }
            }
        }

        #endregion
    }
}
