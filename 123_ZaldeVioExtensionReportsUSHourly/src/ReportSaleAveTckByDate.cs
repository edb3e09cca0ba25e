/*
 * Registers the average-ticket-by-date report with MEF under the IReportsExtension contract. It
 * binds the shared base report to SaleAverageTicketByDateViewModel and adds no members of its own.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports
{
    [Export(typeof(IReportsExtension))]
    public class ReportSaleAveTckByDate : USReportsBaseReport<SaleAverageTicketByDateViewModel>
    {
    }
}
