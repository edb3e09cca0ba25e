/*
 * Three display settings, numbered from 0 to 2: POS, POS_EXPO and OFF.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public enum ForceCompDisplay
    {
        POS,
        POS_EXPO,
        OFF
    }
}
