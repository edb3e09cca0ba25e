/*
 * Three product states: no outage, or outage with or without outage mode.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Enums
{
    public enum ProductOutageType
    {
        NoOutage,
        InOutageWithoutOutageMode,
        InOutageWithOutageMode
    }
}
