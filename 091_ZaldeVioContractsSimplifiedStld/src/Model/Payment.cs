/*
 * Models the payment view. Payment, a Data subclass, lists its tenders as Payments, and each
 * tender may list CashlessPayments with card details and an amount. Lists are not created here and
 * stay null until assigned.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class CashlessPayments
    {
        public string CardType;
        public string FinancialInstitution;
        public string NameOnCard;
        public string CardNumber;
        public string ExpirationDate;
        public string AuthorizationCode;
        public string PciHashKey;
        public decimal CashlessPaymentAmount;
    }

    /// <summary>
    /// Model.Payments is one tender and shares its name with the response's summary Payments class,
    /// which holds totals instead.
    /// </summary>
    public class Payments
    {
        public int TenderId;
        public string TenderDescription;
        public bool ForeignCurrencyIndicator;
        public decimal TenderAmount;
        public string PaymentChannel;
        public List<CashlessPayments> CashlessPayments;
    }

    public class Payment : Data
    {
        public string OrderKey;
        public string OrderTimeStamp;
        public string TransactionType;
        public string VoidedRecordId;
        public string PaymentType;
        public List<Payments> Payments;
    }
}
