using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ZaldeVio.Framework.Common.Network
{
    /// <summary>The WCF bindings that the services and their clients share.</summary>
    public static class Bindings
    {
        /// <summary>A new WebHttpBinding without size limits on messages.</summary>
        public static WebHttpBinding WebHttpBinding
        {
            get
            {
                var binding = new EmptyBodyWebHttpBinding
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    MaxBufferSize = int.MaxValue,
                    MaxBufferPoolSize = int.MaxValue
                };
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = 256;
                return binding;
            }
        }
    }

    /// <summary>
    /// Mono's web encoder fails on a POST with a JSON content type and no body (how 175's ServiceCommunicator sends an
    /// operation without parameters), in the listener loop, which ends the process: such a request is read here as an
    /// empty message.
    /// </summary>
    public class EmptyBodyWebHttpBinding : WebHttpBinding
    {
        public override BindingElementCollection CreateBindingElements()
        {
            var elements = base.CreateBindingElements();
            var encoding = elements.Find<WebMessageEncodingBindingElement>();
            elements[elements.IndexOf(encoding)] = new EncodingElement(encoding);
            return elements;
        }

        private sealed class EncodingElement : MessageEncodingBindingElement
        {
            private readonly MessageEncodingBindingElement _encoding;

            public EncodingElement(MessageEncodingBindingElement encoding)
            {
                _encoding = encoding;
            }

            public override MessageVersion MessageVersion
            {
                get => _encoding.MessageVersion;
                set => _encoding.MessageVersion = value;
            }

            public override BindingElement Clone() => new EncodingElement((MessageEncodingBindingElement)_encoding.Clone());

            public override MessageEncoderFactory CreateMessageEncoderFactory() => new Factory(_encoding.CreateMessageEncoderFactory());

            public override T GetProperty<T>(BindingContext context) => _encoding.GetProperty<T>(context);

            public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
            {
                context.BindingParameters.Add(this);
                return context.BuildInnerChannelFactory<TChannel>();
            }

            public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
            {
                context.BindingParameters.Add(this);
                return context.BuildInnerChannelListener<TChannel>();
            }

            public override bool CanBuildChannelListener<TChannel>(BindingContext context) => context.CanBuildInnerChannelListener<TChannel>();
        }

        private sealed class Factory : MessageEncoderFactory
        {
            private readonly MessageEncoderFactory _factory;
            private readonly MessageEncoder _encoder;

            public Factory(MessageEncoderFactory factory)
            {
                _factory = factory;
                _encoder = new Encoder(factory.Encoder);
            }

            public override MessageEncoder Encoder => _encoder;

            public override MessageVersion MessageVersion => _factory.MessageVersion;
        }

        private sealed class Encoder : MessageEncoder
        {
            private readonly MessageEncoder _encoder;

            public Encoder(MessageEncoder encoder)
            {
                _encoder = encoder;
            }

            public override string ContentType => _encoder.ContentType;

            public override string MediaType => _encoder.MediaType;

            public override MessageVersion MessageVersion => _encoder.MessageVersion;

            public override bool IsContentTypeSupported(string contentType) => _encoder.IsContentTypeSupported(contentType);

            public override T GetProperty<T>() => _encoder.GetProperty<T>();

            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType) =>
                buffer.Count == 0 ? Message.CreateMessage(MessageVersion, (string)null) : _encoder.ReadMessage(buffer, bufferManager, contentType);

            public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
            {
                var body = new MemoryStream();
                stream.CopyTo(body);
                body.Position = 0;
                return body.Length == 0 ? Message.CreateMessage(MessageVersion, (string)null) : _encoder.ReadMessage(body, maxSizeOfHeaders, contentType);
            }

            public override void WriteMessage(Message message, Stream stream) => _encoder.WriteMessage(message, stream);

            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset) =>
                _encoder.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);
        }
    }

    /// <summary>Compares URIs on the given components only, e.g. the host name ignoring case.</summary>
    public class UriComparer : IEqualityComparer<Uri>
    {
        private readonly UriComponents _components;
        private readonly UriFormat _format;
        private readonly StringComparison _comparison;

        public UriComparer(UriComponents components, UriFormat format, StringComparison comparison)
        {
            _components = components;
            _format = format;
            _comparison = comparison;
        }

        public bool Equals(Uri x, Uri y)
        {
            if (x == null || y == null) return x == y;
            return Uri.Compare(x, y, _components, _format, _comparison) == 0;
        }

        public int GetHashCode(Uri obj)
        {
            var part = obj.GetComponents(_components, _format);
            return _comparison == StringComparison.InvariantCultureIgnoreCase || _comparison == StringComparison.OrdinalIgnoreCase || _comparison == StringComparison.CurrentCultureIgnoreCase
                ? part.ToUpperInvariant().GetHashCode()
                : part.GetHashCode();
        }
    }
}
