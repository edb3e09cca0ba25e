/*
 * Builds the data for a remote-login cashier report from a compose context. FillFrom reads the
 * cash and config roots through one XML mapper and fills the report config, print date, date and
 * time formats, remote-change data and operator from them.
 */
namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    using ZaldeVio.Contracts.Reports.USReports.Operations;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
    public class RemoteLoginViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; set; }

        public ReportConfig ReportConfig { get; set; }

        public PrintDate PrintDate { get; set; }

        public PosRemoteChange PosRemoteChange { get; private set; }

        public LastOperatorSession Operator { get; private set; }

        /// <summary>
        /// PosRemoteChange and Operator have private setters, so this method is the only place in
        /// the class that sets them.
        /// </summary>
        public void FillFrom(ComposeContext context)
        {
            var mapper = new XmlRootMapper(context);

            var cashMap = mapper.CashRoot();

            var operatorSessionMap = cashMap.Pos().OperatorSession();

            // Report config combines the config root with the cash map's POS node.
            this.ReportConfig = new ReportConfig(mapper.ConfigRoot(), cashMap.Pos());
            this.PrintDate = new PrintDate(cashMap);
            this.DateTimeFormats = new DateTimeFormats(
                context.CommomConfig.DateFormat.Value,
                context.CommomConfig.TimeFormat.Value);

            var gmkDataMap = mapper.ConfigRoot().CustomData();

            this.PosRemoteChange = new PosRemoteChange(gmkDataMap);

            // Only the first operator found in the POS operator-session map is kept.
            this.Operator = new LastOperatorSession(
                operatorSessionMap.FindFirstOperator());
        }
    }

}
