using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.POSStates;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for POSStatesSW
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportPOSStatesSW : USReportsBaseReport<PosStatesStoreWideViewModel>
    {
    }
}
