/*
 * Typed dictionary lookup with a fallback, converting the stored value to T through its
 * TypeDescriptor converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;

namespace ZaldeVio.Extension.Multichannel.Vallero.Extensions {

	public static class DictionaryExtensions {

		public static T Get<TKey, TValue, T>(this IDictionary<TKey, TValue> dictionary, TKey key, T @default) {
			TValue value;

			// A missing key or a default value (null, 0) returns @default, and so does a failed
			// conversion below.
			if (!dictionary.TryGetValue(key, out value) || Object.Equals(value, default(TValue)))
				return @default;

			try {
				return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(value);
			}
			catch {
				return @default;
			}
		}
	}
}
