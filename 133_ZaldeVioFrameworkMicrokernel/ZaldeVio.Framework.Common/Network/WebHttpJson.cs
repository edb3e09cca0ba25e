using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;

namespace ZaldeVio.Framework.Common.Network.WebHttpJson
{
    /// <summary>
    /// WebHttp with JSON in both directions. An operation with more than one parameter and no
    /// WebGet/WebInvoke of its own, or a bare WebInvoke without URI template, takes a wrapped request
    /// body (one JSON member per parameter), as ServiceBase expects; the URI template stays the
    /// operation name.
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

        /// <summary>
        /// Mono's formatter reads a wrapped body once per parameter and fails from the second ("Body xml reader is
        /// already consumed"): a wrapped JSON body of several parameters is read here, once, each member by its
        /// parameter's name, case ignored (099's device classes send them capitalised).
        /// </summary>
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            var formatter = base.GetRequestDispatchFormatter(operation, endpoint);
            var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
            var parts = operation.Messages[0].Body.Parts;
            return invoke != null && invoke.BodyStyle != WebMessageBodyStyle.Bare && invoke.BodyStyle != WebMessageBodyStyle.WrappedResponse && parts.Count > 1
                ? new WrappedJsonRequestFormatter(formatter, parts)
                : formatter;
        }

        private sealed class WrappedJsonRequestFormatter : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter _formatter;
            private readonly MessagePartDescriptionCollection _parts;

            public WrappedJsonRequestFormatter(IDispatchMessageFormatter formatter, MessagePartDescriptionCollection parts)
            {
                _formatter = formatter;
                _parts = parts;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                object format;
                if (!message.Properties.TryGetValue(WebBodyFormatMessageProperty.Name, out format) || ((WebBodyFormatMessageProperty)format).Format != WebContentFormat.Json)
                {
                    _formatter.DeserializeRequest(message, parameters);
                    return;
                }
                var body = message.GetReaderAtBodyContents();
                body.ReadStartElement();
                while (body.IsStartElement())
                {
                    var part = _parts.FirstOrDefault(p => string.Equals(p.Name, body.LocalName, StringComparison.OrdinalIgnoreCase));
                    if (part == null)
                        body.Skip();
                    else
                        parameters[part.Index] = new DataContractJsonSerializer(part.Type, body.LocalName).ReadObject(body);
                }
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                return _formatter.SerializeReply(messageVersion, parameters, result);
            }
        }

        private static void WrapMultiParameterRequests(ServiceEndpoint endpoint)
        {
            foreach (var operation in endpoint.Contract.Operations)
            {
                bool hasWebAttribute = operation.Behaviors.Contains(typeof(WebGetAttribute)) || operation.Behaviors.Contains(typeof(WebInvokeAttribute));
                var request = operation.Messages.FirstOrDefault();
                var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
                if (!hasWebAttribute && request != null && request.Body.Parts.Count > 1)
                {
                    operation.Behaviors.Add(new WebInvokeAttribute { BodyStyle = WebMessageBodyStyle.WrappedRequest });
                }
                else if (invoke != null && invoke.UriTemplate == null && invoke.BodyStyle == WebMessageBodyStyle.Bare && request != null && request.Body.Parts.Count > 1)
                {
                    invoke.BodyStyle = WebMessageBodyStyle.WrappedRequest;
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
