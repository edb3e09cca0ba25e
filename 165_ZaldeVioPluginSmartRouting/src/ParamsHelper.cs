/*
 * Turns the parameter text read by GetGlobalServeOriginatorData in ParametersExtension into a
 * GlobalServeOriginatorData by splitting it on underscores: the first part is the destination, the
 * second the destination type and the third the sub-order id.
 */
namespace ZaldeVio.Plugin.SmartRouting
{
    using System;

    using ZaldeVio.Contracts.TalvoNo;

    /// <summary>
    /// Helper for parameters parsing.
    /// </summary>
    public class ParamsHelper
    {
        /// <summary>
        /// Gets the GlobalServeOriginatorData
        /// </summary>
        public static GlobalServeOriginatorData GetGlobalServeOriginatorData(string data)
        {
            var strings = data.Split('_');
            // Two parts or fewer, such as "a_b", yield null; parts after the third are ignored.
            if (strings.Length <= 2)
            {
                return null;
            }

            DestinationType destinationType;
            // A case-insensitive parse; unmatched text leaves the enum's default value.
            Enum.TryParse(strings[1], true, out destinationType);
            return new GlobalServeOriginatorData
            {
                Destination = strings[0],
                DestinationType = destinationType,
                SubOrderId = strings[2]
            };
        }
    }

    /// <summary>
    /// Base model for the Global Serve
    /// </summary>
    public class GlobalServeOriginatorData
    {
        public string Destination { get; set; }

        public DestinationType DestinationType { get; set; }

        public string SubOrderId { get; set; }
    }
}
