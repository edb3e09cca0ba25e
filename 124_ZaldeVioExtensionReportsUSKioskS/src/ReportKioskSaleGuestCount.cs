using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USKioskSaleGuestCountReports.ViewModel;

namespace ZaldeVio.Extension.Reports.USKioskSaleGuestCountReports
{
    /// <summary>
    /// Report: Kiosk Guest Count
    /// </summary>
    [Export(typeof(IReportsExtension))]
    public class ReportKioskSaleGuestCount : USReportsBaseReportSTLD<ReportKioskSaleGuestCountViewModel>
    {
    }
}
