using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.OpenOrders;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for ReportOpenOrders
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportOpenOrders : USReportsBaseReport<OpenOrdersViewModel>
    {
    }
}
