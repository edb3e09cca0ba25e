using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.OpenClose;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// POS Open/Close Store Wide Summary Report
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportOpenCloseSW : USReportsBaseReport<OpenCloseStoreWideViewModel>
    {
    }
}
