/*
 * Fills the operator login report view model from the cash data of a compose context. An
 * XmlRootMapper gives the cash root, whose POS operator session map yields the first operator and
 * the initial float. ReportConfig combines the config root with the cash root's POS map. PrintDate
 * is taken from the cash root, and DateTimeFormats from the context's common config.
 */
#region Using directives
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
#endregion
namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.ReportOperatorLogin
{
    public class ReportOperatorLoginViewModel: IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public InitialFloat InitialFloat { get; private set; }

        public LastOperatorSession Operator { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            var rootMapper = new XmlRootMapper(context);

            var cashRoot = rootMapper.CashRoot();
            // Gets the cash root through a second CashRoot() call rather than the cashRoot local.
            var sessionMap = rootMapper.CashRoot().Pos().OperatorSession();

            // Unlike the other view models, this config also takes the POS map from the cash data.
            ReportConfig = new ReportConfig(rootMapper.ConfigRoot(), cashRoot.Pos());

            PrintDate = new PrintDate(cashRoot);

            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value,context.CommomConfig.TimeFormat.Value);

            // Uses whichever operator FindFirstOperator returns from the session map.
            Operator = new LastOperatorSession(sessionMap.FindFirstOperator());

            // Limits sessions to logged-in ones, then reads the tender from their cash details.
            InitialFloat = new InitialFloat(sessionMap.WhereLoggedIn().CashDetails().Tender());
        }
    }
}
