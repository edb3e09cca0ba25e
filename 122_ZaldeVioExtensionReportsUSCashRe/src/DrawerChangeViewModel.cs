/*
 * Builds the drawer-change report by creating one cashier ViewModel for each operator session
 * under the cash root's POS data. Configuration, print date, tax list, foreign currency name and
 * the product-mix root are prepared once and shared by every cashier. Each cashier gets mappers
 * for its own session node and for the node that contains it.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    public partial class DrawerChangeViewModel : ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; set; }
        public ViewModel[] Cashiers { get; private set; }
        
        public void FillFrom(ComposeContext context)
        {
            var xml = new XmlRootMapper(context);
            var reportConfig = new ReportConfig(xml.ConfigRoot(), xml.CashRoot().Pos());
            var printDate = new PrintDate(xml.CashRoot());

            // Date and time formats come from the common configuration and apply to the whole
            // report, not to each cashier separately.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            var foreignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);
            var taxList = TaxConfig.GetTaxesList(context.CommomConfig);
            var productMixRootMapper = xml.ProductMixRoot();

            // ToArray enumerates the projection, so every cashier's FillFrom has run before
            // Cashiers is assigned.
            this.Cashiers = xml.CashRoot().Pos().OperatorSession().Reduce(elements => elements.Select(i =>
            {
                var cashier = new ViewModel();
                // i.Parent is the node that contains this session, so the cashier's drive-thru
                // lookup searches only that node's entries.
                cashier.FillFrom(productMixRootMapper, new OperatorSessionNodeMapper(i), foreignCurrencyName, taxList, reportConfig, printDate, new CashPosNodeMapper(i.Parent));
                return cashier;
            })).ToArray();
        }
    }
}
