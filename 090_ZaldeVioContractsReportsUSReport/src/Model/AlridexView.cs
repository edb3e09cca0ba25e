namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    /// <summary>
    /// Parking location and production side for a ALRIDEX view.
    /// </summary>
    public class AlridexView
    {
        public string ParkingLocation { get; }
        public string ProductionSide { get; }

        public AlridexView(string parkingLocation, string productionSide)
        {
            ParkingLocation = parkingLocation;
            ProductionSide = productionSide;
        }
    }
}
