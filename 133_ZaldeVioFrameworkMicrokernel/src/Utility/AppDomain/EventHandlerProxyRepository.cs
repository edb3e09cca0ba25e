using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Utility.AppDomain
{
    /// <summary>
    /// Provides a proxy repository for event handlers that need to execute in a
    /// different secure context. This type has very special run-time properties
    /// and it cannot be used if the anonymous subscribers are referenced outside
    /// the <see cref="System.AppDomain"/> boundaries.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="EventArgs"/> reported by <see cref="System.EventHandler{T}"/>.</typeparam>
    public class EventHandlerProxyRepository<T> where T : EventArgs
    {
        /// <summary>
        /// Calls that subscribe and unsubscribe the wrapped handlers on the underlying event.
        /// </summary>
        private readonly Action<EventHandler<T>> _attachHandler;
        private readonly Action<EventHandler<T>> _detachHandler;
        /// <summary>
        /// Maps each original handler to its wrapper so that the same delegate always gets the same
        /// wrapper and Detach can find it.
        /// </summary>
        private readonly Dictionary<EventHandler<T>, CountableWrapper<T>> _repository;

        public EventHandlerProxyRepository(Action<EventHandler<T>> attachHandler, Action<EventHandler<T>> detachHandler)
        {
            _attachHandler = attachHandler;
            _detachHandler = detachHandler;
            _repository = new Dictionary<EventHandler<T>, CountableWrapper<T>>();
        }

        private Dictionary<EventHandler<T>, CountableWrapper<T>> Repository
        {
            get { return _repository; }
        }

        private Action<EventHandler<T>> AttachHandler
        {
            get { return _attachHandler; }
        }

        private Action<EventHandler<T>> DetachHandler
        {
            get { return _detachHandler; }
        }

        /// <summary>
        /// Attaches an event <see cref="EventHandler{T}">handler</see> in a different <see cref="System.AppDomain"/>
        /// thread execution context.
        /// </summary>
        /// <param name="eventHandler">The managed code to be attached.</param>
        public void Attach(EventHandler<T> eventHandler)
        {
            var wrapper = GetWrapper(eventHandler);
            // Each Attach subscribes the wrapper again and adds one to its count, so the event
            // holds one subscription per Attach.
            AttachHandler(wrapper.Handle);
        }

        /// <summary>
        /// Detaches an event <see cref="EventHandler{T}">handler</see> from the current <see cref="System.AppDomain"/>
        /// thread execution context.
        /// </summary>
        /// <param name="eventHandler">The event handler to be removed.</param>
        public void Detach(EventHandler<T> eventHandler)
        {
            // Detaching a handler that is already removed must not fail;
            // the handler is detached again while the wrapper is still counted.

            CountableWrapper<T> wrapper;

            // The last Detach removes and disposes the wrapper; earlier ones only unsubscribe one
            // instance.
            if (TryRemoveWrapper(eventHandler, out wrapper))
            {
                DetachHandler(wrapper.Handle);
                wrapper.Dispose();
            }
            else
            {
                // The count is still above zero, so one subscription of the shared wrapper is
                // removed while it stays in the repository.
                if (wrapper != null)
                {
                    DetachHandler(wrapper.Handle);
                }
            }
        }

        private CountableWrapper<T> GetWrapper(EventHandler<T> eventHandler)
        {
            // Lookup, creation and increment are done under one lock so concurrent Attach calls
            // share one wrapper.
            lock (Repository)
            {
                CountableWrapper<T> wrapper;

                if (Repository.TryGetValue(eventHandler, out wrapper) == false)
                {
                    wrapper = new CountableWrapper<T>(eventHandler);
                    Repository.Add(eventHandler, wrapper);
                }

                wrapper.Increment();
                return wrapper;
            }
        }

        private bool TryRemoveWrapper(EventHandler<T> eventHandler, out CountableWrapper<T> wrapper)
        {
            lock (Repository)
            {
                // Short-circuiting removes the entry only once the count drops to zero or below.
                return Repository.TryGetValue(eventHandler, out wrapper) &&
                       wrapper.Decrement() <= 0 && Repository.Remove(eventHandler);
            }
        }

        /// <summary>
        /// Pairs a delegate wrapper with the number of Attach calls that still use it.
        /// </summary>
        private class CountableWrapper<TArgs> : IDisposable where TArgs : EventArgs
        {
            private readonly InternalDelegateEventHandlerWrapper<TArgs> _wrapper;
            private int _count;

            public CountableWrapper(EventHandler<TArgs> handler)
            {
                _wrapper = DelegateWrapper.WrapEventHandler(handler);
                // Handle is fixed at construction so attach and detach always pass the same
                // delegate.
                Handle = _wrapper.Handle;
            }

            public EventHandler<TArgs> Handle { get; private set; }

            public void Increment()
            {
                ++_count;
            }

            public int Decrement()
            {
                return --_count;
            }

            #region Implementation of IDisposable

            /// <summary>
            /// Performs application-defined tasks associated with freeing,
            /// releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                _wrapper.Dispose();
            }

            #endregion
        }
    }
}
