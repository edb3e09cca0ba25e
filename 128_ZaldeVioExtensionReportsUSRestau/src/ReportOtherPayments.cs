using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.Transfer;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for ReportOtherPayments
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportOtherPayments : USReportsBaseReport<OtherPaymentsViewModel>
    {
    }
}
