/*
 * Declares a serializable exception type that adds no state and forwards every constructor's
 * arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PromotionEngine.Core.CheckoutCoupon
{
	[Serializable]
	public class CheckoutCouponInvalidVersionException : Exception
	{
		public CheckoutCouponInvalidVersionException() : base() { }
		public CheckoutCouponInvalidVersionException(string message) : base(message) { }
		public CheckoutCouponInvalidVersionException(string message, Exception inner) : base (message, inner) { }
		/// <summary>
		/// Serialization constructor; because the type has no fields, only the base Exception data
		/// needs to be read back.
		/// </summary>
		protected CheckoutCouponInvalidVersionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
