/*
 * Serves as the abstract base for cashier report view models. It declares the report's sales,
 * tender, discount and cash sections as properties with protected setters, so derived classes can
 * fill them. The base FillFrom sets only the shared header data: report config, print date and
 * date/time formats. Every other property stays null until a derived class assigns it.
 * DateTimeFormats has a private setter, so only this base method can set it. An override that does
 * not call the base FillFrom therefore leaves DateTimeFormats unset.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Extension.Reports.USCashReports.ViewModel.Cashier
{
    public abstract class CashierViewModel : IViewModel
    {
        /// <summary>
        /// Unlike the other properties, this one can only be assigned inside this class, by the
        /// base FillFrom.
        /// </summary>
        public DateTimeFormats DateTimeFormats { get; private set; }
        public PrintDate PrintDate { get; protected set; }
        public ReportConfig ReportConfig { get; protected set; }
        public IReadings Readings { get; protected set; }
        public Overrings Overrings { get; protected set; }
        public CashRefunds CashRefunds { get; protected set; }
        public OtherReceipts OtherReceipts { get; protected set; }
        public CashlessRefunds CashlessRefunds { get; protected set; }
        public GiftCertificatesSold GiftCertificatesSold { get; protected set; }
        public GiftCardsSold GiftCardsSold { get; protected set; }
        public CashTransferOut CashTransferOut { get; protected set; }
        public CashTransferIn CashTransferIn { get; protected set; }
        public GrossSales GrossSales { get; protected set; }
        public NetSalesDriveThru NetSalesDriveThru { get; protected set; }
        public Reduction Reduction { get; protected set; }
        public NoTaxSales NoTaxSales { get; protected set; }
        public NonTaxableSales NonTaxableSales { get; protected set; }
        public TaxableSalesAmount TaxableSalesAmount { get; protected set; }
        public TaxableSalesTax TaxableSalesTax { get; protected set; }
        public TotalNetSales TotalNetSales { get; protected set; }
        public ProductSales ProductSales { get; protected set; }
        public ComputedCash ComputedCash { get; protected set; }
        public CashSkims CashSkims { get; protected set; }
        public ExpectedCash ExpectedCash { get; protected set; }
        /// <summary>
        /// This is held as a plain string, while the other sections are typed report objects.
        /// </summary>
        public string ForeignCurrencyName { get; protected set; }
        public TenderAnalysis TenderAnalysis { get; protected set; }
        public EatInTakeOutNetSales EatIn { get; protected set; }
        public EatInNetSales EatInNetSales { get; protected set; }
        public TakeOutNetSalesTotals TakeoutNetSales { get; protected set; }
        public TotalDeposit TotalDeposits { get; protected set; }
        public TotalFee TotalFee { get; protected set; }
        public TotalTcAc TotalTcAc { get; protected set; }
        public PercentTakeOut PercentTakeOut { get; protected set; }
        public NonProductsSales NonProductsSales { get; protected set; }
        public PercentDriveThru PercentDThru { get; protected set; }
        public Cars Cars { get; protected set; }
        public BreakfastNetSales BreakfastNetSales { get; protected set; }
        public PercentBreakfast PercentBFast { get; protected set; }
        public Waste Waste { get; protected set; }
        public Promo Promo { get; protected set; }
        public ManagerMealDiscount ManagerMealDiscount { get; protected set; }
        public EmployeeMealDiscount EmployeeMealDiscount { get; protected set; }
        public AmountDiscount AmountDiscount { get; protected set; }

        public DrawerOpens DrawerOpens { get; protected set; }

        /// <summary>
        /// Derived classes override this method to fill their own sections. They should call this
        /// base version so that the common header fields, including the privately set
        /// DateTimeFormats, get populated.
        /// </summary>
        public virtual void FillFrom(ComposeContext context)
        {
            XmlRootMapper mfactory = new XmlRootMapper(context);
            // The report config is built from the configuration root and the POS node of the cash
            // root, the same pairing that CashInDrawerViewModel uses.
            ReportConfig = new ReportConfig(mfactory.ConfigRoot(), mfactory.CashRoot().Pos());
            PrintDate = new PrintDate(mfactory.CashRoot());
            // The date and time format values come from the context's common configuration and are
            // read once here, when the model is filled.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
        }
    }
}
