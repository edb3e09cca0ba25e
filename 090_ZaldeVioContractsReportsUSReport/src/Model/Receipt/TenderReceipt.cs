/*
 * Turns cashless card payments into printable receipt models. Cashless runs CashlessReduce over a
 * mapper and copies each resulting CashlessItem into a mutable CashlessModel. It also splits the
 * message into printable lines, following the same rule CashlessItem applies in its own
 * constructor. ReplaceAmountValue then lets a second list, matched by card number, overwrite the
 * amounts of an existing model list. CashlessItem is the read-only record and CashlessModel is the
 * editable copy that the receipt uses.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class Cashless
    {
        public IList<CashlessModel> CashlessItems { get; set;}
        public Cashless(IMapper mapper)
        {
            // Each reduced item becomes one model in the same order; every Message must be
            // non-null, because it is split below.
            var cashlessItems = mapper.Reduce<CashlessReduce>().Value;
            CashlessItems = new List<CashlessModel>();
            foreach (var i in cashlessItems)
            {
                var itm = new CashlessModel();

                if (cashlessItems == null)
                {
                    return;
                }

                itm.CardNumber = i.CardNumber;
                itm.AuthorizationCode = i.AuthorizationCode;
                itm.SequenceNumber = i.SequenceNumber;
                itm.MerchantId = i.MerchantId;
                itm.CardProvider = i.Provider;
                itm.Value = i.Value;
                itm.CardBalance = i.BalanceNumber;              
                itm.Message = i.Message;

                // Splits on real newlines and on the two-character text backslash-n, dropping
                // empty pieces; for example, "APPROVED\\nTHANK YOU" becomes two lines.
                var separator = new string[] { "\n", "\\n" };
                itm.Messages = itm.Message.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                // When there is one line containing " 1", the text is split again on " 1" and the
                // leading "1" is put back on the last piece. For example, "PAID 1234" becomes
                // ["PAID", "1234"].
                if (itm.Messages.Length == 1 && itm.Messages[0].Contains(" 1"))
                {
                    separator = new string[] { " 1" };
                    itm.Messages = itm.Message.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    // Only the last piece gets its "1" back, so "A 12 B 13" becomes ["A", "2 B",
                    // "13"].
                    itm.Messages[itm.Messages.Length - 1] = "1" + itm.Messages[itm.Messages.Length - 1];
                }

                itm.isEMVCard = i.IsEMVCard;
                itm.CardMethod = i.CardMethod;
                itm.AID = i.AID;
                itm.Pin = i.Pin;

                CashlessItems.Add(itm);
            }
        }

        public Cashless()
        {
        }

        /// <summary>
        /// For every custom-info entry, each model with the same card number takes that entry's
        /// Value; models with no matching card number keep their amounts.
        /// </summary>
        public void ReplaceAmountValue(List<CashlessModel> cashlessItens, List<CashlessModel> customInfoItens)
        {
            foreach (var itemQ in customInfoItens)
            {
                foreach (var item2Q in cashlessItens)
                {
                    // If the custom-info list holds the same card number more than once, the last
                    // matching entry's value is the one that remains.
                    if (item2Q.CardNumber == itemQ.CardNumber && item2Q.Value != itemQ.Value)
                    {
                        item2Q.Value = itemQ.Value;
                    }
                }
            }
        }
    }

    public class CashlessItem
    {
        public CashlessItem(string cardNumber, string cardExpirationDate, string authorizationCode, string printFlag, string sequenceNumber, string merchantId, decimal balanceNumber, string operationAmount, decimal value, string store, string message, string provider, bool isFirstPass, bool IsEMVCard, string cardMethod, string aid, string pin)
        {
            CardNumber = cardNumber;
            CardExpirationDate = cardExpirationDate;
            AuthorizationCode = authorizationCode;
            PrintFlag = printFlag;
            SequenceNumber = sequenceNumber;
            MerchantId = merchantId;
            BalanceNumber = balanceNumber;
            OperationAmount = operationAmount;
            Value = value;
            Store = store;
            Message = message;
            Provider = provider;
            IsFirstPass = isFirstPass;
            // The this. prefix is required because the parameter IsEMVCard has the same name as
            // the property.
            this.IsEMVCard = IsEMVCard;
            CardMethod = cardMethod;
            AID = aid;
            Pin = pin;


            // Applies the same line-splitting rule as the Cashless constructor; an empty message
            // gives no lines, which also skips the " 1" step.
            var separator = new string[] { "\n", "\\n" };
            Messages = message.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            if (Messages.Length == 1 && Messages[0].Contains(" 1"))
            {
                separator = new string[] { " 1" };
                Messages = message.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                Messages[Messages.Length - 1] = "1" + Messages[Messages.Length - 1];
            }
        }

        public string CardNumber { get; }
        public string CardExpirationDate { get; }
        public string AuthorizationCode { get; }
        public string PrintFlag { get; }
        public string SequenceNumber { get; }
        public string MerchantId { get; }
        public decimal BalanceNumber { get; }
        public string OperationAmount { get; }
        public decimal Value { get; }
        public string Store { get; }
        public string Message { get; }
        public string[] Messages { get; private set; }

        public string Provider { get; }
        public bool IsFirstPass { get; }
        
        public bool IsEMVCard { get; }
        public string CardMethod { get; }
        public string AID { get; }
        public string Pin { get; }
    }


    /// <summary>
    /// Editable copy of a card payment for the receipt. Messages is not recomputed when Message
    /// changes, so both must be set together.
    /// </summary>
    public class CashlessModel
    {
        public string CardNumber { get; set; }
        public string AuthorizationCode { get; set; }
        public string SequenceNumber { get; set; }
        public string MerchantId { get; set; }
        public Decimal Value { get; set; }
        public string CardProvider { get; set; }
        public decimal CardBalance { get; set; }
        public string Message { get; set; }
        public string[] Messages { get; set; }
        public bool isEMVCard { get; set; }
        public string CardMethod { get; set; }
        public string AID { get; set; }
        public string Pin { get; set; }
    }  
}
