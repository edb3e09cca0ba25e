/*
 * Turns incoming custom metrics into the index/value pairs of an Adobe Analytics request. Two
 * lookup tables, one for event mappings and one for field mappings, are built once in a
 * constructor, either parsed from key=value&key=value strings or taken as dictionaries.
 * GetCustometricType says which converter applies: GetFixedCustomMetrics for the built-in order
 * fields, GetCustomMetricsEvents for mapped events, or GetCustomMetricsFields for mapped fields.
 * The converters return null or an empty list when nothing applies.
 */
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Enums;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    public class CustomMetricsService
    {
        /// <summary>
        /// Keys are matched against a metric's Value, and the mapped text is sent under the
        /// "events" index.
        /// </summary>
        private Dictionary<string, string> CustomMetricsEvents = new Dictionary<string, string>();
        /// <summary>
        /// Keys are matched against a metric's Index; values are '+'-separated target indexes.
        /// </summary>
        private Dictionary<string, string> CustomMetricsFields = new Dictionary<string, string>();

        public CustomMetricsService(Config config)
        {

            ParseCustomMetricsEvents(config.customMetricsEvents.Value);
            ParseCustomMetricsFields(config.customMetricsFields.Value);
        }

        public CustomMetricsService(string customMetricsEvents = "", string customMetricsFields = "")
        {

            ParseCustomMetricsEvents(customMetricsEvents);
            ParseCustomMetricsFields(customMetricsFields);
        }

        public CustomMetricsService(Dictionary<string, string> customMetricsEvents, Dictionary<string, string> customMetricsFields)
        {
            
            // The dictionaries are stored as given, not copied, so later changes by the caller
            // show through; null becomes an empty table.
            CustomMetricsEvents = customMetricsEvents ?? new Dictionary<string, string>();
            CustomMetricsFields = customMetricsFields ?? new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetCustomMetricsEvents()
        {
            return CustomMetricsEvents;
        }

        public Dictionary<string, string> GetCustomMetricsFields()
        {
            return CustomMetricsFields;
        }

        /// <summary>
        /// Checks in order: a fixed field name wins, then an Index of "event" (any case) whose
        /// Value is an event key, then an Index that is a field key; anything else is Unknown.
        /// </summary>
        public CustometricType GetCustometricType(CustomMetric custometric)
        {
            if (IsFixedCustomMetrics(custometric.Index))
            {
                return CustometricType.Fixed;
            }
            else if (CustomMetricsEvents.Any(x => custometric.Index.ToLower().Equals("event") && x.Key.Equals(custometric.Value)))
            {
                return CustometricType.CustomMetricsEvent;
            }
            else if (CustomMetricsFields.Any(x => x.Key.Equals(custometric.Index)))
            {
                return CustometricType.CustomMetricsField;
            }
            else
            {
                return CustometricType.Unknown;
            }
        }

        public bool IsFixedCustomMetrics(string custometric)
        {
              // Case-sensitive comparison against the enum member names.
              return Enum.GetNames(typeof(CustometricFIxedFields)).ToList().Contains(custometric);
        }
        public CustomMetric GetFixedCustomMetrics(CustomMetric custometric)
        {
            try {
                CustometricFIxedFields customMetricField;
                Enum.TryParse(custometric.Index, out customMetricField);

                switch (customMetricField)
                {
                    case (CustometricFIxedFields.OrderItemCode): return new CustomMetric { Index = "products", Value = ";" + custometric.Value + ";;;" };
                    case (CustometricFIxedFields.OrderItems):
                        {
                            // Example: "A,B" becomes ";A;;;,;B;;;", one product entry per
                            // comma-separated code.
                            return new CustomMetric { Index = "products", Value = ";" + custometric.Value.Replace(",", ";;;,;") + ";;;" };
                        }
                    case (CustometricFIxedFields.OrderItemDetails):
                        {
                            var customFields = custometric.Value.Split(',');
                            // Example: "SKU,2,9.99" gives ";SKU;;;event81=2|event82=9.99"; missing
                            // parts are left blank, so "SKU" gives ";SKU;;;event81=|event82=".
                            var value = String.Format(";{0};;;event81={1}|event82={2}", customFields.Count() > 0 ? customFields[0] : ""
                                                                               , customFields.Count() > 1 ? customFields[1] : ""
                                                                               , customFields.Count() > 2 ? customFields[2] : "");
                            return new CustomMetric { Index = "products", Value = value };
                        }

                    case (CustometricFIxedFields.OrderDetails):
                        {
                            // Example: "a,b|c,d" becomes ";a;b;,;c;d;", where commas separate
                            // fields within an entry and '|' separates entries.
                            return new CustomMetric { Index = "products", Value = ";" + custometric.Value.Replace(",", ";").Replace("|", ";,;") + ";" };
                        }
                    case (CustometricFIxedFields.OrderTotals):
                        {
                            // Only the second comma-separated part is sent, so "x,42" yields 42; a
                            // value with no comma throws and is caught below, giving null.
                            return new CustomMetric { Index = "purchase,event68", Value = custometric.Value.Split(',')[1] };
                        }
                }
            }
            catch (Exception)
            {

            }
            // Reached on any exception, including a null Value, or when the parsed member matches
            // no case.
            return null;
        }


        /// <summary>
        /// Looks up the metric's Value as an event key; with events "order=event5", a metric valued
        /// "order" yields Index "events" and Value "event5". Returns null if the key is absent or
        /// maps to blank text.
        /// </summary>
        public CustomMetric GetCustomMetricsEvents(CustomMetric custometric)
        {

            if (CustomMetricsEvents.Any(x => x.Key.Equals(custometric.Value)))
            {
                var customMetricEvent = CustomMetricsEvents.FirstOrDefault(x => x.Key.Equals(custometric.Value));
                if (!string.IsNullOrWhiteSpace(customMetricEvent.Value))
                {
                    return new CustomMetric { Index = "events", Value = customMetricEvent.Value };
                }
            }
            return null;
        }

        /// <summary>
        /// Fans one metric out to every '+'-separated target of its field mapping, each carrying
        /// the metric's Value. With fields "price=event10+eVar3", {price, "9.99"} yields {event10,
        /// 9.99} and {eVar3, 9.99}. Returns an empty list when the Index is not mapped or the Value
        /// is blank; blank targets are skipped.
        /// </summary>
        public List<CustomMetric> GetCustomMetricsFields(CustomMetric custometric)
        {
            List<CustomMetric> customMetrics = new List<CustomMetric>();
            if (CustomMetricsFields.Any(x => x.Key.Equals(custometric.Index)))
            {
                var customMetricActive = CustomMetricsFields.FirstOrDefault(x => x.Key.Equals(custometric.Index));
               
                if (custometric.Value != null && !string.IsNullOrWhiteSpace(custometric.Value.ToString()))
                {
                    List<string> customMetricsEvents = customMetricActive.Value.Split('+').ToList();

                    foreach (var customMetricsEvent in customMetricsEvents.Where(x=> !string.IsNullOrWhiteSpace(x)))
                    {
                        customMetrics.Add(new CustomMetric { Index = customMetricsEvent, Value = custometric.Value.ToString() });
                    }
                }

            }
            return customMetrics;
        }

        /// <summary>
        /// Splits on '&amp;' and then on '='; only pieces with exactly one '=' are kept, so "a" and
        /// "a=b=c" are dropped and an empty string gives no entries. A repeated key makes
        /// Dictionary.Add throw, and the exception escapes the constructor.
        /// </summary>
        private void ParseCustomMetricsEvents(string customMetricsEvents)
        {
            if (customMetricsEvents != null)
            {
                var parameters = customMetricsEvents.Split('&');
                foreach (var parameter in parameters)
                {
                    var p = parameter.Split('=');
                    if (p.Length == 2)
                    {
                        CustomMetricsEvents.Add(p.First(), p.Last());
                    }
                }

            }
        }
        /// <summary>
        /// Uses the same parsing rules as the events table, including the exception on a repeated
        /// key.
        /// </summary>
        private void ParseCustomMetricsFields(string customMetricsFields)
        {
            if (customMetricsFields != null)
            {
                var parameters = customMetricsFields.Split('&');
                foreach (var parameter in parameters)
                {
                    var p = parameter.Split('=');
                    if (p.Length == 2)
                    {
                        CustomMetricsFields.Add(p.First(), p.Last());
                    }
                }

            }
        }
    }
}
