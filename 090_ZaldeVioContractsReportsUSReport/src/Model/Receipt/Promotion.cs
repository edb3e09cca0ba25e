/*
 * Holds read-only promotion data and the pair of values for a tender promotion; a Promotion can
 * turn itself into a PromotionItem order line that groups the given items under its name.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public struct Promotion
    {
        public bool Exclusive { get; }
        public int Id { get; }
        public string PromotionName { get; }
        public int Counter { get; }
        public decimal DiscountAmount { get; }

        public int OfferId { get; }

        public Promotion(int id, string promotionName, int counter, decimal discountAmount, int offerId, bool exclusive)
        {
            this.Exclusive = exclusive;
            this.Id = id;
            // The replacements run in order, so anything turned into "–" by the second call is
            // then turned into "-" by the last; the null-conditional operator keeps a null name
            // null.
            this.PromotionName = promotionName?.
                Replace("Ã©", "e").
                Replace("â€“", "–").
                Replace("é", "e").
                Replace("–", "-");
            this.Counter = counter;
            this.DiscountAmount = discountAmount;
            OfferId = offerId;
        }

        /// <summary>
        /// Creates the promotion item.
        /// </summary>
        /// <param name="orderItems">The items to be wrote on screen.</param>
        public OrderItem CreateOrderItem(IEnumerable<OrderItem> orderItems)
        {
            return new PromotionItem(this.PromotionName, orderItems);
        }
    }

    public struct Promotions
    {
        public string AmountBeforeTenderPromo { get; }
        public int TenderId { get; private set; }

        public Promotions(string amountBeforeTenderPromo, int tenderId)
        {
            AmountBeforeTenderPromo = amountBeforeTenderPromo;
            TenderId = tenderId;
        }
    }
}
