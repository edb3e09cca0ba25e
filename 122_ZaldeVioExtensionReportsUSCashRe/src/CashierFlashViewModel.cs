/*
 * Builds a one-cashier flash report. FillFrom reads the composed report context through an
 * XmlRootMapper into cash and product-mix maps, and narrows the operator sessions to logged-in
 * ones. From the last of those sessions it takes the cashier identity and times, then builds each
 * report figure from these maps. Later figures are made from earlier ones (TotalNetSales feeds
 * PercentBFast, PercentTakeOut, ProductSales and TaxableSalesAmount), so the order of construction
 * must hold. base.FillFrom runs first.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Framework;
// These stand both here and in Model.Cashier; this report takes the CashierFlash ones (operator session forms).
using EatInProductCard = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.EatInProductCard;
using EatInProductCardRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.EatInProductCardRefund;
using EatInProductCertificate = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.EatInProductCertificate;
using EatInProductCertificateRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.EatInProductCertificateRefund;
using TakeOutProductCard = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.TakeOutProductCard;
using TakeOutProductCardRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.TakeOutProductCardRefund;
using TakeOutProductCertificate = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.TakeOutProductCertificate;
using TakeOutProductCertificateRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash.TakeOutProductCertificateRefund;



namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Adds cashier identity and session times to the figures of CashierViewModel. The other
    /// properties assigned in FillFrom are not declared in this class, so they come from the base.
    /// </summary>
    public class CashierFlashViewModel : CashierViewModel
    {

        /// <summary>
        /// Holds only the time of day of the session's Login; the date part is dropped by TimeOfDay
        /// before the cast to Time.
        /// </summary>
        public Time LoginTime { get; private set; }
        public Time LogoutTime { get; private set; }

        public int CashierId { get; private set; }
        public string CashierName { get; private set; }

        /// <summary>
        /// Fills every property from one context in a single pass. Each figure object receives its
        /// inputs at construction, so a figure passed into another must already be assigned.
        /// </summary>
        public override void FillFrom(ComposeContext context)
        {
            // Runs before any property here is set, so whatever the base assigns to a property
            // also assigned below is overwritten by this method.
            base.FillFrom(context);

            var xmlRootMapper = new XmlRootMapper(context);

            var posMap = xmlRootMapper.CashRoot().Pos();
            // WhereLoggedIn narrows the sessions once; every figure built from operatorSessionMap,
            // and the tender and cash-detail maps derived from it, see only these sessions.
            var operatorSessionMap = posMap.OperatorSession().WhereLoggedIn();
            // Same operator-session chain as above, but limited to the POS entries whose pod short
            // type is PodShortType.DT. The drive-thru figures built from this map see only
            // those sessions.
            var driveThruOperatorSessionMap = posMap.WherePodshortEquals(PodShortType.DT).OperatorSession().WhereLoggedIn();

            // familyGroupMap is the product-mix root itself. It feeds the gift certificate and
            // gift card figures.
            var familyGroupMap = xmlRootMapper.ProductMixRoot();
            // ProductMixRoot is called a second time and narrowed to its Pos level. This map feeds
            // every product card and certificate figure.
            var mixProductRootMap = xmlRootMapper.ProductMixRoot().Pos();
            var cashDetailsMap = operatorSessionMap.CashDetails();
            var tendersMap = cashDetailsMap.Tender();

            // The session chosen by LastOperatorSession from the logged-in map supplies the
            // identity fields. It is also passed to each product card and certificate figure,
            // tying those to this session.
            var currentOperatorSession = new LastOperatorSession(operatorSessionMap).Value;
            LoginTime = (Time)currentOperatorSession.Login.TimeOfDay;
            LogoutTime = (Time)currentOperatorSession.Logout.TimeOfDay;
            CashierId = currentOperatorSession.CashierId;
            CashierName = currentOperatorSession.Name;

            // Tenders come from the cash details of the logged-in sessions. Its sub-figures are
            // read later by ComputedCash and ExpectedCash.
            TenderAnalysis = new TenderAnalysis(tendersMap, 0.00M);

            // Header Info
            Readings = new Readings(operatorSessionMap);
            Overrings = new Overrings(operatorSessionMap);
            CashlessRefunds = new CashlessRefunds(operatorSessionMap);
            var totalRefunds = new TotalRefunds(operatorSessionMap);
            var cashOut = new CashOut(operatorSessionMap);
            var transferOutRefund = new TransferOutRefund(operatorSessionMap);
            // Combines total refunds, cashless refunds, cash out and transfer-out refunds;
            // CashlessRefunds is assigned first because it is one of the inputs.
            CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);

            OtherReceipts = new OtherReceipts(operatorSessionMap);

            var giftCertificateSalesCount = new GiftCertificateSales(familyGroupMap);
            var giftCertificateRefunds = new GiftCertificateRefunds(familyGroupMap);
            // Built from sales and refunds on the product-mix root. The result is reused by
            // TotalNetSales, GrossSales and NonTaxableSales.
            GiftCertificatesSold = new GiftCertificatesSold(giftCertificateSalesCount, giftCertificateRefunds);

            var giftCardSales = new GiftCardSales(familyGroupMap);
            var giftCardRefunds = new GiftCardRefunds(familyGroupMap);
            GiftCardsSold = new GiftCardsSold(giftCardSales, giftCardRefunds);

            ManagerMealDiscount = new ManagerMealDiscount(operatorSessionMap);
            EmployeeMealDiscount = new EmployeeMealDiscount(operatorSessionMap);
            AmountDiscount = new AmountDiscount(operatorSessionMap);
            Promo = new Promo(operatorSessionMap);
            Waste = new Waste(operatorSessionMap);
            Reduction = new Reduction(operatorSessionMap);
            DrawerOpens = new DrawerOpens(operatorSessionMap);

            // DriveThru Section
            var driveThruCash = new DriveThruCash(driveThruOperatorSessionMap);
            var driveThruDiscard = new DriveThruDiscard(driveThruOperatorSessionMap);
            // A second Overrings over the drive-thru sessions only. Just its Takeout part is
            // passed on, to NetSalesDriveThru.
            var overringsDriveThru = new Overrings(driveThruOperatorSessionMap);

            // These four read the product-mix Pos map with the current session. The drive-thru pod
            // filter is not applied to them.
            var driveThruProductCard = new DriveThruProductCard(mixProductRootMap, currentOperatorSession);
            var driveThruProductCardRefund = new DriveThruProductCardRefund(mixProductRootMap, currentOperatorSession);
            var driveThruProductCertificate = new DriveThruProductCertificate(mixProductRootMap, currentOperatorSession);
            var driveThruProductCertificateRefund = new DriveThruProductCertificateRefund(mixProductRootMap, currentOperatorSession);

            NetSalesDriveThru = new NetSalesDriveThru(
                driveThruDiscard, driveThruCash, overringsDriveThru.Takeout,
                driveThruProductCard, driveThruProductCardRefund, driveThruProductCertificate, driveThruProductCertificateRefund);


            // Same inputs as the drive-thru product figures above, but built with the Total*
            // types; all four go to PercentDThru.
            var totalCardCertificateDriveThru = new TotalProductCard(mixProductRootMap, currentOperatorSession);
            var totalCardCertificateRefundDriveThru = new TotalProductCardRefund(mixProductRootMap, currentOperatorSession);
            var totalProductCertificateDriveThru = new TotalProductCertificate(mixProductRootMap, currentOperatorSession);
            var totalProductCertificateRefundDriveThru = new TotalProductCertificateRefund(mixProductRootMap, currentOperatorSession);
            // This total is built from the unfiltered operator-session map. It also feeds
            // TotalNetSales and TaxableSalesTax.
            var totalCash = new TotalCash(operatorSessionMap);
            // Relates the drive-thru net sales to the totals, with totalCash taken over all
            // logged-in sessions.
            PercentDThru = new PercentDriveThru(
                totalCash, NetSalesDriveThru, totalCardCertificateDriveThru,
                totalCardCertificateRefundDriveThru, totalProductCertificateDriveThru, totalProductCertificateRefundDriveThru);

            // Totals Sections
            Cars = new Cars(operatorSessionMap);
            BreakfastNetSales = new BreakfastNetSales(operatorSessionMap);

            var feeAmount = new FeeCashTotalsAmount(operatorSessionMap);
            var depositAmount = new DepositCashTotalsAmount(operatorSessionMap);

            // One tax list from the common config serves both the eat-in and take-out
            // EatInTakeOutNetSales.
            var taxTypes = TaxConfig.GetTaxesList(context.CommomConfig);

            TotalNetSales = new TotalNetSales(totalCash: totalCash, totalDeposit: depositAmount, feeCashTotalsPos: feeAmount,
                giftCertificatesSold: GiftCertificatesSold, giftCardsSold: GiftCardsSold);

            // Takes only the Amount of BreakfastNetSales, set on the line just above, together
            // with TotalNetSales.
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);

            CashTransferIn = new CashTransferIn(operatorSessionMap);
            CashTransferOut = new CashTransferOut(operatorSessionMap);

            var eatInTaxes = new EatInTaxes(operatorSessionMap);
            var eatInTaxesRefunds = new EatInTaxesRefunds(operatorSessionMap);
            var eatInNetSales = new NetSales(operatorSessionMap, SaleType.EAT_IN);

            // Eat-in and take-out net sales both go through EatInTakeOutNetSales with the
            // configured tax list and their own tax and tax-refund figures. Take-out counts both
            // SaleType.TAKE_OUT and SaleType.OTHER.
            EatIn = new EatInTakeOutNetSales(eatInNetSales, taxTypes, eatInTaxes, eatInTaxesRefunds);
            var eatInDiscard = new EatInDiscard(operatorSessionMap);
            var eatInFee = new EatInFee(operatorSessionMap);
            var eatInDeposit = new EatInDeposit(operatorSessionMap);

            var eatInProductCard = new EatInProductCard(mixProductRootMap, currentOperatorSession);
            var eatInProductCardRefund = new EatInProductCardRefund(mixProductRootMap, currentOperatorSession);
            var eatInProductCertificate = new EatInProductCertificate(mixProductRootMap, currentOperatorSession);
            var eatInProductCertificateRefund = new EatInProductCertificateRefund(mixProductRootMap, currentOperatorSession);

            // Uses the eat-in count from the header Overrings, which covers all logged-in
            // sessions, while take-out below uses Overrings.Takeout.
            EatInNetSales = new EatInNetSales(EatIn, eatInDiscard, Overrings.EatinTotalCount,
                eatInFee, eatInDeposit, eatInProductCard,
                eatInProductCardRefund, eatInProductCertificate,
                eatInProductCertificateRefund);

            var takeOutTaxes = new TakeoutTaxes(operatorSessionMap);
            var takeOutTaxesRefunds = new TakeoutTaxesRefunds(operatorSessionMap);
            var takeOutNetSales = new NetSales(operatorSessionMap, SaleType.TAKE_OUT, SaleType.OTHER);

            var takeOutProductCard = new TakeOutProductCard(mixProductRootMap, currentOperatorSession);
            var takeOutProductCardRefund = new TakeOutProductCardRefund(mixProductRootMap, currentOperatorSession);
            var takeOutProductCertificate = new TakeOutProductCertificate(mixProductRootMap, currentOperatorSession);
            var takeOutProductCertificateRefund = new TakeOutProductCertificateRefund(mixProductRootMap, currentOperatorSession);

            var takeOutFee = new TakeOutFee(operatorSessionMap);
            var takeOutDeposit = new TakeOutDeposit(operatorSessionMap);
            var takeOutDiscard = new TakeOutDiscard(operatorSessionMap);

            // Groups the take-out card, certificate, fee, deposit and discard adjustments.
            // TakeOutNetSalesTotals then joins them with the taxed take-out net sales.
            var takeOut = new TakeOut(takeOutProductCard, takeOutProductCardRefund, takeOutProductCertificate,
                takeOutProductCertificateRefund, takeOutFee, takeOutDeposit, takeOutDiscard);

            var eatInTakeOutNetSales = new EatInTakeOutNetSales(takeOutNetSales, taxTypes, takeOutTaxes, takeOutTaxesRefunds);
            TakeoutNetSales = new TakeOutNetSalesTotals(eatInTakeOutNetSales, Overrings.Takeout, takeOut);

            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);

            // Reuses the header figures already built. Readings, Overrings, both refund figures,
            // OtherReceipts and the gift figures must all be assigned before this line.
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);

            NonProductsSales = new NonProductsSales(operatorSessionMap);

            // Derived from TotalNetSales and NonProductsSales, so both must already exist.
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

            var noTaxRefunds = new NoTaxRefunds(operatorSessionMap);
            var noTaxSale = new NoTaxableSaleOperation(operatorSessionMap);
            // Combines the sale Totals with the refund Amount; the third argument is passed as 0.
            var noTaxSales = new NoTaxNetSales(noTaxSale.Totals, noTaxRefunds.Amount, 0);

            var taxExemptRefund = new TaxExemptRefund(operatorSessionMap);
            var taxExemptSale = new TaxExemptSale(operatorSessionMap);
            var taxExemptSales = new TaxExemptNetSales(taxExemptSale.Totals, taxExemptRefund.Amount, 0);

            var taxExemptDiscount = new TaxExemptDiscount(operatorSessionMap);

            // Joins the no-tax and tax-exempt net sales with the tax-exempt discount.
            NoTaxSales = new NoTaxSales(noTaxSales, taxExemptSales, taxExemptDiscount); // Tax Exempt Sales

            var neverTaxDiscount = new NeverTaxDiscount(operatorSessionMap);
            var neverTaxManager = new NeverTaxManager(operatorSessionMap);
            var neverTaxCrew = new NeverTaxCrew(operatorSessionMap);
            var neverTaxRefund = new NeverTaxRefund(operatorSessionMap);
            var neverTaxSales = new NeverTaxSales(operatorSessionMap);

            // Never-tax sales with their refunds, discounts and manager and crew meals, plus the
            // gift certificates and cards sold.
            NonTaxableSales = new NonTaxableSales(neverTaxSales.Totals, neverTaxRefund, neverTaxDiscount,
                neverTaxManager, neverTaxCrew, GiftCertificatesSold, GiftCardsSold);

            // Needs TotalNetSales, NonTaxableSales and NoTaxSales, so it must follow all three.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);

            var totalFeeTax = new TotalFeeTax(operatorSessionMap);

            // taxable sales tax
            TaxableSalesTax = new TaxableSalesTax(totalCash, depositAmount, totalFeeTax);

            CashSkims = new CashSkims(operatorSessionMap);

            // The foreign currency name comes from the node config, not the common config used for
            // taxes.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

            // Joins the header figures with several TenderAnalysis parts. TenderAnalysis,
            // CashRefunds and both cash transfers must be built first.
            ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem, TenderAnalysis.CashlessSales,
                CashTransferIn, CashTransferOut, TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates, TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);

            // Starts from ComputedCash and adds the tender initial float, cash skims and the
            // CashUS tender figure.
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);

            TotalDeposits = new TotalDeposit(operatorSessionMap);
            TotalFee = new TotalFee(operatorSessionMap);

            // Receives the total overring count, TotalNetSales and the same logged-in session map
            // in both of the last two arguments.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, operatorSessionMap, operatorSessionMap);
        }


    }
}
