using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.ServiceModel.Channels;

namespace ZaldeVio.Framework.Microkernel.Network
{
    [Export(typeof(IInspectorMessageBaseFactory))]
    public class InspectorMessageFactory : IInspectorMessageBaseFactory
    {
        public IInspectorMessageBase CreateNew(Message message)
        {
            return new InspectorMessage(message);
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
