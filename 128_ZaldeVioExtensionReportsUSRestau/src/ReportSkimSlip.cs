using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.SkimSlip;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for ReportSkimSlip
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportSkimSlip : USReportsBaseReport<SkimSlipViewModel>
    {
    }
}
