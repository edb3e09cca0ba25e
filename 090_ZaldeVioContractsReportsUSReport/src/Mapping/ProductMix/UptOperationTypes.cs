/*
 * Alternative set of shared operation-type instances with the same names as OperationTypes. Here
 * MANAGER and CREW contribute zero quantity and amount, while PROMO and WASTE use the full base
 * calculations.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    public class UptOperationTypes
    {
        public static readonly OperationType SALE = new UptSaleOperationType();
        public static readonly OperationType REFUND = new UptRefundOperationType();
        public static readonly OperationType PROMO = new UptPromotionOperationType();
        public static readonly OperationType WASTE = new UptWasteOperationType();
        public static readonly OperationType DISCOUNT = new UptDiscountOperationType();
        public static readonly OperationType MANAGER = new UptManagerOperationType();
        public static readonly OperationType CREW = new UptCrewOperationType();
    }
}
