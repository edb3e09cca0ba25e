/*
 * Builds an XML report of promotion and offer discounts for one business day from the sales in the
 * orders database. CreateXmlReport loads the day's sales and optionally keeps one terminal's
 * sales. ProcessPromotionalDataFromSales then sorts item-level and sale-level discounts into an
 * offers list and a promotions list and counts transactions per type. SerialPromotionToXml writes
 * the grouped detail for each list, next to the per-type summary rows. No state is kept between
 * calls; each report is a new XElement tree.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.PromotionEngine
{
    internal class PromotionReports
    {
        /// <summary>
        /// One discount occurrence: item-level entries fill the product fields and Id with Quantity
        /// 1, while order-level entries fill only Type, DiscountAmount and DiscountType.
        /// </summary>
        public class PromotionInfo
        {
            public PromotionType Type { get; set; }
            public decimal DiscountAmount { get; set; }
            public string DiscountType { get; set; }
            public string ProductName { get; set; }
            public int ProductCode { get; set; }
            public int Quantity { get; set; }
            public long Id { get; set; }
        }

        /// <summary>
        /// None marks an item whose discount was neither PROMO nor a non-zero amount, so no entry
        /// is recorded for it.
        /// </summary>
        public enum PromotionType
        {
            None = 0,
            Promo = 1,
            OrderDiscount = 2,
            ItemDiscount = 3
        }

        private IOrdersDb OrdersDb { get; set; }
        public PromotionReports(IOrdersDb ordersDb) {
            OrdersDb = ordersDb;
        }

        /// <summary>
        /// A null posId keeps every sale of the business day; otherwise only sales whose terminal
        /// number equals posId are reported.
        /// </summary>
        public XElement CreateXmlReport(int businessDay, int? posId)
        {
            //load sales from OrdersDb
            Sale[] sales = OrdersDb.QuerySales(new QuerySalesParameters { BusinessDay = businessDay }).ToArray();
            sales = sales.Where(sale =>
            {
                if (posId.HasValue) {
                    // The terminal number is the text of TenderPos after its first three
                    // characters, e.g. "ABC07" parses to 7; a shorter TenderPos or a non-numeric
                    // remainder throws from Substring or int.Parse.
                    int saleTerminalId = int.Parse(sale.TenderPos.Substring(3));
                    if (saleTerminalId != posId.Value) {
                        return false;
                    }
                }
                return true;
            }).ToArray();

            // The root carries the business day; ProcessPromotionalDataFromSales appends the
            // PromotionsReport and OffersReport children to it.
            XElement report = new XElement("Report", new XAttribute("businessDay", businessDay));

            //both promotions and offers
            ProcessPromotionalDataFromSales(businessDay, report, sales);

            return report;
        }

        /// <summary>
        /// itemOffers ends up with OffersItem entries and the order discounts whose id matches
        /// sale.Offers, and itemPromotions with PromotionApplied entries and the other order
        /// discounts. The four counters are transaction counts for item-level discounts.
        /// </summary>
        public XElement ProcessPromotionalDataFromSales(int businessDay, XElement report, Sale[] sales)
        {
            var itemOffers = new List<PromotionInfo>();
            var itemPromotions = new List<PromotionInfo>();

            int itemDiscountTcOffers = 0;
            int itemDiscountTcPromotions = 0;
            int promoTcOffers = 0;
            int promoTcPromotions = 0;

            //for each sale check for offers and promotions
            foreach (var sale in sales)
            {
                // Declared once per sale and reset for each item, so a type set by an earlier item
                // does not carry over to later items of the same sale.
                PromotionType offerPromotionType = PromotionType.None;
                // offerPromotions collects PromotionApplied entries and is appended to
                // itemPromotions, while itemPromotionsInSale collects OffersItem entries and is
                // appended to itemOffers. Both are per sale, so the promotion loop below searches
                // only this sale's entries.
                List<PromotionInfo> offerPromotions = new List<PromotionInfo>();
                List<PromotionInfo> itemPromotionsInSale = new List<PromotionInfo>();

                //check for item pricing or saking promotions/offers
                foreach (var item in sale.SaleItems)
                {
                    offerPromotionType = PromotionType.None;
                    //check for item offers
                    if (item.OffersItem != null)
                    {
                        //check item offers
                        if (item.OffersItem.DiscountType != null)
                        {
                            // Case is ignored by upper-casing, and PROMO takes precedence over any
                            // amount; otherwise a non-zero amount makes it an item discount, so a
                            // zero-amount non-PROMO discount is skipped.
                            if (item.OffersItem.DiscountType.ToUpper() == "PROMO")
                                offerPromotionType = PromotionType.Promo;
                            else if (item.OffersItem.DiscountAmount != 0)
                                offerPromotionType = PromotionType.ItemDiscount;

                            if (offerPromotionType != PromotionType.None)
                            {
                                // Every OffersItem entry takes its Id from sale.Offers.PromotionId
                                // rather than from the item, so all offer entries of one sale
                                // share the sale's offer id.
                                itemPromotionsInSale.Add(new PromotionInfo
                                {
                                    Type = offerPromotionType,
                                    DiscountAmount = item.OffersItem.DiscountAmount,
                                    Quantity = 1,
                                    ProductCode = item.ProductCode,
                                    ProductName = item.LongName,
                                    Id = sale.Offers.PromotionId
                                });
                            }
                        }
                    }
                    //check for item promotions
                    else if (item.PromotionApplied != null && item.PromotionApplied.DiscountType != null)
                    {
                        // Reached only when the item has no OffersItem, so one item never yields
                        // both an offer entry and a promotion entry; the same PROMO-then-amount
                        // rule applies.
                        if (item.PromotionApplied.DiscountType.ToUpper() == "PROMO")
                            offerPromotionType = PromotionType.Promo;
                        else if (item.PromotionApplied.DiscountAmount != 0)
                            offerPromotionType = PromotionType.ItemDiscount;

                        if (offerPromotionType != PromotionType.None)
                        {
                            // Here Id comes from the item's own PromotionApplied, so items of one
                            // sale can point to different promotions.
                            offerPromotions.Add(new PromotionInfo
                            {
                                Type = offerPromotionType,
                                DiscountAmount = item.PromotionApplied.DiscountAmount,
                                Quantity = 1,
                                ProductCode = item.ProductCode,
                                ProductName = item.LongName,
                                Id = item.PromotionApplied.PromotionId
                            });
                        }
                    }
                }
                itemPromotions.AddRange(offerPromotions);
                itemOffers.AddRange(itemPromotionsInSale);


                //check sale offers and promotions
                foreach (var promotion in sale.Promotions)
                {
                    // Each sale-level discount adds exactly one OrderDiscount entry, which is why
                    // the ORDER DISCOUNT tc below is a plain count of entries.
                    if (promotion.IsSaleDiscount)
                    {
                        // A match with the sale's offer takes the amount and type from the offer
                        // record, not from the promotion.
                        if (sale.Offers != null && sale.Offers.PromotionId == promotion.Id)
                        {
                            //if TC from ordersDB is true add it to offers list
                            itemOffers.Add(new PromotionInfo
                            {
                                Type = PromotionType.OrderDiscount,
                                DiscountAmount = sale.Offers.DiscountAmount,
                                DiscountType = sale.Offers.DiscountType
                            });
                        }
                        else
                        {
                            //if TC from ordersDB is false is a promotion valid discount for order (item and/or promotion)
                            itemPromotions.Add(new PromotionInfo
                            {
                                Type = PromotionType.OrderDiscount,
                                DiscountAmount = promotion.DiscountAmount,
                                DiscountType = promotion.DiscountType
                            });
                        }
                    }
                    else
                    {
                        // Non-sale-level promotions add no entries here; they only raise the
                        // transaction counters.
                        if (sale.Offers != null && sale.Offers.PromotionId == promotion.Id)
                        {
                            // Each counter rises by at most 1 per promotion per sale: three items
                            // discounted by promotion 5 in one sale add 1 to itemDiscountTcOffers,
                            // not 3, and a promotion with no matching entry adds 0.
                            itemDiscountTcOffers += itemPromotionsInSale.Exists(x => (x.Id == promotion.Id) && (x.Type == PromotionType.ItemDiscount)) ? 1 : 0;
                            promoTcOffers += itemPromotionsInSale.Exists(x => (x.Id == promotion.Id) && (x.Type == PromotionType.Promo)) ? 1 : 0;
                        }
                        else
                        {
                            // Same counting against this sale's PromotionApplied entries, for
                            // promotions that do not match the sale's offer.
                            itemDiscountTcPromotions += offerPromotions.Exists(x => (x.Id == promotion.Id) && (x.Type == PromotionType.ItemDiscount)) ? 1 : 0;
                            promoTcPromotions += offerPromotions.Exists(x => (x.Id == promotion.Id) && (x.Type == PromotionType.Promo)) ? 1 : 0;
                        }
                    }
                }
            }

            //create xmls
            XElement promotionsReport = new XElement("PromotionsReport", new XAttribute("businessDay", businessDay));
            // PromotionTypes is added before SerialPromotionToXml runs, so it comes before
            // OrderDiscounts and ItemDiscounts in the output even though its children are filled
            // in afterwards.
            XElement promotionsElement = new XElement("PromotionTypes");

            report.Add(promotionsReport);
            promotionsReport.Add(promotionsElement);
            SerialPromotionToXml(itemPromotions, promotionsReport);

            // totalDiscount sums DiscountAmount over entries of that type; Sum over no entries
            // gives 0, so all three type rows are always written.
            promotionsElement.Add(new XElement("Promotion",
                                    new XAttribute("type", "ITEM DISCOUNT"),
                                    new XAttribute("tc", itemDiscountTcPromotions),
                                    new XAttribute("totalDiscount", itemPromotions.Where(p => p.Type == PromotionType.ItemDiscount).Sum(p => p.DiscountAmount)))
                                );
            // The order-discount tc counts entries, while the item and promo rows use the per-sale
            // counters.
            promotionsElement.Add(new XElement("Promotion",
                                    new XAttribute("type", "ORDER DISCOUNT"),
                                    new XAttribute("tc", itemPromotions.Count(p => p.Type == PromotionType.OrderDiscount)),
                                    new XAttribute("totalDiscount", itemPromotions.Where(p => p.Type == PromotionType.OrderDiscount).Sum(p => p.DiscountAmount)))
                                );
            promotionsElement.Add(new XElement("Promotion",
                                    new XAttribute("type", "PROMO"),
                                    new XAttribute("tc", promoTcPromotions),
                                    new XAttribute("totalDiscount", itemPromotions.Where(p => p.Type == PromotionType.Promo).Sum(p => p.DiscountAmount)))
                                );

            // Same layout as the promotions part, built from itemOffers and the offer counters.
            XElement offersReport = new XElement("OffersReport", new XAttribute("businessDay", businessDay));
            XElement offersElement = new XElement("OfferTypes");

            report.Add(offersReport);
            offersReport.Add(offersElement);
            SerialPromotionToXml(itemOffers, offersReport);

            offersElement.Add(new XElement("Offer",
                                    new XAttribute("type", "ITEM DISCOUNT"),
                                    new XAttribute("tc", itemDiscountTcOffers),
                                    new XAttribute("totalDiscount", itemOffers.Where(p => p.Type == PromotionType.ItemDiscount).Sum(p => p.DiscountAmount))));
            offersElement.Add(new XElement("Offer",
                                    new XAttribute("type", "ORDER DISCOUNT"),
                                    new XAttribute("tc", itemOffers.Count(p => p.Type == PromotionType.OrderDiscount)),
                                    new XAttribute("totalDiscount", itemOffers.Where(p => p.Type == PromotionType.OrderDiscount).Sum(p => p.DiscountAmount))));
            offersElement.Add(new XElement("Offer",
                                    new XAttribute("type", "PROMO"),
                                    new XAttribute("tc", promoTcOffers),
                                    new XAttribute("totalDiscount", itemOffers.Where(p => p.Type == PromotionType.Promo).Sum(p => p.DiscountAmount))));

            return report;
        }

        /// <summary>
        /// Appends OrderDiscounts and ItemDiscounts to the given element and returns that element;
        /// PROMO entries appear only in the summary rows, not in this detail.
        /// </summary>
        public XElement SerialPromotionToXml(List<PromotionInfo> source, XElement report)
        {
            XElement offersElement = new XElement("OrderDiscounts");
            XElement itemsElement = new XElement("ItemDiscounts");

            report.Add(offersElement);
            report.Add(itemsElement);

            // Order discounts are grouped by DiscountType alone: two entries of one type worth
            // 1.00 and 2.50 give tc 2 and totalDiscount 3.50.
            var orderDiscounts = source.Where(p => p.Type == PromotionType.OrderDiscount).GroupBy(p => p.DiscountType, p => new { DiscountAmount = p.DiscountAmount })
                                        .Select(grp => new {
                                                            tc = grp.Count(),
                                                            totalDiscount = grp.Sum(p => p.DiscountAmount),
                                                            discountType = grp.Key
                                                            });

            // Item discounts are grouped by product name, code and per-unit amount, so one product
            // discounted at two amounts gives two rows. Each entry has Quantity 1, so totalQty
            // equals the entry count: two entries of 0.50 give totalQty 2 and totalDiscount 1.00.
            var itemDiscounts = source.Where(p => p.Type == PromotionType.ItemDiscount)
                                        .GroupBy(p => new { p.ProductName, p.ProductCode, p.DiscountAmount, p.Type })
                                            .Select(grp => new
                                            {
                                                ProductName = grp.Key.ProductName,
                                                ProductCode = grp.Key.ProductCode,
                                                DiscountAmount = grp.Key.DiscountAmount,
                                                TotalDiscount = grp.Sum(p => p.DiscountAmount),
                                                TotalQty = grp.Sum(p => p.Quantity)
                                            });

            // Both queries are deferred, so the grouping runs here, over the list as it is now.
            foreach (var discount in orderDiscounts)
                offersElement.Add(new XElement("OrderDiscount",
                                            new XAttribute("discountType", discount.discountType),
                                            new XAttribute("tc", discount.tc),
                                            new XAttribute("totalDiscount", discount.totalDiscount)));

            foreach (var discount in itemDiscounts)
                itemsElement.Add(new XElement("ItemDiscount",
                                    new XAttribute("productCode", discount.ProductCode),
                                    new XAttribute("productName", discount.ProductName),
                                    new XAttribute("discountAmount", discount.DiscountAmount),
                                    new XAttribute("totalQty", discount.TotalQty),
                                    new XAttribute("totalDiscount", discount.TotalDiscount)));
            return report;
        }

        /// <summary>
        /// Passes a pattern with two fixed decimal places to the framework's Fmt extension.
        /// </summary>
        private static string FormatAmount(decimal amount)
        {
            return "{0:0.00}".Fmt(amount);
        }
    }
}
