/*
 * Fills the hourly-sales-by-period view model and adds a list of missing dates per POS. FillFrom
 * follows the same mapping, validation, header, segment and sales steps as the other hourly view
 * models. As its last step, it reads the POS nodes of the hourly-sales root rather than the cash
 * POS map. An ApplicationException at any step stores its message in ErrorMessage.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public class SaleHourByPeriodStoreWideViewModel : SalesHourViewModel
    {
        /// <summary>
        /// This is set only when every earlier step succeeds. It keeps its earlier value, null on a
        /// fresh instance, if an ApplicationException cuts FillFrom short.
        /// </summary>
        public PosMissingDate MissingDates { get; protected set; }
        public override void FillFrom(ComposeContext context)
        {
            try
            {
                var root = new XmlRootMapper(context);
                var hourlySalesRoot = root.HourlySalesRoot();
                var cashRoot = root.CashRoot();
                var cashPosMap = cashRoot.Pos();

                NoTcs = new NoTcValidation(hourlySalesRoot.StoreTotal());
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(hourlySalesRoot));
                ReportConfig = new ReportConfig(root.ConfigRoot(), cashPosMap);
                PrintDate = new PrintDate(cashRoot);
                DateTimeFormats = new DateTimeFormats(
                    context.CommomConfig.DateFormat.Value,
                    context.CommomConfig.TimeFormat.Value
                );

                var hourSegment = new HourSegment(hourlySalesRoot.DayPartitioning());
                var offsetSegment = new OffsetSegment(hourlySalesRoot.DayPartitioning(), hourSegment);

                Sales = new SalesByHour(hourlySalesRoot.StoreTotal(), hourSegment, offsetSegment);
                TotalSales = new TotalSaleByHour(Sales);

                // This is built from the hourly-sales POS nodes after the totals, so a failure in
                // any earlier step leaves it unset.
                MissingDates = new PosMissingDate(hourlySalesRoot.Pos());
            }
            catch (System.ApplicationException ex)
            {
                ErrorMessage = ex.Message;
            }
        }
    }
}
