/*
 * Cash operation kinds are numbered implicitly in declaration order, from WASTE at 0 to COUPON at
 * 18, so inserting a member renumbers every member after it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
    public enum OperationKind
    {
        WASTE,
        PROMO,
        DISCOUNT,
        CREW,
        MANAGER,
        REFUND,
        CASHLESS_REFUND,
        SALE,
        WasteAndPrintingWaste,
        // Kinds the product mix reports (126) select.
        CashIn,
        CashOut,
        /// <summary>
        /// Discount is 11 and is a separate member from DISCOUNT, which is 2, so name lookups must
        /// keep case.
        /// </summary>
        Discount,
        Correction,
        TransactionCorrection,
        OtherAmounts,
        BreakFree_Pay,
        RedeemSlips_Pay,
        VOID,
        COUPON
    }
}
