/*
 * Registers the hourly-sales-by-date report with MEF under the IReportsExtension contract. Its
 * only content is binding the base report to SaleHourByDateViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports
{
    [Export(typeof(IReportsExtension))]
    public class ReportSaleHourByDate : USReportsBaseReport<SaleHourByDateViewModel>
    {
    }
}
