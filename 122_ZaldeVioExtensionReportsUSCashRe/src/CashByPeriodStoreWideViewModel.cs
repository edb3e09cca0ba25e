/*
 * Builds the store-wide cash-by-period report model from a compose context. One mapper is created
 * over the context, and the cash-root, POS, tender and product-mix maps taken from it are handed
 * to report figure objects. Many figures are built from other figures created earlier in the same
 * method, such as Overrings, TotalNetSales and parts of TenderAnalysis, so the statement order in
 * FillFrom is a dependency order. The properties are read-only from outside and get their values
 * only when FillFrom runs.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Adds pod and POS offline/logged figures to the cashier properties it inherits, and assigns
    /// all of them in FillFrom.
    /// </summary>
    public class CashByPeriodStoreWideViewModel : CashierViewModel
    {
        /// <summary>
        /// Built from the whole cash root map, unlike PosOffline and PosLogged, which get the POS
        /// map.
        /// </summary>
        public Pod Pod { get; private set; }

        /// <summary>
        /// Unset until FillFrom runs; built from the cash POS map.
        /// </summary>
        public PosOffline PosOffline { get; private set; }

        public PosLogged PosLogged { get; private set; }

        /// <summary>
        /// base.FillFrom runs first so that anything the base class reads from the context is in
        /// place before the figures here are built.
        /// </summary>
        public override void FillFrom(ComposeContext context)
        {
            base.FillFrom(context);
            // A single mapper serves every map below. posMap feeds most figures, and the
            // product-mix maps feed the gift and product card/certificate figures.
            var xmlRootMapper = new XmlRootMapper(context);

            var posMap = xmlRootMapper.CashRoot().Pos();
            var productMixRootMap = xmlRootMapper.ProductMixRoot();
            var productMixPosMap = xmlRootMapper.ProductMixRoot().Pos();
            // The tender map is the deepest path, running from the cash root through POS and cash
            // details to tender. Only TenderAnalysis uses it.
            var tenderMap = xmlRootMapper.CashRoot().Pos().CashDetails().Tender();
            Pod = new Pod(xmlRootMapper.CashRoot());
            PosOffline = new PosOffline(posMap);
            PosLogged = new PosLogged(posMap);
            // TenderAnalysis is built early because ComputedCash and ExpectedCash later read its
            // parts.
            TenderAnalysis = new TenderAnalysis(tenderMap, 0.00M);
            Readings = new Readings(posMap);
            Overrings = new Overrings(posMap);
            CashlessRefunds = new CashlessRefunds(posMap);
            var totalRefunds = new TotalRefunds(posMap);
            var cashOut = new CashOut(posMap);
            var transferOutRefund = new TransferOutRefund(posMap);
            // CashRefunds is derived from other refund objects, so CashlessRefunds must already be
            // assigned when this line runs.
            CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);
            OtherReceipts = new OtherReceipts(posMap);
            var giftCertificateSales = new GiftCertificateSales(productMixRootMap);
            var giftCertificateRefunds = new GiftCertificateRefunds(productMixRootMap);
            // These sold figures pair a sale object with a refund object from the product-mix
            // root. GrossSales, TotalNetSales and NonTaxableSales reuse them later.
            GiftCertificatesSold = new GiftCertificatesSold(giftCertificateSales, giftCertificateRefunds);
            var giftCardSales = new GiftCardSales(productMixRootMap);
            var giftCardRefunds = new GiftCardRefunds(productMixRootMap);
            GiftCardsSold = new GiftCardsSold(giftCardSales, giftCardRefunds);
            CashTransferIn = new CashTransferIn(posMap);
            CashTransferOut = new CashTransferOut(posMap);

            // The same tax list from the common config is shared by the eat-in and take-out net
            // sales.
            var taxesList = TaxConfig.GetTaxesList(context.CommomConfig);
            var eatInTaxesSale = new EatInTaxes(posMap);
            var eatInTaxesRefunds = new EatInTaxesRefunds(posMap);
            // The eat-in filter holds only SaleType.EAT_IN. The take-out filter below holds
            // TAKE_OUT and OTHER, so OTHER sales are counted with take-out.
            var eatInNetSales = new NetSales(posMap, new[] {SaleType.EAT_IN});
            EatIn = new EatInTakeOutNetSales(eatInNetSales, taxesList, eatInTaxesSale, eatInTaxesRefunds);
            var eatInDiscard = new EatInDiscard(posMap);
            var eatInFee = new EatInFee(posMap);
            var eatInDeposit = new EatInDeposit(posMap);
            var eatInProductCardSold = new EatInProductCard(productMixRootMap);
            var eatInProductCardRefunded = new EatInProductCardRefund(productMixRootMap);
            var eatInProductCertificateSold = new EatInProductCertificate(productMixRootMap);
            var eatInProductCertificateRefunded = new EatInProductCertificateRefund(productMixRootMap);
            // Combines EatIn with eat-in discards, fees, deposits and product card/certificate
            // sales and refunds, plus the eat-in count from Overrings.
            EatInNetSales = new EatInNetSales(this.EatIn, eatInDiscard, Overrings.EatinTotalCount, eatInFee,
                eatInDeposit, eatInProductCardSold, eatInProductCardRefunded, eatInProductCertificateSold, eatInProductCertificateRefunded);

            var takeoutTaxesSale = new TakeoutTaxes(posMap);
            var takeoutTaxesRefunds = new TakeoutTaxesRefunds(posMap);
            var takeOutNetSales =
                new NetSales(posMap, new[] {SaleType.TAKE_OUT, SaleType.OTHER});
            // This local is used again near the end of the method for TakeoutNetSales.
            var takeoutNetSales = new EatInTakeOutNetSales(takeOutNetSales, taxesList, takeoutTaxesSale, takeoutTaxesRefunds);
            // Every argument here was assigned earlier in this method.
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold,
                GiftCardsSold);
            var driveThruCash = new DriveThruCash(posMap);
            var driveThruDiscard = new DriveThruDiscard(posMap);
            // The drive-thru product card and certificate figures read the POS-level product-mix
            // map, while the gift card and certificate figures read the product-mix root.
            var driveThruProductCardSold = new DriveThruProductCard(productMixPosMap);
            var driveThruProductCardRefunded = new DriveThruProductCardRefund(productMixPosMap);
            var driveThruProductCertificateSold = new DriveThruProductCertificate(productMixPosMap);
            var driveThruProductCertificateRefunded = new DriveThruProductCertificateRefund(productMixPosMap);
            // Overrings.Takeout serves as the overring input here, and it is passed again to
            // TakeOutNetSalesTotals.
            NetSalesDriveThru = new NetSalesDriveThru(
                driveThruDiscard,
                driveThruCash,
                this.Overrings.Takeout,
                driveThruProductCardSold,
                driveThruProductCardRefunded,
                driveThruProductCertificateSold,
                driveThruProductCertificateRefunded);
            
            var productCardP = new ProductCard(productMixPosMap);
            var productCardRefund = new ProductCardRefund(productMixPosMap);
            var productCertificateP = new ProductCertificate(productMixPosMap);
            var productCertificateRefund = new ProductCertificateRefund(productMixPosMap);
            // totalCash is shared by PercentDriveThru, TotalNetSales and TaxableSalesTax.
            var totalCash = new TotalCash(posMap);
            // Depends on NetSalesDriveThru, which must be assigned just before this line.
            PercentDThru = new PercentDriveThru(
                totalCash,
                this.NetSalesDriveThru,
                productCardP,
                productCardRefund,
                productCertificateP,
                productCertificateRefund);
            Cars = new Cars(posMap);
            BreakfastNetSales = new BreakfastNetSales(posMap);

            var feeCashTotalsAmount = new FeeCashTotalsAmount(posMap);
            var depositCashTotalsAmount = new DepositCashTotalsAmount(posMap);
            // TotalNetSales feeds PercentBFast, ProductSales, TaxableSalesAmount, TotalTcAc and
            // PercentTakeOut, so it must come before all of them.
            TotalNetSales = new TotalNetSales(totalCash, depositCashTotalsAmount, feeCashTotalsAmount,
                GiftCertificatesSold, GiftCardsSold);
            // Receives the breakfast Amount, not the BreakfastNetSales object itself.
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);

            NonProductsSales = new NonProductsSales(posMap);
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

            CashSkims = new CashSkims(posMap);
            // The currency name comes from the node config, whereas the tax list comes from the
            // common config.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

            // ComputedCash combines register readings, overrings and refunds with the transfers
            // and several TenderAnalysis parts.
            ComputedCash = new ComputedCash(Readings,Overrings,CashRefunds,TenderAnalysis.GiftCardRedeem,TenderAnalysis.CashlessSales,
                CashTransferIn, CashTransferOut,TenderAnalysis.BillableSales,TenderAnalysis.GiftCertificates,TenderAnalysis.GiftBooks,TenderAnalysis.DeliverySales);
            // ExpectedCash builds on ComputedCash together with the initial float, the cash skims
            // and the CashUS tender part.
            ExpectedCash = new ExpectedCash(ComputedCash,TenderAnalysis.InitialFloat,CashSkims,TenderAnalysis.CashUS);

            Waste = new Waste(posMap);
            Promo = new Promo(posMap);
            ManagerMealDiscount = new ManagerMealDiscount(posMap);
            EmployeeMealDiscount = new EmployeeMealDiscount(posMap);
            AmountDiscount = new AmountDiscount(posMap);
            Reduction = new Reduction(posMap);
            DrawerOpens = new DrawerOpens(posMap);
            
            var noTaxRefunds = new NoTaxRefunds(posMap);
            var noTaxableSales = new NoTaxableSaleOperation(posMap);
            // No-tax net sales pair the sale totals with the refund amount. Tax-exempt net sales
            // below follow the same pattern.
            var noTaxNetSales = new NoTaxNetSales(noTaxableSales.Totals, noTaxRefunds.Amount);
            var taxExemptRefund = new TaxExemptRefund(posMap);
            var taxExemptSale = new TaxExemptSale(posMap);
            var taxExemptNetSales = new TaxExemptNetSales(taxExemptSale.Totals, taxExemptRefund.Amount);
            var taxExemptDiscount = new TaxExemptDiscount(posMap);
            // Merges the no-tax and tax-exempt net sales with the tax-exempt discount.
            NoTaxSales = new NoTaxSales(noTaxNetSales, taxExemptNetSales, taxExemptDiscount);

            var neverTaxDiscount = new NeverTaxDiscount(posMap);
            var neverTaxManager = new NeverTaxManager(posMap);
            var neverTaxCrew = new NeverTaxCrew(posMap);
            var taxRefund = new NeverTaxRefund(posMap);
            var taxableSales = new NeverTaxSales(posMap);

            // Besides the never-tax sales, refunds and discounts, NonTaxableSales also takes the
            // gift certificate and gift card sold figures.
            NonTaxableSales = new NonTaxableSales(taxableSales.Totals, taxRefund, neverTaxDiscount, neverTaxManager, neverTaxCrew, GiftCertificatesSold, GiftCardsSold);
            // Taxable sales are derived from total net sales together with both the non-taxable
            // and no-tax figures.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);

            var totalFeeTax = new TotalFeeTax(posMap);
            // Reuses totalCash and depositCashTotalsAmount, the same objects given to
            // TotalNetSales, and adds the total fee tax.
            TaxableSalesTax = new TaxableSalesTax(totalCash, depositCashTotalsAmount, totalFeeTax);
            Reduction = new Reduction(posMap);
            DrawerOpens = new DrawerOpens(posMap);
            TotalTcAc = new TotalTcAc(Overrings.TotalCount,
                TotalNetSales, 
                posMap, 
                posMap);
            // The fully qualified names pick the Model.Cashier types.
            TotalFee = new ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.TotalFee(posMap);
            TotalDeposits = new ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.TotalDeposit(posMap);

            var takeOutProductCardP = new TakeOutProductCard(productMixPosMap);
            var takeOutProductCardR = new TakeOutProductCardRefund(productMixPosMap);
            var takeOutProductCertificate = new TakeOutProductCertificate(productMixPosMap);
            var takeOutProductCertificateRefunded = new TakeOutProductCertificateRefund(productMixPosMap);
            var takeOutFee = new TakeOutFee(posMap);
            var takeOutDeposit= new TakeOutDeposit(posMap);
            var takeOutDiscard = new TakeOutDiscard(posMap);
            // Bundles the take-out product card/certificate sales and refunds with the take-out
            // fee, deposit and discard.
            var takeOut = new TakeOut(takeOutProductCardP, takeOutProductCardR, takeOutProductCertificate,
                takeOutProductCertificateRefunded, takeOutFee, takeOutDeposit, takeOutDiscard);
            // Combines the take-out/other net sales built earlier with Overrings.Takeout and the
            // take-out bundle.
            TakeoutNetSales = new TakeOutNetSalesTotals(takeoutNetSales, Overrings.Takeout, takeOut);
            // Built last because it needs both TotalNetSales and TakeoutNetSales.
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
        }
    }
}
