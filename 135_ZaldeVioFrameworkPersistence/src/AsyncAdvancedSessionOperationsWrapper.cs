/*
 * Adapts Raven's async advanced session operations to the framework's own interface, exposing only
 * the optimistic-concurrency switch, which reads and writes straight through to the wrapped Raven
 * object.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System.Linq.Expressions;

    using Raven.Abstractions.Data;

    public class AsyncAdvancedSessionOperationsWrapper : IAsyncAdvancedSessionOperations
    {
        private readonly Raven.Client.IAsyncAdvancedSessionOperations _asyncAdvancedSessionOperations;

        public AsyncAdvancedSessionOperationsWrapper(Raven.Client.IAsyncAdvancedSessionOperations asyncAdvancedSessionOperations)
        {
            _asyncAdvancedSessionOperations = asyncAdvancedSessionOperations;
        }

        /// <summary>
        /// When this is on, Raven refuses to save a document that was changed elsewhere after it
        /// was loaded.
        /// </summary>
        public bool UseOptimisticConcurrency
        {
            get { return _asyncAdvancedSessionOperations.UseOptimisticConcurrency; }
            set { _asyncAdvancedSessionOperations.UseOptimisticConcurrency = value; }
        }
    }
}
