/*
 * Combines one hour's front counter, drive-thru, Mfy and Cbb items into a single row by holding
 * each item and forwarding selected properties to it. Nothing is copied out or recomputed here:
 * every getter reads the wrapped item, so averages follow the channel types' own rules. Cbb is
 * optional and defaults to an empty item whose TC and averages read as zero.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Csr
{
    public struct SaleByHourItem
    {
        private readonly FrontCounter.SaleByHourItem _frontCounter;
        private readonly DriveThruHourly.SaleByHourItem _driveThru;
        private readonly Mfy.SaleByHourItem _mfy;
        private readonly Cbb.SaleByHourItem _cbb;

        /// <summary>
        /// Used for rows with no data: all four wrapped items stay default, so every forwarded
        /// value is zero.
        /// </summary>
        public SaleByHourItem(TimeSpan time)
            : this()
        {
            this.Time = time;
        }

        public SaleByHourItem(
            System.TimeSpan time
            , FrontCounter.SaleByHourItem frontCounter
            , DriveThruHourly.SaleByHourItem driveThru
            , Mfy.SaleByHourItem mfy
            , Cbb.SaleByHourItem cbb = default(Cbb.SaleByHourItem)
            )
            : this(time)
        {
            this.Time = time;
            this._frontCounter = frontCounter;
            this._driveThru = driveThru;
            this._mfy = mfy;
            this._cbb = cbb;
        }

        public TimeSpan Time { get; }

        //FrontCounter

        public int FrontCounterTC { get { return _frontCounter.TC; } }

        public decimal FrontCounterTotalTimeAverage { get { return _frontCounter.TotalTimeAverage; } }

        //Mfy

        public int MfyItemsCount { get { return _mfy.ItemsCount; } }

        //Cbb

        public int CbbTC { get { return _cbb.TC; } }

        public decimal CbbTakingTimeAverage { get { return _cbb.TakingTimeAverage; } }

        /// <summary>
        /// Counts only front counter and drive-thru transactions, e.g. 12 plus 8 gives 20 whatever
        /// CbbTC or the Mfy count is.
        /// </summary>
        public int TC
        {
            get { return FrontCounterTC + DriveThruTC; }
        }

        /// <summary>
        /// Like TC, adds only front counter and drive-thru sales and leaves CbbProductSale out.
        /// </summary>
        public decimal ProductSale
        {
            get { return FrontCounterProductSale + DriveThruProductSale; }
        }

        public decimal FrontCounterProductSale
        {
            get { return _frontCounter.ProductSale; }
        }

        public decimal MfyTakingTimeAverage
        {
            get { return _mfy.TakingTimeAverage; }
        }

        public decimal CbbProductSale
        {
            get { return _cbb.ProductSale; }
        }

        //DriveThru

        public int DriveThruTC
        {
            get { return _driveThru.TC; }
        }

        public decimal DriveThruTotalTimeAverage
        {
            get { return _driveThru.TotalTimeAverage; }
        }

        public decimal DriveThruProductSale
        {
            get { return _driveThru.ProductSale; }
        }
    }
}
