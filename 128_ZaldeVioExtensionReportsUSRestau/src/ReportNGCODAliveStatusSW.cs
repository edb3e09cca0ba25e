using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.NGCODAliveStatusSW;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// NG CODB Alive Status Store Wide Summary report
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportNGCODAliveStatusSW : USReportsBaseReport<NgCodAliveStatusSWViewModel>
    {
    }
}
