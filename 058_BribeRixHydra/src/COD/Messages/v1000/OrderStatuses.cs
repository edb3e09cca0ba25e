/*
 * Lists order status codes. Apart from zero each value is a power of two, and Order casts any
 * parsed integer into this type.
 */
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public enum OrderStatuses
    {
        Initialized = 0,
        InProgress = 1,
        OnTotal = 2,
        GrillInProgress = 8,
        Stored = 64,
        Paid = 128,
        CurrentOrderCancelled = 2048,
        LastOrderCancelled = 4096
    }
}
