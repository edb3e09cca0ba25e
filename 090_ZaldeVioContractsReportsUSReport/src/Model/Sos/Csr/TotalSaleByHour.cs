/*
 * Snapshots the period's channel totals into one flat object for the combined report, copying each
 * needed figure once in the constructor. Only TC and ProductSale are derived, adding front counter
 * and drive-thru figures while Cbb and Mfy values stay separate columns. Later changes to the
 * source totals are not reflected here.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Csr
{
    public class TotalSaleByHour
    {
        public int MfyItemsCount { get; }

        public int CbbTC { get; }
        public int CbbUnderTotalTime { get; }

        /// <summary>
        /// Computed on read from the copied counts, e.g. 12 front counter plus 8 drive-thru gives
        /// 20; CbbTC is not included.
        /// </summary>
        public int TC { get { return FrontCounterTC + DriveThruTC; } }

        /// <summary>
        /// Same pairing as TC; CbbProductSale is kept apart.
        /// </summary>
        public decimal ProductSale { get { return FrontCounterProductSale + DriveThruProductSale; } }

        public int FrontCounterTC { get; }

        public decimal FrontCounterTotalTimeAverage { get; }

        public decimal MfyTakingTimeAverage { get; }

        public decimal CbbProductSale { get; }

        public decimal FrontCounterProductSale { get; }

        //Drive Thru


        public int DriveThruTC { get; }

        public decimal DriveThruTotalTimeAverage { get; }

        public decimal DriveThruProductSale { get; }

        public TotalSaleByHour(FrontCounter.TotalSaleByHour frontCounterTotalSales, DriveThruHourly.TotalSaleByHour driveThruTotalSales, Mfy.TotalSaleByHour mfyTotalSales, Cbb.TotalSaleByHour cbbTotalSales)
        {
            MfyItemsCount = mfyTotalSales.ItemsCount;
            CbbTC = (int)cbbTotalSales.Tc;
            CbbUnderTotalTime = cbbTotalSales.UnderTotalTime;

            FrontCounterTC = frontCounterTotalSales.TC;
            FrontCounterTotalTimeAverage = frontCounterTotalSales.TotalTimeAverage;

            MfyTakingTimeAverage = mfyTotalSales.TakingTimeAverage;

            CbbProductSale = cbbTotalSales.ProductSale;

            FrontCounterProductSale = frontCounterTotalSales.ProductSale;
            
            //DriveThru
            DriveThruTC = driveThruTotalSales.TC;
            DriveThruTotalTimeAverage = driveThruTotalSales.TotalTimeAverage;
            DriveThruProductSale = driveThruTotalSales.ProductSale;
        }
    }
}
