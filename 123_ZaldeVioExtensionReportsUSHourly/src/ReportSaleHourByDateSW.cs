/*
 * Registers a report with MEF under the IReportsExtension contract. It differs from
 * ReportSaleHourByDate only in binding the base report to SaleHourByDateStoreWideViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports
{
    [Export(typeof(IReportsExtension))]
    public class ReportSaleHourByDateSW : USReportsBaseReport<SaleHourByDateStoreWideViewModel>
    {
    }
}
