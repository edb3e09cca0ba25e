/*
 * Populates an end-of-day, store-wide cashier report view model from a compose context. FillFrom
 * runs the base population first, then wraps the context in an XmlRootMapper and takes four maps
 * from it: a cash POS map, a product-mix root map, a product-mix POS map and a tender map. Each
 * report section is built as an object from those maps, and many sections take earlier sections as
 * inputs, so the assignment order inside FillFrom is a dependency order. Tax types and the foreign
 * currency name come from the context's configs rather than from the maps.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;

using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    /// <summary>
    /// Adds store-wide sections to those CashierViewModel provides; sections assigned in FillFrom
    /// but not declared here are inherited members.
    /// </summary>
    public class EndDayStoreWideViewModel : CashierViewModel
    {
        /// <summary>
        /// Declared with new, so it hides the base Pod: code holding a CashierViewModel reference
        /// sees the base property, not this one.
        /// </summary>
        public new Pod Pod { get; private set; }
        public PosOffline PosOffline { get; private set; }
        public PosLogged PosLogged { get; private set; }

        public PointsOfSale PosStatus { get; private set; }
        public override void FillFrom(ComposeContext context)
        {
            // The base population runs first, so wherever the assignments below set an inherited
            // property, their values are the ones left.
            base.FillFrom(context);
            var mapper = new XmlRootMapper(context);
            ICashPosMap pos = mapper.CashRoot().Pos();
            IProductMixRootMap pmRoot = mapper.ProductMixRoot();
            IProductMixPosMap pmPos = mapper.ProductMixRoot().Pos();
            ITenderMap teMap = pos.CashDetails().Tender();

            Pod = new Pod(mapper.CashRoot());
            PosOffline = new PosOffline(pos);
            PosLogged = new PosLogged(pos);
            PosStatus = new PointsOfSale(pos);

            // TenderAnalysis must exist before ComputedCash and ExpectedCash are built, because
            // both read several of its members.
            TenderAnalysis = new TenderAnalysis(teMap);

            // Readings takes only the POS entries selected by WherePosLogged, while most other
            // sections take the full pos map.
            Readings = new Readings(pos.WherePosLogged());
            Overrings = new Overrings(pos);
            CashlessRefunds = new CashlessRefunds(pos);
            // CashRefunds reuses the CashlessRefunds instance built on the line before, so that
            // assignment must stay ahead of this one.
            CashRefunds = new CashRefunds(new TotalRefunds(pos),
                CashlessRefunds, new CashOut(pos), new TransferOutRefund(pos));
            OtherReceipts = new OtherReceipts(pos);
            GiftCertificatesSold = new GiftCertificatesSold(new GiftCertificateSales(pmRoot),
                                                                  new GiftCertificateRefunds(pmRoot));
            GiftCardsSold = new GiftCardsSold(new GiftCardSales(pmRoot),
                                                    new GiftCardRefunds(pmRoot));

            CashTransferIn = new CashTransferIn(pos);
            CashTransferOut = new CashTransferOut(pos);

            IEnumerable<TaxType> aux = TaxConfig.GetTaxesList(context.CommomConfig);
            // The eat-in share counts only SaleType.EAT_IN. aux carries the configured tax types so
            // the share can be taxed.
            EatIn = new EatInTakeOutNetSales(new NetSales(pos, SaleType.EAT_IN), aux , new EatInTaxes(pos), new EatInTaxesRefunds(pos));
            // Combines the eat-in share built above with the eat-in counts from Overrings. Its
            // product card and certificate parts read the product-mix root map, whereas the
            // take-out and drive-thru parts read the product-mix POS map.
            EatInNetSales = new EatInNetSales(EatIn, new EatInDiscard(pos),
                                              Overrings.EatinTotalCount, new EatInFee(pos), new EatInDeposit(pos), new EatInProductCard(pmRoot), new EatInProductCardRefund(pmRoot), new EatInProductCertificate(pmRoot), new EatInProductCertificateRefund(pmRoot));


            // Take-out net sales counts both SaleType.TAKE_OUT and SaleType.OTHER, so sales of
            // type OTHER fall on the take-out side of the split.
            TakeoutNetSales = new TakeOutNetSalesTotals(new EatInTakeOutNetSales(new NetSales(pos, SaleType.TAKE_OUT, SaleType.OTHER), aux, new TakeoutTaxes(pos), new TakeoutTaxesRefunds(pos)), 
                                                        Overrings.Takeout, 
                                                        new TakeOut(new TakeOutProductCard(pmPos),
                                                                    new TakeOutProductCardRefund(pmPos),
                                                                    new TakeOutProductCertificate(pmPos),
                                                                    new TakeOutProductCertificateRefund(pmPos),
                                                                    new TakeOutFee(pos), 
                                                                    new TakeOutDeposit(pos), 
                                                                    new TakeOutDiscard(pos)));                           

            // Built from sections that already exist, so Readings, Overrings, both refund
            // sections, OtherReceipts and both gift sections must be assigned before this line.
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts,
                                        GiftCertificatesSold, GiftCardsSold);
            
            NetSalesDriveThru = new NetSalesDriveThru(new DriveThruDiscard(pos),
                                                      new DriveThruCash(pos),
                                                      Overrings.Takeout, 
                                                      new DriveThruProductCard(pmPos),
                                                      new DriveThruProductCardRefund(pmPos),
                                                      new DriveThruProductCertificate(pmPos),
                                                      new DriveThruProductCertificateRefund(pmPos));
            // Takes NetSalesDriveThru as built just above, together with total cash and the
            // product card and certificate amounts and their refunds.
            PercentDThru = new PercentDriveThru(new TotalCash(pos), NetSalesDriveThru, new ProductCard(pmPos),
                new ProductCardRefund(pmPos), new ProductCertificate(pmPos),
                new ProductCertificateRefund(pmPos));

            Cars = new Cars(pos);

            BreakfastNetSales = new BreakfastNetSales(pos);

            // The cast picks which interface of GiftCertificatesSold the constructor receives.
            TotalNetSales = new TotalNetSales(new TotalCash(pos), new DepositCashTotalsAmount(pos),
                                                new FeeCashTotalsAmount(pos), (IGiftCertificatesSold) GiftCertificatesSold,
                                                GiftCardsSold);
            // Relates BreakfastNetSales.Amount to TotalNetSales, so both must be built before this
            // line.
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);

            NonProductsSales = new NonProductsSales(pos);
            // Product sales are derived from TotalNetSales and NonProductsSales.
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

            CashSkims = new CashSkims(pos);
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

            // Gathers readings, overrings, cash refunds, transfers and several tender amounts.
            // ExpectedCash then builds on the result with the initial float, skims and US cash
            // tenders.
            ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem,
                TenderAnalysis.CashlessSales,
                CashTransferIn, CashTransferOut,
                TenderAnalysis.BillableSales,
                TenderAnalysis.GiftCertificates, TenderAnalysis.GiftBooks,
                TenderAnalysis.DeliverySales);
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);

            Waste = new Waste(pos);
            Promo = new Promo(pos);
            ManagerMealDiscount = new ManagerMealDiscount(pos);
            EmployeeMealDiscount = new EmployeeMealDiscount(pos);
            AmountDiscount = new AmountDiscount(pos);
            Reduction = new Reduction(pos);
            DrawerOpens = new DrawerOpens(pos);

            // Pairs each sale total with its refund amount, for both no-taxable and tax-exempt
            // sales, and adds the tax-exempt discount.
            NoTaxSales = new NoTaxSales(new NoTaxNetSales(new NoTaxableSaleOperation(pos).Totals,
                                                          new NoTaxRefunds(pos).Amount),
                                        new TaxExemptNetSales(new TaxExemptSale(pos).Totals,
                                                              new TaxExemptRefund(pos).Amount),
                                        new TaxExemptDiscount(pos));


            // Never-taxed sales also take the gift certificate and gift card sections.
            NonTaxableSales = new NonTaxableSales(new NeverTaxSales(pos).Totals, new NeverTaxRefund(pos),
                                                  new NeverTaxDiscount(pos), new NeverTaxManager(pos),
                                                  new NeverTaxCrew(pos), GiftCertificatesSold,
                                                  GiftCardsSold);
            // Built from total net sales together with both non-taxable groups assigned above.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
            TaxableSalesTax = new TaxableSalesTax(new TotalCash(pos),new DepositCashTotalsAmount(pos), new TotalFeeTax(pos));

            Reduction = new Reduction(pos);
            DrawerOpens = new DrawerOpens(pos);

            // Receives the pos map twice, as two separate arguments, beside the Overrings total
            // count and total net sales.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, pos, pos);
            TotalFee = new TotalFee(pos);
            TotalDeposits = new TotalDeposit(pos);

            // The last section to be built; it relates TakeoutNetSales to TotalNetSales.
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
        }
    }
}
