/*
 * Builds a cash-out view of one cashless gift card payment. The mapper returned by GetFirst is
 * reduced with CashlessGifCardReduce, and the first resulting item's card, authorization,
 * sequence, merchant, balance and value fields are copied. Its message text is split into
 * Messages.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Cashout
{
    public class CashlessGifCard
    {
        public CashlessGifCard(ICustomDataMap mapper)
        {
            // Only the first reduced item is read; any further items are ignored.
            var item = mapper.GetFirst()
                     .Reduce<CashlessGifCardReduce>().Value.FirstOrDefault();
            CardNumber = item.CardNumber;
            AuthorizationCode = item.AuthorizationCode;
            SequenceNumber = item.SequenceNumber;
            MerchantId = item.MerchantId;
            BalanceNumber = item.BalanceNumber;
            Value = item.Value;
            m_isFirstPass = item.IsFirstPass;
            var splitter = new[] { "\n" };
            // StringSplitOptions.None keeps empty lines, so a message "A\n\nB" yields three
            // entries with an empty one in the middle.
            m_messages = item.Message.Split(splitter, System.StringSplitOptions.None);
        }
        public string CardNumber { get; set; }
        public string AuthorizationCode { get; set; }
        public string SequenceNumber { get; set; }
        public string MerchantId { get; set; }
        public decimal BalanceNumber { get; set; }
        public decimal Value { get; set; }
        public bool IsFirstPass
        {
            get { return m_isFirstPass; }
            set { m_isFirstPass = value; }
        }
        public string[] Messages
        {
            get { return m_messages; }
        }

        bool m_isFirstPass;
        string[] m_messages;
    }
}
