using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using System.Globalization;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.SkimSlip
{
    public class SkimSlipViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }
        public string OperatorName { get; private set; }
        public int OperatorId { get; private set; }
        public decimal CashValue { get; private set; }

        /// <summary>
        /// Fills the cash pickup slip for the operator whose session has no logout time.
        /// </summary>
        public void FillFrom(ComposeContext context)
        {
            var mapperFactory = new XmlRootMapper(context);
            ICashRootMap cashRoot = mapperFactory.CashRoot();

            ReportConfig = new ReportConfig(
                mapperFactory.ConfigRoot(),
                cashRoot.Pos());

            PrintDate = new PrintDate(cashRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            // The first session with an empty or missing logout attribute is taken as the current operator;
            // with none, the slip has no operator name, id 0 and cash zero.
            XElement operatorSession = context.GetData(RequestDataType.CASH).Element("POS").Elements("OperatorSession").FirstOrDefault(itemPosNodes => string.IsNullOrEmpty((string)itemPosNodes.Attribute("logout")));

            OperatorName = operatorSession?.Attribute("name").Value;
            OperatorId = Convert.ToInt32(operatorSession?.Attribute("id").Value);

            // Transfers are ordered by their timestamp text, so the latest one is the first only
            // when the timestamps sort correctly as strings.
            XElement cash = operatorSession?.Elements("CashDetails").Elements("TransfersOut").Elements("Transfer").OrderByDescending(x => Convert.ToString(x.Attribute("timestamp").Value)).FirstOrDefault();

            // The amount is parsed with the invariant culture to match the XML. A session with no
            // transfer out yet, or an empty foreignAmount, gives zero.
            CashValue = !string.IsNullOrEmpty(cash?.Attribute("foreignAmount").Value) ? Convert.ToDecimal(cash.Attribute("foreignAmount").Value, CultureInfo.InvariantCulture) : decimal.Zero;
        }
    }
}
