/*
 * Tracks one monitor's platens, the sub-order keys it currently holds, and its on, draining or off
 * state. Pending orders are counted from the held keys. DisableMonitor uses that count to stay in
 * Draining until the keys are removed through RemoveProteinFromMonitorAndPlaten. SetPlatenState
 * changes one platen's state after checking that its protein assignments share a single cooking
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Model
{
    public class Monitor
    {
        private ICollection<string> _calculatedSegments;

        public Monitor()
        {
            Platens = new List<PlatenConfig>();
            FullSubOrderKeys = new HashSet<string>();
            CookingMethods = new Dictionary<string, string>();
        }

        public string Side { get; set; }

        public bool IsClamShellMode { get; set; }

        public int CellsCount { get; set; }

        public HashSet<string> FullSubOrderKeys { get; set; }

        /// <summary>
        /// Distinct proteins across enabled platens only, recomputed on each read.
        /// </summary>
        public IList<string> AssignedProteins =>
            Platens.Where(a => a.IsEnabled).SelectMany(a => a.ProteinAssignment).Distinct().ToList();

        public IEnumerable<PlatenConfig> Platens { get; set; }

        public Dictionary<string, string> CookingMethods { get; set; }

        public ICollection<string> CalculatedPlatenSegments
        {
            get
            {
                // Segment names are computed from Platens on the first read and cached. Later
                // reads return the cached list, so platen changes made afterwards are not
                // reflected.
                var allPlatenSegments = new List<string>();

                if (_calculatedSegments != null)
                {
                    return _calculatedSegments;
                }
                else
                {
                    Platens.SelectMany(platen => platen.Segments).ToList().ForEach(segment =>
                    {
                        allPlatenSegments.Add(segment.Name);
                    });

                    _calculatedSegments = allPlatenSegments.Distinct().ToList();
                }

                return _calculatedSegments.Distinct().ToList();
            }
        }

        /// <summary>
        /// Counts distinct order keys, taken as the part before the first underscore, and ignores
        /// null keys: {"A1_1","A1_2","B7_1"} gives 2.
        /// </summary>
        public int PendingOrders => FullSubOrderKeys.Where(a => a != null).Select(a => a.Split('_').First()).Distinct().Count();

        /// <summary>
        /// Goes negative when more keys are held than CellsCount.
        /// </summary>
        public int AvailableCellsCount => CellsCount - FullSubOrderKeys.Count;

        public MonitorState MonitorState { get; internal set; }

        public bool EnableMonitor()
        {
            // Only a monitor that is already On declines; Off and Draining both switch to On.
            if (MonitorState == MonitorState.On)
            {
                return false;
            }

            MonitorState = MonitorState.On;
            return true;
        }

        public bool DisableMonitor()
        {
            switch (MonitorState)
            {
                case MonitorState.On:
                    // From On, the monitor drains while orders are pending. From Draining it turns
                    // Off only once none remain, and returns false until then. Off declines.
                    MonitorState = PendingOrders > 0 ? MonitorState.Draining : MonitorState.Off;
                    return true;
                case MonitorState.Draining:
                    if (PendingOrders > 0)
                    {
                        return false;
                    }

                    MonitorState = MonitorState.Off;
                    return true;
                case MonitorState.Off:
                    return false;
                default:
                    return false;
            }
        }

        public bool HasValidProteinAssignments(PlatenConfig platen)
        {
            // Proteins without a CookingMethods entry count as "TRADITIONAL". One protein mapped
            // to another method plus one unmapped protein gives two methods, so the assignment is
            // invalid. An empty assignment is valid.
            var cookingMethodsAssigned = platen.ProteinAssignment.Select(a => CookingMethods.ContainsKey(a) ? CookingMethods[a] : "TRADITIONAL").Distinct().ToList();

            return cookingMethodsAssigned.Count <= 1;
        }

        public void SetPlatenState(int platenKey, PlatenState state)
        {
            var platen = Platens.FirstOrDefault(p => p.PlatenKey == platenKey);

            // Unknown platen keys are ignored, and so is a repeat of the current state. The
            // exception is Enabled while IsEnabled is false, which goes through to set the flag.
            if (platen == null || (state == platen.State && (state != PlatenState.Enabled || platen.IsEnabled)))
            {
                return;
            }

            if (state == PlatenState.Enabled && !HasValidProteinAssignments(platen))
            {
                // Decline the state change since the platen does not meet the requirements for this to happen
                return;
            }

            if (state == PlatenState.Draining && platen.State == PlatenState.Disabled)
            {
                // Decline the state change. Cannot change from a "Disabled" state to "Draining"
                return;
            }

            // In the case of a "Killed" state, we set the state to "Enabled"
            platen.State = state == PlatenState.Killed ? PlatenState.Enabled : state;
            
            // IsEnabled tests the requested state, so Killed leaves State set to Enabled but
            // IsEnabled false. Killed also skips the assignment check above.
            platen.IsEnabled = state == PlatenState.Enabled;
        }

        public void AddProteinToMonitor(string fullSubOrderKey)
        {
            FullSubOrderKeys.Add(fullSubOrderKey);
        }

        public void RemoveProteinFromMonitorAndPlaten(Protein protein)
        {
            if (FullSubOrderKeys.Contains(protein.FullSubOrderKey))
            {
                FullSubOrderKeys.Remove(protein.FullSubOrderKey);
            }

            // PlatenKey is reset to 0 even when the key was not held.
            protein.PlatenKey = 0;
        }
    }
}
