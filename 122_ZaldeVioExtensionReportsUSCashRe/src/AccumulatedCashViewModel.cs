/*
 * Fills the accumulated cash report from a compose context, after the base cashier view model has
 * filled its own part. One mapper over the context gives the cash data and the product mix data.
 * Raw report lines are built straight from one of these sources. Derived lines take objects that
 * were built earlier as constructor arguments, so the order of the statements is also the order of
 * their dependencies. The tax list and the foreign currency name come from the context's
 * configuration, not from the report data.
 */
#region Usings

using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.AccumulatedCash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;
using Readings = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.AccumulatedCash.Readings;

#endregion

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
	/// <summary>
	/// Cashier view model for the accumulated cash report. The properties it sets are assigned in
	/// FillFrom, so they are not filled until that method runs.
	/// </summary>
	public class AccumulatedCashViewModel : CashierViewModel
	{
		public override void FillFrom(ComposeContext context)
		{
			// Runs the base cashier fill before any accumulated cash property is set.
			base.FillFrom(context);
			// This single mapper supplies both the cash root and the product mix root that every
			// line below reads.
			var root = new XmlRootMapper(context);
			var sourceObject = root.CashRoot().Pos();
			// Product mix is read at two levels: the root feeds the gift certificate and gift card
			// family groups, and its Pos node feeds the product card and certificate lines.
			var productMixSource = root.ProductMixRoot();
			var productMixSourceObject = root.ProductMixRoot().Pos();
			// Built first because ComputedCash and ExpectedCash further down read several of its
			// members, such as GiftCardRedeem, CashlessSales, InitialFloat and CashUS.
			TenderAnalysis = new TenderAnalysis(sourceObject.CashDetails().Tender(), 0.00m);
			Readings = new Readings(sourceObject);
			Overrings = new Overrings(sourceObject);
			CashlessRefunds = new CashlessRefunds(sourceObject);
			var totalRefunds = new TotalRefunds(sourceObject);
			var cashOut = new CashOut(sourceObject);
			var transferOutRefund = new TransferOutRefund(sourceObject);
			// Combines the refund pieces built just above. CashlessRefunds is both a property and
			// an input here, and GrossSales reuses it later.
			CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);
			OtherReceipts = new OtherReceipts(sourceObject);
			var gcSoldFamlyGroup = new GiftCertificateSales(productMixSource);
			var gcRefundedFamilyGroup = new GiftCertificateRefunds(productMixSource);
			// Pairs the sold and refunded gift certificate family groups. TotalNetSales,
			// GrossSales and NonTaxableSales take this result as input, so it has to stay above
			// them.
			GiftCertificatesSold = new GiftCertificatesSold(gcSoldFamlyGroup, gcRefundedFamilyGroup);
			var giftCardSales = new GiftCardSales(productMixSource);
			var giftCardRefunds = new GiftCardRefunds(productMixSource);
			GiftCardsSold = new GiftCardsSold(giftCardSales, giftCardRefunds);
			ManagerMealDiscount = new ManagerMealDiscount(sourceObject);
			EmployeeMealDiscount = new EmployeeMealDiscount(sourceObject);
			AmountDiscount = new AmountDiscount(sourceObject);
			Promo = new Promo(sourceObject);
			Waste = new Waste(sourceObject);
			Reduction = new Reduction(sourceObject);

			DrawerOpens = new DrawerOpens(sourceObject);
			var driveCashTender = new DriveThruCash(sourceObject);
			var driveThruDiscard = new DriveThruDiscard(sourceObject);
			var pcProductMix = new DriveThruProductCard(productMixSourceObject);
			var pcProductMixRefund = new DriveThruProductCardRefund(productMixSourceObject);
			var certProductMix = new DriveThruProductCertificate(productMixSourceObject);
			var certProductMixRefund = new DriveThruProductCertificateRefund(productMixSourceObject);
			// Reads Overrings.Takeout, so Overrings must already be built. The product card and
			// certificate lines come from the product mix Pos node, while discard and cash tender
			// come from the cash source.
			NetSalesDriveThru = new NetSalesDriveThru(driveThruDiscard, driveCashTender, Overrings.Takeout,
			                                          pcProductMix, pcProductMixRefund, certProductMix,
											          certProductMixRefund);
			var productCard = new ProductCard(productMixSourceObject);
			var productCardRefund = new ProductCardRefund(productMixSourceObject);
			var productCertificate = new ProductCertificate(productMixSourceObject);
			var productCertificateRefund = new ProductCertificateRefund(productMixSourceObject);

			var totalCash = new TotalCash(sourceObject);
			// Needs totalCash and the drive-thru net sales built above; the same totalCash
			// instance is reused by TotalNetSales and TaxableSalesTax.
			PercentDThru = new PercentDriveThru(totalCash, NetSalesDriveThru, productCard, productCardRefund,
                                                productCertificate, productCertificateRefund);
            Cars = new Cars(sourceObject);
			BreakfastNetSales = new BreakfastNetSales(sourceObject);
			var feeCashTotalsAmount = new FeeCashTotalsAmount(sourceObject);
			var depositCashTotalsAmount = new DepositCashTotalsAmount(sourceObject);
			// Central total: PercentBFast, PercentTakeOut, ProductSales, TaxableSalesAmount and
			// TotalTcAc all take it as input, so they must stay below this line.
			TotalNetSales = new TotalNetSales(totalCash, depositCashTotalsAmount, feeCashTotalsAmount
			                                      , GiftCertificatesSold,
			                                      GiftCardsSold);
			// Takes only the Amount of the breakfast line, not the whole object.
			PercentBFast = new PercentBreakfast(BreakfastNetSales.Amount, TotalNetSales);
			
			CashTransferIn = new CashTransferIn(sourceObject);
			CashTransferOut = new CashTransferOut(sourceObject);

			// One tax list from the common config is shared by the eat-in and the takeout net
			// sales objects.
			var taxList = TaxConfig.GetTaxesList(context.CommomConfig);

			var eatinTaxes = new EatInTaxes(sourceObject);
			var eatinTaxesRefunds = new EatInTaxesRefunds(sourceObject);
			var eatinNetSales = new NetSales(sourceObject, SaleType.EAT_IN);
			EatIn = new EatInTakeOutNetSales(eatinNetSales, taxList, eatinTaxes, eatinTaxesRefunds);

			// These three values only feed EatInNetSales.
			var eatInDiscard = new EatInDiscard(sourceObject);
			var eatInFee = new EatInFee(sourceObject);
			var eatInDeposit = new EatInDeposit(sourceObject);

			var eatInProductCard =new EatInProductCard(productMixSourceObject);
			var eatInProductCardRefund =new EatInProductCardRefund(productMixSourceObject);
			var eatInProductCertificate = new EatInProductCertificate(productMixSourceObject);
			var eatInProductCertificateRefund = new EatInProductCertificateRefund(productMixSourceObject);

			// Combines the tax-adjusted eat-in net sales with the eat-in overring count and the
			// eat-in product card, certificate, fee, deposit and discard lines.
			EatInNetSales = new EatInNetSales(EatIn, eatInDiscard, Overrings.EatinTotalCount,
			                                  eatInFee, eatInDeposit, eatInProductCard, eatInProductCardRefund,
			                                  eatInProductCertificate,  eatInProductCertificateRefund);

			var taxes = new TakeoutTaxes(sourceObject);
			var taxesRefunds = new TakeoutTaxesRefunds(sourceObject);
			// Takeout net sales cover both TAKE_OUT and OTHER sale types, so OTHER sales are
			// counted on the takeout side rather than with eat-in.
			var netSales = new NetSales(sourceObject, SaleType.TAKE_OUT, SaleType.OTHER);
			var eatInTakeOutNetSales = new EatInTakeOutNetSales(netSales, taxList, taxes, taxesRefunds);

            var takeOutProductCard = new TakeOutProductCard(productMixSourceObject);
			var takeOutProductCardRefund = new TakeOutProductCardRefund(productMixSourceObject);
			var takeOutProductCertificate = new TakeOutProductCertificate(productMixSourceObject);
			var takeOutProductCertificateRefund = new TakeOutProductCertificateRefund(productMixSourceObject);
			var takeOutFee = new TakeOutFee(sourceObject);
			var takeOutDeposit = new TakeOutDeposit(sourceObject);
			var takeOutDiscard = new TakeOutDiscard(sourceObject);
			var TakeOut = new TakeOut(takeOutProductCard, takeOutProductCardRefund, takeOutProductCertificate,
							       takeOutProductCertificateRefund, takeOutFee, takeOutDeposit, takeOutDiscard);

			// Merges the tax-adjusted takeout net sales, the takeout overrings and the takeout
			// adjustments gathered just above.
			TakeoutNetSales = new TakeOutNetSalesTotals(eatInTakeOutNetSales, Overrings.Takeout, TakeOut);
            PercentTakeOut = new PercentTakeOut(TotalNetSales, TakeoutNetSales);
			GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts,
			                            GiftCertificatesSold, GiftCardsSold);
			NonProductsSales = new NonProductsSales(sourceObject);
			ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

			var noTaxRefunds = new NoTaxRefunds(sourceObject);
			var noTaxNetSalesOperation = new NoTaxableSaleOperation(sourceObject);
			// No-tax and tax-exempt net sales are each built from sale totals and refund amounts,
			// then merged with the tax-exempt discount into NoTaxSales.
			var noTaxNetSales = new NoTaxNetSales(noTaxNetSalesOperation.Totals, noTaxRefunds.Amount, 0);
			var taxExemptRefund = new TaxExemptRefund(sourceObject);
			var taxExemptSale = new TaxExemptSale(sourceObject);
            var taxExemptNetSales = new TaxExemptNetSales(taxExemptSale.Totals, taxExemptRefund.Amount, 0);
			var taxExemptDiscount = new TaxExemptDiscount(sourceObject);
			NoTaxSales = new NoTaxSales(noTaxNetSales, taxExemptNetSales, taxExemptDiscount);

			var neverTaxDiscount = new NeverTaxDiscount(sourceObject);
			var neverTaxManager = new NeverTaxManager(sourceObject);
			var neverTaxCrew = new NeverTaxCrew(sourceObject);
			var neverTaxSales = new NeverTaxSales(sourceObject);
			var neverTaxRefund = new NeverTaxRefund(sourceObject);
			NonTaxableSales = new NonTaxableSales(neverTaxSales.Totals, neverTaxRefund, neverTaxDiscount,
			                                      neverTaxManager, neverTaxCrew, GiftCertificatesSold, GiftCardsSold);

			// Derived from TotalNetSales with the non-taxable and no-tax results as further
			// inputs, so all three must already be built.
			TaxableSalesAmount = new TaxableSalesAmount(TotalNetSales, NonTaxableSales, NoTaxSales);
			var totalFeeTax = new TotalFeeTax(sourceObject);
			TaxableSalesTax = new TaxableSalesTax(totalCash, depositCashTotalsAmount, totalFeeTax);

			CashSkims = new CashSkims(sourceObject);
			ForeignCurrencyName = ForeignCurrencyConfig.GetSelectedForeignCurrencyName(context.NodeConfig);

			// Draws on readings, overrings, refunds, cash transfers and several tender analysis
			// members. ExpectedCash below builds on this result, so this line must come before it.
			ComputedCash = new ComputedCash(Readings, Overrings, CashRefunds, TenderAnalysis.GiftCardRedeem,
			                                TenderAnalysis.CashlessSales, CashTransferIn, CashTransferOut,
			                                TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates,
			                                TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);

			ExpectedCash = new ExpectedCash(ComputedCash, TenderAnalysis.InitialFloat, CashSkims,
			                                TenderAnalysis.CashUS);
			TotalDeposits = new TotalDeposit(sourceObject);

			TotalFee = new TotalFee(sourceObject);
			// Uses the overring total count and TotalNetSales together with the cash source.
			TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, sourceObject, sourceObject);
		}
	}
}
