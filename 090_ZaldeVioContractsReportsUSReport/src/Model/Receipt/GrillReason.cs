/*
 * Five grill reason values, numbered implicitly from Off at 0 to NoReason at 4.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public enum GrillReason
    {
        Off,
        Plain,
        UserAction,
        SmartGrill,
        NoReason
    }
}
