using System;
using System.Threading;

namespace ZaldeVio.Plugin.ProductsDb.Threading
{
    /// <summary>
    /// Represents a lazily instantiated value, which can be reset when needed.
    /// </summary>
    /// <typeparam name="T">The reference type of the instance that will be lazily constructed</typeparam>
    /// <remarks>
    /// Attempting to use the members of <see cref="ResettableLazy{T}"/> if T is an 
    /// indirectly self-referential generic type will produce undefined results. An example of an indirectly referential generic type is 
    /// Node&lt;T&gt;, which contains a field of type Func&lt;Node&lt;T&gt;&gt;. A direct example is the type MyInt : Lazy&lt;MyInt&gt;. 
    /// </remarks>
    public class ResettableLazy<T>
    {
        /// <summary>
        /// A lazy value that, unlike Lazy&lt;T&gt;, can be reset so the next read runs the factory
        /// again.
        /// </summary>
        private readonly Func<T> _factory;
        private T _value;
        private bool _initialized;
        private object _synchronization;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResettableLazy{T}"/> class using the specified factory.
        /// </summary>
        /// <param name="factory">The <see cref="Func{TResult}"/> for creating an instance of <typeparamref name="T"/> when needed.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public ResettableLazy(Func<T> factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            _factory = factory;
        }

        /// <summary>
        /// Gets the lazily instantiated value;
        /// </summary>
        /// <returns>Firstly instantiated value</returns>
        public T Value
        {
            get
            {
                // EnsureInitialized runs the factory at most once per reset under the lock, and it
                // publishes the value only after the flag is set.
                return LazyInitializer.EnsureInitialized(ref _value, ref _initialized, ref _synchronization, _factory);
            }
        }

        /// <summary>
        /// Indicates whether the value has been lazily constructed.
        /// The value is <see langword="true"/>, if the value of the <see cref="ResettableLazy{T}" /> instance has already 
        /// been created; otherwise, it is <see langword="false"/>.
        /// </summary>
        public bool IsValueCreated
        {
            get
            {
                // The explicit barrier keeps this read from being served from a stale, reordered
                // value.
                return VolatileRead(ref _initialized);
            }
        }

        /// <summary>
        /// Resets the lazy value forcing it to be initialized on the next call of <see cref="Value"/>.
        /// </summary>
        public void Reset()
        {
            // Only the flag is cleared; the old value stays reachable until the next Value call
            // replaces it.
            VolatileWrite(ref _initialized, false);
        }

        private static bool VolatileRead(ref bool location)
        {
            var result = location;
            Thread.MemoryBarrier();
            return result;
        }

        private static void VolatileWrite(ref bool location, bool value)
        {
            // The barrier comes before the write so earlier writes become visible first.
            Thread.MemoryBarrier();
            location = value;
        }
    }
}
