/*
 * Input formats taken by SetScreenNumPad and ShowNumpadDialog in INpGuiSharp.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Enums
{
    public enum NumpadFormat
    {
        Decimal,
        Integer,
        Date,
        Time,
        Password,
        Percent,
        Hour,
        DateTime
    }
}
