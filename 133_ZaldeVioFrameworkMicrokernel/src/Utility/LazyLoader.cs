/*
 * Runs an action at most once across threads, using a volatile flag with double-checked locking,
 * and drops the action reference after it succeeds.
 */
using System;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    public class LazyLoader
    {

        private volatile bool executed = false;
        private Action _action;
        private readonly object _mutex = new object();

        public LazyLoader([NotNull] Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            _action = action;
        }

        public void EnsureExecuted()
        {
            if (executed)
                return;

            lock (_mutex)
            {
                if (executed)
                    return;

                // If the action throws, the flag stays false, so the next call runs it again.
                _action();
                _action = null;

                executed = true;
            }
        }

    }
}
