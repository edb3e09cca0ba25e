/*
 * Wraps an action so that a burst of calls collapses into one run. Each call restarts a one-shot
 * timer, and the action fires only after the given quiet period. The generic form also gathers the
 * arguments of a burst into a set that it passes to that single run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using ZaldeVio.Framework.InternalServices.Debounce;

namespace ZaldeVio.Framework.Microkernel.Debounce
{
    [Export(typeof(IDebouncer))]
    public class Debouncer : IDebouncer
    {
        public Action Debounce(Action action, int milliseconds = 30)
        {
            var mutex = new object();
            // The timer is created with an infinite due time, so nothing fires until the returned
            // delegate is first called.
            var timer = new Timer(act =>
            {
                lock (mutex)
                {
                    ((Action)act)();
                }

            }, action, Timeout.Infinite, Timeout.Infinite);

            return () =>
            {
                lock (mutex)
                {
                    // Calls at 0, 10 and 20 ms with the default 30 ms give one run at about 50 ms.
                    timer.Change(milliseconds, Timeout.Infinite);
                }
            };
        }

        public Action<T> Debounce<T>(Action<ISet<T>> action, int milliseconds = 30)
        {
            var mutex = new object();

            var tValues = new HashSet<T>();
            var timer = new Timer(act =>
            {
                lock (mutex)
                {
                    ((Action<ISet<T>>)act)(tValues);
                    // A fresh set starts each burst, so values added later never change the set
                    // already handed to the action.
                    tValues = new HashSet<T>();
                }

            }, action, Timeout.Infinite, Timeout.Infinite);

            return tV =>
            {
                lock (mutex)
                {
                    tValues.Add(tV);
                    timer.Change(milliseconds, Timeout.Infinite);
                }
            };
        }
    }
}
