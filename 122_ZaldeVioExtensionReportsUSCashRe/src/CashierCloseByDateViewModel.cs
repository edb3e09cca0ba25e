/*
 * Builds a per-cashier close report from the composed XML context. The outer FillFrom wraps the
 * context in XmlRootMapper and builds the shared inputs once: report config, print date, date and
 * time formats, the selected foreign currency name, the tax list and the product-mix root. It then
 * maps each operator session under the cash POS root to an inner ViewModel. The inner FillFrom
 * reads one session's reduced record and builds a chain of report figures from that session, its
 * parent POS node and the product-mix data. Many figures take earlier ones as inputs, so the order
 * of construction inside FillFrom matters.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;
using ZaldeVio.Framework;
// These stand both here and in Model.Cashier; this report takes the Product ones (operator session forms).
using EatInProductCard = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.EatInProductCard;
using EatInProductCardRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.EatInProductCardRefund;
using EatInProductCertificate = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.EatInProductCertificate;
using EatInProductCertificateRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.EatInProductCertificateRefund;
using TakeOutProductCard = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.TakeOutProductCard;
using TakeOutProductCardRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.TakeOutProductCardRefund;
using TakeOutProductCertificate = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.TakeOutProductCertificate;
using TakeOutProductCertificateRefund = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product.TakeOutProductCertificateRefund;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Report model for the whole period: one shared set of date/time formats plus one filled
    /// ViewModel per operator session found in the cash data.
    /// </summary>
    public class CashierCloseByDateViewModel : IViewModel
    {
        /// <summary>
        /// Built from the common config's date and time format values during FillFrom, so it stays
        /// null until FillFrom runs.
        /// </summary>
        public DateTimeFormats DateTimeFormats { get; set; }
        /// <summary>
        /// Only FillFrom assigns this, so it is null until FillFrom has run. After that it holds
        /// one entry per operator session node returned by the cash root.
        /// </summary>
        public IEnumerable<ViewModel> Cashiers { get; private set; }

        /// <summary>
        /// Reads everything from the context once and hands the same shared objects to every
        /// cashier entry, so per-cashier work does not reload the configuration.
        /// </summary>
        public void FillFrom(ComposeContext context)
        {
            // Every later root lookup (config, cash, product mix) goes through this one mapper
            // over the context.
            var xml = new XmlRootMapper(context);

            // A single ReportConfig, built from the config root and the cash root's POS node, is
            // reused by every cashier below.
            var reportConfig = new ReportConfig(xml.ConfigRoot(), xml.CashRoot().Pos());
            var printDate = new PrintDate(xml.CashRoot());
            this.DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            // Resolved once from the node config and copied onto each cashier as its
            // ForeignCurrencyName.
            var foreignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);
            var taxList = TaxConfig.GetTaxesList(context.CommomConfig);
            // The product-mix root is not narrowed per session here. Each cashier gets the same
            // root and filters it through its own operator-session data.
            var productMixRootMapper = xml.ProductMixRoot();
            // LINQ Select is deferred, so the inner view models are built when the returned
            // sequence is enumerated. Unless something caches the sequence, they are built again
            // on each enumeration.
            this.Cashiers =
                xml.CashRoot()
                    .Pos()
                    .OperatorSession()
                    .Reduce<IEnumerable<ViewModel>>(
                        (elements) =>
                            elements.Select(i =>
                            {
                                var viewModel = new ViewModel();
                                // i.Parent is the POS node that holds the session. The inner
                                // FillFrom narrows it to drive-thru sessions for the same cashier
                                // id.
                                viewModel.FillFrom(
                                    productMixRootMapper,
                                    new OperatorSessionNodeMapper(i),
                                    foreignCurrencyName,
                                    taxList,
                                    reportConfig,
                                    printDate,
                                    new CashPosNodeMapper(i.Parent));
                                return viewModel;
                            }));
        }


        /// <summary>
        /// Per-cashier entry. Most of the figures assigned in FillFrom, such as TenderAnalysis,
        /// Readings and TotalNetSales, are properties of the CashierViewModel base; this class adds
        /// the cashier's identity and login/logout times.
        /// </summary>
        public class ViewModel : CashierViewModel
        {
            /// <summary>
            /// Only the time-of-day part of the session's login and logout is kept, so the date
            /// portion does not appear on the entry.
            /// </summary>
            public Time LoginTime { get; private set; }
            public Time LogoutTime { get; private set; }
            public int CashierId { get; private set; }
            public string CashierName { get; private set; }

            /// <summary>
            /// Fills every figure for one operator session. Figures are built strictly in
            /// dependency order: for example, Overrings, CashlessRefunds, TotalNetSales and
            /// ComputedCash must exist before the objects that read them are constructed.
            /// </summary>
            public void FillFrom(IProductMixRootMap productMixRootMapper, IOperatorSessionMap cashOperatorSessionMapper, string foreignCurrencyName, IEnumerable<TaxType> taxList,
                ReportConfig reportConfig,
                PrintDate printDate,
                ICashPosMap cashPosMapper)
            {
                // The reduced session supplies the cashier id, name and login/logout. It is also
                // passed to every product-card and certificate figure so that product-mix data can
                // be tied to this session.
                var operatorSession = cashOperatorSessionMapper.Reduce<OperatorSessionReduce>().Value;
                //---- Containers
                var posCash =
                    cashPosMapper
                        .WherePodshortEquals(PodShortType.DT)
                        .OperatorSession()
                        .WhereIdEquals(operatorSession.CashierId);
                
                // Tender comes only from this session's cash details, not from the parent POS.
                var tender = cashOperatorSessionMapper.CashDetails().Tender();
                var familyGroupSource = productMixRootMapper.Pos();
                this.LoginTime = operatorSession.Login.TimeOfDay;
                this.LogoutTime = operatorSession.Logout.TimeOfDay;
                CashierId = operatorSession.CashierId;
                CashierName = operatorSession.Name;
                TenderAnalysis = new TenderAnalysis(tender, 0.00m);
                Readings = new Readings(cashOperatorSessionMapper);
                Overrings = new Overrings(cashOperatorSessionMapper);
                CashlessRefunds = new CashlessRefunds(cashOperatorSessionMapper);
                var totalRefunds = new TotalRefunds(cashOperatorSessionMapper);
                var cashOut = new CashOut(cashOperatorSessionMapper);
                var transferOutRefund = new TransferOutRefund(cashOperatorSessionMapper);
                // CashRefunds is composed from total refunds, the CashlessRefunds property
                // assigned just above, cash-out and transfer-out refunds. Moving this line above
                // that assignment would pass a stale or null value.
                CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);
                OtherReceipts = new OtherReceipts(cashOperatorSessionMapper);
                var giftCertificatesSold = new GiftCertificateSales(productMixRootMapper);
                var giftCertificatesRefund = new GiftCertificateRefunds(productMixRootMapper);
                // Gift certificate and gift card figures combine a sales and a refunds figure,
                // both read from the product-mix root rather than from the session mapper.
                GiftCertificatesSold = new GiftCertificatesSold(giftCertificatesSold, giftCertificatesRefund);
                var giftCardsSold = new GiftCardSales(productMixRootMapper);
                var giftCardsRefund = new GiftCardRefunds(productMixRootMapper);
                GiftCardsSold = new GiftCardsSold(giftCardsSold, giftCardsRefund);
                ManagerMealDiscount = new ManagerMealDiscount(cashOperatorSessionMapper);
                EmployeeMealDiscount = new EmployeeMealDiscount(cashOperatorSessionMapper);
                AmountDiscount = new AmountDiscount(cashOperatorSessionMapper);
                Promo = new Promo(cashOperatorSessionMapper);
                Waste = new Waste(cashOperatorSessionMapper);
                Reduction = new Reduction(cashOperatorSessionMapper);
                DrawerOpens = new DrawerOpens(cashOperatorSessionMapper);

                // posCash is the parent POS node filtered to the drive-thru pod (PodShortType.DT)
                // and then to operator sessions with this cashier's id. Drive-thru cash and
                // discard therefore cover only this cashier's drive-thru sessions.
                var driveThruCash = new DriveThruCash(posCash);
                var driveThruDiscard = new DriveThruDiscard(posCash);
                // Drive-thru product card and certificate figures read the product-mix POS data
                // and use the reduced session to match it to this cashier.
                var driveThruProductCard = new DriveThruProductCard(familyGroupSource, operatorSession);
                var driveThruProductCardRefund =  new DriveThruProductCardRefund(familyGroupSource, operatorSession);
                var driveThruProductCertificate =  new DriveThruProductCertificate(familyGroupSource, operatorSession);
                var driveThruProductCertificateRefund =  new DriveThruProductCertificateRefund(familyGroupSource, operatorSession);

                // Drive-thru net sales take Overrings.Takeout, so Overrings has to be assigned
                // before this line.
                NetSalesDriveThru = new NetSalesDriveThru(driveThruDiscard, driveThruCash, Overrings.Takeout, driveThruProductCard, driveThruProductCardRefund, driveThruProductCertificate, driveThruProductCertificateRefund);

                var totalProductCard =  new TotalProductCard(familyGroupSource, operatorSession);
                var totalProductCardRefund =  new TotalProductCardRefund(familyGroupSource, operatorSession);
                var totalProductCertificate =  new TotalProductCertificate(familyGroupSource, operatorSession);
                var totalProductCertificateRefund =  new TotalProductCertificateRefund(familyGroupSource, operatorSession);
                var totalCash = new TotalCash(cashOperatorSessionMapper);

                // The drive-thru percentage is measured against total cash adjusted by the
                // session-wide product card and certificate totals, not against TotalNetSales.
                PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru, totalProductCard, totalProductCardRefund, totalProductCertificate, totalProductCertificateRefund);
                Cars = new Cars(cashOperatorSessionMapper);
                BreakfastNetSales = new BreakfastNetSales(cashOperatorSessionMapper);
                var feeCashTotalsAmount = new FeeCashTotalsAmount(cashOperatorSessionMapper);
                var depositCashTotalsAmount = new DepositCashTotalsAmount(cashOperatorSessionMapper);
                // TotalNetSales is later an input to PercentBFast, PercentTakeOut, ProductSales,
                // TaxableSalesAmount and TotalTcAc, so it must be built before all of them.
                TotalNetSales = new TotalNetSales(totalCash, depositCashTotalsAmount, feeCashTotalsAmount, GiftCertificatesSold, GiftCardsSold);
                PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);
                CashTransferIn = new CashTransferIn(cashOperatorSessionMapper);
                CashTransferOut = new CashTransferOut(cashOperatorSessionMapper);
                var eatInTaxes = new EatInTaxes(cashOperatorSessionMapper);
                var eatInTaxesRefunds = new EatInTaxesRefunds(cashOperatorSessionMapper);
                // Eat-in net sales select only SaleType.EAT_IN, while the take-out side below
                // selects TAKE_OUT and OTHER. OTHER sales are therefore counted as take-out.
                var eatInAmount = new NetSales(cashOperatorSessionMapper, SaleType.EAT_IN);
                EatIn = new EatInTakeOutNetSales(eatInAmount, taxList, eatInTaxes, eatInTaxesRefunds);
                var eatInDiscard = new EatInDiscard(cashOperatorSessionMapper);
                var eatInFee = new EatInFee(cashOperatorSessionMapper);
                var eatInDeposit = new EatInDeposit(cashOperatorSessionMapper);
                var eatInProductCard = new EatInProductCard(familyGroupSource, operatorSession);
                var eatInProductCardRefund = new EatInProductCardRefund(familyGroupSource, operatorSession);
                var eatInProductCertificate = new EatInProductCertificate(familyGroupSource, operatorSession);
                var eatInProductCertificateRefund = new EatInProductCertificateRefund(familyGroupSource, operatorSession);
                // Eat-in totals combine the tax-adjusted eat-in sales, discards, the eat-in
                // overring count, fees, deposits and product card/certificate sales and refunds.
                EatInNetSales = new EatInNetSales(EatIn, eatInDiscard, Overrings.EatinTotalCount, eatInFee, eatInDeposit, eatInProductCard, eatInProductCardRefund, eatInProductCertificate, eatInProductCertificateRefund);

                var takeoutTaxes = new TakeoutTaxes(cashOperatorSessionMapper);
                var takeOutTaxesRefunds = new TakeoutTaxesRefunds(cashOperatorSessionMapper);
                var takeOutNetSales = new NetSales(cashOperatorSessionMapper, SaleType.TAKE_OUT, SaleType.OTHER);
                var takeOutNetSaleOperation = new EatInTakeOutNetSales(takeOutNetSales, taxList, takeoutTaxes, takeOutTaxesRefunds);
                var takeOutProductCard = new TakeOutProductCard(familyGroupSource, operatorSession);
                var takeOutProductCardRefund = new TakeOutProductCardRefund(familyGroupSource, operatorSession);
                var takeOutProductCertificate = new TakeOutProductCertificate(familyGroupSource, operatorSession);
                var takeOutProductCertificateRefund = new TakeOutProductCertificateRefund(familyGroupSource, operatorSession);
                var takeOutFee = new TakeOutFee(cashOperatorSessionMapper);
                var takeOutDeposit = new TakeOutDeposit(cashOperatorSessionMapper);
                var takeOutDiscard = new TakeOutDiscard(cashOperatorSessionMapper);
                var takeOut = new TakeOut(takeOutProductCard, takeOutProductCardRefund, takeOutProductCertificate, takeOutProductCertificateRefund, takeOutFee, takeOutDeposit, takeOutDiscard);
                // Take-out totals mirror the eat-in ones: the tax-adjusted net sales, the take-out
                // overrings, and the product, fee, deposit and discard figures grouped in TakeOut.
                TakeoutNetSales = new TakeOutNetSalesTotals(takeOutNetSaleOperation, Overrings.Takeout, takeOut);
                PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
                // GrossSales reuses the already-built readings, overrings, refunds, other receipts
                // and gift sales instead of reading the session again.
                GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);
                NonProductsSales = new NonProductsSales(cashOperatorSessionMapper);
                // Product sales are derived from TotalNetSales together with the non-product sales
                // figure.
                ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

                var notaxRefunds = new NoTaxRefunds(cashOperatorSessionMapper);
                var notTaxSales = new NoTaxableSaleOperation(cashOperatorSessionMapper);
                // No-tax net sales and tax-exempt net sales are both built from a sales figure's
                // Totals and a refund figure's Amount.
                var noTaxNetSales = new NoTaxNetSales(notTaxSales.Totals, notaxRefunds.Amount, 0);
                var taxExemptRefund = new TaxExemptRefund(cashOperatorSessionMapper);
                var taxExemptSales = new TaxExemptNetSales(new TaxExemptSale(cashOperatorSessionMapper).Totals, taxExemptRefund.Amount, 0);
                var taxExemptDiscount = new TaxExemptDiscount(cashOperatorSessionMapper);
                // NoTaxSales groups the no-tax net sales, the tax-exempt net sales and the
                // tax-exempt discount into one figure.
                NoTaxSales = new NoTaxSales(noTaxNetSales, taxExemptSales, taxExemptDiscount);

                var neverTaxDiscount = new NeverTaxDiscount(cashOperatorSessionMapper);
                var neverTaxManager = new NeverTaxManager(cashOperatorSessionMapper);
                var neverTaxCrew = new NeverTaxCrew(cashOperatorSessionMapper);
                var neverTaxRefund = new NeverTaxRefund(cashOperatorSessionMapper);
                var neverTaxSales = new NeverTaxSales(cashOperatorSessionMapper);
                // Non-taxable sales combine never-tax sales totals with never-tax refunds, the
                // discount, manager and crew figures, and the gift certificate and gift card
                // sales.
                NonTaxableSales = new NonTaxableSales(neverTaxSales.Totals, neverTaxRefund, neverTaxDiscount, neverTaxManager, neverTaxCrew, GiftCertificatesSold, GiftCardsSold);
                // The taxable amount is derived from TotalNetSales together with NonTaxableSales
                // and NoTaxSales, so all three must be built first.
                TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);

                var totalFeeTax = new TotalFeeTax(cashOperatorSessionMapper);
                // The taxable sales tax is built from total cash, deposit cash totals and the
                // total fee tax.
                TaxableSalesTax = new TaxableSalesTax(totalCash, depositCashTotalsAmount, totalFeeTax);
                CashSkims = new CashSkims(cashOperatorSessionMapper);
                // These three shared values are the same instances for every cashier, so changing
                // one object affects every entry.
                this.ForeignCurrencyName = foreignCurrencyName;
                ReportConfig = reportConfig;
                PrintDate = printDate;
                // ComputedCash combines the readings, overrings and refunds with the cash
                // transfers and several tender lines (gift card redeem, cashless, billable, gift
                // certificates, gift books, delivery).
                this.ComputedCash = new ComputedCash(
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
                // ExpectedCash depends on ComputedCash, so ComputedCash must be assigned first. It
                // then adds the initial float, the skims and the cash tender line.
                this.ExpectedCash = new ExpectedCash(
                    ComputedCash,
                    TenderAnalysis.InitialFloat,
                    CashSkims,
                    TenderAnalysis.CashUS);
                TotalDeposits = new TotalDeposit(cashOperatorSessionMapper);
                TotalFee = new TotalFee(cashOperatorSessionMapper);
                // TotalTcAc receives the session mapper twice, along with the total overring count
                // and TotalNetSales.
                TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, cashOperatorSessionMapper, cashOperatorSessionMapper);
            }
        }
    }
}
