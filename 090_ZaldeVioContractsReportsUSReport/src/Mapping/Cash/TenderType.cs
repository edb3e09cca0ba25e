/*
 * Tender codes run 0 to 8, then 10 to 14, then 21 to 24, because CASHLESS_SALE and CASHLESS_AMEX
 * set explicit starting values.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
    public enum TenderType
    {
        CASH_US,
        COUPON_A,
        COUPON_B,
        COUPON_C,
        COUPON_D,
        COUPON_E,
        BILL_SALE,
        GIFT_CERT,
        GIFT_BOOK,
        CASHLESS_SALE = 10,
        GIFT_CARD,
        FOREIGN_CURRENCY,
        FOREIGN_CURRENCY2,
        DELIVERY,
        CASHLESS_AMEX = 21,
        CASHLESS_VISA,
        CASHLESS_MASTER,
        CASHLESS_DEBIT
    }
}
