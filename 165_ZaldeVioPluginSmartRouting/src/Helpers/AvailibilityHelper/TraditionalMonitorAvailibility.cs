/*
 * Traditional monitor availability: every answer is the monitor's available cell count, and the
 * proteins passed in are never inspected beyond their count.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    internal class TraditionalMonitorAvailibility : MonitorAvailibilityBase
    {
        public TraditionalMonitorAvailibility(Config config, IModelRepository modelRepository, Monitor monitor) : base(config, modelRepository, monitor)
        {
        }

        public override bool CanCookAllProteinsImmidietaly(List<Protein> proteins)
        {
            // With 3 available cells, a list of 3 proteins passes and a list of 4 fails.
            return Monitor.AvailableCellsCount >= proteins.Count;
        }

        public override int GetCellVsProtein()
        {
            return Monitor.AvailableCellsCount;
        }

        public override int GetRelativeProteinCount(List<Protein> proteins)
        {
            // The protein list is ignored, so this returns the same value as GetCellVsProtein.
            return Monitor.AvailableCellsCount;
        }
    }
}
