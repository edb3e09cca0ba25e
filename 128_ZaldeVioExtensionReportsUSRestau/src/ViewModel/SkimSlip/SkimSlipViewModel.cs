using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.SkimSlip
{
    /// <inheritdoc />
    public class SkimSlipViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public string OperatorName { get; private set; }

        public int OperatorId { get; private set; }

        public decimal CashValue { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapperFactory = new XmlRootMapper(context);

            ICashRootMap cashRoot = mapperFactory.CashRoot();
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot(), cashRoot.Pos());
            PrintDate = new PrintDate(cashRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            // Takes the first operator session whose logout attribute is empty, so only a session
            // still logged in is reported; every session must carry a logout attribute. With none
            // logged in, the slip has no operator name, id 0 and cash zero.
            var operatorSession = context.GetData(RequestDataType.CASH).Element("POS").Elements("OperatorSession").FirstOrDefault(itemPosNodes => string.IsNullOrEmpty(itemPosNodes.Attribute("logout").Value));

            // Name and id come from that open session; the id must be an integer string, for
            // example "12" gives 12.
            OperatorName = operatorSession?.Attribute("name").Value;
            OperatorId = Convert.ToInt32(operatorSession?.Attribute("id").Value);

            // Transfers are sorted by the text of their timestamp, so the latest one comes first
            // only when that text sorts in time order.
            var transferOut = operatorSession?.Elements("CashDetails").Elements("TransfersOut").Elements("Transfer").OrderByDescending(x => Convert.ToString(x.Attribute("timestamp").Value))
                                                  .FirstOrDefault();

            // No transfer out yet, or missing amount text, gives zero; otherwise it is parsed with
            // the invariant culture, so "25.50" is read as 25.50 whatever the machine locale is.
            CashValue = !string.IsNullOrEmpty(transferOut?.Attribute("foreignAmount").Value) ?
                            Convert.ToDecimal(transferOut.Attribute("foreignAmount").Value, CultureInfo.InvariantCulture) :
                            decimal.Zero;
        }
    }
}
