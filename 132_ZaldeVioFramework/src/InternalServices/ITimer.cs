/*
 * Disposable timer whose Change overloads and Dispose(WaitHandle) match those of
 * System.Threading.Timer, each returning bool.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;
    using System.Threading;

    public interface ITimer : IDisposable
    {
        bool Change(int dueTime, int period);

        bool Change(TimeSpan dueTime, TimeSpan period);

        bool Change(uint dueTime, uint period);

        bool Change(long dueTime, long period);

        bool Dispose(WaitHandle notifyObject);
    }
}
