/*
 * Fills an average-ticket view model from the composed report XML. FillFrom maps the hourly-sales,
 * cash and config roots through XmlRootMapper, then builds the header objects, the breakfast, POD
 * and POS status sections, and the average-ticket sales with their totals. Unlike its siblings, it
 * builds ReportConfig and PrintDate before the validations, so those two stay filled even when a
 * check fails. An ApplicationException ends the filling early and leaves its message in
 * ErrorMessage.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales;

namespace ZaldeVio.Extension.Reports.USHourlySalesReports.ViewModel.Sales
{
    public class SaleAverageTicketByDateStoreWideViewModel : SalesAverageTicketViewModel
    {
        /// <summary>
        /// These are assigned only inside FillFrom. POD comes from the cash root, while the offline
        /// and logged POS sections both read the cash POS map.
        /// </summary>
        public Pod Pod { get; private set; }
        public PosOffline PosOffline { get; private set; }
        public PosLogged PosLogged { get; private set; }
        public Breakfast Breakfast { get; private set; }

        public override void FillFrom(ComposeContext context)
        {
            try
            {
                var root = new XmlRootMapper(context);
                var hourlySalesRoot = root.HourlySalesRoot();
                var cashRoot = root.CashRoot();
                var cashPosMap = cashRoot.Pos();

                ReportConfig = new ReportConfig(root.ConfigRoot(), cashPosMap);
                PrintDate = new PrintDate(cashRoot);

                NoTcs = new NoTcValidation(hourlySalesRoot.StoreTotal());
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(hourlySalesRoot));

                Breakfast = new Breakfast(cashRoot);

                DateTimeFormats = new DateTimeFormats(
                    context.CommomConfig.DateFormat.Value,
                    context.CommomConfig.TimeFormat.Value
                );
                Pod = new Pod(cashRoot);
                PosOffline = new PosOffline(cashPosMap);
                PosLogged = new PosLogged(cashPosMap);
                var hourSegment = new HourSegment(hourlySalesRoot.DayPartitioning());
                // OffsetSegment takes the finished hourSegment, so the hour segment must be built
                // first; both read the same day partitioning.
                var offsetSegment = new OffsetSegment(hourlySalesRoot.DayPartitioning(),
                    hourSegment);

                // Sales gets the whole hourly-sales root rather than its store total. TotalSales
                // is computed from Sales, so it must come after.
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
