/*
 * Creates named ITimer objects from an action and a due time, with an optional repeat period.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;

    public interface IScheduler
    {
        ITimer CreateTimer(string name, Action action, TimeSpan dueTime);

        ITimer CreateTimer(string name, Action action, TimeSpan dueTime, TimeSpan period);
    }
}
