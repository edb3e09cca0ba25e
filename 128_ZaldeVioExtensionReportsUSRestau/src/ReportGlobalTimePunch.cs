using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.TimePunch;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for ReportGlobalTimePunch
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportGlobalTimePunch : USReportsBaseReport<GlobalTimePunchViewModel>
    {
    }
}
