using System;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    /// <summary>
    /// Facilitates creating and consuming <see cref="Func{T}"/> results when it returns
    /// its resulting values or an exception via <see cref="Exception"/> (or derived) type.
    /// </summary>
    /// <typeparam name="T">The type of resulting value.</typeparam>
    public struct ResultOrException<T>
    {
        /// <summary>
        /// When _exception is set, _result is always default(T).
        /// </summary>
        private readonly T _result;
        private readonly Exception _exception;

        private ResultOrException(T result, Exception exception)
        {
            _result = result;
            _exception = exception;
        }

        /// <summary>
        /// Extracts the resulting value, throwing when there is none i.e., there is an
        /// exception.
        /// </summary>
        public T Result { get { return this; } }

        /// <summary>
        /// Extracts the result exception if available; otherwise, <c>null</c> is returned.
        /// </summary>
        public Exception Exception { get { return this; } }

        /// <summary>
        /// Determines if <see cref="ResultOrException{T}"/> instance carries a faulted
        /// exception and has no result.
        /// </summary>
        public bool IsFaulted { get { return Exception != null; } }

        /// <summary>
        /// Uses result initializer when <see cref="ResultOrException{T}"/> doesn't carry
        /// an exception.
        /// </summary>
        /// <param name="instance"></param>
        public static implicit operator ResultOrException<T>(T instance)
        {
            // A null value of a reference type T becomes a successful null result, not a fault.
            return new ResultOrException<T>(instance, null);
        }

        /// <summary>
        /// Uses result exception initializer.
        /// </summary>
        /// <param name="exception"></param>
        public static implicit operator ResultOrException<T>(Exception exception)
        {
            // A null exception gives a non-faulted instance holding default(T).
            return new ResultOrException<T>(default(T), exception);
        }

        /// <summary>
        /// Extracts the <typeparamref name="T"/> result when no exception is transported;
        /// otherwise, the exception is rethrown.
        /// </summary>
        /// <param name="resultOrException"></param>
        public static implicit operator T(ResultOrException<T> resultOrException)
        {
            if (resultOrException.IsFaulted)
                throw resultOrException.Exception;

            return resultOrException._result;
        }

        /// <summary>
        /// Extracts the result exception.
        /// </summary>
        /// <param name="resultOrException"></param>
        public static implicit operator Exception(ResultOrException<T> resultOrException)
        {
            return resultOrException._exception;
        }

        /// <summary>
        /// Invoke <paramref name="function"/> turning its result or exception into
        /// a <see cref="ResultOrException{T}"/> instance.
        /// </summary>
        /// <param name="function"></param>
        public static ResultOrException<T> From(Func<T> function)
        {
            try
            {
                // Conversion turns the value into a result; a thrown exception is caught and
                // stored by the conversion on the catch side.
                return function();
            }
            catch (Exception exception)
            {
                return exception;
            }
        }
    }
}
