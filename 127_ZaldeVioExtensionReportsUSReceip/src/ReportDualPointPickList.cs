/*
 * Exports the dual-point pick list report through MEF as an IReportsExtension. The generic base
 * drives it with DualPointPickListViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;

namespace ZaldeVio.Extension.Reports.USReceiptReports {
    [Export(typeof (IReportsExtension))] public class ReportDualPointPickList : USReportsBaseReport<DualPointPickListViewModel> {
    }
}
