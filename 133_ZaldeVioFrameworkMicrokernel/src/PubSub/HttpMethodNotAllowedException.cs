/*
 * An internal exception type that adds no members, offering only the usual constructors, which
 * forward a message, inner exception or serialization data to Exception.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.PubSub {
	[Serializable]
	class HttpMethodNotAllowedException : Exception {
		public HttpMethodNotAllowedException() { }
		public HttpMethodNotAllowedException(string message) : base(message) { }
		public HttpMethodNotAllowedException(string message, Exception inner) : base(message, inner) { }
		/// <summary>
		/// Restores the exception from serialized data; this constructor works together with the
		/// Serializable attribute.
		/// </summary>
		protected HttpMethodNotAllowedException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
