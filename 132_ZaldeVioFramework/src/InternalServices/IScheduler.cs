namespace ZaldeVio.Framework.InternalServices
{
    using System;

    /// <summary>
    /// Creates named timers. The overload without a period fires once.
    /// </summary>
    public interface IScheduler
    {
        ITimer CreateTimer(string timerName, Action callback, TimeSpan dueTime);

        ITimer CreateTimer(string timerName, Action callback, TimeSpan dueTime, TimeSpan period);
    }
}
