/*
 * Decides whether a JSON message matches a filter in a query-like style. Each filter property must
 * match the message property of the same name, and a null filter matches everything. Nested
 * objects are matched recursively. Arrays match an equal array, or a scalar if any element matches
 * it. Primitives match by equality, by any alternative in an array, or by every
 * $lt/$lte/$gt/$gte/$not operator in an object.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
	public static class JsonFilterMatcher
	{
		public static bool Matches(JObject message, JObject filter)
		{
			if (filter == null) return true;
			foreach (var property in filter)
			{
				var expectedValue = property.Value;
				var value = message[property.Key];
				if (!CompareTokens(value, expectedValue)) return false;
			}
			return true;
		}

		private static bool CompareTokens(JToken value, JToken expectedValue)
		{
			// A missing message property is a C# null and matches only when the expected value is
			// also C# null.
			if (value == null || expectedValue == null) return value == expectedValue;
			if (value.Type == JTokenType.Object)
				return expectedValue.Type == JTokenType.Object && Matches((JObject)value, (JObject)expectedValue);
			if (value.Type == JTokenType.Array)
				return expectedValue.Type == JTokenType.Array ?
					System.Linq.Enumerable.SequenceEqual(value, expectedValue, JToken.EqualityComparer) :
					System.Linq.Enumerable.Any(value, a => CompareTokens(a, expectedValue));
			var primitiveValue = value as JValue;
			if (primitiveValue == null) return false;
			return ComparePrimitive(primitiveValue, expectedValue);
		}

		private static bool ComparePrimitive(JValue primitiveValue, JToken expectedValue)
		{
			if (expectedValue.Type == JTokenType.Object)
			{
				foreach (var pair in (JObject)expectedValue)
				{
					// A key without a leading "$" makes the whole operator object fail.
					if (pair.Key.Length > 0 && pair.Key[0] == '$')
					{
						var commandName = pair.Key;
						var commandValue = pair.Value as JValue;
						// For example, value 5 against {"$gt":3,"$lt":10} passes both operators
						// and matches.
						if (CompareWithCommand(primitiveValue, commandName, commandValue)) continue;
					}
					return false;
				}
				return true;
			}
			if (expectedValue.Type == JTokenType.Array)
				return System.Linq.Enumerable.Any(expectedValue, a => ComparePrimitive(primitiveValue, a));
			return JToken.EqualityComparer.Equals(expectedValue, primitiveValue);
		}

		private static bool CompareWithCommand(JValue primitiveValue, string commandName, JValue commandValue)
		{
			// A non-primitive operand, such as an object or array, never matches.
			if (commandValue == null) return false;
			var result = primitiveValue.CompareTo(commandValue);
			switch (commandName)
			{
				case "$lt": return result < 0;
				case "$lte": return result <= 0;
				case "$gt": return result > 0;
				case "$gte": return result >= 0;
				case "$not": return result != 0;
				// An unrecognised operator name fails the match.
				default: return false;
			}
		}
	}
}
