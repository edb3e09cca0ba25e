/*
 * Declares an exception type with no fields of its own; each of its four constructors passes its
 * arguments straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PromotionEngine.Core.CheckoutCoupon
{
	[Serializable]
	public class CheckoutCouponInvalidSignatureException : Exception
	{
		public CheckoutCouponInvalidSignatureException() : base() { }
		public CheckoutCouponInvalidSignatureException(string message) : base(message) { }
		public CheckoutCouponInvalidSignatureException(string message, Exception inner) : base(message, inner) { }
		/// <summary>
		/// Called when the exception is deserialized, so the base class can restore its stored
		/// message and inner exception.
		/// </summary>
		protected CheckoutCouponInvalidSignatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
