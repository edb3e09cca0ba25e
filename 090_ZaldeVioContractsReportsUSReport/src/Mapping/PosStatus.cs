/*
 * Four POS states, numbered from OPLOGGED at 0 to OPENED at 3.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public enum PosStatus
    {
        OPLOGGED = 0,
        CLOSED,
        BLOCKOP,
        OPENED
    }
}
