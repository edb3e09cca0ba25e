/*
 * Holds one shared instance per tender kind, which filters such as WhereKindIn and the refund
 * change filter compare against. The fields are not readonly, so any reassignment is seen by every
 * later comparison.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public static class TenderKinds
    {
        public static TenderKind PAYMENT = new Payment();

        public static TenderKind ALLOWANCE = new Allowance();

        public static TenderKind CREW_MEAL = new CrewMeal();

        public static TenderKind MANAGER_MEAL = new ManagerMeal();

        public static TenderKind CHANGE = new Change();

        public static TenderKind KEEP_CHANGE = new KeepChange();

        public static TenderKind BILLABLEREFUND = new BillabeRefund();

        public static TenderKind DISCOUNT_COUPON = new DiscountCoupon();

        public static TenderKind ORIGINAL_PAYMENT = new OriginalPayment();

        public static TenderKind REVERSAL = new Reversal();
    }
}
