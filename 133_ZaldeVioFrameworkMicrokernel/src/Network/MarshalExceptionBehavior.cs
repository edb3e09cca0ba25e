/*
 * Carries a service exception across an HTTP endpoint so that the client rethrows it. On the
 * service side, as an error handler, it replaces the fault with a 500 reply. That reply's body is
 * JSON holding the exception's type name, its message and a base64, binary-serialized copy, and an
 * X-ExceptionName header marks it. On the client side, as a message inspector, it notices that
 * header, reads the body back, deserializes the exception through a binder limited to
 * exception-related types, and throws it. One exported instance registers itself in both roles,
 * through ApplyDispatchBehavior and ApplyClientBehavior.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using ZaldeVio.Framework.Common.Network.WebHttpJson;
using ZaldeVio.Framework.Exceptions;
using Newtonsoft.Json;

namespace ZaldeVio.Framework.Microkernel.Network
{
    [Serializable]
    [Export(typeof(IEndpointBehavior))]
    public class MarshalExceptionBehavior : IErrorHandler, IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// UTF-8 without a byte order mark. It encodes the JSON body on the service and decodes it
        /// on the client, so no mark precedes the JSON.
        /// </summary>
        private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

        public Boolean HandleError(Exception error)
        {
            // Reports the error as not handled. This class only shapes the reply, through
            // ProvideFault.
            return false;
        }

        public void ProvideFault(Exception ex, MessageVersion version, ref Message fault)
        {
            // Mono's web encoder writes a Raw body only for its own stream messages: there the error goes as XML.
            var onMono = Type.GetType("Mono.Runtime") != null;
            // The body is the raw JSON bytes built by ErrorBodyWriter, and the message carries no
            // action.
            fault = Message.CreateMessage(version, null, new ErrorBodyWriter(ex));
            var httpResponseProperty = new HttpResponseMessageProperty
            {
                StatusCode = HttpStatusCode.InternalServerError
            };
            // Off Mono, for example, the header reads "application/json; charset=utf-8".
            httpResponseProperty.Headers[HttpResponseHeader.ContentType] = string.Format("{0}; charset=utf-8", onMono ? "application/xml" : "application/json");
            // The client tests for this header in AfterReceiveReply. Its presence, not the 500
            // status, marks a reply as a marshalled exception.
            httpResponseProperty.Headers["X-ExceptionName"] = ex.GetType().Name;
            fault.Properties.Add(HttpResponseMessageProperty.Name, httpResponseProperty);

            // The Raw format makes the web encoder write the bytes as they are, instead of as an
            // XML body.
            var webBodyFormatMessageProperty = new WebBodyFormatMessageProperty(onMono ? WebContentFormat.Xml : WebContentFormat.Raw);
            fault.Properties.Add("WebBodyFormatMessageProperty", webBodyFormatMessageProperty);
        }

        public Object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // No state is needed, because the reply alone decides whether an exception is thrown.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, Object correlationState)
        {
            var httpResponseProperty = 
                (HttpResponseMessageProperty) reply.Properties.GetOrNull(HttpResponseMessageProperty.Name);
            // Replies without an HTTP response property, or without the header, pass through
            // untouched.
            if (httpResponseProperty == null || httpResponseProperty.Headers["X-ExceptionName"] == null)
                return;

            Byte[] bodyBytes;
            using (var reader = reply.GetReaderAtBodyContents())
            {
                // A raw body read through an XML reader appears as a Binary element whose content
                // is the bytes in base64.
                reader.ReadStartElement("Binary");
                bodyBytes = reader.ReadContentAsBase64();
            }

            // Reverses CreateRawError: the bytes become UTF-8 JSON, the JSON becomes an
            // ErrorDataContract, and its base64 field becomes BinaryFormatter bytes again.
            var errorJsonObject = JsonConvert.DeserializeObject<ErrorDataContract>(Utf8.GetString(bodyBytes));
            var serializedException = Convert.FromBase64String(errorJsonObject.SerializedException);

            Exception exception;
            try
            {
                // The payload is supplied by the remote peer, so only exception types and what they carry are read back.
                using (var stream = new MemoryStream(serializedException))
                    exception = (Exception) new BinaryFormatter { Binder = new ExceptionBinder() }.Deserialize(stream);

                // This method internally loads the private field for preserving the stack trace.
                // We can say thx to MS because the exception thrown by the service is ignored on the other side.
                Utils.IgnoreErrors((Action)Delegate.CreateDelegate(typeof(Action), exception, "InternalPreserveStackTrace", false, false));
            }
            catch (SerializationException ex)
            {
                // When the binder refuses a type or the stream cannot be read, the client still
                // throws. The remote type name and message are kept, and the serialization error
                // becomes the inner exception.
                exception = new ResponseDeserializationException(
                    "There was an error deserializing the original service operation exception", 
                    errorJsonObject.ExceptionMessage, 
                    errorJsonObject.ExceptionType, 
                    ex);
            }

            // Throwing from the inspector makes the caller of the client proxy receive this
            // exception instead of a result.
            throw exception;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // The same instance serves every call as inspector. It keeps no per-call state, since
            // BeforeSendRequest returns null.
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // The handler is registered on the channel dispatcher, so it sees errors from every
            // endpoint that shares that dispatcher.
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        private class ErrorBodyWriter : RawBodyWriter
        {
            public ErrorBodyWriter(Exception ex)
                : base(CreateRawError(ex))
            {
            }

            /// <summary>
            /// Builds the UTF-8 JSON body. The exception is binary-serialized and base64-encoded
            /// into SerializedException, next to its type name and message.
            /// </summary>
            private static Byte[] CreateRawError(Exception exception)
            {
                String serializedException;

                using (var stream = new MemoryStream())
                {
                    var formatter = new BinaryFormatter();
                    try
                    {
                        formatter.Serialize(stream, exception);
                    }
                    catch (SerializationException ex)
                    {
                        // If the exception, or something it holds, cannot be serialized, the
                        // stream is rewound and a ResponseSerializationException wrapping it is
                        // written instead. The type and message reported below then come from that
                        // wrapper.
                        stream.Position = 0;
                        exception = new ResponseSerializationException(ex.Message, exception);
                        formatter.Serialize(stream, exception);
                    }

                    // No line breaks are inserted, so the base64 text stays one JSON string.
                    serializedException = Convert.ToBase64String(stream.ToArray(), Base64FormattingOptions.None);
                }

                var responseObject = new ErrorDataContract
                    {
                        ExceptionType = exception.GetType().FullName,
                        ExceptionMessage = exception.Message,
                        SerializedException = serializedException
                    };

                return Utf8.GetBytes(JsonConvert.SerializeObject(responseObject));
            }
        }

        /// <summary>
        /// Binds exception types and the values they carry: primitives, enums, strings, the framework's value types and
        /// exception data, lists, arrays and the product's own types. Any other type is refused.
        /// </summary>
        private sealed class ExceptionBinder : SerializationBinder
        {
            /// <summary>
            /// Resolution does not throw when the type cannot be loaded. Both an unknown type and a
            /// refused one end in a SerializationException, which AfterReceiveReply turns into a
            /// ResponseDeserializationException.
            /// </summary>
            public override Type BindToType(String assemblyName, String typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && IsAllowed(type))
                    return type;
                throw new SerializationException(String.Format("The type '{0}' is not read back from a service's exception.", typeName));
            }

            /// <summary>
            /// Arrays and constructed generics are checked part by part. String[] passes through
            /// its element type. List&lt;String&gt; passes because both List&lt;&gt; and String
            /// pass. Dictionary&lt;String, String&gt; is refused, because its definition is neither
            /// an exception, a value type nor ListDictionaryInternal. ListDictionaryInternal is the
            /// core-library type behind Exception.Data, and the full-name prefix also admits its
            /// nested types.
            /// </summary>
            private static Boolean IsAllowed(Type type)
            {
                if (type.HasElementType)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                    return IsAllowed(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsAllowed);
                return type.IsPrimitive || type.IsEnum || type == typeof(String) || type == typeof(List<>) ||
                       typeof(Exception).IsAssignableFrom(type) ||
                       type.Assembly == typeof(Exception).Assembly && (type.IsValueType || type.FullName.StartsWith("System.Collections.ListDictionaryInternal", StringComparison.Ordinal)) ||
                       type.Assembly.GetName().Name.StartsWith("ZaldeVio.", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Shape of the JSON body that ErrorBodyWriter writes and AfterReceiveReply reads. Both
        /// ends match fields by property name, so renaming a property breaks peers that still use
        /// the old name.
        /// </summary>
        [DataContract]
        internal class ErrorDataContract
        {
            [DataMember]
            public String ExceptionType { get; set; }

            [DataMember]
            public String ExceptionMessage { get; set; }

            [DataMember]
            public String SerializedException { get; set; }
        }
    }
}
