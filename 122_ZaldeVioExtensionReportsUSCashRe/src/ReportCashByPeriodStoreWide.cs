using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier;

namespace ZaldeVio.Extension.Reports.USCashReports
{
    [Export(typeof(IReportsExtension))]
    public class ReportCashByPeriodStoreWide : USReportsBaseReport<CashByPeriodStoreWideViewModel>
    {
    }
}
