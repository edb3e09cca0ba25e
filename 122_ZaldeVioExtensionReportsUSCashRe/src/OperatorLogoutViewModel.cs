/*
 * Fills a cashier report for the last operator session by pulling that session, the drive-thru POS
 * session and product-mix data from the cash XML, then building each report figure from them. Most
 * figures come straight from the operator session. Others are built from figures made earlier in
 * the same method: CashRefunds feeds GrossSales and ComputedCash, and TotalNetSales feeds the
 * percentage, product-sales and taxable-amount figures. So FillFrom must keep its assignment
 * order. Only FillFrom assigns the properties; the ones not declared here are inherited from
 * CashierViewModel.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout;
using ZaldeVio.Framework;
// These stand both here and in Model.Cashier; this report takes the OperatorLogout ones (operator session forms).
using EatInProductCard = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.EatInProductCard;
using EatInProductCardRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.EatInProductCardRefund;
using EatInProductCertificate = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.EatInProductCertificate;
using EatInProductCertificateRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.EatInProductCertificateRefund;
using TakeOutProductCard = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.TakeOutProductCard;
using TakeOutProductCardRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.TakeOutProductCardRefund;
using TakeOutProductCertificate = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.TakeOutProductCertificate;
using TakeOutProductCertificateRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.OperatorLogout.TakeOutProductCertificateRefund;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Adds the session's login and logout times and the cashier's id and name to the figures
    /// CashierViewModel already holds.
    /// </summary>
    public class OperatorLogoutViewModel : CashierViewModel
    {
        /// <summary>
        /// Time of day of the last operator session's login; the date part is dropped in FillFrom.
        /// </summary>
        public Time LoginTime { get; private set; }

        public Time LogoutTime { get; private set; }

        /// <summary>
        /// Id of the cashier in the last operator session, copied from that session.
        /// </summary>
        public int CashierId { get; private set; }

        public string CashierName { get; private set; }        

        /// <summary>
        /// Base fill runs first, then every figure is rebuilt from the context. Figures used as
        /// inputs must be assigned before the figures that use them, e.g. CashlessRefunds before
        /// CashRefunds, TotalNetSales before PercentBFast.
        /// </summary>
        public override void FillFrom(ComposeContext context)
        {
            base.FillFrom(context);

            // A single mapper serves all the sources below, so every figure reads the same
            // context.
            var xmlRootMapper = new XmlRootMapper(context);

            // Last operator session across the POS nodes, with no POD filter; most figures below
            // read from it.
            var operatorSessionSource = xmlRootMapper.CashRoot().Pos().OperatorSession().FindLastOperator();
            // Same lookup limited to POS nodes whose pod short type is DT; only DriveThruCash and
            // DriveThruDiscard use it.
            var operatorSessionDriveSource = xmlRootMapper.CashRoot().Pos().WherePodshortEquals(PodShortType.DT)
                                                .OperatorSession().FindLastOperator();
            // The product-mix root is used for gift certificates and gift cards. Its Pos level is
            // used, together with the session record, for product card and certificate figures.
            var productMixPos = xmlRootMapper.ProductMixRoot();
            var productMixPosSource = xmlRootMapper.ProductMixRoot().Pos();
            var tenderSource = operatorSessionSource.CashDetails().Tender();

            // Session record whose login, logout, cashier id and name fill the four properties
            // above. It also scopes the product-mix card and certificate figures.
            OperatorSession lastOperatorSession = new LastOperatorSession(operatorSessionSource).Value;

            // Only TimeOfDay is kept, so a session spanning midnight shows a logout time earlier
            // than its login time.
            LoginTime = lastOperatorSession.Login.TimeOfDay;
            LogoutTime = lastOperatorSession.Logout.TimeOfDay;
            CashierId = lastOperatorSession.CashierId;
            CashierName = lastOperatorSession.Name;

            TenderAnalysis = new TenderAnalysis(tenderSource, 0.00m);
            Readings = new Readings(operatorSessionSource);
            Overrings = new Overrings(operatorSessionSource);
            // Assigned before CashRefunds, which takes it as one of its four inputs along with
            // total refunds, the CashOut figure held in bankCheck, and transfer-out refunds.
            CashlessRefunds = new CashlessRefunds(operatorSessionSource);

            var totalRefunds = new TotalRefunds(operatorSessionSource);
            var bankCheck = new CashOut(operatorSessionSource);
            var transferOutRefunds = new TransferOutRefund(operatorSessionSource);
            CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, bankCheck, transferOutRefunds);
            OtherReceipts = new OtherReceipts(operatorSessionSource);
            var giftCertificateSales = new GiftCertificateSales(productMixPos);
            var giftCertificateRefunds = new GiftCertificateRefunds(productMixPos);
            // Combines product-mix sales and refunds. The result is reused by TotalNetSales,
            // GrossSales and NonTaxableSales, and the same holds for GiftCardsSold below.
            GiftCertificatesSold = new GiftCertificatesSold(giftCertificateSales, giftCertificateRefunds);
            var giftCardSales = new GiftCardSales(productMixPos);
            var giftCardRefunds = new GiftCardRefunds(productMixPos);
            GiftCardsSold = new GiftCardsSold(giftCardSales, giftCardRefunds);
            ManagerMealDiscount = new ManagerMealDiscount(operatorSessionSource);
            EmployeeMealDiscount = new EmployeeMealDiscount(operatorSessionSource);
            AmountDiscount = new AmountDiscount(operatorSessionSource);
            Promo = new Promo(operatorSessionSource);
            Waste = new Waste(operatorSessionSource);
            Reduction = new Reduction(operatorSessionSource);
            DrawerOpens = new DrawerOpens(operatorSessionSource);
            
            // Drive-thru cash and discards come from the DT-filtered session; the four drive-thru
            // card and certificate figures come from product mix.
            var driveThruTotalCash = new DriveThruCash(operatorSessionDriveSource);
            var driveThruDiscard = new DriveThruDiscard(operatorSessionDriveSource);
            var driveThruProductCard = new DriveThruProductCard(productMixPosSource, lastOperatorSession);
            var driveThruProductCardRefund = new DriveThruProductCardRefund(productMixPosSource, lastOperatorSession);
            var driveThruProductCertificate = new DriveThruProductCertificate(productMixPosSource, lastOperatorSession);
            var driveThruProductCertificateRefund = new DriveThruProductCertificateRefund(productMixPosSource, lastOperatorSession);
            
            // Takes the takeout overring figure, so Overrings must already be assigned.
            NetSalesDriveThru = new NetSalesDriveThru(driveThruDiscard, driveThruTotalCash, Overrings.Takeout,
                                                        driveThruProductCard, driveThruProductCardRefund,
                                                        driveThruProductCertificate,driveThruProductCertificateRefund);
            // Card and certificate totals with no drive-thru narrowing; together with totalCash
            // and NetSalesDriveThru they produce the drive-thru percentage.
            var productCardtenderAmountPrintOutAll = new TotalProductCard(productMixPosSource, lastOperatorSession);
            var prodCardRefundTendAmPrintOutAllShopType = new TotalProductCardRefund(productMixPosSource, lastOperatorSession);
            var productCertificateTenderAmountPrintOutAll = new TotalProductCertificate(productMixPosSource, lastOperatorSession);
            var prodCertRefundTendAmPrintOutAllShopType = new TotalProductCertificateRefund(productMixPosSource, lastOperatorSession);

            var totalCash = new TotalCash(operatorSessionSource);
            PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru,
                                                productCardtenderAmountPrintOutAll, prodCardRefundTendAmPrintOutAllShopType,
                                                productCertificateTenderAmountPrintOutAll,
                                                prodCertRefundTendAmPrintOutAllShopType);
            Cars = new Cars(operatorSessionSource);
            BreakfastNetSales = new BreakfastNetSales(operatorSessionSource);
            var cashTotalsFeeAmount = new FeeCashTotalsAmount(operatorSessionSource);
            var cashTotalsDepositAmount = new DepositCashTotalsAmount(operatorSessionSource);

            // Built from total cash, deposit and fee cash totals, and both gift figures.
            // PercentBFast, PercentTakeOut, ProductSales and TaxableSalesAmount all depend on it.
            TotalNetSales = new TotalNetSales(totalCash,
                                                cashTotalsDepositAmount, cashTotalsFeeAmount, GiftCertificatesSold, GiftCardsSold);
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);
            CashTransferIn = new CashTransferIn(operatorSessionSource);
            CashTransferOut = new CashTransferOut(operatorSessionSource);
            // Tax list comes from the common config and is shared by the eat-in and take-out net
            // sales figures.
            var taxList=TaxConfig.GetTaxesList(context.CommomConfig);
            var eatInTaxes = new EatInTaxes(operatorSessionSource);
            var refundEatInTaxes = new EatInTaxesRefunds(operatorSessionSource);
            // Net sales limited to EAT_IN; the take-out figure below passes TAKE_OUT and OTHER
            // together, so OTHER sales count as take-out.
            var netSales=new NetSales(operatorSessionSource, SaleType.EAT_IN);
            EatIn = new EatInTakeOutNetSales(netSales,
                                                taxList,
                                                eatInTaxes,
                                                refundEatInTaxes);

            var eatInDiscards = new EatInDiscard(operatorSessionSource);
            var eatInFee = new EatInFee(operatorSessionSource);
            var eatInDeposit = new EatInDeposit(operatorSessionSource);
            var eatInProductCard = new EatInProductCard(productMixPosSource, lastOperatorSession);
            var eatInProductCardRefund = new EatInProductCardRefund(productMixPosSource, lastOperatorSession);
            var eatInProductCertificate = new EatInProductCertificate(productMixPosSource, lastOperatorSession);
            var eatInProductCertificateRefund = new EatInProductCertificateRefund(productMixPosSource, lastOperatorSession);
            // Combines eat-in net sales after taxes with discards, the eat-in overring count,
            // fees, deposits and the eat-in card and certificate figures. These use the
            // OperatorLogout types chosen by the aliases at the top.
            EatInNetSales = new EatInNetSales(EatIn, eatInDiscards,Overrings.EatinTotalCount,eatInFee,eatInDeposit,
                                                eatInProductCard,eatInProductCardRefund,eatInProductCertificate,
                                                eatInProductCertificateRefund);
            var takeOutTaxes = new TakeoutTaxes(operatorSessionSource);
            var refundTakeOutTaxes = new TakeoutTaxesRefunds(operatorSessionSource);

            var netSalesTakeoutTaxes = new EatInTakeOutNetSales(
                                            new NetSales(operatorSessionSource,SaleType.TAKE_OUT,SaleType.OTHER), 
                                            taxList, takeOutTaxes, refundTakeOutTaxes);
            var takeOutProductCard = new TakeOutProductCard(productMixPosSource, lastOperatorSession);
            var takeOutProductCardRefund = new TakeOutProductCardRefund(productMixPosSource, lastOperatorSession);
            var takeOutProductCertificate = new TakeOutProductCertificate(productMixPosSource, lastOperatorSession);
            var takeOutProductCertificateRefund = new TakeOutProductCertificateRefund(productMixPosSource, lastOperatorSession);
            var takeOutFee = new TakeOutFee(operatorSessionSource);
            var takeOutDeposit = new TakeOutDeposit(operatorSessionSource);
            var takeOutDiscard = new TakeOutDiscard(operatorSessionSource);
            // Bundles the take-out card, certificate, fee, deposit and discard figures, which
            // TakeoutNetSales then joins with taxed net sales and takeout overrings.
            var takeOut = new TakeOut(takeOutProductCard, takeOutProductCardRefund, takeOutProductCertificate,
                                        takeOutProductCertificateRefund, takeOutFee,takeOutDeposit, takeOutDiscard);
            TakeoutNetSales = new TakeOutNetSalesTotals(netSalesTakeoutTaxes,
                                                    Overrings.Takeout, takeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
            // Uses Readings, Overrings, both refund figures, OtherReceipts and both gift figures,
            // so all of them must be set before this line.
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts,
                                        GiftCertificatesSold, GiftCardsSold);
            NonProductsSales = new NonProductsSales(operatorSessionSource);
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);
            var noTaxRefunds = new NoTaxRefunds(operatorSessionSource);
            // Built from the totals of the no-taxable sale operation and the amount of the no-tax
            // refunds; tax-exempt sales are built the same way from their own sale and refund
            // sources.
            var noTaxSales = new NoTaxNetSales(new NoTaxableSaleOperation(operatorSessionSource).Totals, noTaxRefunds.Amount, 0);

            var taxExemptRefunds = new TaxExemptRefund(operatorSessionSource);
            var taxExemptSales = new TaxExemptNetSales(new TaxExemptSale(operatorSessionSource).Totals, taxExemptRefunds.Amount, 0);
            var taxExemptDiscounts = new TaxExemptDiscount(operatorSessionSource);

            // Merges no-tax sales, tax-exempt sales and tax-exempt discounts into one figure.
            NoTaxSales = new NoTaxSales(noTaxSales, taxExemptSales, taxExemptDiscounts);
            var noTaxableSaleDisc = new NeverTaxDiscount(operatorSessionSource);
            var noTaxableSaleManager = new NeverTaxManager(operatorSessionSource);
            var noTaxableSalecrew = new NeverTaxCrew(operatorSessionSource);
            var noTaxableRefund = new NeverTaxRefund(operatorSessionSource);
            var noTaxableSales = new NeverTaxSales(operatorSessionSource);
            // Never-tax sales totals combined with never-tax refunds, the discount, manager and
            // crew figures, and both gift figures.
            NonTaxableSales = new NonTaxableSales(noTaxableSales.Totals, noTaxableRefund, noTaxableSaleDisc,
                                                    noTaxableSaleManager, noTaxableSalecrew,
                                                    GiftCertificatesSold, GiftCardsSold);
            // Taxable sales are derived from TotalNetSales together with the non-taxable and
            // no-tax figures built just above.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);

            var taxableSaleTax = new TotalFeeTax(operatorSessionSource);
            // Shares totalCash and the deposit cash totals with TotalNetSales, and adds the fee
            // tax from the session.
            TaxableSalesTax = new TaxableSalesTax(totalCash, cashTotalsDepositAmount, taxableSaleTax);
            CashSkims = new CashSkims(operatorSessionSource);
            // Currency name is read from the node config, not from the common config used for
            // taxes.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

            // Draws on several TenderAnalysis parts, so the TenderAnalysis built from the
            // session's tender data must already exist. Refunds and cash transfers in and out come
            // from the figures assigned earlier.
            ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem,
                                            TenderAnalysis.CashlessSales, CashTransferIn, CashTransferOut,
                                            TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates,
                                            TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);
            // Expected cash combines computed cash, the initial float from the tender data, cash
            // skims and US cash tenders.
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);

            TotalDeposits = new TotalDeposit(operatorSessionSource);
            TotalFee = new TotalFee(operatorSessionSource);
            // The operator session source is passed to TotalTcAc twice, along with the total
            // overring count and TotalNetSales.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, operatorSessionSource,
                                        operatorSessionSource);
        }
    }
}
