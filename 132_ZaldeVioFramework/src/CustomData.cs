/*
 * A serializable dictionary of string keys to arbitrary values, whose Get converts a stored value
 * with Convert.ChangeType or returns defaultValue when the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JetBrains.Annotations;

namespace ZaldeVio.Framework {

	[Serializable]
	[CollectionDataContract]
	public class CustomData : Dictionary<string, object> {
		public T Get<T>(string key, T defaultValue = default(T)) {
			object obj;
			if (TryGetValue(key, out obj))
				return (T) Convert.ChangeType(obj, typeof(T));
			return defaultValue;
		}
	}
}
