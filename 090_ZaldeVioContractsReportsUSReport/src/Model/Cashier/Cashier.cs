/*
 * Computes cashier report figures from mapped report data. Most classes run a fluent filter chain
 * over a mapper in their constructor and reduce what remains to one total. The chain narrows by
 * family group, product id, operation type, sale type or operation kind, so every value is fixed
 * at construction and only read afterwards. Other classes combine these results: ProductSales
 * subtracts one total from another, TakeOut gathers the take-out coupon, fee, deposit and discard
 * figures, and TakeOutNetSalesTotals subtracts those from combined eat-in and take-out net sales.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    using System.Collections.Generic;
    using System.Linq;
    using Framework;
    using Mapping;
    using Mapping.Cash;
    using Mapping.Cash.Filters;
    using Mapping.Filters;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using Reduce;
    using AmountReduce = Model.Reduce.AmountReduce;

    /// <summary>
    /// Totals refunds on GIFT_COUPON products whose id is neither certificate code, which is the
    /// complement of ProductCertificateRefund's product filter.
    /// </summary>
    public class ProductCardRefund : IProductCardAmount
    {
        public ProductCardRefund(IFamilyGroupSource mapper)
        {
            // The chain narrows by group, then product, then operation type before ProductMix();
            // ProductMixTotalReduce then totals whatever matches.
            var amount = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>().Value;

            // Only the amount of the reduced value is exposed.
            Amount = amount.Amount;
        }

        public decimal Amount { get; }
    }

    public class ProductCertificate : IProductCertificateAmount
    {
        /// <summary>
        /// SALE and DISCOUNT operations on the two certificate codes land in one combined total.
        /// </summary>
        public ProductCertificate(IFamilyGroupSource mapper)
        {
            var amount = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>().Value;

            Amount = amount.Amount;
        }

        public decimal Amount { get; }
    }

    public class ProductCertificateRefund : IProductCertificateAmount
    {
        public ProductCertificateRefund(IFamilyGroupSource mapper)
        {
            // Same product filter as ProductCertificate, but only REFUND operations are counted.
            var amount = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix()
                .Reduce<ProductMixTotalReduce>().Value;

            Amount = amount.Amount;
        }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Reduces product-mix elements using only their eat-in quantity and net amount attributes.
    /// </summary>
    public class ProductMixEatIn : Reducer<Item>
    {
        public ProductMixEatIn(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<System.Xml.Linq.XElement> elements)
        {
            // A missing attribute counts as 0, so an empty sequence gives Item(0, 0). The query is
            // lazy and is enumerated once by each Sum. For example, elements with (qtyEatIn 2,
            // netAmtEatIn 3.50) and (1, 1.25) give Item(3, 4.75).
            var items = elements.Select(c => new { Quantity = c.GetAttribute("qtyEatIn", 0), Amount = c.GetAttribute("netAmtEatIn", 0M) });
            return new Item(items.Sum(c => c.Quantity), items.Sum(c => c.Amount));
        }
    }

    public class ProductMixTakeOut : Reducer<Item>
    {
        public ProductMixTakeOut(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<System.Xml.Linq.XElement> elements)
        {
            // Same reduction as ProductMixEatIn, but it reads the take-out attributes, again
            // defaulting each missing one to 0.
            var items = elements.Select(c => new { Quantity = c.GetAttribute("qtyTakeOut", 0), Amount = c.GetAttribute("netAmtTakeOut", 0M) });
            return new Item(items.Sum(c => c.Quantity), items.Sum(c => c.Amount));
        }
    }

    public class ProductSales
    {
        public ProductSales(TotalNetSales totalNetSales, NonProductsSales nonProductSales)
        {
            // For example, total net sales of 1000 and non-product sales of 150 give 850.
            Amount = totalNetSales.Amount - nonProductSales.Amount;
        }

        public decimal Amount { get; }
    }

    public class Promo
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public Promo(ICashStatisticsSource mapper)
        {
            // Keeps only PROMO operations and reduces their cash totals to quantity, net, fee and
            // deposit amounts.
            var value = mapper.CashStatistics().SaleType().OperationKind().WhereIdIn(OperationKind.PROMO).CashTotals().Cash().Reduce<CashFeeDepositAmountGroupReduce>().Value;

            Quantity = value.Quantity;
            // Fees and deposits are removed from the net amount: net 100, fee 5, deposit 2 gives
            // 93. Quantity is passed through unchanged.
            Amount = value.NetAmount - value.FeeAmount - value.DepositAmount;
        }
    }

    public class Readings : IReadings
    {
        public Readings(IReadingsSource mapper)
        {
            // Sums finalGT and initialGT over every element into an anonymous accumulator starting
            // at zero. A missing attribute adds 0, and no elements leaves both readings at 0.
            var value = mapper.Reduce(elements => elements.Aggregate(new { CloseReading = 0m, OpeningReading = 0m }, (accumulated, current) => new
            {
                CloseReading = accumulated.CloseReading + current.GetAttribute("finalGT", 0m),
                OpeningReading = accumulated.OpeningReading + current.GetAttribute("initialGT", 0m)
            }));
            Close = value.CloseReading;
            Opening = value.OpeningReading;
            // For example, close 5200 and opening 5000 give a difference of 200.
            Difference = Close - Opening;
        }

        public decimal Close { get; }

        public decimal Opening { get; }

        public decimal Difference { get; }
    }

    public class Reduction
    {
        public Reduction(ICashDetailsSource mapper)
        {
            // ReductionReduce yields a before-total and an after-total Item, which are split into
            // the two properties.
            var reduction = mapper.CashDetails().Reduction().Reduce<ReductionReduce>().Value;
            RedAfterTotal = reduction.AfterTotal;
            RedBeforeTotal = reduction.BeforeTotal;
        }

        public Item RedBeforeTotal { get; private set; }

        public Item RedAfterTotal { get; private set; }

        /// <summary>
        /// Returns 0 instead of dividing when the quantity is 0 or less. For example, amount 30
        /// over quantity 6 averages 5.
        /// </summary>
        public decimal AverageReductionBefTot => RedBeforeTotal.Quantity > 0 ? RedBeforeTotal.Amount / RedBeforeTotal.Quantity : 0;

        public decimal AverageReductionAftTot => RedAfterTotal.Quantity > 0 ? RedAfterTotal.Amount / RedAfterTotal.Quantity : 0;
    }

    /// <summary>
    /// Pairs the before-total and after-total Items produced for a reduction.
    /// </summary>
    public struct ReductionItem
    {
        public Item BeforeTotal { get; }

        public Item AfterTotal { get; }

        public ReductionItem(Item beforeTotal, Item afterTotal)
        {
            BeforeTotal = beforeTotal;
            AfterTotal = afterTotal;
        }
    }

    public struct RegisterItem
    {
        public string Id { get; }

        public decimal FinalGT { get; }

        public RegisterItem(string id, decimal finalGT)
        {
            Id = id;
            FinalGT = finalGT;
        }
    }

    public class Registers
    {
        public Registers(IPosMap mapper)
        {
            // Stores the sequence from RegistersReduce as it is, without copying or filtering it.
            Values = mapper.Reduce<RegistersReduce>().Value;
        }

        public IEnumerable<RegisterItem> Values { get; }
    }

    public class Skims
    {
        public decimal Amount { get; }

        public Skims(IOperatorSessionMap mapper)
        {
            // Only the first cash-details entry is used; its transfers out are summed by
            // AmountReduce.
            Amount = mapper.CashDetails().GetFirst().TransfersOut().Transfer()
                            .Reduce<AmountReduce>().Value;
        }
    }

    public class TakeOut
    {
        public Item ProductCard { get; private set; }

        public Item ProductCardRef { get; private set; }

        public Item ProductCert { get; private set; }

        public Item ProductCertRef { get; private set; }

        public decimal Fee { get; private set; }

        public decimal Deposit { get; private set; }

        public int Discarded { get; private set; }

        /// <summary>
        /// Copies quantity and amount from each source into Item values, so callers see fixed
        /// figures. The interfaces let any IProductCard or IProductCertificate implementation
        /// supply them.
        /// </summary>
        public TakeOut(IProductCard productCard, IProductCard productCardRef, IProductCertificate productCert, IProductCertificate productCertRef, TakeOutFee fee, TakeOutDeposit deposit, TakeOutDiscard discarded)
        {
            ProductCard = new Item(productCard.Quantity, productCard.Amount);
            ProductCardRef = new Item(productCardRef.Quantity, productCardRef.Amount);
            ProductCert = new Item(productCert.Quantity, productCert.Amount);
            ProductCertRef = new Item(productCertRef.Quantity, productCertRef.Amount);
            Fee = fee.Amount;
            Deposit = deposit.Amount;
            Discarded = discarded.Quantity;
        }
    }

    public class TakeOutDeposit
    {
        public decimal Amount { get; private set; }

        public TakeOutDeposit(ICashStatisticsSource mapper)
        {
            // Sums the cash deposit amounts for the TAKE_OUT sale type only.
            Amount = mapper.CashStatistics().SaleType().WhereNameEquals(SaleType.TAKE_OUT).CashTotals().Cash().Deposit().Reduce<AmountReduce>().Value;
        }
    }

    public class TakeOutDiscard
    {
        public int Quantity { get; private set; }

        public TakeOutDiscard(ICashStatisticsSource mapper)
        {
            // Counts TAKE_OUT cash entries from MANAGER or CREW operations whose net amount is
            // zero. EatInTc produces the integer count.
            Quantity = mapper.CashStatistics().SaleType().WhereNameEquals(SaleType.TAKE_OUT).OperationKind().WhereIdIn(OperationKind.MANAGER, OperationKind.CREW).CashTotals().Cash().WhereNetAmountEqualsZero().Reduce<EatInTc>().Value;
        }
    }

    public class TakeOutFee
    {
        public decimal Amount { get; private set; }

        public TakeOutFee(ICashStatisticsSource mapper)
        {
            // Sums the cash fee amounts for the TAKE_OUT sale type only.
            Amount = mapper.CashStatistics().SaleType().WhereNameEquals(SaleType.TAKE_OUT).CashTotals().Cash().Fee().Reduce<AmountReduce>().Value;
        }
    }

    public class TakeOutNetSalesTotals
    {
        public decimal Amount { get; private set; }

        public int Quantity { get; private set; }

        public decimal TaxAmount { get; }

        public IEnumerable<Tax> Taxes { get; }

        /// <summary>
        /// Chains to the private constructor with the combined quantity and net amount, then copies
        /// the tax figures across unchanged.
        /// </summary>
        public TakeOutNetSalesTotals(EatInTakeOutNetSales eatinTakeout, Item overringTakeout, TakeOut takeOut)
            : this(eatinTakeout.Quantity, eatinTakeout.NetAmount, overringTakeout, takeOut)
        {
            TaxAmount = eatinTakeout.TaxAmount;
            Taxes = eatinTakeout.Taxes;
        }

        private TakeOutNetSalesTotals(int eatinTakeoutQuantity, decimal eatinTakeoutAmount, Item overringTakeout, TakeOut takeOut)
        {
            // For example, 120 sold minus 4 discarded minus 6 overrung gives 110.
            Quantity = eatinTakeoutQuantity - takeOut.Discarded - overringTakeout.Quantity;
            // Take-out coupon and certificate sales, fee and deposit are subtracted, and their
            // refunds are added back. For example, 2000 − 100 − 50 − 30 − 20 + 10 + 5 gives 1815.
            Amount = eatinTakeoutAmount
                                    - takeOut.ProductCard.Amount
                                    - takeOut.ProductCert.Amount
                                    - takeOut.Fee
                                    - takeOut.Deposit
                                    + takeOut.ProductCertRef.Amount
                                    + takeOut.ProductCardRef.Amount;
        }
    }

    /// <summary>
    /// Uses the same non-certificate GIFT_COUPON filter as ProductCardRefund, but counts SALE and
    /// DISCOUNT operations. It reduces with the take-out columns, so both quantity and amount are
    /// kept.
    /// </summary>
    public class TakeOutProductCard : IProductCard
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public TakeOutProductCard(IFamilyGroupSource mapper)
        {
            var value = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
                .ProductMix().Reduce<ProductMixTakeOut>().Value;

            Quantity = value.Quantity;
            Amount = value.Amount;
        }
    }

    public class TakeOutProductCardRefund : IProductCard
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        /// <summary>
        /// Refund counterpart of TakeOutProductCard: same product filter, REFUND operations only,
        /// reduced with the take-out columns.
        /// </summary>
        public TakeOutProductCardRefund(IFamilyGroupSource mapper)
        {
            var value = mapper.FamilyGroup().WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
                .Product().WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                .OperationType().WhereTypeNameIn(OperationTypes.REFUND)
                .ProductMix().Reduce<ProductMixTakeOut>().Value;

            Amount = value.Amount;
            Quantity = value.Quantity;
        }
    }
}
