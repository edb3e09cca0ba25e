/*
 * Collects a report's targets into one set of read-only properties. Seven decimal targets come
 * from the preset table map through PresetTableReduce, and the service and OEPE targets are
 * integers taken from the report node configuration. PresetTableItem carries the seven decimal
 * targets, and PresetTable copies them one by one alongside the two configuration values, so
 * nothing changes after construction.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class PresetTable
    {        
        public decimal TotalTarget { get; }

        public decimal PresentationTarget { get;  }

        public decimal OverTotalTarget { get; }

        public decimal UnderTotalTarget { get; }
        
        public decimal OrderTarget { get; }
        
        public decimal LineTarget { get; }
        
        public decimal CashTarget { get; }
        
        public int ServiceTarget { get; }
        
        public int OEPETarget { get; }

        public PresetTable(IPresetsTableMap mapper, ReportsNodeConfig reportNodeConfigurations)
        {
            var presetTableItem = mapper.Reduce<PresetTableReduce>().Value;

            TotalTarget = presetTableItem.TotalTarget;
            PresentationTarget = presetTableItem.PresentationTarget;
            OverTotalTarget = presetTableItem.OverTotalTarget;
            UnderTotalTarget = presetTableItem.UnderTotalTarget;
            OrderTarget = presetTableItem.OrderTarget;
            LineTarget = presetTableItem.LineTarget;
            CashTarget = presetTableItem.CashTarget;
            // These two integer targets come from the configuration alone, not from the mapped
            // preset table data.
            ServiceTarget = reportNodeConfigurations.ServicTarget.Value;
            OEPETarget = reportNodeConfigurations.OEPETarget.Value;

        }        
    }

    /// <summary>
    /// Immutable carrier for the seven decimal targets; the this() call zero-initialises the struct
    /// before the get-only properties are assigned, and a default instance holds all zeros.
    /// </summary>
    public struct PresetTableItem
    {
        public PresetTableItem(decimal totalTarget, decimal presentationTarget, decimal overTotalTarget, 
            decimal underTotalTarget, decimal orderTarget, decimal lineTarget, decimal cashTarget)
            : this()
        {
            TotalTarget = totalTarget;
            PresentationTarget = presentationTarget;
            OverTotalTarget = overTotalTarget;
            UnderTotalTarget = underTotalTarget;
            OrderTarget = orderTarget;
            LineTarget = lineTarget;
            CashTarget = cashTarget;
        }

        public decimal TotalTarget { get; }

        public decimal PresentationTarget { get; }

        public decimal OverTotalTarget { get; }

        public decimal UnderTotalTarget { get; }

        public decimal OrderTarget { get; }

        public decimal LineTarget { get; }

        public decimal CashTarget { get; }
    }   
}
