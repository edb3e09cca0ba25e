/*
 * Builds the cashier daily-close report for one date from two mapped sources in the context: the
 * cash data's point-of-sale section and the product-mix data. FillFrom first runs the base fill,
 * then creates each report figure from those maps. Many later figures are built from earlier ones,
 * so the order of assignments matters. For example, Overrings feeds the drive-thru, eat-in,
 * take-out and gross totals, and TotalNetSales feeds the breakfast, take-out, product and taxable
 * figures. Tax settings come from the common config and the foreign currency name from the node
 * config.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Adds DayNotClose and assigns many properties not declared here, so those come from
    /// CashierViewModel or above it.
    /// </summary>
    public class DailyCloseByDateViewModel : CashierViewModel
    {
        /// <summary>
        /// Built only inside FillFrom from the cash point-of-sale map, and unset until FillFrom has
        /// run.
        /// </summary>
        public PointsOfSale DayNotClose { get; private set; }

        public override void FillFrom(ComposeContext context)
        {
            // The base fill runs before the assignments below, so any of the same properties it
            // sets are replaced by the values computed here.
            base.FillFrom(context);

            // One mapper over the context supplies both the cash root and the product-mix root, so
            // every figure below reads the same context.
            var mapRoot = new XmlRootMapper(context);
            var cashRoot = mapRoot.CashRoot();
            var cashPosMap = cashRoot.Pos();

            var productMixRoot = mapRoot.ProductMixRoot();
            var productMixPosMap = productMixRoot.Pos();

            var tenderMap = cashPosMap.CashDetails().Tender();
                
            DayNotClose = new PointsOfSale(cashPosMap);             
            TenderAnalysis = new ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.TenderAnalysis(tenderMap,0.00m);
            Readings = new Readings(cashPosMap);
            Overrings = new Overrings(cashPosMap);
            CashlessRefunds = new CashlessRefunds(cashPosMap);
            var totalRefunds = new TotalRefunds(cashPosMap);
            var cashOut = new CashOut(cashPosMap);
            var transferOutRefund = new TransferOutRefund(cashPosMap);
            // Combines total refunds, cash-out and transfer-out refunds with CashlessRefunds, so
            // CashlessRefunds must be assigned first.
            CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut,transferOutRefund);
            OtherReceipts = new OtherReceipts(cashPosMap);
            // Gift certificate and gift card sales and refunds read the whole product-mix root
            // rather than its point-of-sale map, which the drive-thru items below use.
            var productCertificateSale = new GiftCertificateSales(productMixRoot);
            var productCertificateRefund = new GiftCertificateRefunds(productMixRoot);
            GiftCertificatesSold = new GiftCertificatesSold(productCertificateSale, productCertificateRefund);
            var giftCardSale = new GiftCardSales(productMixRoot);
            var giftCardRefund = new GiftCardRefunds(productMixRoot);
            GiftCardsSold = new GiftCardsSold(giftCardSale, giftCardRefund);
            ManagerMealDiscount = new ManagerMealDiscount(cashPosMap);
            EmployeeMealDiscount = new EmployeeMealDiscount(cashPosMap);
            AmountDiscount = new AmountDiscount(cashPosMap);
            Promo = new Promo(cashPosMap);
            Waste = new Waste(cashPosMap);
            Reduction = new Reduction(cashPosMap);
            DrawerOpens = new DrawerOpens(cashPosMap);
            var driveThruCash = new DriveThruCash(cashPosMap);
            var driveThruDiscard = new DriveThruDiscard(cashPosMap);
            var driveThruCoupon = new DriveThruProductCard(productMixPosMap);
            var driveThruCouponRefund = new DriveThruProductCardRefund(productMixPosMap);
            var driveThruProductCertificate = new DriveThruProductCertificate(productMixPosMap);
            var driveThruProductCertificateRefund = new DriveThruProductCertificateRefund(productMixPosMap);
            // Uses Overrings.Takeout, so Overrings must already be built; the resulting
            // NetSalesDriveThru is reused by PercentDThru below.
            NetSalesDriveThru = new NetSalesDriveThru(driveThruDiscard, driveThruCash, Overrings.Takeout, driveThruCoupon, driveThruCouponRefund, driveThruProductCertificate, driveThruProductCertificateRefund);

            var couponSale = new ProductCard(productMixPosMap);
            var couponRefund = new ProductCardRefund(productMixPosMap);
            var productCertificateUsage = new ProductCertificate(productMixPosMap);
            var productCertificateUsageRefund = new ProductCertificateRefund(productMixPosMap);
            var totalCash = new TotalCash(cashPosMap);
            // totalCash created here is shared with TotalNetSales and TaxableSalesTax further
            // down.
            PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru, couponSale, couponRefund,productCertificateUsage, productCertificateUsageRefund);

            Cars = new Cars(cashPosMap);
            BreakfastNetSales = new BreakfastNetSales(cashPosMap);
            var fee = new FeeCashTotalsAmount(cashPosMap);
            var deposit = new DepositCashTotalsAmount(cashPosMap);
            // deposit and fee are reused: deposit also feeds TaxableSalesTax, and the gift
            // certificate and gift card totals also feed GrossSales and NonTaxableSales.
            TotalNetSales = new TotalNetSales(totalCash, deposit, fee, GiftCertificatesSold, GiftCardsSold);
            // Takes only the Amount of BreakfastNetSales together with the complete TotalNetSales
            // object.
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);

            CashTransferIn = new CashTransferIn(cashPosMap);
            CashTransferOut = new CashTransferOut(cashPosMap);            

            // One tax list from the common config is shared by both the eat-in and take-out net
            // sales calculations.
            var taxes = TaxConfig.GetTaxesList(context.CommomConfig);

            var eatInTaxes = new EatInTaxes(cashPosMap);
            var eatInTaxesRefunds = new EatInTaxesRefunds(cashPosMap);
            // Eat-in uses only SaleType.EAT_IN, while take-out below combines TAKE_OUT and OTHER.
            var eatInSales = new NetSales(cashPosMap, SaleType.EAT_IN);
            EatIn = new EatInTakeOutNetSales(eatInSales, taxes, eatInTaxes, eatInTaxesRefunds);

            var eatInDiscard = new EatInDiscard(cashPosMap);
            var eatInFee = new EatInFee(cashPosMap);
            var eatInDeposit = new EatInDeposit(cashPosMap);
            // Eat-in product card and certificate items read the product-mix root, unlike the
            // take-out ones below, which read its point-of-sale map.
            var eatInProductCard = new EatInProductCard(productMixRoot);
            var eatInProductCardRefund = new EatInProductCardRefund(productMixRoot);      
            var eatInProductCertificate = new EatInProductCertificate(productMixRoot);
            var eatInProductCertificateRefund = new EatInProductCertificateRefund(productMixRoot);
            // Depends on EatIn and Overrings.EatinTotalCount, so both must be built before this
            // line.
            EatInNetSales = new EatInNetSales(EatIn, eatInDiscard, Overrings.EatinTotalCount, eatInFee, eatInDeposit, eatInProductCard, eatInProductCardRefund,eatInProductCertificate,eatInProductCertificateRefund);

            var takeoutTaxes = new TakeoutTaxes(cashPosMap);
            var takeoutTaxesRefunds = new TakeoutTaxesRefunds(cashPosMap);
            var takeoutSales = new NetSales(cashPosMap, SaleType.TAKE_OUT, SaleType.OTHER);
            var takeoutNetSales = new EatInTakeOutNetSales(takeoutSales, taxes, takeoutTaxes, takeoutTaxesRefunds);
            
            var takeOutProductCard = new TakeOutProductCard(productMixPosMap);
            var takeOutProductCardRefund = new TakeOutProductCardRefund(productMixPosMap);
            var takeOutProductCertificate = new TakeOutProductCertificate(productMixPosMap);
            var takeOutProductCertificateRefund = new TakeOutProductCertificateRefund(productMixPosMap);
            var takeOutFee = new TakeOutFee(cashPosMap);
            var takeOutDeposit = new TakeOutDeposit(cashPosMap);
            var takeOutDiscard = new TakeOutDiscard(cashPosMap);
            var takeOut = new TakeOut(takeOutProductCard, takeOutProductCardRefund, takeOutProductCertificate, takeOutProductCertificateRefund, takeOutFee, takeOutDeposit, takeOutDiscard);
            // Merges the taxed take-out net sales, the take-out overrings and the take-out
            // adjustments. PercentTakeOut then needs both this result and TotalNetSales.
            TakeoutNetSales = new TakeOutNetSalesTotals(takeoutNetSales, Overrings.Takeout, takeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);

            // Built only from values assigned above, so it must come after Readings, Overrings,
            // the refunds, OtherReceipts and the gift totals.
            GrossSales = new GrossSales(Readings, Overrings,CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold,GiftCardsSold);
            NonProductsSales = new NonProductsSales(cashPosMap);
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

            var noTaxRefunds = new NoTaxRefunds(cashPosMap);
            // Each net figure pairs the sale operation's Totals with the matching refund's Amount.
            // The tax-exempt pair follows the same pattern.
            var noTaxNetSales = new NoTaxNetSales(new NoTaxableSaleOperation(cashPosMap).Totals,noTaxRefunds.Amount);
            var taxExemptRefund = new TaxExemptRefund(cashPosMap);
            var taxExemptNetSales = new TaxExemptNetSales(new TaxExemptSale(cashPosMap).Totals, taxExemptRefund.Amount);
            var taxExemptDiscount = new TaxExemptDiscount(cashPosMap);
            NoTaxSales = new NoTaxSales(noTaxNetSales, taxExemptNetSales,taxExemptDiscount);

            var neverTaxDiscount = new NeverTaxDiscount(cashPosMap);
            var neverTaxManager = new NeverTaxManager(cashPosMap);
            var neverTaxCrew = new NeverTaxCrew(cashPosMap);
            var neverTaxRefund = new NeverTaxRefund(cashPosMap);
            var neverTaxSales = new NeverTaxSales(cashPosMap);
            // Adds the gift certificate and gift card totals to the never-taxed items.
            NonTaxableSales = new NonTaxableSales(neverTaxSales.Totals,neverTaxRefund,neverTaxDiscount, neverTaxManager, neverTaxCrew, GiftCertificatesSold,GiftCardsSold);

            // Built from TotalNetSales and the two untaxed groups, so NonTaxableSales and
            // NoTaxSales must exist first.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);

            var totalFeeTax = new TotalFeeTax(cashPosMap);

            TaxableSalesTax = new TaxableSalesTax(totalCash, deposit, totalFeeTax);

            CashSkims = new CashSkims(cashPosMap);
            
            // Reads the node config, not the common config used for taxes.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);
            // Passes several TenderAnalysis sub-values plus the transfers, so TenderAnalysis,
            // CashTransferIn and CashTransferOut must be set first.
            ComputedCash = new ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem, TenderAnalysis.CashlessSales, CashTransferIn, CashTransferOut, TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates,TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);
            // Needs ComputedCash and CashSkims, which is why CashSkims is built above.
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);

            TotalDeposits = new TotalDeposit(cashPosMap);
            TotalFee = new TotalFee(cashPosMap);
            // The cash point-of-sale map is passed as both the third and fourth arguments.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales,cashPosMap,cashPosMap);
        }
    }
}
