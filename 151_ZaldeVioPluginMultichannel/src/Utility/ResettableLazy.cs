/*
 * Builds a value lazily with a factory on first access and caches it; Reset clears the cache so
 * the next access rebuilds it, using double-checked locking over a volatile field.
 */
using System;

namespace ZaldeVio.Plugin.Multichannel.Utility
{
    public class ResettableLazy<T>
        where T : class
    {
        private readonly object _syncRoot = new object();
        private readonly Func<T> _valueFactory;
        private volatile T _value;

        public ResettableLazy(Func<T> valueFactory)
        {
            _valueFactory = valueFactory;
        }

        public T Value
        {
            get { return Initialize(); }
        }

        public bool IsValueCreated
        {
            get { return _value != null; }
        }

        public void Reset()
        {
            lock (_syncRoot)
            {
                _value = null;
            }
        }

        public T Initialize()
        {
            // A null factory result is not cached, so the factory runs again on the next call.
            if (_value == null)
            {
                lock (_syncRoot)
                {
                    if (_value == null)
                        _value = _valueFactory();
                }
            }

            return _value;
        }
    }
}
