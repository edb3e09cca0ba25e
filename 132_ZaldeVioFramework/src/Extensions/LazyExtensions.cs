using System;

namespace ZaldeVio.Framework.Extensions
{
	public static class LazyExtensions
	{
		/// <summary>
		/// Forces the value to be created now, returning it, rather than on first use.
		/// </summary>
		public static T Initialize<T>(this Lazy<T> lazy)
		{
			//Accessing this param has the effect of initializing the field.
			return lazy.Value;
		}
	}
}
