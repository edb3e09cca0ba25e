/*
 * Builds the tender section of the cashier report by constructing one figure for each tender kind
 * from the same tender map. Each figure reads the map on its own, with two exceptions: CashUS also
 * takes the InitialFloat built before it, and CashlessSales also takes the cashless refund amount
 * passed in.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Taken from Cashier Report A1 - part 1
	/// Contains all tender transactions by type
	/// </summary>
	public class TenderAnalysis
	{
		public TenderAnalysis(ITenderMap tenderMapper, decimal cashlessRefundsAmount = 0.00m)
		{
			// InitialFloat has to be built before CashUS, because CashUS receives it as an
			// argument.
			InitialFloat = new InitialFloat(tenderMapper);
			CashUS = new CashUS(tenderMapper, InitialFloat);
			ForeignCurrency = new ForeignCurrency(tenderMapper);
			CouponA = new CouponA(tenderMapper);
			CouponB = new CouponB(tenderMapper);
			CouponC = new CouponC(tenderMapper);
			CouponD = new CouponD(tenderMapper);
			CouponE = new CouponE(tenderMapper);
			BillableSales = new BillableSales(tenderMapper);
			DeliverySales = new DeliverySales(tenderMapper);
			GiftCertificates = new GiftCertificates(tenderMapper);
			GiftBooks = new GiftBooks(tenderMapper);
			// cashlessRefundsAmount defaults to 0.00, so a caller that omits it hands zero to
			// CashlessSales.
			CashlessSales = new CashlessSales(tenderMapper, cashlessRefundsAmount);
			GiftCardRedeem = new GiftCardRedeem(tenderMapper);
		}

		public InitialFloat InitialFloat { get; private set; }
		public CashUS CashUS { get; private set; }
		public ForeignCurrency ForeignCurrency { get; private set; }
		public CouponA CouponA { get; private set; }
		public CouponB CouponB { get; private set; }
		public CouponC CouponC { get; private set; }
		public CouponD CouponD { get; private set; }
		public CouponE CouponE { get; private set; }
		public BillableSales BillableSales { get; private set; }
		public DeliverySales DeliverySales { get; private set; }
		public GiftCertificates GiftCertificates { get; private set; }
		public GiftBooks GiftBooks { get; private set; }
		public CashlessSales CashlessSales { get; private set; }
		public GiftCardRedeem GiftCardRedeem { get; private set; }
	}
}
