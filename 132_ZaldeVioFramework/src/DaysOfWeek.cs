/*
 * One bit per weekday, Monday 1 doubling up to Sunday 64; All, 127, sets all seven.
 */
namespace ZaldeVio.Framework
{
    using System;

    [Flags]
    public enum DaysOfWeek
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
        All = 127
    }
}
