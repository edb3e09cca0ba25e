/*
 * Builds a cashier report for a period by reading the cash and product-mix sections of the
 * composed document and turning them into report figures. FillFrom first lets the base class fill
 * itself. It then wraps the context in an XmlRootMapper and takes a position node from the cash
 * root and another from the product-mix root. Each figure object is built from one of those nodes
 * or from figures assigned before it, so the statements form a dependency chain whose order
 * matters. Intermediate figures held in local variables are used only as inputs to later
 * constructors.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;


namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Declares no members of its own; it only overrides FillFrom to assign members it inherits
    /// from CashierViewModel.
    /// </summary>
    public class CashByPeriodViewModel : CashierViewModel
    {

        /// <inheritdoc />
        public override void FillFrom(ComposeContext context)
        {
            // Runs the base population before any figure here is computed, so every assignment
            // below is written after the base call returns.
            base.FillFrom(context);

            #region FillUp data from XmlRootMapper
            var XmlMapper = new XmlRootMapper(context);
            // Cash figures take CashPos. Product card, certificate and drive-thru product figures
            // take ProductPos. Gift certificate and gift card sales and refunds take the whole
            // product-mix root, PMixRoot, instead of its position node.
            var CashPos = XmlMapper.CashRoot().Pos();
            var PMixRoot = XmlMapper.ProductMixRoot();
            var ProductPos = XmlMapper.ProductMixRoot().Pos();
            // Tender comes from the cash details under the cash position and is used only to build
            // TenderAnalysis.
            var Tender = CashPos.CashDetails().Tender();
            #endregion

            #region Fill data from XmlRootMapper and NodeConfig in CashierViewModel
            // TenderAnalysis is built first because ComputedCash and ExpectedCash later read many
            // of its parts: gift card redemptions, cashless, billable, gift certificate, gift book
            // and delivery sales, the initial float and US cash.
            TenderAnalysis = new TenderAnalysis(Tender, 0.00m);
            Readings = new Readings(CashPos);
            Overrings = new Overrings(CashPos);
            CashlessRefunds = new CashlessRefunds(CashPos);
            var TotalRefunds = new TotalRefunds(CashPos);
            var CashOut = new CashOut(CashPos);
            var TransferOutRefund = new TransferOutRefund(CashPos);
            // CashRefunds combines four refund and cash-out figures, so all four, including the
            // CashlessRefunds property, must be assigned before it.
            CashRefunds = new CashRefunds(TotalRefunds, CashlessRefunds, CashOut, TransferOutRefund);
            OtherReceipts = new OtherReceipts(CashPos);
            var GiftCertificateSales = new GiftCertificateSales(PMixRoot);
            var GiftCertificatesRefunds = new GiftCertificateRefunds(PMixRoot);
            // Each net gift figure pairs a sales figure with a refund figure from the product mix.
            // Both results feed TotalNetSales, GrossSales and NonTaxableSales.
            GiftCertificatesSold = new GiftCertificatesSold(GiftCertificateSales, GiftCertificatesRefunds);
            var GiftCardSales = new GiftCardSales(PMixRoot);
            var GiftCardRefunds = new GiftCardRefunds(PMixRoot);
            GiftCardsSold = new GiftCardsSold(GiftCardSales, GiftCardRefunds);
            ManagerMealDiscount = new ManagerMealDiscount(CashPos);
            EmployeeMealDiscount = new EmployeeMealDiscount(CashPos);
            AmountDiscount = new AmountDiscount(CashPos);
            Promo = new Promo(CashPos);
            Waste = new Waste(CashPos);
            Reduction = new Reduction(CashPos);
            DrawerOpens = new DrawerOpens(CashPos);
            var DriveThruCash = new DriveThruCash(CashPos);
            var DriveThruDiscard = new DriveThruDiscard(CashPos);
            var DriveThruProductCard = new DriveThruProductCard(ProductPos);
            var DriveThruProductCardRefund = new DriveThruProductCardRefund(ProductPos);
            var DriveThruProductCertificate = new DriveThruProductCertificate(ProductPos);
            var DriveThruProductCertificateRefund = new DriveThruProductCertificateRefund(ProductPos);
            // Drive-thru net sales reuse Overrings.Takeout, so Overrings must already be built.
            // The result then feeds PercentDThru.
            NetSalesDriveThru = new NetSalesDriveThru(DriveThruDiscard, DriveThruCash, Overrings.Takeout, DriveThruProductCard,
                DriveThruProductCardRefund, DriveThruProductCertificate, DriveThruProductCertificateRefund);
            var ProductCards = new ProductCard(ProductPos);
            var ProductCardsRefund = new ProductCardRefund(ProductPos);
            var ProductCertificate = new ProductCertificate(ProductPos);
            var ProductCertificateRefund = new ProductCertificateRefund(ProductPos);
            var Cash = new TotalCash(CashPos);
            // The drive-thru share is built from TotalCash together with the product card and
            // certificate sales and refunds from the product mix.
            PercentDThru = new PercentDriveThru(Cash, NetSalesDriveThru, ProductCards, ProductCardsRefund, ProductCertificate, ProductCertificateRefund);
            Cars = new Cars(CashPos);
            BreakfastNetSales = new BreakfastNetSales(CashPos);
            var FeeCashTotalsAmount = new FeeCashTotalsAmount(CashPos);
            var DepositCashTotalsAmount = new DepositCashTotalsAmount(CashPos);
            // TotalNetSales is the hub for later figures: PercentBFast, PercentTakeOut,
            // ProductSales, TaxableSalesAmount and TotalTcAc all take it, so it has to come before
            // them.
            TotalNetSales = new TotalNetSales(Cash, DepositCashTotalsAmount, FeeCashTotalsAmount, GiftCertificatesSold, GiftCardsSold);
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);
            CashTransferIn = new CashTransferIn(CashPos);
            CashTransferOut = new CashTransferOut(CashPos);
            // The tax list comes from the common configuration, not from the cash document. The
            // eat-in and takeout net-sales builders share it.
            var FullTaxList = TaxConfig.GetTaxesList(context.CommomConfig);
            var EatInTaxes = new EatInTaxes(CashPos);
            var EatInTaxesRefunds = new EatInTaxesRefunds(CashPos);
            // Eat-in net sales select only SaleType.EAT_IN, while the takeout counterpart below
            // passes both TAKE_OUT and OTHER.
            var EatInSales = new NetSales(CashPos, SaleType.EAT_IN);
            EatIn = new EatInTakeOutNetSales(EatInSales, FullTaxList, EatInTaxes, EatInTaxesRefunds);
            var EatInDiscard = new EatInDiscard(CashPos);
            var EatInFee = new EatInFee(CashPos);
            var EatInDeposit = new EatInDeposit(CashPos);
            var EatInProductCard = new EatInProductCard(ProductPos);
            var EatInProductCardRefund = new EatInProductCardRefund(ProductPos);
            var EatInProductCertificate = new EatInProductCertificate(ProductPos);
            var EatInProductCertificateRefund = new EatInProductCertificateRefund(ProductPos);
            // The tax-adjusted eat-in figure is combined with discard, the eat-in overring count,
            // fee, deposit, and the eat-in product card and certificate amounts.
            EatInNetSales = new EatInNetSales(EatIn, EatInDiscard, Overrings.EatinTotalCount, EatInFee, EatInDeposit,
                EatInProductCard, EatInProductCardRefund, EatInProductCertificate, EatInProductCertificateRefund);
            var TakeoutTaxes = new TakeoutTaxes(CashPos);
            var TakeoutTaxesRefunds = new TakeoutTaxesRefunds(CashPos);
            var TakeoutTotalNetSales = new EatInTakeOutNetSales(new NetSales(CashPos, SaleType.TAKE_OUT, SaleType.OTHER), FullTaxList, TakeoutTaxes, TakeoutTaxesRefunds);
            var TakeoutProductCards = new TakeOutProductCard(ProductPos);
            var TakeoutProductCardsRefund = new TakeOutProductCardRefund(ProductPos);
            var TakeoutProductCertificate = new TakeOutProductCertificate(ProductPos);
            var TakeoutProductCertificateRefund = new TakeOutProductCertificateRefund(ProductPos);
            var TakeoutFee = new TakeOutFee(CashPos);
            var TakeoutDeposit = new TakeOutDeposit(CashPos);
            var TakeoutDiscard = new TakeOutDiscard(CashPos);
            var TakeOut = new TakeOut(TakeoutProductCards, TakeoutProductCardsRefund, TakeoutProductCertificate,
                TakeoutProductCertificateRefund, TakeoutFee, TakeoutDeposit, TakeoutDiscard);
            // Takeout totals join the tax-adjusted takeout sales, Overrings.Takeout and the
            // TakeOut bundle of cards, certificates, fee, deposit and discard.
            TakeoutNetSales = new TakeOutNetSalesTotals(TakeoutTotalNetSales, Overrings.Takeout, TakeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);
            NonProductsSales = new NonProductsSales(CashPos);
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);
            var NoTaxRefunds = new NoTaxRefunds(CashPos);
            // The no-tax and tax-exempt net sales are each built from a sale total and a refund
            // amount. Both, plus the tax-exempt discount, form NoTaxSales.
            var NoTaxSaleTotals = new NoTaxableSaleOperation(CashPos).Totals;
            var NoTaxNetSales = new NoTaxNetSales(NoTaxSaleTotals, NoTaxRefunds.Amount, 0);
            var TaxExemptRefund = new TaxExemptRefund(CashPos);
            var TaxExemptNetSales = new TaxExemptNetSales(new TaxExemptSale(CashPos).Totals, TaxExemptRefund.Amount, 0);
            var TaxExemptDiscount = new TaxExemptDiscount(CashPos);
            NoTaxSales = new NoTaxSales(NoTaxNetSales, TaxExemptNetSales, TaxExemptDiscount);
            var NeverTaxDiscounts = new NeverTaxDiscount(CashPos);
            var NeverTaxManagerMeals = new NeverTaxManager(CashPos);
            var NeverTaxEmployeeMeal = new NeverTaxCrew(CashPos);
            var NeverTaxRefunds = new NeverTaxRefund(CashPos);
            var NeverTaxableSaleOperation = new NeverTaxSales(CashPos);
            // Never-taxed sales also take the net gift certificate and gift card figures built
            // earlier.
            NonTaxableSales = new NonTaxableSales(NeverTaxableSaleOperation.Totals, NeverTaxRefunds, NeverTaxDiscounts, NeverTaxManagerMeals, NeverTaxEmployeeMeal,
                GiftCertificatesSold, GiftCardsSold);
            // TaxableSalesAmount is derived from TotalNetSales, NonTaxableSales and NoTaxSales, so
            // all three must be assigned before it.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
            var TotalFeeTax = new TotalFeeTax(CashPos);
            TaxableSalesTax = new TaxableSalesTax(Cash, DepositCashTotalsAmount, TotalFeeTax);
            CashSkims = new CashSkims(CashPos);
            // The foreign currency name is read from the node configuration rather than from the
            // cash document.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);
            // ComputedCash needs Readings, Overrings, CashRefunds, both transfers and parts of
            // TenderAnalysis. ExpectedCash then builds on it with the initial float, skims and US
            // cash tender, so these two steps cannot be swapped.
            ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem, TenderAnalysis.CashlessSales, CashTransferIn,
                CashTransferOut, TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates, TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);
            TotalDeposits = new TotalDeposit(CashPos);
            TotalFee = new TotalFee(CashPos);
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, CashPos, CashPos);
            #endregion

        }
    }
}
