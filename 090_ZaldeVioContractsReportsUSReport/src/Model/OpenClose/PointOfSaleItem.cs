/*
 * Immutable value for one point of sale's id, opening reading, open/close ability, state text and
 * Reason. Its default, with null id, state and reason, is the seed that PointsOfSaleReduce fills
 * one member at a time.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose
{
    public struct PointOfSaleItem
    {
        public PointOfSaleItem(string posId, decimal openingReading, bool canOpenClose, string state, Reason reason) : this()
        {
            PosId = posId;
            OpeningReading = openingReading;
            CanOpenClose = canOpenClose;
            State = state;
            Reason = reason;
        }

        public string PosId { get; }

        public decimal OpeningReading { get; }

        public bool CanOpenClose { get; }

        public string State { get; }

        public Reason Reason { get; }
    }
}
