using System.Linq;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;

namespace ZaldeVio.Framework.Common.Network.WebHttpJson
{
    /// <summary>
    /// WebHttp with JSON in both directions. An operation with more than one parameter and no
    /// WebGet/WebInvoke of its own takes a wrapped request body (one JSON member per parameter),
    /// as ServiceBase expects; the URI template stays the operation name.
    /// </summary>
    public class WebHttpJsonBehavior : WebHttpBehavior
    {
        public WebHttpJsonBehavior()
        {
            // Mono's client writes every request body with the XML DataContractSerializer, which its JSON writer refuses:
            // requests stay XML there (its services read either).
            if (System.Type.GetType("Mono.Runtime") == null)
                DefaultOutgoingRequestFormat = WebMessageFormat.Json;
            DefaultOutgoingResponseFormat = WebMessageFormat.Json;
        }

        public override void Validate(ServiceEndpoint endpoint)
        {
            WrapMultiParameterRequests(endpoint);
            base.Validate(endpoint);
        }

        public override void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            WrapMultiParameterRequests(endpoint);
            base.ApplyClientBehavior(endpoint, clientRuntime);
        }

        public override void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            WrapMultiParameterRequests(endpoint);
            base.ApplyDispatchBehavior(endpoint, endpointDispatcher);
        }

        private static void WrapMultiParameterRequests(ServiceEndpoint endpoint)
        {
            foreach (var operation in endpoint.Contract.Operations)
            {
                bool hasWebAttribute = operation.Behaviors.Contains(typeof(WebGetAttribute)) || operation.Behaviors.Contains(typeof(WebInvokeAttribute));
                var request = operation.Messages.FirstOrDefault();
                if (!hasWebAttribute && request != null && request.Body.Parts.Count > 1)
                {
                    operation.Behaviors.Add(new WebInvokeAttribute { BodyStyle = WebMessageBodyStyle.WrappedRequest });
                }
            }
        }
    }

    /// <summary>Writes raw bytes as the body of a message sent with WebContentFormat.Raw.</summary>
    public class RawBodyWriter : BodyWriter
    {
        private readonly byte[] _content;

        public RawBodyWriter(byte[] content) : base(true)
        {
            _content = content;
        }

        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
            writer.WriteStartElement("Binary");
            writer.WriteBase64(_content, 0, _content.Length);
            writer.WriteEndElement();
        }
    }
}
