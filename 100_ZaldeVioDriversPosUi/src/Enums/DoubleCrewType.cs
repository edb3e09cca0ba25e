/*
 * Selects between the two double-crew modes used by SetDoubleCrewType.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Enums
{
    public enum DoubleCrewType
    {
        DoubleCrew,
        CarImage
    }
}
