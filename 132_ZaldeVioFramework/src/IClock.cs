/*
 * Supplies current time values, so code that depends on it can be given any clock.
 */
namespace ZaldeVio.Framework
{
    using System;

    public interface IClock
    {
        DateTime Today { get; }

        DateTime Now { get; }

        DateTime UtcNow { get; }
    }
}
