/*
 * Fills the hourly-sales view model with no extra sections. FillFrom maps the composed XML through
 * XmlRootMapper, sets NoTcs, runs the no-date-for-period check, then builds ReportConfig,
 * PrintDate, the date and time formats, the hour and offset segments, SalesByHour from the store
 * total, and its totals. An ApplicationException stops the sequence and stores its message in
 * ErrorMessage.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;


namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public class SaleHourByDateViewModel : SalesHourViewModel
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
                // Any assignment below is skipped if this check throws an ApplicationException.
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(hourlySalesRoot));
                ReportConfig = new ReportConfig(root.ConfigRoot(), cashPosMap);
                PrintDate = new PrintDate(cashRoot);

                DateTimeFormats = new DateTimeFormats(
                    context.CommomConfig.DateFormat.Value,
                    context.CommomConfig.TimeFormat.Value
                );

                var hourSegment = new HourSegment(hourlySalesRoot.DayPartitioning());
                // The offset segment needs the completed hour segment, which fixes the order of
                // these two lines.
                var offsetSegment = new OffsetSegment(hourlySalesRoot.DayPartitioning(), hourSegment);

                // TotalSales is computed from Sales, so swapping these lines would hand it an
                // unset value.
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
