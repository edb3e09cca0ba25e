/*
 * Defines a closed set of discount kinds as shared singleton instances, each a private subclass
 * that returns its own display name. The protected constructor and the private subclasses keep
 * other kinds from being made outside this class, so the three fields are the only instances and
 * can be compared by reference.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public abstract class DiscountType
    {
        public abstract string Name { get; }

        protected DiscountType() { }

        public static readonly DiscountType ITEM_DISCOUNT = new ItemDiscountType();
        public static readonly DiscountType ORDER_DISCOUNT = new OrderDiscountType();
        public static readonly DiscountType PROMO = new PromotionType();

        private class ItemDiscountType : DiscountType
        {
            public override string Name { get { return "ITEM DISCOUNT"; } }
        }

        private class OrderDiscountType : DiscountType
        {
            public override string Name { get { return "ORDER DISCOUNT"; } }
        }

        private class PromotionType : DiscountType
        {
            public override string Name { get { return "PROMO"; } }
        }
    }
}
