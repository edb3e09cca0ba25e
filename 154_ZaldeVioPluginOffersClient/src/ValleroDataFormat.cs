/*
 * Splits a scanned code into a type tag and a payload. Parse checks the leading token against the
 * DataType names, then cuts the payload in a different way for each type: for OFFER it takes the
 * text between the first and last '|', and for OFFERV2 everything after the first ';' in a
 * nine-token string. ToString rebuilds the type and payload joined with ';'. Instances are plain
 * holders filled by the constructor or by Parse.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace ZaldeVio.Plugin.OffersClient
{
    internal class ValleroDataFormat
    {

        /// <summary>
        /// The different data types that a code might have.
        /// </summary>
        public enum DataType { OFFER, OFFERV2 };

        /// <summary>
        /// The parse result.
        /// </summary>
        public enum ParseResult
        {
            /// <summary>
            /// Success.
            /// </summary>
            Success,

            /// <summary>
            /// The string is of an unknown data type.
            /// </summary>
            UnknownDataType,

            /// <summary>
            /// The string has an OfferV2 code, but has the wrong amount of separators.
            /// </summary>
            BadFormatSeparatorsForOfferV2,

            /// <summary>
            /// The string has too few separators.
            /// </summary>
            BadFormatSeparatorsTooFew = 100
        };

        /// <summary>
        /// The format for the version in which codes are separated with a '|'.
        /// </summary>
        const Char OfferSeparator = '|';

        /// <summary>
        /// The format for the version in which codes are separated with a ';'.
        /// </summary>
        const char OfferV2Separator = ';';

        /// <summary>
        /// Gets or sets the type of the data of this class.
        /// </summary>
        public DataType Type { get; set; }

        /// <summary>
        /// Gets or sets the payload of this class.
        /// </summary>
        public String Payload { get; set; }

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        /// <param name="dataType">The type of data for this class.</param>
        /// <param name="payload">The data to instantiate this class with.</param>
        public ValleroDataFormat(DataType dataType, String payload)
        {
            Type = dataType;
            Payload = payload;
        }

        /// <summary>
        /// Gets the hash code of the given string.
        /// </summary>
        /// <param name="data">The data to have its hash code calculated.</param>
        /// <returns>The hash code of the given string.</returns>
        static String GetHashcode(String data)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] bytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(data));
            string hashcode = string.Empty;
            for (int i = 0; i < bytes.Length; i++)
            {
                // SHA-1 over the UTF-8 bytes gives 20 bytes, so the result is 40 uppercase hex
                // characters.
                hashcode += bytes[i].ToString("X2");
            }
            return hashcode;
        }

        /// <summary>
        /// Parses the data given and divides it in the appropriate data and type.
        /// </summary>
        /// <param name="code">The code to have its type and data separated.</param>
        /// <param name="ret">The return value of this function.</param>
        /// <returns>Any errors that happened along the way, or Success if none occurred.</returns>
        public static ParseResult Parse(String code, out ValleroDataFormat ret)
        {
            ret = null;
            // Both separators split at once, so the token count includes every '|' and ';' in the
            // code, even those inside the payload.
            String[] tokens = code.Split(new[] { OfferSeparator, OfferV2Separator });

            // Code must, at the very least, have the type and the first bit of payload.
            if (tokens.Length < 2)
            {
                return ParseResult.BadFormatSeparatorsTooFew;
            }

            // Get the type of the data
            if (!Enum.GetNames(typeof(DataType)).Contains(tokens[0]))
            {
                return ParseResult.UnknownDataType;
            }
            String datapayload = string.Empty;
            // The name check above is exact and case-sensitive, so "offer" fails. It also keeps
            // Enum.Parse from accepting numeric text such as "1" or throwing on an unknown name.
            DataType type = (DataType)Enum.Parse(typeof(DataType), tokens[0]);

            switch (type)
            {
                case DataType.OFFER:
                    // For "OFFER|abc|x", the first '|' is at 5, so start is 6, and the last is at
                    // 9, so the payload is "abc". With no '|' at all, IndexOf gives -1 and start
                    // becomes 0.
                    int payloadStartIndex = code.IndexOf(OfferSeparator) + 1;
                    int payloadEndIndex = code.LastIndexOf(OfferSeparator);
                    // A single '|' makes end fall before start ("OFFER|abc" gives 6 and 5), as
                    // does a type followed only by ';'. "OFFER||" passes with an empty payload.
                    if (payloadEndIndex < payloadStartIndex)
                    {
                        return ParseResult.BadFormatSeparatorsTooFew;
                    }
                    datapayload = code.Substring(payloadStartIndex, payloadEndIndex - payloadStartIndex);
                    break;

                case DataType.OFFERV2:
                    // Nine tokens are the type plus eight fields, the count OfferV2Data.Parse
                    // requires once the type is removed.
                    if (tokens.Length != 9)
                    {
                        return ParseResult.BadFormatSeparatorsForOfferV2;
                    }

                    payloadStartIndex = code.IndexOf(OfferV2Separator) + 1;
                    // The payload starts after the first ';' even when a '|' came earlier, and it
                    // keeps all later separators.
                    datapayload = code.Substring(payloadStartIndex);

                    break;

                default:
                    // This is reached only if DataType gains a name that this switch does not
                    // handle.
                    return ParseResult.UnknownDataType;
            }

            ret = new ValleroDataFormat(type, datapayload);
            return ParseResult.Success;
        }

        /// <summary>
        /// Returns the string representation of this class, with the format DataType;Data
        /// </summary>
        /// <returns>A string with the object data presented in the correct format.</returns>
        public override string ToString()
        {
            // Always joins with ';', so for an OFFERV2 code whose type was followed by ';' this
            // returns the parsed input unchanged.
            return Type.ToString() + ';' + Payload;
        }
    }
}
