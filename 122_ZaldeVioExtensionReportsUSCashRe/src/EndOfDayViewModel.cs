/*
 * Builds the end-of-day cashier report figures from one composed context. The context is wrapped
 * in an XmlRootMapper, which yields a cash POS map, a product-mix family map and a product-mix POS
 * map. Simple report items are built straight from these maps. Composite figures such as
 * TotalNetSales, GrossSales, ComputedCash and ExpectedCash are then built from items created
 * earlier. Assignment order therefore matters: each composite needs its inputs already in
 * properties or locals. The three maps and the tax list are shared across many items.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    public class EndOfDayViewModel : CashierViewModel
    {
        /// <summary>
        /// Runs the base fill first, then assigns the report properties below in dependency order,
        /// so moving a line above the items it reads breaks the chain.
        /// </summary>
        public override void FillFrom(ComposeContext context)
        {
            base.FillFrom(context);
            // One mapper per call. CashRoot().Pos() gives the map most items read.
            // ProductMixRoot() gives the family map used for gift sales, and its Pos() gives the
            // map used for product card and certificate items.
            var xmlRootMapper = new XmlRootMapper(context);
            ICashPosMap cashPosMap = xmlRootMapper.CashRoot().Pos();
            IProductMixRootMap families = xmlRootMapper.ProductMixRoot();
            IProductMixPosMap productPosMap = xmlRootMapper.ProductMixRoot().Pos();
            ITenderMap tenders = cashPosMap.CashDetails().Tender();
            // TenderAnalysis is needed early because ComputedCash and ExpectedCash at the end read
            // several of its members, including GiftCardRedeem, CashlessSales, InitialFloat and
            // CashUS.
            TenderAnalysis = new TenderAnalysis(tenders, 0.00m);
            Readings = new Readings(cashPosMap);
            // Overrings must be assigned before the drive-thru, eat-in, takeout, gross sales,
            // computed cash and TcAc figures, which read it or its Takeout, EatinTotalCount and
            // TotalCount members.
            Overrings = new Overrings(cashPosMap);
            CashlessRefunds = new CashlessRefunds(cashPosMap);
            var totalRefunds = new TotalRefunds(cashPosMap);
            var cashOutRefund = new CashOut(cashPosMap);
            var transferOutRefund = new TransferOutRefund(cashPosMap);
            // CashRefunds combines total refunds with the cashless, cash-out and transfer-out
            // items. CashlessRefunds is also passed separately to GrossSales.
            CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOutRefund, transferOutRefund);
            OtherReceipts = new OtherReceipts(cashPosMap);
            var sold = new GiftCertificateSales(families);
            var refunds = new GiftCertificateRefunds(families);
            // Gift certificates and gift cards each pair a sales item with a refund item from the
            // family map. Both results feed TotalNetSales, GrossSales and NonTaxableSales below.
            GiftCertificatesSold = new GiftCertificatesSold(sold, refunds);
            var giftCardsold = new GiftCardSales(families);
            var giftCardrefunds = new GiftCardRefunds(families);
            GiftCardsSold = new GiftCardsSold(giftCardsold, giftCardrefunds);
            ManagerMealDiscount = new ManagerMealDiscount(cashPosMap);
            EmployeeMealDiscount = new EmployeeMealDiscount(cashPosMap);
            AmountDiscount = new AmountDiscount(cashPosMap);
            Promo = new Promo(cashPosMap);
            Waste = new Waste(cashPosMap);
            Reduction = new Reduction(cashPosMap);
            DrawerOpens = new DrawerOpens(cashPosMap);
            var driveThru = new DriveThruCash(cashPosMap);
            var driveThroughDiscard = new DriveThruDiscard(cashPosMap);
            var prodCard = new DriveThruProductCard(productPosMap);
            var prodCardRefund = new DriveThruProductCardRefund(productPosMap);
            var prodCert = new DriveThruProductCertificate(productPosMap);
            var prodCertRefund = new DriveThruProductCertificateRefund(productPosMap);
            // Drive-thru net sales combine cash and discard from the cash map, Overrings.Takeout,
            // and four card or certificate items from the product POS map.
            NetSalesDriveThru = new NetSalesDriveThru(driveThroughDiscard, driveThru, Overrings.Takeout, 
                prodCard, prodCardRefund, prodCert, prodCertRefund);
            var prodCardTakeout = new ProductCard(productPosMap);
            var prodCardRefundTakeout = new ProductCardRefund(productPosMap);
            var prodCertTakeout = new ProductCertificate(productPosMap);
            var prodCertRefundTakeout = new ProductCertificateRefund(productPosMap);
            var totalCash = new TotalCash(cashPosMap);
            // The drive-thru percentage uses NetSalesDriveThru with totalCash and the takeout
            // product card and certificate items built just above.
            PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru, prodCardTakeout, prodCardRefundTakeout, 
                prodCertTakeout, prodCertRefundTakeout);
            Cars = new Cars(cashPosMap);
            BreakfastNetSales = new BreakfastNetSales(cashPosMap);
            var feeCashTotal = new FeeCashTotalsAmount(cashPosMap);
            var depositCashTotal = new DepositCashTotalsAmount(cashPosMap);
            // TotalNetSales is the shared base for the breakfast and takeout percentages,
            // ProductSales, TaxableSalesAmount and TotalTcAc, so it must be set before all of
            // them.
            TotalNetSales = new TotalNetSales(totalCash, depositCashTotal, feeCashTotal, GiftCertificatesSold,
                GiftCardsSold);
            // Only the Amount of BreakfastNetSales is passed here, not the item itself.
            PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);
            CashTransferIn = new CashTransferIn(cashPosMap);
            CashTransferOut = new CashTransferOut(cashPosMap);
            // The tax list comes from the common config, not the POS data. It is shared by the
            // eat-in and takeout net-sales items.
            IEnumerable<TaxType> taxes = TaxConfig.GetTaxesList(context.CommomConfig);
            var eatIn = new EatInTaxes(cashPosMap);
            var eatInRef = new EatInTaxesRefunds(cashPosMap);
            // Eat-in filters on SaleType.EAT_IN only. The takeout counterpart below passes
            // TAKE_OUT and OTHER together, so OTHER sales count as takeout.
            var eardInTacsSales = new NetSales(cashPosMap, SaleType.EAT_IN);
            EatIn = new EatInTakeOutNetSales(eardInTacsSales, taxes, eatIn, eatInRef);
            var eatDisc = new EatInDiscard(cashPosMap);
            var eatFees = new EatInFee(cashPosMap);
            var eatDep = new EatInDeposit(cashPosMap);
            var eatinProdCard = new EatInProductCard(productPosMap);
            var eatInProdCardRefund = new EatInProductCardRefund(productPosMap);
            var eatInProdCert = new EatInProductCertificate(productPosMap);
            var eatInProdCertRefund = new EatInProductCertificateRefund(productPosMap);
            // EatInNetSales adds discard, Overrings.EatinTotalCount, fees, deposits and product
            // card or certificate items on top of the tax-based EatIn figure.
            EatInNetSales = new EatInNetSales(EatIn, eatDisc, Overrings.EatinTotalCount, eatFees, eatDep, eatinProdCard,
                eatInProdCardRefund, eatInProdCert, eatInProdCertRefund);
            var taxOut = new TakeoutTaxes(cashPosMap);
            var taxOutRefund = new TakeoutTaxesRefunds(cashPosMap);
            var saleTypes = new NetSales(cashPosMap, SaleType.TAKE_OUT, SaleType.OTHER);
            var takeoutNetSales = new EatInTakeOutNetSales(saleTypes, taxes, taxOut, taxOutRefund);
            var taKeProdCard = new TakeOutProductCard(productPosMap);
            var taKeProdCardRefund = new TakeOutProductCardRefund(productPosMap);
            var taKeProdCert= new TakeOutProductCertificate(productPosMap);
            var taKeProdCertRefund = new TakeOutProductCertificateRefund(productPosMap);
            var taKeFees = new TakeOutFee(cashPosMap);
            var taKeDeposits = new TakeOutDeposit(cashPosMap);
            var takeDiscount = new TakeOutDiscard(cashPosMap);
            // TakeOut bundles the takeout card and certificate items, fees, deposits and discard.
            // TakeOutNetSalesTotals then receives them as one argument beside the tax-based net
            // sales and Overrings.Takeout.
            var takeOut = new TakeOut(taKeProdCard, taKeProdCardRefund, taKeProdCert, taKeProdCertRefund, taKeFees, taKeDeposits, takeDiscount);
            TakeoutNetSales = new TakeOutNetSalesTotals(takeoutNetSales, Overrings.Takeout, takeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
            // GrossSales reads only items already built above; no map is passed to it directly.
            GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts,
                GiftCertificatesSold, GiftCardsSold);
            NonProductsSales = new NonProductsSales(cashPosMap);
            ProductSales = new ProductSales(TotalNetSales, NonProductsSales);
            var noTaxRefunds = new NoTaxRefunds(cashPosMap);
            // For both no-tax and tax-exempt sales, the sales Totals is paired with the refund
            // Amount. The tax-exempt discount is passed as a third part.
            NoTaxSales = new NoTaxSales(new NoTaxNetSales(new NoTaxableSaleOperation(cashPosMap).Totals, noTaxRefunds.Amount),
                new TaxExemptNetSales(new TaxExemptSale(cashPosMap).Totals, new TaxExemptRefund(cashPosMap).Amount), new TaxExemptDiscount(cashPosMap));
            var neverTaxDiscount = new NeverTaxDiscount(cashPosMap);
            var neverTaxManager = new NeverTaxManager(cashPosMap);
            var neverTaxCrew = new NeverTaxCrew(cashPosMap);
            var neverTaxRefund = new NeverTaxRefund(cashPosMap);
            var neverTaxSales = new NeverTaxSales(cashPosMap);
            // NonTaxableSales also takes the gift certificate and gift card figures in addition to
            // the never-tax items.
            NonTaxableSales = new NonTaxableSales(neverTaxSales.Totals, neverTaxRefund, neverTaxDiscount,
                neverTaxManager, neverTaxCrew, GiftCertificatesSold, GiftCardsSold);
            // The taxable amount derives from TotalNetSales, NonTaxableSales and NoTaxSales. The
            // taxable tax is built separately from total cash, deposits and fee tax.
            TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
            var totalFee = new TotalFeeTax(cashPosMap);
            TaxableSalesTax = new TaxableSalesTax(totalCash, depositCashTotal, totalFee);
            CashSkims = new CashSkims(cashPosMap);
            // The currency name is read from the node config, while the tax list above comes from
            // the common config.
            ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);
            // ComputedCash draws on readings, overrings, refunds, transfers in and out, and
            // several tender members. ExpectedCash builds on it, so ComputedCash must come first.
            ComputedCash = new ComputedCash(Readings,
                    Overrings,
                    CashRefunds,
                    TenderAnalysis.GiftCardRedeem,
                    TenderAnalysis.CashlessSales,
                    CashTransferIn, CashTransferOut,
                    TenderAnalysis.BillableSales,
                    TenderAnalysis.GiftCertificates,
                    TenderAnalysis.GiftBooks,
                    TenderAnalysis.DeliverySales);
            ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);
            TotalDeposits = new TotalDeposit(cashPosMap);
            TotalFee = new TotalFee(cashPosMap);
            // TotalTcAc receives Overrings.TotalCount and TotalNetSales, plus cashPosMap in two
            // argument positions.
            TotalTcAc = new TotalTcAc(Overrings.TotalCount,
                TotalNetSales, cashPosMap, cashPosMap);
        }
    }
}
