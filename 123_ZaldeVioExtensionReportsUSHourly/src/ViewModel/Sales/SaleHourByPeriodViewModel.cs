/*
 * Fills the hourly-sales-by-period view model using steps identical to SaleHourByDateViewModel. It
 * maps the composed XML, sets NoTcs, runs the no-date-for-period check, builds the header objects,
 * the hour and offset segments, SalesByHour from the store total, and the totals. An
 * ApplicationException ends the filling and leaves its message in ErrorMessage.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public class SaleHourByPeriodViewModel : SalesHourViewModel
    {
        public override void FillFrom(ComposeContext context)
        {
            try
            {
                var root = new XmlRootMapper(context);
                var hourlySalesRoot = root.HourlySalesRoot();
                var cashRoot = root.CashRoot();
                var cashPosMap = cashRoot.Pos();

                NoTcs = new NoTcValidation(hourlySalesRoot.StoreTotal());
                // If this check throws an ApplicationException, only NoTcs is set apart from
                // ErrorMessage.
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(hourlySalesRoot));
                ReportConfig = new ReportConfig(root.ConfigRoot(), cashPosMap);
                PrintDate = new PrintDate(cashRoot);

                DateTimeFormats = new DateTimeFormats(
                    context.CommomConfig.DateFormat.Value,
                    context.CommomConfig.TimeFormat.Value
                );

                var hourSegment = new HourSegment(hourlySalesRoot.DayPartitioning());
                var offsetSegment = new OffsetSegment(hourlySalesRoot.DayPartitioning(), hourSegment);

                // The sales come from the store total. The totals must follow because they are
                // derived from Sales.
                Sales = new SalesByHour(hourlySalesRoot.StoreTotal(), hourSegment, offsetSegment);
                TotalSales = new TotalSaleByHour(Sales);
            }
            catch (System.ApplicationException ex)
            {
                ErrorMessage = ex.Message;
            }
        }
    }
}
