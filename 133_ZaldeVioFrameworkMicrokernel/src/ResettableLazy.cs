using System;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Lazy value that Reset can clear so the next read runs the factory again. A null value counts
    /// as "not created", so a factory returning null is re-run on every read.
    /// </summary>
    public class ResettableLazy<T> where T : class
    {
        const LazyThreadSafetyMode Default = LazyThreadSafetyMode.ExecutionAndPublication;
        private readonly Func<T> _valueFactory;
        private readonly LazyThreadSafetyMode _threadSafety;
        private T _value;
        private readonly object _syncRoot = new object();

        public ResettableLazy(Func<T> valueFactory, LazyThreadSafetyMode safetyMode = Default)
        {
            _threadSafety = safetyMode;
            _valueFactory = valueFactory;
        }

        public T Value => Initialize();

        /// <summary>
        /// Reads the field without the lock, so under concurrent Reset the answer may already be
        /// stale when used.
        /// </summary>
        public bool IsValueCreated => _value != null;

        /// <summary>
        /// The lock is skipped in None mode to match Initialize, which takes no lock in that mode
        /// either.
        /// </summary>
        public void Reset()
        {
            if (_threadSafety == LazyThreadSafetyMode.None)
            {
                _value = null;
            }
            else
            {
                lock (_syncRoot)
                {
                    _value = null;
                }
            }
        }

        /// <summary>
        /// The first check is lock-free. A value published by another thread is returned as is, and
        /// only a missing value leads into the mode-specific path below.
        /// </summary>
        public T Initialize()
        {
            if (_value != null)
            {
                // Value has already been generated
                return _value;
            }

            // Since we need to initialize the value, the generation strategy depends on the selected
            // strategy
            if (_threadSafety == LazyThreadSafetyMode.PublicationOnly)
            {
                // Create the new instance outside the lock. This means several threads
                // can generate their value concurrently; we guarantee that only the first
                // one is saved though
                var v = _valueFactory();
                lock (_syncRoot)
                {
                    // A losing thread's freshly built instance is dropped here. It is not
                    // disposed, so the factory should tolerate discarded results.
                    if (_value == null)
                    {
                        _value = v;
                    }
                }
            }
            else if (_threadSafety == LazyThreadSafetyMode.ExecutionAndPublication)
            {
                // Enter the lock to make sure several thread don't generate the value
                lock (_syncRoot)
                {
                    if (_value == null)
                    {
                        _value = _valueFactory();
                    }
                }
            }
            else
            {
                // In this scenario, we don't need any lock
                // or synchronization (locks have overhead)
                _value = _valueFactory();
            }

            // In PublicationOnly mode this returns the stored winner, which may differ from the
            // instance this thread built.
            return _value;
        }
    }
}
