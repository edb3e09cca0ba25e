/*
 * Fills a cashout receipt's data from a compose context. An XmlRootMapper over the context yields
 * the config root, which supplies the report settings, the header and the gift card's custom data.
 * Date and time formats come from the context's common config. The setters are private, so
 * FillFrom is the only way these properties get values.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Cashout;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class CashoutReceiptViewModel : IViewModel {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public Header Header { get; private set; }
        public CashlessGifCard CashlessGifCard { get; private set; }

        public void FillFrom(ComposeContext context) {
            XmlRootMapper rootMapper = new XmlRootMapper(context);
            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            Header = new Header(rootMapper.ConfigRoot());
            CashlessGifCard = new CashlessGifCard((rootMapper.ConfigRoot() as ICustomDataSource).CustomData());
        }
    }
}
