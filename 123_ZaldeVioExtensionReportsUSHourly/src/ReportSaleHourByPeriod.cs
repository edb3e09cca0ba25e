/*
 * Registers the hourly-sales-by-period report with MEF under the IReportsExtension contract. Its
 * only content is binding the base report to SaleHourByPeriodViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports
{
    [Export(typeof(IReportsExtension))]
    public class ReportSaleHourByPeriod : USReportsBaseReport<SaleHourByPeriodViewModel>
    {
    }
}
