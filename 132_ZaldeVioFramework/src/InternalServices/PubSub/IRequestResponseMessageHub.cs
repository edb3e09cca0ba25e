/*
 * Request/response messaging: publish a RequestBase and await a typed response, or subscribe a
 * function that answers requests by topic and api.
 */
namespace ZaldeVio.Framework.InternalServices.PubSub
{
    using System.Threading.Tasks;

    public interface IRequestResponseMessageHub
    {
        /// <summary>
        /// TResponse cannot be inferred from the arguments, so callers must state it, as in
        /// PublishRequestAsync&lt;string&gt;(request).
        /// </summary>
        Task<TResponse> PublishRequestAsync<TResponse>(RequestBase request);

        Task<TResponse> PublishRequestAsync<TResponse>(RequestBase request, PublishRequestOptions options);

        void SubscribeToRequests<TRequest, TResponse>(string topic, string api, System.Func<TRequest, TResponse> callback);

        void SubscribeToRequests<TRequest, TResponse>(string topic, string api, string filter, System.Func<TRequest, TResponse> callback);

        void SubscribeToRequests<TRequest, TResponse>(string topic, string api, object filter, System.Func<TRequest, TResponse> callback);
    }
}
