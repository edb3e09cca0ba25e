/*
 * Null-test helpers usable on any reference; IsNotNull simply negates IsNull, so both work when
 * called on null.
 */
using JetBrains.Annotations;

namespace ZaldeVio.Framework.Extensions
{
	public static class ObjectExtensions
	{
		public static bool IsNull(this object value)
		{
			return value == null;
		}

		public static bool IsNotNull(this object value)
		{
			return !value.IsNull();
		}
	}
}
