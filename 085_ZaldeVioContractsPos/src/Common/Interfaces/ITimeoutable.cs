/*
 * Lets a model carry a timeout; the nullable TimeSpan allows it to stay unset.
 */
using System;

namespace ZaldeVio.Contracts.Pos.Common.Interfaces
{
    public interface ITimeoutable
    {
        TimeSpan? Timeout { get; set; }
    }
}
