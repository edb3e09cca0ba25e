/*
 * Shared JSON settings for the message hub. Output has no indentation, and enums are written as
 * names through one StringEnumConverter that is also exposed for reuse.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
	public static class MessageHubJsonSerializerSettings
	{
		public static readonly JsonSerializerSettings Instance;
		public static readonly StringEnumConverter StringEnumConverterInstance;

		static MessageHubJsonSerializerSettings()
		{
			StringEnumConverterInstance = new StringEnumConverter();
			Instance = new JsonSerializerSettings
			{
				Formatting = Formatting.None,
				Converters = { StringEnumConverterInstance }
			};
		}
	}
}
