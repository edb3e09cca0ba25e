/*
 * Fills the hourly-sales view model together with the POD, offline POS and logged POS sections.
 * FillFrom maps the composed XML, sets NoTcs and runs the no-date-for-period check before anything
 * else. It then builds the header objects and the cash-based sections, followed by the hour and
 * offset segments, SalesByHour from the store total, and the totals. An ApplicationException stops
 * the sequence, and its message goes to ErrorMessage; exceptions of other types propagate to the
 * caller.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public class SaleHourByDateStoreWideViewModel : SalesHourViewModel
    {
        public Pod Pod { get; private set; }
        public PosOffline PosOffline { get; private set; }
        public PosLogged PosLogged { get; private set; }

        public override void FillFrom(ComposeContext context)
        {
            try
            {
                var root = new XmlRootMapper(context);
                var hourlySalesRoot = root.HourlySalesRoot();
                var cashRoot = root.CashRoot();
                var cashPosMap = cashRoot.Pos();

                NoTcs = new NoTcValidation(hourlySalesRoot.StoreTotal());
                // When this check throws an ApplicationException, no later property is assigned,
                // so they keep their previous values, which are null on a fresh instance.
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(hourlySalesRoot));
                ReportConfig = new ReportConfig(root.ConfigRoot(), cashPosMap);
                PrintDate = new PrintDate(cashRoot);
                DateTimeFormats = new DateTimeFormats(
                    context.CommomConfig.DateFormat.Value,
                    context.CommomConfig.TimeFormat.Value
                );

                // All three sections read the cash root; the two POS status sections go through
                // its POS map.
                Pod = new Pod(cashRoot);
                PosOffline = new PosOffline(cashPosMap);
                PosLogged = new PosLogged(cashPosMap);
                var hourSegment = new HourSegment(hourlySalesRoot.DayPartitioning());
                var offsetSegment = new OffsetSegment(hourlySalesRoot.DayPartitioning(), hourSegment);

                // Only the store-total node of the hourly-sales root feeds the hourly figures.
                // TotalSales is derived from Sales, so it must be assigned afterwards.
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
