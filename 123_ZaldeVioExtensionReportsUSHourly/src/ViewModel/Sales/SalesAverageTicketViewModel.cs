/*
 * Base for the average-ticket view models. It holds the report state that each subclass's FillFrom
 * assigns, with protected setters so only subclasses write it. Nothing here sets a value, so every
 * property stays null until FillFrom runs.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public abstract class SalesAverageTicketViewModel : IViewModel
    {
        public SalesAverageTicket Sales { get; protected set; }
        public DateTimeFormats DateTimeFormats { get; protected set; }
        public ReportConfig ReportConfig { get; protected set; }
        public PrintDate PrintDate { get; protected set; }
        public TotalSaleAverageTicket TotalSales { get; protected set; }
        /// <summary>
        /// This stays null unless a subclass's FillFrom catches an ApplicationException. A later
        /// successful call does not clear it.
        /// </summary>
        public string ErrorMessage { get; protected set; }
        public NoTcValidation NoTcs { get; protected set; }

        public abstract void FillFrom(ComposeContext context);
    }
}
