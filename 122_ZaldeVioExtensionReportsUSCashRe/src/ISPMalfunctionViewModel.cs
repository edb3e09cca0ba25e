/*
 * Builds the data for a cashier cash report by reading the cash and product-mix XML roots of a
 * ComposeContext and turning them into section objects. FillFrom gets the roots once and
 * constructs every section in sequence. Later sections take earlier ones as constructor arguments,
 * so the order of assignments is load-bearing. For example, CashlessRefunds must exist before
 * CashRefunds, TenderAnalysis and GrossSales, and Overrings before the eat-in, drive-thru and
 * take-out totals. Many values are kept only as locals that feed a section constructor.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.FamilyGroup;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
	/// <summary>
	/// Every section property has a private setter and is assigned only inside FillFrom, so all of
	/// them are null until FillFrom has run.
	/// </summary>
	public class ISPMalfunctionViewModel : IViewModel
	{
		public DateTimeFormats DateTimeFormats { get; private set; }
		public PrintDate PrintDate { get; private set; }
		public ReportConfig ReportConfig { get; private set; }

		#region Readings

		public IReadings Readings { get; private set; }
		public Overrings Overrings { get; private set; }
		public CashRefunds CashRefunds { get; private set; }
		public OtherReceipts OtherReceipts { get; private set; }
		public CashlessRefunds CashlessRefunds { get; private set; }

		#region Gift Certificates

		/// <summary>
		///     Gift certificates sold = (Gift certs products sold) + (Gift certs product refunds) = OneDollarGiftCertificatesSold
		///     + FiveDollarGiftCertificatesSold
		/// </summary>
		public IGiftCertificatesSold GiftCertificatesSold { get; private set; }

		public GiftCardsSold GiftCardsSold { get; private set; }

		#endregion

		#endregion

		#region Gross Sales

		public GrossSales GrossSales { get; private set; }

		#endregion

		#region Net Sales - Drive thru

		public NetSalesDriveThru NetSalesDriveThru { get; private set; }

		#endregion

		#region Discounts & Non Product Sales

		public Reduction Reduction { get; private set; }

		#endregion

		#region No Tax Sales Totals

		/// <summary>
		///     No Tax Sales = (No Tax Sales) + (No Tax Refund operation) + (Tax Exempt Sales) + (Tax Exempt Refunds) - Discounts
		///     (no tax) - Amount Discounts (no tax)
		/// </summary>
		public NoTaxSales NoTaxSales { get; private set; }

		#endregion

		public TaxableSalesTax TaxableSalesTax { get; private set; } 

		#region Net Sales Totals - Gift Certificates & Gift Cards

		public TotalNetSales TotalNetSales { get; private set; }

		#endregion

		public ProductSales ProductSales { get; private set; }

		#region Tender Analysis

		public ExpectedCash ExpectedCash { get; private set; }
		public TenderAnalysis TenderAnalysis { get; private set; }

		#endregion

		#region Net Sales Totals Bottom

		public EatInTakeOutNetSales EatIn { get; private set; }
		public EatInNetSales EatInNetSales { get; private set; }
		public TakeOutNetSalesTotals TakeoutNetSales { get; private set; }
		public TotalTcAc TotalTcAc { get; private set; }
		public NonProductsSales NonProductsSales { get; private set; }
		public BreakfastNetSales BreakfastNetSales { get; private set; }
		public Promo Promo { get; private set; }
		public ManagerMealDiscount ManagerMealDiscount { get; private set; }
		public EmployeeMealDiscount EmployeeMealDiscount { get; private set; }
		public AmountDiscount AmountDiscount { get; private set; }

		#endregion

		#region POS

		public Pod Pod { get; private set; }
		public PosOffline PosOffline { get; private set; }
		public PosLogged PosLogged { get; private set; }

		#endregion

		public TotalTax TotalTax { get; private set; }

		#region TEMP
		/// <summary>
		/// The per-denomination gift certificate totals are exposed as properties as well as being
		/// combined into GiftCertificatesSold during FillFrom.
		/// </summary>
		public GiftCertificatesSold OneDollarGiftCertificatesSold { get; private set; }
		public GiftCertificatesSold FiveDollarGiftCertificatesSold { get; private set; }
		public Registers Registers { get; private set; }
		#endregion

		/// <summary>
		/// Populates every section from the context in one pass; it has to be called before any
		/// property is read.
		/// </summary>
		public void FillFrom(ComposeContext context)
		{
			// The mapper supplies the config root, the cash root (and its Pos node) and the
			// product-mix root that every section below reads from.
			var root = new XmlRootMapper(context);

			// ReportConfig reads both the config root and the cash Pos node.
			ReportConfig = new ReportConfig(root.ConfigRoot(), root.CashRoot().Pos());
			PrintDate = new PrintDate(root.CashRoot());
			DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
			var pos = root.CashRoot().Pos();
            // The gift certificate, gift card and eat-in product readers take the product-mix root
            // itself, while the drive-thru and take-out product readers take its Pos node
            // (prodPos).
            var prodMixPos = root.ProductMixRoot();
            var prodPos = prodMixPos.Pos();
            // The tender node is only used to build TenderAnalysis.
            var tndr = pos.CashDetails().Tender();

            Registers = new Registers(pos);
            // Built early because CashRefunds, TenderAnalysis and GrossSales all take it as input.
            CashlessRefunds = new CashlessRefunds(pos);

            Readings = new Readings(pos);
			Overrings = new Overrings(pos);

			var totalRefunds = new TotalRefunds(pos);
			var cashOut = new CashOut(pos);
			var transferOutRefund = new TransferOutRefund(pos);
			// Cash refunds are composed from total refunds, cashless refunds, cash out and
			// transfer-out refunds; GrossSales and ComputedCash both reuse this object.
			CashRefunds = new CashRefunds(totalRefunds, CashlessRefunds, cashOut, transferOutRefund);

			OtherReceipts = new OtherReceipts(pos);
			// TenderAnalysis receives the cashless refund amount; its members (gift card redeem,
			// cashless, billable, delivery sales, initial float, US cash and others) feed
			// ComputedCash and ExpectedCash further down.
			TenderAnalysis = new TenderAnalysis(tndr, CashlessRefunds.Amount);

            // Each denomination is filtered by a one-element product code array, for sales and
            // refunds alike.
            const GiftCertificateProductCodes code = GiftCertificateProductCodes.GIFT_CERT_1_CODE;
            var sales1 = new GiftCertificateSales(prodMixPos, new[] { code });
            var refunds1 = new GiftCertificateRefunds(prodMixPos, new[] { code });
			
			OneDollarGiftCertificatesSold = new GiftCertificatesSold(sales1, refunds1);

            const GiftCertificateProductCodes code5 = GiftCertificateProductCodes.GIFT_CERT_5_CODE;
            var sales5 = new GiftCertificateSales(prodMixPos, new[] { code5});
            var refunds5 = new GiftCertificateRefunds(prodMixPos, new[] { code5 });
			
			FiveDollarGiftCertificatesSold = new GiftCertificatesSold(sales5, refunds5);

			// The combined total is what GrossSales and TotalNetSales receive, so both
			// denomination objects must be built first.
			GiftCertificatesSold = new TotalGiftCertificatesSold(OneDollarGiftCertificatesSold, FiveDollarGiftCertificatesSold);    

			var cardSales = new GiftCardSales(prodMixPos);
			var cardRefunds = new GiftCardRefunds(prodMixPos);

			GiftCardsSold = new GiftCardsSold(cardSales, cardRefunds);

			var cashTransferIn = new CashTransferIn(pos);
			var cashTransferOut = new CashTransferOut(pos);

			// One tax list from the common config is shared by the eat-in and take-out tax
			// calculations.
			var taxesConfig = TaxConfig.GetTaxesList(context.CommomConfig);

			var eatInTaxes = new EatInTaxes(pos);
			var eatInTaxesRefunds = new EatInTaxesRefunds(pos);
			// Eat-in net sales filter on EAT_IN only, whereas take-out (below) combines TAKE_OUT
			// and OTHER sale types.
			var eatInNetSalesTaxes = new NetSales(pos, SaleType.EAT_IN);
            
			EatIn = new EatInTakeOutNetSales(eatInNetSalesTaxes, taxesConfig, eatInTaxes, eatInTaxesRefunds);

			var eatInDiscard = new EatInDiscard(pos);
			var ediFeeAmount = new EatInFee(pos);
			var ediDepositAmount = new EatInDeposit(pos);

			var ediPrdCard = new EatInProductCard(prodMixPos);
			var ediPrdCardRefund = new EatInProductCardRefund(prodMixPos);

			var ediPrdCert = new EatInProductCertificate(prodMixPos);
			var ediPrdCertRefund = new EatInProductCertificateRefund(prodMixPos);

			// Eat-in net sales build on the eat-in tax totals together with the eat-in overring
			// count, fee, deposit, discard and product card/certificate sales and refunds.
			EatInNetSales = new EatInNetSales(EatIn, eatInDiscard, Overrings.EatinTotalCount, 
                ediFeeAmount, ediDepositAmount, ediPrdCard, 
                ediPrdCardRefund, ediPrdCert, ediPrdCertRefund);

			var takeoTaxes = new TakeoutTaxes(pos);
			var takeoTaxesRefunds = new TakeoutTaxesRefunds(pos);
			var tNetSales = new NetSales(pos, SaleType.TAKE_OUT, SaleType.OTHER);
			// Kept as a local until the take-out product, fee and deposit parts are ready for
			// TakeoutNetSales.
			var takeoutSalesTaxes = new EatInTakeOutNetSales(tNetSales, taxesConfig, takeoTaxes, takeoTaxesRefunds);

			GrossSales = new GrossSales(Readings, Overrings, CashRefunds, CashlessRefunds, OtherReceipts, GiftCertificatesSold, GiftCardsSold);

			var tDtCash = new DriveThruCash(pos);
			var tDtDiscard = new DriveThruDiscard(pos);

			var drdPrdCard = new DriveThruProductCard(prodPos);
			var drdPrdCardRefund = new DriveThruProductCardRefund(prodPos);

			var drdPrdCert = new DriveThruProductCertificate(prodPos);
			var drdPrdCertRefund = new DriveThruProductCertificateRefund(prodPos);

			// Drive-thru net sales take Overrings.Takeout as their overring input, the same value
			// later passed to TakeoutNetSales.
			NetSalesDriveThru = new NetSalesDriveThru(tDtDiscard, tDtCash, Overrings.Takeout, drdPrdCard,
                drdPrdCardRefund, drdPrdCert, drdPrdCertRefund);

			// This total cash value is shared by TotalNetSales and TaxableSalesTax.
			var tnTotal = new TotalCash(pos);
			
			BreakfastNetSales = new BreakfastNetSales(pos);
			var depositTot = new FeeCashTotalsAmount(pos);
			var ediDepTot = new DepositCashTotalsAmount(pos);
			TotalNetSales = new TotalNetSales(tnTotal, ediDepTot, depositTot, GiftCertificatesSold, GiftCardsSold);

			NonProductsSales = new NonProductsSales(pos);
			// Needs TotalNetSales and NonProductsSales, so both are assigned before this line.
			ProductSales = new ProductSales(TotalNetSales, NonProductsSales);

			var skims = new CashSkims(pos);
			// Computed cash combines readings, overrings, cash refunds, cash transfers in and out,
			// and several tender analysis values.
			var computedCash = new ComputedCash(Readings, Overrings, CashRefunds,
                TenderAnalysis.GiftCardRedeem, TenderAnalysis.CashlessSales, cashTransferIn, 
                cashTransferOut, TenderAnalysis.BillableSales, TenderAnalysis.GiftCertificates, TenderAnalysis.GiftBooks, TenderAnalysis.DeliverySales);
			// Expected cash adds the initial float, skims and US cash tender to the computed cash.
			ExpectedCash = new ExpectedCash(computedCash, TenderAnalysis.InitialFloat, skims, TenderAnalysis.CashUS);

			Promo = new Promo(pos);
			ManagerMealDiscount = new ManagerMealDiscount(pos);
			EmployeeMealDiscount = new EmployeeMealDiscount(pos);
			AmountDiscount = new AmountDiscount(pos);
			Reduction = new Reduction(pos);

			var noTaxRfundTotals = new NoTaxRefunds(pos);
			var noTaxOp = new NoTaxableSaleOperation(pos);
			// No-tax net sales combine the no-tax sale operation totals with the no-tax refund
			// amount and quantity; tax-exempt totals below follow the same pattern.
			var noTaxSalesTotals = new NoTaxNetSales(noTaxOp.Totals, noTaxRfundTotals.Amount, noTaxRfundTotals.Quantity);

			var taxExemSaleOp = new TaxExemptSale(pos);
			var taxExemptRetund = new TaxExemptRefund(pos);
			var taxExemTotals = new TaxExemptNetSales(taxExemSaleOp.Totals, taxExemptRetund.Amount, taxExemptRetund.Quantity);
			var noTaxDiscAmount = new TaxExemptDiscount(pos);
			// NoTaxSales takes the no-tax and tax-exempt net totals plus the tax-exempt discount
			// amount.
			NoTaxSales = new NoTaxSales(noTaxSalesTotals, taxExemTotals, noTaxDiscAmount);
            var noTaxDiscEmployee = new NeverTaxDiscount(pos);
            var noTaxMngrEmployee = new NeverTaxManager(pos);
            var noTaxCrewEmployee = new NeverTaxCrew(pos);
            var noTaxReqEmployee = new NeverTaxRefund(pos);            
            var noTaxSalEmployee = new NeverTaxSales(pos);

			var totTaxTotalFee = new TotalFeeTax(pos);

			// Taxable sales tax is derived from total cash, the deposit totals and the total fee
			// tax.
			TaxableSalesTax = new TaxableSalesTax(tnTotal, ediDepTot, totTaxTotalFee);
            Reduction = new Reduction(pos);
			// The transaction count total takes the overall overring count, TotalNetSales and the
			// Pos node.
			TotalTcAc = new TotalTcAc(Overrings.TotalCount, TotalNetSales, pos, pos);

			var takeooPrdCard = new TakeOutProductCard(prodPos);
			var takeooPrdCardRefund = new TakeOutProductCardRefund(prodPos);

			var takeooPrdCert = new TakeOutProductCertificate(prodPos);
			var takeooPrdCertRefund = new TakeOutProductCertificateRefund(prodPos);

			var takeoFeeAmount = new TakeOutFee(pos);
			var takeoDepositAmount = new TakeOutDeposit(pos);
			var takeoDiscardAmount = new TakeOutDiscard(pos);

			// Groups the take-out product card and certificate sales and refunds with fee, deposit
			// and discard amounts.
			var takeoTakeOut = new TakeOut(takeooPrdCard, takeooPrdCardRefund, takeooPrdCert, takeooPrdCertRefund, 
                takeoFeeAmount, takeoDepositAmount, takeoDiscardAmount);
			TakeoutNetSales = new TakeOutNetSalesTotals(takeoutSalesTaxes, Overrings.Takeout, takeoTakeOut);
			// TotalTax combines the eat-in and take-out tax sections, so it must come after both
			// are assigned.
			TotalTax = new TotalTax(EatIn, TakeoutNetSales);
		}
	}
}
