/*
 * Builds one cashier's drawer-change report figures from three inputs: a single operator session,
 * the shared product-mix data and the node that contains that session. FillFrom reduces the
 * session to its cashier id, name and login/logout times. It then constructs each figure from the
 * session mapper, the product-mix POS mapper, or a drive-thru slice of the POS data. Later figures
 * take earlier ones as constructor inputs, so the order of construction is a dependency chain. For
 * example, refunds and overrings feed gross and computed cash, total net sales feeds the
 * percentage and taxable figures, and computed cash feeds expected cash.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Framework;
using System.Collections.Generic;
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
    
    public partial class DrawerChangeViewModel
    {
        /// <summary>
        /// Per-cashier section of the report: FillFrom sets the identity properties declared here
        /// and the figure properties inherited from CashierViewModel.
        /// </summary>
        public class ViewModel : CashierViewModel
        {
            /// <summary>
            /// The identity properties are set only by FillFrom, and both times keep just the
            /// time-of-day part of the session's login and logout, so the date is dropped.
            /// </summary>
            public Time LoginTime { get; private set; }
            public Time LogoutTime { get; private set; }
            public int CashierId { get; private set; }
            public string CashierName { get; private set; }
            
            /// <summary>
            /// Must be called before any property is read, since every figure is built eagerly
            /// here; productMixRootMapper, taxList, reportConfig and printDate are the same for
            /// every cashier, while cashOperatorSessionMapper and cashPosMapper belong to this one
            /// session.
            /// </summary>
            public void FillFrom(IProductMixRootMap productMixRootMapper, IOperatorSessionMap cashOperatorSessionMapper, string foreignCurrencyName, IEnumerable<TaxType> taxList, ReportConfig reportConfig, PrintDate printDate, ICashPosMap cashPosMapper)
            {
                ReportConfig = reportConfig;
                PrintDate = printDate;
                // Collapses the session node into one OperatorSessionReduce value whose CashierId,
                // Name and Login/Logout feed the identity properties, and which is also passed
                // whole to every product card and certificate figure below.
                var operatorSession = cashOperatorSessionMapper.Reduce<OperatorSessionReduce>().Value;

                // Takes the drive-thru POS entries, then their operator sessions whose id equals
                // this cashier's id, so the drive-thru cash and discard figures count only this
                // cashier's drive-thru activity.
                var itemsInCurrentSession = cashPosMapper.WherePodshortEquals(PodShortType.DT).OperatorSession()
                                                                                                .WhereIdEquals(operatorSession.CashierId);
                // Tender details of this session feed TenderAnalysis, whose sub-figures (gift card
                // redeem, cashless sales, initial float, US cash and others) are read again by
                // ComputedCash and ExpectedCash at the end.
                var tenderMapper = cashOperatorSessionMapper.CashDetails().Tender();
                var productMixPosMapper = productMixRootMapper.Pos();
                LoginTime = (Time)operatorSession.Login.TimeOfDay;
                LogoutTime = (Time)operatorSession.Logout.TimeOfDay;
                CashierId = operatorSession.CashierId;
                CashierName = operatorSession.Name;
                LoginTime = (Time)operatorSession.Login.TimeOfDay;
                LogoutTime = (Time)operatorSession.Logout.TimeOfDay;
                CashierId = operatorSession.CashierId;
                CashierName = operatorSession.Name;
                ForeignCurrencyName = foreignCurrencyName;

                TenderAnalysis = new TenderAnalysis(tenderMapper, 0.00m);
                Readings = new Readings(cashOperatorSessionMapper);
                Overrings = new Overrings(cashOperatorSessionMapper);
                CashlessRefunds = new CashlessRefunds(cashOperatorSessionMapper);

                // Cash refunds combine total refunds, cash out and transfer-out refunds with
                // CashlessRefunds, so CashlessRefunds has to be assigned before this point.
                var totalRefunds = new TotalRefunds(cashOperatorSessionMapper);
                var cashOut = new CashOut(cashOperatorSessionMapper);
                var transferOutRefund = new TransferOutRefund(cashOperatorSessionMapper);
                this.CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);
                OtherReceipts = new OtherReceipts(cashOperatorSessionMapper);

                // Each gift figure pairs a sales and a refund figure from product-mix data, and
                // both results are reused later by TotalNetSales, NonTaxableSales and GrossSales.
                var soldGiftCertificate = new GiftCertificateSales(productMixRootMapper);
                var refundGiftCertificate = new GiftCertificateRefunds(productMixRootMapper);
                this.GiftCertificatesSold = new GiftCertificatesSold(soldGiftCertificate, refundGiftCertificate);

                var soldGiftCard = new GiftCardSales(productMixRootMapper);
                var refundGiftCard = new GiftCardRefunds(productMixRootMapper);
                this.GiftCardsSold = new GiftCardsSold(soldGiftCard, refundGiftCard);

                this.ManagerMealDiscount = new ManagerMealDiscount(cashOperatorSessionMapper);
                this.EmployeeMealDiscount = new EmployeeMealDiscount(cashOperatorSessionMapper);
                this.AmountDiscount = new AmountDiscount(cashOperatorSessionMapper);
                this.Promo = new Promo(cashOperatorSessionMapper);

                this.Waste = new Waste(cashOperatorSessionMapper);
                this.Reduction = new Reduction(cashOperatorSessionMapper);
                this.DrawerOpens = new DrawerOpens(cashOperatorSessionMapper);
                // Drive-thru net sales combine several inputs: the cash and discard figures from
                // the filtered drive-thru sessions, the takeout overrings, and the four drive-thru
                // product card/certificate figures.
                var driveThruCash = new DriveThruCash(itemsInCurrentSession);
                var driveThruDiscard = new DriveThruDiscard(itemsInCurrentSession);
                var driveThruProdCard = new DriveThruProductCard(productMixPosMapper, operatorSession);
                var driveThruProdCardRefund = new DriveThruProductCardRefund(productMixPosMapper, operatorSession);
                var driveThruProdCert = new DriveThruProductCertificate(productMixPosMapper, operatorSession);
                var driveThruProdCertRefund = new DriveThruProductCertificateRefund(productMixPosMapper, operatorSession);
                this.NetSalesDriveThru = new NetSalesDriveThru(driveThruDiscard, driveThruCash, Overrings.Takeout, driveThruProdCard, driveThruProdCardRefund, driveThruProdCert, driveThruProdCertRefund);
                // These whole-session product card and certificate totals, together with totalCash
                // and drive-thru net sales, give the drive-thru percentage.
                var totalProdCard = new TotalProductCard(productMixPosMapper, operatorSession);
                var totalProdCardRefund = new TotalProductCardRefund(productMixPosMapper, operatorSession);
                var totalProdCert = new TotalProductCertificate(productMixPosMapper, operatorSession);
                var totalProdCertRefund = new TotalProductCertificateRefund(productMixPosMapper, operatorSession);
                // The same totalCash instance is also passed to TotalNetSales and TaxableSalesTax.
                var totalCash = new TotalCash(cashOperatorSessionMapper);
                this.PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru, totalProdCard, totalProdCardRefund, totalProdCert, totalProdCertRefund);
                this.Cars = new Cars(cashOperatorSessionMapper);

                this.BreakfastNetSales = new BreakfastNetSales(cashOperatorSessionMapper);
                // Of these two cash totals, the deposit one goes to both TotalNetSales and
                // TaxableSalesTax, while the fee one goes only to TotalNetSales.
                var tcTotalCashSales = new FeeCashTotalsAmount(cashOperatorSessionMapper);
                var tcTotalQueqeSales = new DepositCashTotalsAmount(cashOperatorSessionMapper);
                
                this.TotalNetSales = new TotalNetSales(totalCash, tcTotalQueqeSales, tcTotalCashSales, GiftCertificatesSold, GiftCardsSold);

                // Breakfast share passes the breakfast amount itself rather than the figure
                // object, with TotalNetSales as the other input.
                this.PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);

                this.CashTransferIn = new CashTransferIn(cashOperatorSessionMapper);
                this.CashTransferOut = new CashTransferOut(cashOperatorSessionMapper);

                var taxes = new EatInTaxes(cashOperatorSessionMapper);
                var taxesRefunds = new EatInTaxesRefunds(cashOperatorSessionMapper);
                // Eat-in net sales use only SaleType.EAT_IN, while the take-out figure below
                // groups SaleType.OTHER with TAKE_OUT; each is then combined with the tax list and
                // its own taxes and tax refunds.
                var netSalesEatin = new NetSales(cashOperatorSessionMapper, SaleType.EAT_IN);
                this.EatIn = new EatInTakeOutNetSales(netSalesEatin, taxList, taxes, taxesRefunds);
                
                var eatInDiscard = new EatInDiscard(cashOperatorSessionMapper);
                var eatInFee = new EatInFee(cashOperatorSessionMapper);
                var eatInDeposit = new EatInDeposit(cashOperatorSessionMapper);
                var eatInProdCard = new EatInProductCard(productMixPosMapper, operatorSession);
                var eatInProdCardRefund = new EatInProductCardRefund(productMixPosMapper, operatorSession);
                var eatInProdCert = new EatInProductCertificate(productMixPosMapper, operatorSession);
                // The last input to EatInNetSales is the eat-in certificate refund figure, built
                // from the same arguments as the other eat-in product figures.
                var eatInProdCertRefund = new EatInProductCertificateRefund(productMixPosMapper, operatorSession);

                // Combines the taxed eat-in figure with the eat-in discard, fee, deposit, product
                // card and certificate figures and the eat-in overring count.
                this.EatInNetSales = new EatInNetSales(EatIn, eatInDiscard, Overrings.EatinTotalCount, eatInFee, eatInDeposit, eatInProdCard, eatInProdCardRefund, eatInProdCert, eatInProdCertRefund);
                
                var takeoutTaxes = new TakeoutTaxes(cashOperatorSessionMapper);
                var takeoutTaxesRefunds = new TakeoutTaxesRefunds(cashOperatorSessionMapper);
                var takeOutNetSales = new EatInTakeOutNetSales(new NetSales(cashOperatorSessionMapper, SaleType.OTHER, SaleType.TAKE_OUT), taxList, takeoutTaxes, takeoutTaxesRefunds);

                var takeOutProdCard = new TakeOutProductCard(productMixPosMapper, operatorSession);
                var takeOutProdCardRefunds = new TakeOutProductCardRefund(productMixPosMapper, operatorSession);
                var takeOutProdCert = new TakeOutProductCertificate(productMixPosMapper, operatorSession);
                var takeOutProdCertRefunds = new TakeOutProductCertificateRefund(productMixPosMapper, operatorSession);
                var takeOutFee = new TakeOutFee(cashOperatorSessionMapper);
                var takeOutDeposit = new TakeOutDeposit(cashOperatorSessionMapper);
                var takeOutDiscard = new TakeOutDiscard(cashOperatorSessionMapper);
                // Bundles the seven take-out adjustment figures so TakeOutNetSalesTotals can
                // combine them with the taxed take-out sales and the takeout overrings.
                var takeOut = new TakeOut(takeOutProdCard, takeOutProdCardRefunds, takeOutProdCert, takeOutProdCertRefunds, takeOutFee, takeOutDeposit, takeOutDiscard);

                this.TakeoutNetSales = new TakeOutNetSalesTotals(takeOutNetSales, Overrings.Takeout, takeOut);
                this.PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);

                // Gross sales read the readings, overrings, both refund figures, other receipts
                // and both gift figures, so all of these must already be assigned here.
                this.GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);
                this.NonProductsSales = new NonProductsSales(cashOperatorSessionMapper);
                // Product sales are derived from total net sales together with the non-product
                // sales figure.
                this.ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

                // The no-tax and tax-exempt net sales each take the totals of their sale operation
                // and the amount of their refund figure; with the exempt discount they form
                // NoTaxSales, which TaxableSalesAmount later combines with TotalNetSales and
                // NonTaxableSales.
                var noTaxRefund = new NoTaxRefunds(cashOperatorSessionMapper);
                var noTaxNetSales = new NoTaxNetSales((new NoTaxableSaleOperation(cashOperatorSessionMapper)).Totals, noTaxRefund.Amount, 0);
                var taxExemptionRefund = new TaxExemptRefund(cashOperatorSessionMapper);
                var taxExemptionNetSales = new TaxExemptNetSales((new TaxExemptSale(cashOperatorSessionMapper)).Totals, taxExemptionRefund.Amount, 0);
                var taxExemptionDiscount = new TaxExemptDiscount(cashOperatorSessionMapper);
                this.NoTaxSales = new NoTaxSales(noTaxNetSales, taxExemptionNetSales, taxExemptionDiscount);

                var neverTaxDiscounts = new NeverTaxDiscount(cashOperatorSessionMapper);
                var neverTaxManagers = new NeverTaxManager(cashOperatorSessionMapper);
                var neverTaxCrews = new NeverTaxCrew(cashOperatorSessionMapper);
                var neverTaxSalesReturns = new NeverTaxRefund(cashOperatorSessionMapper);
                var neverTaxSales = new NeverTaxSales(cashOperatorSessionMapper);
                // Starts from the never-tax sale totals and adds in returns, discount, manager and
                // crew figures plus the gift certificate and gift card sold figures.
                this.NonTaxableSales = new NonTaxableSales(neverTaxSales.Totals, neverTaxSalesReturns, neverTaxDiscounts, neverTaxManagers, neverTaxCrews, GiftCertificatesSold, GiftCardsSold);

                this.TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
                var taxTotalFee = new TotalFeeTax(cashOperatorSessionMapper);
                this.TaxableSalesTax = new TaxableSalesTax(totalCash, tcTotalQueqeSales, taxTotalFee);
                this.CashSkims = new CashSkims(cashOperatorSessionMapper);
                // ComputedCash pulls several TenderAnalysis sub-figures along with transfers in
                // and out, and ExpectedCash then combines it with the initial float, skims and US
                // cash tender, so this order cannot be swapped.
                this.ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem, TenderAnalysis.CashlessSales, CashTransferIn, CashTransferOut, TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates, TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);
                this.ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims, TenderAnalysis.CashUS);
                this.TotalDeposits = new TotalDeposit(cashOperatorSessionMapper);
                this.TotalFee = new TotalFee(cashOperatorSessionMapper);
                // Receives the total overring count, total net sales and the session mapper, which
                // is passed for both of its last two parameters.
                this.TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, cashOperatorSessionMapper, cashOperatorSessionMapper);
            }
        }
    }
}
