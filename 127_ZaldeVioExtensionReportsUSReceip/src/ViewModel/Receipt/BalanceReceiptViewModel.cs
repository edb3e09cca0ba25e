/*
 * Fills a balance receipt's data from a compose context. An XmlRootMapper built over the context
 * supplies the config root, which is read three times: for the report settings, the header and the
 * cashless gift card. The gift card reads the root's custom data through ICustomDataSource. The
 * setters are private, so FillFrom is the only way these properties get values.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Balance;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class BalanceReceiptViewModel : IViewModel {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public Header Header { get; private set; }
        public CashlessGifCard CashlessGifCard { get; private set; }

        public void FillFrom(ComposeContext context) {
            XmlRootMapper rootMapper = new XmlRootMapper(context);
            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
            Header = new Header(rootMapper.ConfigRoot());
            CashlessGifCard = new CashlessGifCard((rootMapper.ConfigRoot() as ICustomDataSource).CustomData());
        }
    }
}
