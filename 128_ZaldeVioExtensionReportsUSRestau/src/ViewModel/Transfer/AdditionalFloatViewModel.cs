/*
 * Builds the view model for an additional float report from cash data. FillFrom maps the cash root
 * from the compose context, passes its POS node to the configuration, and builds the float details
 * from a POS node as well.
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
    public class AdditionalFloatViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public AdditionalFloat AdditionalFloat { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);
            
            ICashRootMap cashRoot = mapperFactory.CashRoot();
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot(), cashRoot.Pos());
            // The print date is read from the cash root itself rather than from its POS node.
            PrintDate = new PrintDate(cashRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            // This reads the POS node through a second CashRoot() call instead of reusing
            // cashRoot; both calls go through the same mapper over the same context.
            AdditionalFloat = new AdditionalFloat(mapperFactory.CashRoot().Pos());
        }
    }
}
