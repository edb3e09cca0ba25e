/*
 * Fills the model for a cash-in-drawer report from a compose context. FillFrom wraps the context
 * in an XmlRootMapper and reads the report config, print date and date/time formats. It then
 * narrows the POS operator session to logged-in entries and derives the cashier, initial float,
 * skims and cash tendered from that session. ExpectedCashInDrawer is built last, from objects
 * already assigned to properties.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
	public class CashInDrawerViewModel : IViewModel
	{
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public PrintDate PrintDate { get; private set; }
        public CashierInfo Cashier { get; private set; }
        public InitialFloat InitialFloat { get; private set; }
        public Skims Skims { get; private set; }
        public CashTendered CashTendered { get; private set; }
        public ExpectedCashInDrawer ExpectedCashInDrawer { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            var factory = new XmlRootMapper(context);
            ICashRootMap cash = factory.CashRoot();
            ReportConfig = new ReportConfig(factory.ConfigRoot(), cash.Pos());
            PrintDate = new PrintDate(cash);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            
            // Every cashier and cash figure below is taken from this one logged-in session view.
            IOperatorSessionMap operatorSession = cash.Pos().OperatorSession().WhereLoggedIn();
            Cashier = new CashierInfo(operatorSession);
            InitialFloat = new InitialFloat(operatorSession);
            // The local skim and amount objects are not stored on the model; they only feed
            // CashTendered.
            var localSkim = new LocalSkim(operatorSession);
            var localAmount = new LocalAmount(operatorSession);
            this.CashTendered = new CashTendered(localAmount, localSkim);
            Skims = new Skims(operatorSession);
            // This must run after InitialFloat, CashTendered and Skims are assigned, because it is
            // built from those three objects.
            ExpectedCashInDrawer = new ExpectedCashInDrawer(InitialFloat, CashTendered, Skims);

        }
	}
}
