/*
 * Holds one custom metric as a string index and value pair.
 */
using System;

namespace SYROTO.NewPOS.Entities.Analytics.CustomMetrics
{
    public class CustomMetric
    {
        public string Index { get; set; }
        public string Value { get; set; }
    }
}
