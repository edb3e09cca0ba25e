/*
 * Builds the consolidated cash report's figures by reading the cash and product-mix nodes of a
 * compose context. FillFrom first lets the base class fill its part. It then wraps the context in
 * an XmlRootMapper and takes three sources from it: the cash POS node, the product mix root and
 * the product mix POS node. Each figure object is built from one of those sources or from figures
 * created earlier in the same method, so the order of the assignments matters. Tax and foreign
 * currency settings come from the context's configuration rather than from the XML nodes.
 */
namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    #region using Directives

    using System.Collections.Generic;
    using System.Linq;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;

    #endregion
    /// <summary>
    /// Helper class that manages consolidated cash report properties.
    /// </summary>
    /// <seealso cref="ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier.CashierViewModel" />
    public class ConsolidatedCashViewModel : CashierViewModel
    {
        #region Properties

        /// <summary>
        /// Pod, PosOffline and PosLogged have private setters, so only FillFrom assigns them; until
        /// it has run they stay null.
        /// </summary>
        public Pod Pod
        {
            get;
            private set;
        }

        public PosOffline PosOffline
        {
            get;
            private set;
        }

        public PosLogged PosLogged
        {
            get;
            private set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the data from context. XmlRoot is computed from context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void FillFrom(ComposeContext context)
        {
            // Invoke base class method
            base.FillFrom(context);

            // Create a new instance of the XML helper class, passing by the context
            XmlRootMapper xmlHelper = new XmlRootMapper(context);

            // As this report has Pos name from Cash, we calculate it in advance to avoid loses
            ICashPosMap cashPosMap = xmlHelper.CashRoot().Pos();

            // Get the Product Mix POS Node, to avoid loses
            IProductMixRootMap productMixRootMap = xmlHelper.ProductMixRoot();

            // Product Mix Pos entity
            IProductMixPosMap productMixPosMap = xmlHelper.ProductMixRoot().Pos();

            // Get the tenders list
            ITenderMap tenderMap = cashPosMap.CashDetails().Tender();

            // Create a new instance for each type of class
            Pod = new Pod(xmlHelper.CashRoot());
            // Pod reads the cash root, while PosOffline, PosLogged and most figures below read the
            // cash POS node taken from it.
            PosOffline = new PosOffline(cashPosMap);
            PosLogged = new PosLogged(cashPosMap);
            TenderAnalysis = new TenderAnalysis(tenderMap);
            Readings = new Readings(cashPosMap);
            Overrings = new Overrings(cashPosMap);
            CashlessRefunds = new CashlessRefunds(cashPosMap);
            // The refunds total, cash-out and transfer-out refund objects are kept only as locals.
            // They feed CashRefunds together with CashlessRefunds, which must already be assigned,
            // as it is on the line above.
            TotalRefunds cashRefundsTotal = new TotalRefunds(cashPosMap);
            CashOut cashReducCashout = new CashOut(cashPosMap);
            TransferOutRefund transferOutReducCashout = new TransferOutRefund(cashPosMap);
            CashRefunds = new CashRefunds(cashRefundsTotal, CashlessRefunds, cashReducCashout, transferOutReducCashout);
            OtherReceipts = new OtherReceipts(cashPosMap);
            // The gift certificate and gift card figures read the product mix root, not the cash
            // node. Each "sold" figure is built from one sales object and one refunds object.
            GiftCertificateSales gcSalesTotal = new GiftCertificateSales(productMixRootMap);
            GiftCertificateRefunds gcRefundsTotal = new GiftCertificateRefunds(productMixRootMap);
            GiftCertificatesSold = new GiftCertificatesSold(gcSalesTotal, gcRefundsTotal);
            GiftCardSales giftCardSales = new GiftCardSales(productMixRootMap);
            GiftCardRefunds giftCardRefundsTotal = new GiftCardRefunds(productMixRootMap);
            GiftCardsSold = new GiftCardsSold(giftCardSales, giftCardRefundsTotal);
            CashTransferIn = new CashTransferIn(cashPosMap);
            CashTransferOut = new CashTransferOut(cashPosMap);

            // Get the defined taxes
            IEnumerable<TaxType> taxes = TaxConfig.GetTaxesList(context.CommomConfig);

            // Create Eat in Taxes
            EatInTaxes taxesTotalEatIn = new EatInTaxes(cashPosMap);
            EatInTaxesRefunds taxesRefundEatIn = new EatInTaxesRefunds(cashPosMap);

            // Net Sales definitions
            NetSales grossSalesValues = new NetSales(cashPosMap, SaleType.EAT_IN);
            // EatIn combines eat-in gross sales with the configured tax list and the eat-in tax
            // and tax refund objects, so the tax list has to be read first.
            EatIn = new EatInTakeOutNetSales(grossSalesValues, taxes, taxesTotalEatIn, taxesRefundEatIn);
            EatInDiscard discardSalesEatIn = new EatInDiscard(cashPosMap);
            EatInFee feeSalesEatIn = new EatInFee(cashPosMap);
            EatInDeposit depositSalesEatIn = new EatInDeposit(cashPosMap);
            // The eat-in product card and certificate objects read the product mix root, whereas
            // the drive-thru and take-out equivalents further down read the product mix POS node.
            EatInProductCard prodCardEatIn = new EatInProductCard(productMixRootMap);
            EatInProductCardRefund prodCardRefundEatIn = new EatInProductCardRefund(productMixRootMap);
            EatInProductCertificate prodCertEatIn = new EatInProductCertificate(productMixRootMap);
            EatInProductCertificateRefund prodCertRefundEatIn = new EatInProductCertificateRefund(productMixRootMap);
            // EatInNetSales starts from EatIn and adds discards, fees, deposits and product card
            // and certificate sales and refunds. It also takes Overrings.EatinTotalCount, so
            // Overrings must be built before this line.
            EatInNetSales = new EatInNetSales(EatIn, discardSalesEatIn, Overrings.EatinTotalCount, feeSalesEatIn, depositSalesEatIn, prodCardEatIn, prodCardRefundEatIn, prodCertEatIn, prodCertRefundEatIn);

            // Create Takeout Taxes
            TakeoutTaxes taxesTotalTakeout = new TakeoutTaxes(cashPosMap);
            TakeoutTaxesRefunds taxesRefundTakeout = new TakeoutTaxesRefunds(cashPosMap);

            // Take-out gross sales pass both TAKE_OUT and OTHER sale types to NetSales, whereas
            // the eat-in figure passes only EAT_IN.
            NetSales grossSalesTakeout = new NetSales(cashPosMap, SaleType.TAKE_OUT, SaleType.OTHER);
            // netSalesTakeout stays a local until it feeds TakeoutNetSales at the end of the
            // method.
            EatInTakeOutNetSales netSalesTakeout = new EatInTakeOutNetSales(grossSalesTakeout, taxes, taxesTotalTakeout, taxesRefundTakeout);

            // From this point, all the data fetches extends from Eat In Gross Sales
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);

            // DriveThru
            DriveThruCash dthruCashReceipts = new DriveThruCash(cashPosMap);
            DriveThruDiscard dthruCashDiscard = new DriveThruDiscard(cashPosMap);
            DriveThruProductCard dthruProdCard = new DriveThruProductCard(productMixPosMap);
            DriveThruProductCardRefund dthruProdRefund = new DriveThruProductCardRefund(productMixPosMap);
            DriveThruProductCertificate dthruProdCert = new DriveThruProductCertificate(productMixPosMap);
            DriveThruProductCertificateRefund dthruProdCertRefund = new DriveThruProductCertificateRefund(productMixPosMap);
            // The drive-thru net sales use Overrings.Takeout as their overring input, the same
            // value later passed to TakeoutNetSales.
            NetSalesDriveThru = new NetSalesDriveThru(dthruCashDiscard, dthruCashReceipts, Overrings.Takeout, dthruProdCard, dthruProdRefund, dthruProdCert, dthruProdCertRefund);

            // Product Card
            ProductCard prodCardSimple = new ProductCard(productMixPosMap);
            ProductCardRefund prodCardRefundSimple = new ProductCardRefund(productMixPosMap);
            ProductCertificate prodCertSimple = new ProductCertificate(productMixPosMap);
            ProductCertificateRefund prodCertRefundSimple = new ProductCertificateRefund(productMixPosMap);
            TotalCash totalCash = new TotalCash(cashPosMap);
            // totalCash is built once and reused later by TotalNetSales and TaxableSalesTax.
            // PercentDThru relates it to NetSalesDriveThru, adjusted by the plain product card and
            // certificate sales and refunds.
            PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru, prodCardSimple, prodCardRefundSimple, prodCertSimple, prodCertRefundSimple);

            // Cars
            Cars = new Cars(cashPosMap);

            // Breakfast
            BreakfastNetSales = new BreakfastNetSales(cashPosMap);

            // Total Net Sales
            FeeCashTotalsAmount feeCashTotalAmount = new FeeCashTotalsAmount(cashPosMap);
            DepositCashTotalsAmount depositCashTotalAmount = new DepositCashTotalsAmount(cashPosMap);
            // TotalNetSales is built from total cash, the deposit and fee totals and both gift
            // figures. The breakfast percentage, ProductSales, TaxableSalesAmount, TotalTcAc and
            // PercentTakeOut all read it afterwards, so it must stay ahead of them.
            TotalNetSales = new TotalNetSales(totalCash, depositCashTotalAmount, feeCashTotalAmount, GiftCertificatesSold, GiftCardsSold);

            // Percent - Breafast
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);

            // NonProductsSales must exist before ProductSales, which subtracts or combines it with
            // TotalNetSales.
            NonProductsSales = new NonProductsSales(cashPosMap);

            // Product Sales
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

            // Cash Skims
            CashSkims = new CashSkims(cashPosMap);

            // The foreign currency name comes from NodeConfig, while the tax list above comes from
            // CommomConfig. The computed cash that follows needs Readings, Overrings, CashRefunds,
            // TenderAnalysis and both cash transfer figures to be set first. Expected cash then
            // needs ComputedCash itself.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

            // Calculated Cash
            ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem, TenderAnalysis.CashlessSales, CashTransferIn, CashTransferOut, TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates, TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);

            // Expected Cash
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);

            // Waste, promo and the discount counters are independent figures, each read directly
            // from the cash POS node.
            Waste = new Waste(cashPosMap);
            Promo = new Promo(cashPosMap);
            ManagerMealDiscount = new ManagerMealDiscount(cashPosMap);
            EmployeeMealDiscount = new EmployeeMealDiscount(cashPosMap);
            AmountDiscount = new AmountDiscount(cashPosMap);
            Reduction = new Reduction(cashPosMap);
            DrawerOpens = new DrawerOpens(cashPosMap);

            //-----------
            // No Tax data
            //-----------
            NoTaxRefunds noTaxRefunds = new NoTaxRefunds(cashPosMap);
            // The non-taxable sale operation and the tax-exempt sale below are built inline and
            // not kept. Only their Totals, paired with the matching refund Amount, reach the net
            // sales objects.
            NoTaxNetSales noTaxableNetSales = new NoTaxNetSales(new NoTaxableSaleOperation(cashPosMap).Totals, noTaxRefunds.Amount);
            TaxExemptRefund taxExemptRefunds = new TaxExemptRefund(cashPosMap);
            TaxExemptNetSales taxExemptNetSales = new TaxExemptNetSales(new TaxExemptSale(cashPosMap).Totals, taxExemptRefunds.Amount);
            TaxExemptDiscount taxExemptDiscount = new TaxExemptDiscount(cashPosMap);
            // NoTaxSales groups the no-tax net sales, tax-exempt net sales and tax-exempt
            // discount, and feeds TaxableSalesAmount.
            NoTaxSales = new NoTaxSales(noTaxableNetSales, taxExemptNetSales, taxExemptDiscount);

            //-----------
            // Taxable data
            //-----------
            NeverTaxDiscount neverTaxDiscount = new NeverTaxDiscount(cashPosMap);
            NeverTaxManager neverTaxManager = new NeverTaxManager(cashPosMap);
            NeverTaxCrew neverTaxCrew = new NeverTaxCrew(cashPosMap);
            NeverTaxRefund neverTaxRefund = new NeverTaxRefund(cashPosMap);
            NeverTaxSales neverTaxSales = new NeverTaxSales(cashPosMap);
            // NonTaxableSales receives neverTaxSales.Totals rather than the object itself. It also
            // takes the never-tax refund, discount, manager and crew figures and both gift
            // figures.
            NonTaxableSales = new NonTaxableSales(
                                                          neverTaxSales.Totals,
                                                          neverTaxRefund,
                                                          neverTaxDiscount,
                                                          neverTaxManager,
                                                          neverTaxCrew,
                                                          GiftCertificatesSold,
                                                          GiftCardsSold);

            // Taxable Sales and Fees
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
            TotalFeeTax totalFeeTax = new TotalFeeTax(cashPosMap);
            // TaxableSalesAmount above is derived from TotalNetSales less the non-taxable and
            // no-tax groups. TaxableSalesTax instead reads total cash and the deposit totals
            // together with the fee tax.
            TaxableSalesTax = new TaxableSalesTax(totalCash, depositCashTotalAmount, totalFeeTax);

            Reduction = new Reduction(cashPosMap);
            DrawerOpens = new DrawerOpens(cashPosMap);
            // TotalTcAc takes Overrings.TotalCount and TotalNetSales, and the cash POS node in
            // both of its last two arguments.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, cashPosMap, cashPosMap);

            TotalFee = new TotalFee(cashPosMap);
            TotalDeposits = new TotalDeposit(cashPosMap);

            // Take Out Sales
            TakeOutProductCard takeoutProductCard = new TakeOutProductCard(productMixPosMap);
            TakeOutProductCardRefund takeoutProductCardRefund = new TakeOutProductCardRefund(productMixPosMap);
            TakeOutProductCertificate takeoutProductCertificate = new TakeOutProductCertificate(productMixPosMap);
            TakeOutProductCertificateRefund takeoutProductCertificateRefund = new TakeOutProductCertificateRefund(productMixPosMap);
            TakeOutFee takeoutFee = new TakeOutFee(cashPosMap);
            TakeOutDeposit takeoutDeposit = new TakeOutDeposit(cashPosMap);
            TakeOutDiscard takeoutDiscard = new TakeOutDiscard(cashPosMap);
            // TakeOut groups the take-out product card and certificate sales and refunds with the
            // fee, deposit and discard figures.
            TakeOut takeOut = new TakeOut(
                takeoutProductCard,
                takeoutProductCardRefund,
                takeoutProductCertificate,
                takeoutProductCertificateRefund,
                takeoutFee,
                takeoutDeposit,
                takeoutDiscard);
            // TakeoutNetSales combines the take-out net sales, Overrings.Takeout and the TakeOut
            // group. PercentTakeOut then relates it to TotalNetSales, which is why this pair comes
            // last.
            TakeoutNetSales = new TakeOutNetSalesTotals(netSalesTakeout, Overrings.Takeout, takeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
        }
        #endregion
    }
}
