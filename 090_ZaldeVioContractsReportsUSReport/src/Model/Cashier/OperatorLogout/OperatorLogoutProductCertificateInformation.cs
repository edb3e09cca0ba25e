/*
 * Builds per-operator product totals. Each class runs one query through its generic ProductCard or
 * ProductCertificate base during construction and exposes the resulting Amount, and in some
 * classes also Quantity. Every class narrows the session map the same way, by the given session's
 * cashier id and login, and takes the last operator through FindLastOperator. What varies is the
 * operation types passed to GetProductCard (sale plus discount, or refund), the base type, and the
 * type argument. Results are fixed once construction ends, so new data needs a new instance.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout
{
    /// <summary>
    /// Refunds
    /// </summary>
    public class EatInProductCertificateRefund : ProductCertificate<ProductMixEatIn>,IProductCertificateAmount
    {
        /// <summary>
        /// Holds the session whose CashierId and Login drive FilterBy. It is set only in the
        /// constructor.
        /// </summary>
        private readonly OperatorSession _operatorSession;

        public EatInProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // The session field is assigned before this call because FilterBy reads it, so any
            // path from GetProductCard into FilterBy would otherwise see null. Only the refund
            // operation type is counted.
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        /// <summary>
        /// Overrides the base hook and returns the session map's FindLastOperator result with no
        /// further filtering.
        /// </summary>
        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        /// <summary>
        /// Keeps session entries that match both the cashier id and the login, then moves to their
        /// product level. An entry that matches only one of the two is dropped.
        /// </summary>
        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Sales, Discounts
    /// </summary>
    public class TakeOutProductCard : ProductCard<ProductMixTakeOut>, IProductCard , IProductCardQuantity, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;
        /// <summary>
        /// Holds the single Item result so that Amount and Quantity both come from one query.
        /// </summary>
        private readonly Item _value;

        public TakeOutProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // Sales and discounts are passed together, so both operation types are counted in the
            // same Item.
            _value = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT);
            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        /// <summary>
        /// This filter is identical in every class here, and each class carries its own copy. A
        /// change to the operator match has to be repeated in all of them.
        /// </summary>
        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public int Quantity { get; }
        public decimal Amount { get; }
    }

    /// <summary>
    ///  Refunds
    /// </summary>
    public class TakeOutProductCardRefund : ProductCard<ProductMixTakeOut>, IProductCard, IProductCardQuantity, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;
        private readonly Item _value;

        public TakeOutProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // This is the refund-only counterpart of TakeOutProductCard; apart from the operation
            // type, the query is the same.
            _value = GetProductCard(mapper, OperationTypes.REFUND);
            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public int Quantity { get; }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Sales, Discounts 
    /// </summary>
    public class TakeOutProductCertificate : ProductCertificate<ProductMixTakeOut>, IProductCertificate, IProductCertificateAmount, IProductCertificateQuantity
    {
        private readonly OperatorSession _operatorSession;
        private readonly Item _value;

        public TakeOutProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // This query is the same as TakeOutProductCard's except for the base type, which is
            // ProductCertificate rather than ProductCard.
            _value = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT);
            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public int Quantity { get; }

        public decimal Amount { get; }
    }

    /// <summary>
    ///  Refunds
    /// </summary>
    public class TakeOutProductCertificateRefund : ProductCertificate<ProductMixTakeOut>, IProductCertificate, IProductCertificateAmount, IProductCertificateQuantity
    {
        private readonly OperatorSession _operatorSession;
        private readonly Item _value;

        public TakeOutProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // This is the refund counterpart of TakeOutProductCertificate; the Item again supplies
            // both Amount and Quantity.
            _value = GetProductCard(mapper, OperationTypes.REFUND);
            Amount = _value.Amount;
            Quantity = _value.Quantity;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public int Quantity { get; }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Total Sales
    /// </summary>
    public class TotalProductCard : ProductCard<Reduce.ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public TotalProductCard(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // Uses the same operation types as TakeOutProductCard. Only the type argument,
            // ProductMixTotalReduce, differs, and only Amount is kept from the returned Item.
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Total Refunds
    /// </summary>
    public class TotalProductCardRefund : ProductCard<Reduce.ProductMixTotalReduce>, IProductCardAmount
    {
        private readonly OperatorSession _operatorSession;

        public TotalProductCardRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // Computes the refund total for the same operator filter; the Quantity in the Item is
            // not kept.
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Total Gift Certificates & Phone Cards
    /// </summary>
    public class TotalProductCertificate : ProductCertificate<Reduce.ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public TotalProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // This is the certificate-base version of TotalProductCard's sale-and-discount query.
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public decimal Amount { get; }
    }

    /// <summary>
    ///  Total Gift Certificates & Phone Cards Refund
    /// </summary>
    public class TotalProductCertificateRefund : ProductCertificate<Reduce.ProductMixTotalReduce>, IProductCertificateAmount
    {
        private readonly OperatorSession _operatorSession;

        public TotalProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
            _operatorSession = operatorSession;
            // This is the refund-only counterpart of TotalProductCertificate. Together with
            // TotalProductCardRefund, it covers refunds through both the card and certificate
            // bases.
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        public override Mapping.Cash.IOperatorSessionMap GetLastOperator(Mapping.Cash.IOperatorSessionMap mapper)
        {
            return mapper.FindLastOperator();
        }

        public override IProductMap FilterBy(Mapping.Cash.IOperatorSessionMap mapper)
        {
            // The filter needs both _operatorSession.CashierId and _operatorSession.Login to
            // match. A session whose login differs for the same cashier id yields no products
            // here.
            return mapper
                .WhereIdEquals(_operatorSession.CashierId)
                .WhereLoginEquals(_operatorSession.Login)
                .Product();
        }

        public decimal Amount { get; }
    }
}
