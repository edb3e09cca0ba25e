/*
 * Exports a cashout receipt report through MEF as an IReportsExtension. The generic base drives it
 * with CashoutReceiptViewModel.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;

namespace ZaldeVio.Extension.Reports.USReceiptReports {
    [Export(typeof (IReportsExtension))] public class CashoutReceipt : USReportsBaseReport<CashoutReceiptViewModel> {
    }
}
