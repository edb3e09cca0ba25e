/*
 * Flags enum in which DT is 0, so DT means no bit is set, and FC combined with WT gives 3.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    [Flags]
    public enum PodShortType
    {
        DT = 0x00,
        FC = 0x01,
        WT = 0x02
    }
}
