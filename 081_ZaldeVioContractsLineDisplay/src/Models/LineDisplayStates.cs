/*
 * Flag values for LineDisplayStatus.State; Idle is zero, meaning no flag set.
 */
using System;

namespace ZaldeVio.Contracts.LineDisplay.Models
{
	[Flags]
    public enum LineDisplayStates
    {
        Idle = 0,
        ActiveSale = 1,
        InactiveSale = 2,
        EnergySaving = 4,
    }
}
