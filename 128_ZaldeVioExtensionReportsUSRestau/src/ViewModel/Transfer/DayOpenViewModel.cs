/*
 * Builds the view model for a day open report from cash data. FillFrom maps the cash root once and
 * hands its POS node to both the configuration and the points of sale model.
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
    public class DayOpenViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        /// <summary>
        /// Filled from cashRoot.Pos(), the same call the configuration receives.
        /// </summary>
        public PointsOfSale PointsOfSale { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);

            ICashRootMap cashRoot = mapperFactory.CashRoot();
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot(), cashRoot.Pos());
            // The print date comes from the cash root itself, not from its POS node.
            PrintDate = new PrintDate(cashRoot);
            // The formats come from the common configuration, independent of the cash XML.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            PointsOfSale = new PointsOfSale(cashRoot.Pos());
        }
    }
}
