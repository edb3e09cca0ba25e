/*
 * Base for the hourly-sales view models. It holds the report state that subclasses assign in
 * FillFrom through protected setters. No property is initialised here, so each stays null until
 * FillFrom sets it.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public abstract class SalesHourViewModel : IViewModel
    {
        /// <summary>
        /// This is typed SalesByHour, and subclasses build it from the store-total node rather than
        /// the whole hourly-sales root.
        /// </summary>
        public SalesByHour Sales { get; protected set; }
        public DateTimeFormats DateTimeFormats { get; protected set; }
        public ReportConfig ReportConfig { get; protected set; }
        public PrintDate PrintDate { get; protected set; }
        public TotalSaleByHour TotalSales { get; protected set; }
        public string ErrorMessage { get; protected set; }
        public NoTcValidation NoTcs { get; protected set; }

        public abstract void FillFrom(ComposeContext context);
    }
}
