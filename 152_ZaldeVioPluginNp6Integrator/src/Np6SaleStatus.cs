/*
 * Bit flags for sale states that combine with bitwise OR; Start is zero, so HasFlag(Start) is
 * always true.
 */
using System;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Flags]
    public enum Np6SaleStatus
    {
        Start = 0,
        InProgress = 0x1,
        OnTotal = 0x2,
        Totalized = 0x4,
        Grilling = 0x8,
        Recalled = 0x10,
        Tendered = 0x20,
        Stored = 0x40,
        Paid = 0x80,
        Closed = 0x100,
        Held = 0x200,
        Served = 0x400,
        CurrentVoided = 0x800,
        LastVoided = 0x1000,
        NonAccounting = 0x2000,
        /// <summary>
        /// Delivered sits at bit 20, leaving bits 14 to 19 unassigned.
        /// </summary>
        Delivered = 0x100000
    }
}
