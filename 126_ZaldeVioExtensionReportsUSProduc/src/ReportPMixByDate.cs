/*
 * Exports this report to MEF as an IReportsExtension; all its behavior comes from
 * USReportsBaseReport specialized with ProductMixByDateViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix;

namespace ZaldeVio.Extension.Reports.USProductsReports
{
    [Export(typeof(IReportsExtension))]
    public class ReportPMixByDate : USReportsBaseReport<ProductMixByDateViewModel>
    {
    }
}
