/*
 * A ReceiptViewModel that reports IsKiosk as true and inherits everything else.
 */
namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class KioskReceiptViewModel : ReceiptViewModel {
        public override bool IsKiosk {
            get { return true; }
        }
    }
}
