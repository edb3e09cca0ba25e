/*
 * Creates timers as ITimer wrappers over System.Threading.Timer, and acts as a resolver provider
 * that returns a new Scheduler only when IScheduler is requested. The timer callback ignores the
 * state argument.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel
{
    [Export(typeof(ZaldeVio.Framework.InternalServices.IScheduler))]
    [Export(typeof(ZaldeVio.Framework.Microkernel.DependencyResolver.IResolverProvider))]
    [Serializable]
    public class Scheduler : ZaldeVio.Framework.InternalServices.IScheduler, ZaldeVio.Framework.Microkernel.DependencyResolver.IResolverProvider
    {
        public ZaldeVio.Framework.InternalServices.ITimer CreateTimer(string timerName, Action callback, TimeSpan dueTime)
        {
            // A period of -1 ms disables repetition, so this timer fires once after dueTime.
            return new TimerWrapper(new Timer(state => callback()
                            , null, dueTime, System.TimeSpan.FromMilliseconds(-1)));
        }

		public ZaldeVio.Framework.InternalServices.ITimer CreateTimer(string timerName, Action callback, TimeSpan dueTime, TimeSpan period)
		{
			return new TimerWrapper(new Timer(state => callback()
				, null, dueTime, period));
		}

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) == typeof(ZaldeVio.Framework.InternalServices.IScheduler))
            {
                return new Scheduler() as T;
            }

            // Any type other than IScheduler yields null, including when key is given.
            return null;
        }
    }

    /// <summary>
    /// Forwards every Change and Dispose overload directly to the wrapped timer and returns its
    /// result.
    /// </summary>
    public class TimerWrapper : ZaldeVio.Framework.InternalServices.ITimer, IDisposable
    {
        private readonly Timer _timer;

        public TimerWrapper(Timer timer)
        {
            _timer = timer;
        }

        public bool Change(int dueTime, int period)
        {
            return _timer.Change(dueTime, period);
        }

        public bool Change(TimeSpan dueTime, TimeSpan period)
        {
            return _timer.Change(dueTime, period);
        }

        public bool Change(UInt32 dueTime, UInt32 period)
        {
            return _timer.Change(dueTime, period);
        }

        public bool Change(Int64 dueTime, Int64 period)
        {
            return _timer.Change(dueTime, period);
        }

        public bool Dispose(WaitHandle notifyObject)
        {
            return _timer.Dispose(notifyObject);
        }
        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
