using System.Xml.Linq;
using System.Xml.XPath;
using ZaldeVio.Contracts.ALRIDEX.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    /// <summary>
    /// Display identity, queue alias, failover and availability, plus hourly and daily prep counts
    /// read from the ALRIDEXInfo element.
    /// </summary>
    public class AlridexInfo
    {
        private static readonly XName AlridexInfoTag = "ALRIDEXInfo";
        private static readonly XName VolumeTag = "volume";
        private static readonly XName NameTag = "name";
        private static readonly XName QueTag = "QUE";
        private static readonly XName AliasTag = "alias";
        private static readonly XName IsFailoverTag = "isFailover";
        private static readonly XName AvailableTag = "available";
        private static readonly XName HourAverageTag = "hourAverage";
        private static readonly XName DayAverageTag = "dayAverage";
        private static readonly XName AlridexTypeTag = "alridexType";
        /// <summary>
        /// Finds, at any depth under ALRIDEXInfo, the Service whose queueId equals the QUE element's
        /// name.
        /// </summary>
        private const string ServiceTagPath = ".//Service[@queueId='{0}']";

        public enum AlridexMonitorType
        {
            /// <summary>
            /// Kept as the value until a alridexType attribute is parsed; the numbers must match the
            /// integers sent in alridexType.
            /// </summary>
            UNDEFINED = -1,
            PRODUCTION = 0,
            EXPO = 1,
            AUXILIARY = 2,
            STORE = 3,
            SMARTROUTING = 4
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current alridex is failover.
        /// </summary>
        public bool IsFailover { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the alridex is available.
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Gets or sets the total number of items preparated in the last 24 hours.
        /// </summary>
        public int DayAverage { get; set; }

        /// <summary>
        /// Gets or sets the total number of items preparated in the last 1 hour.
        /// </summary>
        public int HourAverage { get; set; }

        /// <summary>
        /// Gets or sets the que alias.
        /// </summary>
        public string QueueAlias { get; set; }

        /// <summary>
        /// Gets or sets the name of the alridex.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the volume name of the current alridex.
        /// </summary>
        public string Volume { get; set; }

        /// <summary>
        /// Gets or sets the type of monitor that uses the alridexType.
        /// </summary>
        public AlridexMonitorType AlridexType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlridexInfo"/> class.
        /// </summary>
        public AlridexInfo()
        {
            AlridexType = AlridexMonitorType.UNDEFINED;
        }

        /// <summary>
        /// Parses the alridex information.
        /// </summary>
        /// <param name="xml">Data.</param>
        public void Parse(XElement xml)
        {
            var alridexInfo = xml.Element(AlridexInfoTag);
            if (alridexInfo == null)
            {
                // Without ALRIDEXInfo no property is assigned and all keep their current values.
                return;
            }

            Volume = alridexInfo.GetAttribute(VolumeTag, string.Empty);
            Name = alridexInfo.GetAttribute(NameTag, string.Empty);

            var alridexTypeValue = alridexInfo.GetAttribute(AlridexTypeTag, string.Empty);
            // An empty alridexType leaves AlridexType unchanged; a non-numeric value makes int.Parse
            // throw.
            if (alridexTypeValue.Length > 0)
            {
                // The cast does not check range, so an integer outside the listed members is kept
                // as-is.
                AlridexType = (AlridexMonitorType)int.Parse(alridexTypeValue);
            }

            var queTag = alridexInfo.Element(QueTag);
            if (queTag == null)
            {
                // Queue, failover, availability and counts are only read when a QUE element
                // exists.
                return;
            }

            QueueAlias = queTag.GetAttribute(AliasTag, string.Empty);
            IsFailover = queTag.GetAttribute(IsFailoverTag, string.Empty)
                .ToAlridexBoolean();

            var queName = queTag.GetAttribute(NameTag, string.Empty);
            // If QUE has no name attribute the path looks for queueId='' instead.
            var serviceTag = alridexInfo.XPathSelectElement(ServiceTagPath.Fmt(queName));
            if (serviceTag == null)
            {
                // No matching Service leaves availability and both counts untouched.
                return;
            }

            IsAvailable = serviceTag.GetAttribute(AvailableTag, string.Empty)
                .ToAlridexBoolean();
            // Counts default to 0 when the attribute is missing.
            HourAverage = serviceTag.GetAttribute(HourAverageTag, 0);
            DayAverage = serviceTag.GetAttribute(DayAverageTag, 0);
        }
    }
}
