/*
 * Exports the pick list report through MEF as an IReportsExtension. The generic base drives it
 * with PickListViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;

namespace ZaldeVio.Extension.Reports.USReceiptReports {
    [Export(typeof (IReportsExtension))] public class ReportPickList : USReportsBaseReport<PickListViewModel> {
    }
}
