/*
 * Converts CultureInfo to and from JSON strings for Json.NET. Writing uses ToString, which gives
 * the culture name, and reading looks that name up, mapping empty or whitespace to the invariant
 * culture. The invariant culture's name is empty, so it round-trips as an empty string. Non-string
 * tokens and unknown names throw JsonSerializationException with the path and, when available,
 * line details.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZaldeVio.Framework.Microkernel.Utility.Json
{
    /// <summary>
    /// Serializes and deserializes <see cref="CultureInfo"/> values to and from string.
    /// </summary>
    public class CultureInfoConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                // Converts a culture info value to null.
                writer.WriteNull();
                return;
            }

            // Converts a culture info instance to a string.
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Handles the null token.
            if (reader.TokenType == JsonToken.Null)
                return null;

            // Numbers, objects and other non-string tokens are rejected here rather than
            // converted.
            if (reader.TokenType != JsonToken.String)
            {
                string formatCursor = FormatCursorDetails(reader);
                string message = string.Format(CultureInfo.InvariantCulture,
                                               "Unexpected token {0} when parsing culture info. Path {1}.{2}",
                                               reader.TokenType, reader.Path, formatCursor);

                throw new JsonSerializationException(message);
            }

            try
            {
                string cultureName = reader.Value.ToString();
                // For example, "fr-FR" returns that culture and "" returns InvariantCulture; an
                // unknown name throws and is wrapped below.
                return string.IsNullOrWhiteSpace(cultureName) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(cultureName);
            }
            catch (Exception exception)
            {

                string formatCursor = FormatCursorDetails(reader);

                string message = string.Format(CultureInfo.InvariantCulture,
                                               "Error converting value {0} to type '{1}'. Path {1}.{2}",
                                               reader.TokenType, reader.Path, formatCursor);

                // The original exception is kept as the inner exception.
                throw new JsonSerializationException(message, exception);
            }
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches CultureInfo exactly, not derived types.
            return objectType == typeof(CultureInfo);
        }

        private static string FormatCursorDetails(JsonReader jsonReader)
        {
            var lineInfo = jsonReader as IJsonLineInfo;

            // Null is returned when the reader has no position data, and string.Format then prints
            // nothing for it.
            if (lineInfo == null || lineInfo.HasLineInfo() == false)
                return null;

            return " Line {0}. Column {1}.".Fmt(lineInfo.LineNumber, lineInfo.LinePosition);
        }
    }
}
