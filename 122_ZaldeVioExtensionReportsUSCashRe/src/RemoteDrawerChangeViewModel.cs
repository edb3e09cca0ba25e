/*
 * Fills the view model for the remote drawer change report with figures for a single cashier
 * session, read from the XML mapped by the compose context. A root mapper yields three sources:
 * cash data narrowed to the last operator's session, product mix data, and configuration data. The
 * session's login, logout, id and name are copied into the properties declared here. The session
 * is then turned into many report figures, most of them assigned to properties inherited from
 * CashierViewModel. Later figures are built from earlier ones, so the order of the assignments
 * matters: an object must exist before it is passed as an input.
 */
namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
    using cs = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
    using csp = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout;
    using ZaldeVio.Framework;

    /// <summary>
    /// View model for RemoteDrawerChange report.
    /// </summary>
    public class RemoteDrawerChangeViewModel : CashierViewModel
    {
        /// <summary>
        /// Gets the login time.
        /// </summary>
        /// <value>The login time.</value>
        public Time LoginTime { get; private set; }

        /// <summary>
        /// Gets the logout time.
        /// </summary>
        /// <value>The logout time.</value>
        public Time LogoutTime { get; private set; }

        /// <summary>
        /// Gets the cashier id.
        /// </summary>
        /// <value>The cashier id.</value>
        public int CashierId { get; private set; }

        /// <summary>
        /// Gets the name of the cashier.
        /// </summary>
        /// <value>The name of the cashier.</value>
        public string CashierName { get; private set; }

        /// <summary>
        /// Gets the pos remote change.
        /// </summary>
        /// <value>The pos remote change.</value>
        public PosRemoteChange PosRemoteChange { get; private set; }

        /// <summary>
        /// Fill viewmodel instance.
        /// </summary>
        /// <param name="context">compose context.</param>
        /// <remarks>
        /// This method is used in reports.xml file:
        /// &lt;model type="ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier.RemoteDrawerChangeViewModel" method="FillFrom"&gt;
        ///     &lt;resource&gt;USCashReports&lt;/resource&gt;
        /// &lt;/model&gt;
        /// </remarks>
        public override void FillFrom(ComposeContext context)
        {
            // The base fill runs first, so anything it assigns to the same properties is replaced
            // by the assignments below.
            base.FillFrom(context);

            // Every mapper used below comes from this one root over the context.
            var root = new XmlRootMapper(context);

            // Covers every POS under the cash root; it is used only to build the drive-thru view
            // below.
            var posMap = root.CashRoot().Pos();
            // Narrows the POS sessions to the last operator, so most figures below describe that
            // one session. The same chain is rebuilt here rather than reusing posMap.
            var cashierOperationsMap = root.CashRoot().Pos().OperatorSession().FindLastOperator();

            // Keeps only POS whose pod short type is DT and sessions still logged in. Only
            // DriveThruCash and DriveThruDiscard read it, so those two figures can cover a
            // different set of sessions than the rest.
            var cashierViewOperationsMap = posMap.WherePodshortEquals(PodShortType.DT).OperatorSession().WhereLoggedIn();

            // The product mix root feeds the gift certificate and gift card sales and refunds; its
            // Pos map feeds the per-area product card and certificate figures, which also take
            // operatorSession.
            var productMixRoot = root.ProductMixRoot();
            var productMixPos = root.ProductMixRoot().Pos();
            // The tenders are taken from the cash details of the last operator's sessions only.
            var tendersMap = cashierOperationsMap.CashDetails().Tender();
            var customData = root.ConfigRoot().CustomData();
            // The remote change data comes from the configuration's custom data, not from the cash
            // figures.
            PosRemoteChange = new PosRemoteChange(customData);

            // Value resolves the last operator session once. Its fields fill the four properties
            // below, and the same object narrows the product mix figures further down.
            var operatorSession = new cs.LastOperatorSession(cashierOperationsMap).Value;
            // Only the time-of-day part of the login and logout is kept.
            LoginTime = operatorSession.Login.TimeOfDay;
            LogoutTime = operatorSession.Logout.TimeOfDay;
            CashierId = operatorSession.CashierId;
            CashierName = operatorSession.Name;
            // The second argument is passed as a literal zero decimal.
            TenderAnalysis = new TenderAnalysis(tendersMap, 0.00m);
            Readings = new Readings(cashierOperationsMap);
            Overrings = new Overrings(cashierOperationsMap);
            CashlessRefunds = new CashlessRefunds(cashierOperationsMap);
            var totalRefunds = new TotalRefunds(cashierOperationsMap);
            var cashOut = new CashOut(cashierOperationsMap);
            var transferOutRefund = new TransferOutRefund(cashierOperationsMap);
            // CashRefunds needs CashlessRefunds, which is assigned a few lines up, together with
            // the three local refund and cash-out figures.
            CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);
            OtherReceipts = new OtherReceipts(cashierOperationsMap);
            var giftCertSales = new GiftCertificateSales(productMixRoot);
            var giftCertRefunds = new GiftCertificateRefunds(productMixRoot);
            // Combines the separate gift certificate sales and refund objects; GiftCardsSold below
            // is built the same way from card figures.
            GiftCertificatesSold = new GiftCertificatesSold(giftCertSales, giftCertRefunds);
            var giftCardSales = new GiftCardSales(productMixRoot);
            var giftCardRefunds = new GiftCardRefunds(productMixRoot);
            GiftCardsSold = new GiftCardsSold(giftCardSales, giftCardRefunds);
            ManagerMealDiscount = new ManagerMealDiscount(cashierOperationsMap);
            EmployeeMealDiscount = new EmployeeMealDiscount(cashierOperationsMap);
            AmountDiscount = new AmountDiscount(cashierOperationsMap);
            Promo = new Promo(cashierOperationsMap);
            Waste = new Waste(cashierOperationsMap);
            Reduction = new Reduction(cashierOperationsMap);
            DrawerOpens = new DrawerOpens(cashierOperationsMap);
            var driveThruCash = new DriveThruCash(cashierViewOperationsMap);
            var driveThruDiscard = new DriveThruDiscard(cashierViewOperationsMap);
            var driveThruProductCard = new csp.DriveThruProductCard(productMixPos, operatorSession);
            var driveThruProductCardRefund = new csp.DriveThruProductCardRefund(productMixPos, operatorSession);
            var driveThruProductCert = new csp.DriveThruProductCertificate(productMixPos, operatorSession);
            var driveThruProductCertRefund = new csp.DriveThruProductCertificateRefund(productMixPos, operatorSession);
            // Overrings.Takeout is the overring input here, so Overrings must be assigned before
            // this point. The other inputs are the DT-only cash and discard figures and the four
            // drive-thru product card and certificate figures.
            NetSalesDriveThru = new NetSalesDriveThru(
                driveThruDiscard,
                driveThruCash,
                Overrings.Takeout,
                driveThruProductCard,
                driveThruProductCardRefund,
                driveThruProductCert,
                driveThruProductCertRefund);
            var tProductCard = new csp.TotalProductCard(productMixPos, operatorSession);
            var tProductCardRefund = new csp.TotalProductCardRefund(productMixPos, operatorSession);
            var tProductCert = new csp.TotalProductCertificate(productMixPos, operatorSession);
            var tProductCertRefund = new csp.TotalProductCertificateRefund(productMixPos, operatorSession);
            var totalCash = new TotalCash(cashierOperationsMap);
            // Built from the session's total cash, the drive-thru net sales assigned just above,
            // and the all-area product card and certificate figures.
            PercentDThru = new PercentDriveThru(
                totalCash,
                NetSalesDriveThru,
                tProductCard, 
                tProductCardRefund, 
                tProductCert, 
                tProductCertRefund);
            Cars = new Cars(cashierOperationsMap);
            BreakfastNetSales = new BreakfastNetSales(cashierOperationsMap);
            var feeCashTotalsAmount = new FeeCashTotalsAmount(cashierOperationsMap);
            var depositCashTotalsAmount = new DepositCashTotalsAmount(cashierOperationsMap);
            // TotalNetSales is later reused by PercentBFast, PercentTakeOut, ProductSales,
            // TaxableSalesAmount and TotalTcAc, so it must be assigned before any of them.
            TotalNetSales = new TotalNetSales(totalCash, depositCashTotalsAmount, feeCashTotalsAmount, GiftCertificatesSold, GiftCardsSold);
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);
            CashTransferIn = new CashTransferIn(cashierOperationsMap);
            CashTransferOut = new CashTransferOut(cashierOperationsMap);

            // The tax list is read from the CommomConfig property as spelled, and it is shared by
            // the eat-in and takeout net sales.
            var taxesList = TaxConfig.GetTaxesList(context.CommomConfig);
            var eatInTaxes = new EatInTaxes(cashierOperationsMap);
            var eatInTaxesRefunds = new EatInTaxesRefunds(cashierOperationsMap);
            // Only EAT_IN sales are counted here. The takeout counterpart passes TAKE_OUT and
            // OTHER together, so OTHER sales fall on the takeout side.
            var netSales = new NetSales(cashierOperationsMap, SaleType.EAT_IN);
            EatIn = new EatInTakeOutNetSales(netSales, taxesList, eatInTaxes, eatInTaxesRefunds);
            var eatInDiscard = new EatInDiscard(cashierOperationsMap);
            var eatInFee = new EatInFee(cashierOperationsMap);
            var eatInDeposit = new EatInDeposit(cashierOperationsMap);
            var eatInProductCard = new csp.EatInProductCard(productMixPos, operatorSession);
            var eatInProductCardRefund = new csp.EatInProductCardRefund(productMixPos, operatorSession);
            var eatInProductCert = new csp.EatInProductCertificate(productMixPos, operatorSession);
            var eatInProductCertRefund = new csp.EatInProductCertificateRefund(productMixPos, operatorSession);
            // EatInNetSales builds on the EatIn figure assigned just above, adding the eat-in
            // overring count, discard, fee, deposit and the eat-in product card and certificate
            // figures.
            EatInNetSales = new EatInNetSales(
                EatIn,
                eatInDiscard,
                Overrings.EatinTotalCount,
                eatInFee,
                eatInDeposit,
                eatInProductCard,
                eatInProductCardRefund,
                eatInProductCert,
                eatInProductCertRefund);
            var takeoutTaxes = new TakeoutTaxes(cashierOperationsMap);
            var takeoutTaxesRefunds = new TakeoutTaxesRefunds(cashierOperationsMap);
            // Same shape as EatIn, but with takeout taxes and refunds; the result stays local and
            // only feeds TakeoutNetSales.
            var eatInTakeOutNetSales = new EatInTakeOutNetSales(new NetSales(cashierOperationsMap, SaleType.TAKE_OUT, SaleType.OTHER), taxesList, takeoutTaxes, takeoutTaxesRefunds);
            var takeOutProductCard = new csp.TakeOutProductCard(productMixPos, operatorSession);
            var takeOutProductCardRefund = new csp.TakeOutProductCardRefund(productMixPos, operatorSession);
            var takeOutProductCertificate = new csp.TakeOutProductCertificate(productMixPos, operatorSession);
            var takeOutProductCertificateRefund = new csp.TakeOutProductCertificateRefund(productMixPos, operatorSession);
            var takeOutFee = new TakeOutFee(cashierOperationsMap);
            var takeOutDeposit = new TakeOutDeposit(cashierOperationsMap);
            var takeOutDiscard = new TakeOutDiscard(cashierOperationsMap);
            // Collects the takeout product card and certificate figures with fee, deposit and
            // discard, so TakeOutNetSalesTotals receives them as one argument.
            var takeOut = new TakeOut(
                takeOutProductCard,
                takeOutProductCardRefund,
                takeOutProductCertificate,
                takeOutProductCertificateRefund,
                takeOutFee,
                takeOutDeposit,
                takeOutDiscard);
            // Reuses Overrings.Takeout, which also feeds NetSalesDriveThru.
            TakeoutNetSales = new TakeOutNetSalesTotals(eatInTakeOutNetSales, Overrings.Takeout, takeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);

            // GrossSales depends on seven figures assigned earlier, so it must stay after all of
            // them.
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);
            
            NonProductsSales = new NonProductsSales(cashierOperationsMap);
            // ProductSales is built from TotalNetSales and the non-product sales read from the
            // session.
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

            var noTaxRefunds = new NoTaxRefunds(cashierOperationsMap);
            var noTaxableSales = new NoTaxableSaleOperation(cashierOperationsMap);
            // The third argument is a literal zero here, and it is also zero in TaxExemptNetSales
            // below.
            var noTaxNetSales = new NoTaxNetSales(noTaxableSales.Totals, noTaxRefunds.Amount, 0);
            var taxExemptRefund = new TaxExemptRefund(cashierOperationsMap);
            var taxExemptSale = new TaxExemptSale(cashierOperationsMap);
            var taxExemptNetSales = new TaxExemptNetSales(taxExemptSale.Totals, taxExemptRefund.Amount, 0);
            var taxExDiscount = new TaxExemptDiscount(cashierOperationsMap);
            // Combines the no-tax net sales, the tax-exempt net sales and the tax-exempt discount.
            NoTaxSales = new NoTaxSales(noTaxNetSales, taxExemptNetSales, taxExDiscount);
            var nTaxDiscount = new NeverTaxDiscount(cashierOperationsMap);
            var nTaxManager = new NeverTaxManager(cashierOperationsMap);
            var nTaxCrew = new NeverTaxCrew(cashierOperationsMap);
            var nTaxRefunds = new NeverTaxRefund(cashierOperationsMap);
            var nTaxSales = new NeverTaxSales(cashierOperationsMap);
            // Besides the never-tax sales, refunds and discounts, this figure takes the gift
            // certificate and gift card sales.
            NonTaxableSales = new NonTaxableSales(
                nTaxSales.Totals,
                nTaxRefunds,
                nTaxDiscount,
                nTaxManager,
                nTaxCrew,
                GiftCertificatesSold,
                GiftCardsSold);
            // TaxableSalesAmount is built from the total net sales together with the two non-taxed
            // figures just assigned.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
            var totalFeeTax = new TotalFeeTax(cashierOperationsMap);
            // Reuses the totalCash and depositCashTotalsAmount locals built earlier, plus the
            // total fee tax.
            TaxableSalesTax = new TaxableSalesTax(totalCash, depositCashTotalsAmount, totalFeeTax);
            CashSkims = new CashSkims(cashierOperationsMap);

            // The currency name comes from the node configuration, while the tax list comes from
            // the common configuration.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

            // Needs TenderAnalysis for six of its inputs, and also CashTransferIn and
            // CashTransferOut, so all of these must be assigned before this call.
            ComputedCash = new ComputedCash(
                Readings,
                Overrings,
                CashRefunds,
                TenderAnalysis.GiftCardRedeem,
                TenderAnalysis.CashlessSales,
                CashTransferIn,
                CashTransferOut,
                TenderAnalysis.BillableSales,
                TenderAnalysis.GiftCertificates,
                TenderAnalysis.GiftBooks,
                TenderAnalysis.DeliverySales);
            // Uses the CashSkims assigned above, so that assignment must precede this one; the
            // other inputs are ComputedCash and the initial float and US cash from TenderAnalysis.
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);
            TotalDeposits = new TotalDeposit(cashierOperationsMap);
            TotalFee = new TotalFee(cashierOperationsMap);

            // The session map is passed as both of the last two arguments.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, cashierOperationsMap, cashierOperationsMap);
        }
    }
}
