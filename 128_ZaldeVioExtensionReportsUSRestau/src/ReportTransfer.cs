using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.Transfer;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for ReportTransfer
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportTransfer : USReportsBaseReport<TransferViewModel>
    {
    }
}
