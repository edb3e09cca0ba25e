using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.ServiceModel.Channels;

namespace ZaldeVio.Framework.Microkernel.Network
{
    // Serializable and a resolver provider: the endpoint behaviors that import it are composed
    // again in each plugin domain, where they find it through the resolvers.
    [Serializable]
    [Export(typeof(IInspectorMessageBaseFactory))]
    [Export(typeof(DependencyResolver.IResolverProvider))]
    public class InspectorMessageFactory : IInspectorMessageBaseFactory, DependencyResolver.IResolverProvider
    {
        public IInspectorMessageBase CreateNew(Message message)
        {
            return new InspectorMessage(message);
        }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            return typeof(T) == typeof(IInspectorMessageBaseFactory) ? this as T : null;
        }
    }

    /// <summary>
    /// What the inspectors log of a WCF web message: its address ({prefix}/{component}/.../
    /// {operation}?{query}), the HTTP method and the status code of a reply.
    /// </summary>
    public class InspectorMessage : IInspectorMessageBase
    {
        private readonly Uri _destination;
        private readonly string _httpMethod;
        private readonly HttpStatusCode _statusCode;
        private readonly string _action;

        public InspectorMessage(Message message)
        {
            _destination = message.Headers.To;
            _action = message.Headers.Action;
            object property;
            _httpMethod = message.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property) && property is HttpRequestMessageProperty
                ? ((HttpRequestMessageProperty)property).Method
                : "POST";
            _statusCode = message.Properties.TryGetValue(HttpResponseMessageProperty.Name, out property) && property is HttpResponseMessageProperty
                ? ((HttpResponseMessageProperty)property).StatusCode
                : HttpStatusCode.OK;
        }

        public string GetComponentName()
        {
            var segments = Segments;
            return segments.Length > 1 ? segments[1] : string.Empty;
        }

        public Uri GetDestination() => _destination;

        public string GetHttpMethod() => _httpMethod;

        public string GetOperationName()
        {
            var segments = Segments;
            return segments.Length > 0 ? segments[segments.Length - 1] : _action;
        }

        public string GetQueryString() => _destination == null ? string.Empty : _destination.Query.TrimStart('?');

        public HttpStatusCode GetStatusCode() => _statusCode;

        private string[] Segments => _destination == null
            ? new string[0]
            : _destination.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
