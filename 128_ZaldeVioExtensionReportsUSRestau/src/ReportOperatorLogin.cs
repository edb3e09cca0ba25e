using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.ReportOperatorLogin;


namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports
{
    /// <summary>
    /// Report Class for ReportOperatorLogin
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportOperatorLogin : USReportsBaseReport<ReportOperatorLoginViewModel>
    {
    }
}
