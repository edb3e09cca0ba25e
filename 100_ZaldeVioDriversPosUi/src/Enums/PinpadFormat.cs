/*
 * Input formats for ShowPinpadDialog, where Password is kept apart from Normal.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Enums
{
    public enum PinpadFormat
    {
        Normal,
        Password
    }
}
