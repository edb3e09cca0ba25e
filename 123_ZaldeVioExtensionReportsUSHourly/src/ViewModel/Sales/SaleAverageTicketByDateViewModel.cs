/*
 * Fills the average-ticket view model without the POD and POS sections. FillFrom maps the composed
 * XML through XmlRootMapper, sets NoTcs and runs the no-date-for-period check. It then builds
 * ReportConfig, PrintDate, the date and time formats, the breakfast section, the hour and offset
 * segments, and the sales with their totals. An ApplicationException skips the remaining
 * assignments and stores its message in ErrorMessage.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public class SaleAverageTicketByDateViewModel : SalesAverageTicketViewModel
    {
        public Breakfast Breakfast { get; private set; }

        public override void FillFrom(ComposeContext context)
        {
            try
            {
                var root = new XmlRootMapper(context);
                var hourlySalesRoot = root.HourlySalesRoot();
                var cashRoot = root.CashRoot();
                var cashPosMap = cashRoot.Pos();

                NoTcs = new NoTcValidation(hourlySalesRoot.StoreTotal());
                // This check runs before ReportConfig and PrintDate are built. If it throws an
                // ApplicationException, those stay unset and only NoTcs and ErrorMessage are
                // filled.
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(hourlySalesRoot));

                ReportConfig = new ReportConfig(root.ConfigRoot(), cashPosMap);
                PrintDate = new PrintDate(cashRoot);

                DateTimeFormats = new DateTimeFormats(
                    context.CommomConfig.DateFormat.Value,
                    context.CommomConfig.TimeFormat.Value
                );

                Breakfast = new Breakfast(cashRoot);

                var hourSegment = new HourSegment(hourlySalesRoot.DayPartitioning());
                // The offset segment depends on the hour segment built just above, and both read
                // the same day partitioning.
                var offsetSegment = new OffsetSegment(hourlySalesRoot.DayPartitioning(), hourSegment);

                Sales = new SalesAverageTicket(hourlySalesRoot, hourSegment, offsetSegment);
                TotalSales = new TotalSaleAverageTicket(Sales);
            }
            catch (System.ApplicationException ex)
            {
                ErrorMessage = ex.Message;
            }
        }
    }
}
