/*
 * Defines the payload shared by the analytics messages and the index/value pair used in its custom
 * metric lists. Each subclass calls the protected constructor with its own topic, which goes to
 * the pub-sub message base; the constructor then stamps the protocol version and local time and
 * creates the metric lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages
{
    public class CustomMetric
    {
        [JsonConstructor]
        public CustomMetric()
        {
        }

        public CustomMetric(string index, string value = "")
        {
            Index = index;
            Value = value;
        }

        /// <summary>
        /// Both parts must hold non-whitespace text, so a metric built with only an index keeps its
        /// empty default value and stays invalid until Value is set.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Index) && !string.IsNullOrWhiteSpace(Value);
        }

        public string Index { get; set; }
        public string Value { get; set; }
    }

    public class ECommerceMessage : MessageBase
    {
        [JsonConstructor]
        protected ECommerceMessage(string defaultTopic) : base(defaultTopic)
        {
            ProtocolVersion = "1";
            // Local clock time with milliseconds; the format has no offset specifier, so the
            // string carries no zone information of its own.
            Timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");

            // The lists start empty rather than null, so callers can add metrics without a null
            // check.
            CustomMetricEvents = new List<CustomMetric>();
            CustomMetricFields = new List<CustomMetric>();
            CustomMetric = new List<CustomMetric>();
        }

        /// <summary>
        /// Only code in this assembly can change the version; elsewhere it stays at the value set
        /// in the constructor.
        /// </summary>
        public string ProtocolVersion { get; internal set; }
        public string Timestamp { get; set; } //yyyy-MM-ddTHH:mm:ss.fff format
        public string Source { get; set; }
        public string ClientId { get; set; }

        public string Language { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationId { get; set; }
        public string ApplicationVersion { get; set; }
        public string DayPart { get; set; }
        public string WorkingHours { get; set; }
        public string TimeZone { get; set; }

        public string CustomerStatus { get; set; }
        public string CustomerId { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerZipCode { get; set; }

        /// <summary>
        /// Subclasses override only the getter, so on them a value assigned through the inherited
        /// setter is stored but never read back.
        /// </summary>
        public virtual string HitType { get; set; } //event, exception or screenview

        public string EventCategory { get; set; }
        public string EventAction { get; set; }
        public string LinkName { get; set; }
        public string Session { get; set; }

        public string EventLabel { get; set; }
        public string EventValue { get; set; }

        public string ScreenName { get; set; }
        public string ScreenCategory { get; set; }
        public string ScreenSubcategory { get; set; }
        public string ScreenType { get; set; }

        public string UniqueNumber { get; set; }

        public string CurrencyCode { get; set; }

        public string Exception { get; set; }
        public bool FatalException { get; set; }

        public List<CustomMetric> CustomMetric { get; set; }
        public List<CustomMetric> CustomMetricEvents { get; set; }
        public List<CustomMetric> CustomMetricFields { get; set; }
    }
}
