using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using AmountReduce = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce.AmountReduce;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    // The eat-in figures of the cash reports, which the tree does not hold: read as 090's TakeOutDiscard, TakeOutFee,
    // TakeOutDeposit and TakeOutNetSalesTotals read the take-out ones.

    public class EatInDiscard
    {
        public int Quantity { get; private set; }

        public EatInDiscard(ICashStatisticsSource mapper)
        {
            Quantity = mapper.CashStatistics().SaleType().WhereNameEquals(SaleType.EAT_IN).OperationKind().WhereIdIn(OperationKind.MANAGER, OperationKind.CREW).CashTotals().Cash().WhereNetAmountEqualsZero().Reduce<EatInTc>().Value;
        }
    }

    public class EatInFee
    {
        public decimal Amount { get; private set; }

        public EatInFee(ICashStatisticsSource mapper)
        {
            Amount = mapper.CashStatistics().SaleType().WhereNameEquals(SaleType.EAT_IN).CashTotals().Cash().Fee().Reduce<AmountReduce>().Value;
        }
    }

    public class EatInDeposit
    {
        public decimal Amount { get; private set; }

        public EatInDeposit(ICashStatisticsSource mapper)
        {
            Amount = mapper.CashStatistics().SaleType().WhereNameEquals(SaleType.EAT_IN).CashTotals().Cash().Deposit().Reduce<AmountReduce>().Value;
        }
    }

    public class EatInNetSales
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public EatInNetSales(EatInTakeOutNetSales eatIn, EatInDiscard discard, int overringEatIn, EatInFee fee, EatInDeposit deposit,
            IProductCardAmount productCard, IProductCardAmount productCardRefund,
            IProductCertificateAmount productCertificate, IProductCertificateAmount productCertificateRefund)
        {
            Quantity = eatIn.Quantity - discard.Quantity - overringEatIn;
            Amount = eatIn.NetAmount - productCard.Amount - productCertificate.Amount - fee.Amount - deposit.Amount
                     + productCertificateRefund.Amount + productCardRefund.Amount;
        }
    }

    /// <summary>
    /// The drawer openings without a sale, summed over the POS or operator session nodes given.
    /// </summary>
    public class DrawerOpens
    {
        public int Quantity { get; }

        public DrawerOpens(IMapper mapper)
        {
            Quantity = mapper.Reduce<UnauthorizedDrawerOpeningsReduce>().Value;
        }
    }
}
