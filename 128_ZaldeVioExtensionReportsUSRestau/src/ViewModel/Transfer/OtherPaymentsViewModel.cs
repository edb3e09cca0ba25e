/*
 * Builds the view model for an other payments report from cash data. FillFrom maps the cash root,
 * gives its POS node to the configuration, and fills the payment details from the POS node of a
 * fresh CashRoot() call.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.Transfer
{
    /// <inheritdoc />
    public class OtherPaymentsViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        /// <summary>
        /// Holds the payments read from a POS node of the cash root.
        /// </summary>
        public OtherPayment OtherPayment { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);

            ICashRootMap cashRoot = mapperFactory.CashRoot();
            // The configuration receives the POS node as well as the config root, as in the other
            // cash-based reports.
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot(), cashRoot.Pos());
            PrintDate = new PrintDate(cashRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            OtherPayment = new OtherPayment(mapperFactory.CashRoot().Pos());
        }
    }
}
