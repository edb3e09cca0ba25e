/*
 * Runs the supplied action on the first Dispose only; Interlocked.Exchange clears it atomically,
 * so concurrent or repeated calls never run it twice.
 */
using System;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    public class AnonymousDisposable : IDisposable
    {
        private Action _dispose;

        public AnonymousDisposable(Action dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            var dispose = Interlocked.Exchange(ref _dispose, null);

            if (dispose != null)
                dispose();
        }
    }
}
