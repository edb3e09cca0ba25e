/*
 * Builds a ProductDbSmartRouting from a smart-routing XML element by reading its child elements
 * for timing, segment, protein and ingredient data, and by turning each Alerts/Alert child into a
 * LanrarelAlert. An alert is dropped if it lacks a key or a non-negative time, or if a Preparation
 * alert lacks a positive displayTime. CustomData fills gaps the XML leaves. It supplies the
 * segment under "segment", and an alert's acknowledgement and audio under the alert's key as a
 * two-part pipe-separated value. A private struct carries that pair from the audio lookup to the
 * alert builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
    internal static class SmartRoutingXElementExtensions
    {
        /// <summary>
        /// Splits both the ingredientCodes attribute and the two parts of a custom alert setting.
        /// </summary>
        private static readonly char[] PipeSeparator = { '|' };
        private static readonly StringComparer IgnoreCase = StringComparer.InvariantCultureIgnoreCase;
        /// <summary>
        /// Matches monitor attribute text regardless of case, so "dress" and "DRESS" both give
        /// Preparation.
        /// </summary>
        private static readonly Dictionary<string, AlridexDestination> AlridexDestinationLookup = new Dictionary<string, AlridexDestination>(IgnoreCase)
        {
            { "Grill", AlridexDestination.Grill },
            { "Dress", AlridexDestination.Preparation }
        };

        public static ProductDbSmartRouting ToSmartRouting(
            this XElement element,
            CustomData customData)
        {
            // A missing element yields null rather than an empty routing object.
            if (element == null)
            {
                return null;
            }

            // Child element names match case-sensitively, as XName comparison does. Of the values
            // set here, only DisplayOnGrillAlridex defaults to true when its element is absent.
            return new ProductDbSmartRouting
            {
                CookTime = 
                    element
                        .Element("CookTime")
                        .GetIntegerValueOrDefault(),
                SmartRoutingAlerts =
                    GetAlerts(element, customData)
                        .ToList(),
                Segment =
                    GetSegment(element, customData),
                IsLanrarelProduct = 
                    GetIsLanrarelProduct(element),
                ProteinType = 
                    GetProteinType(element),
                DisplayOnGrillAlridex = 
                    element
                        .Element("displayOnGrillALRIDEX")
                        .GetBooleanValueOrDefault(true),
                DressPrepTime =
                    element
                        .Element("DressPrepTime")
                        .GetIntegerValueOrDefault(),
                IngredientGroup =
                    element
                        .Element("LanrarelIngredientGroup")
                        ?.Value,
                IsProtein =
                    GetIsProtein(element)
            };
        }

        /// <summary>
        /// True only for LanrarelProduct text equal to PRE_BUILT or CUSTOMIZED, in any case; missing,
        /// blank or other text gives false.
        /// </summary>
        private static bool GetIsLanrarelProduct(this XElement element) =>
            element.Element("LanrarelProduct") is { Value: { } lanrarelProductText } text &&
            !string.IsNullOrWhiteSpace(lanrarelProductText) &&
            (string.Equals(lanrarelProductText, "PRE_BUILT", StringComparison.InvariantCultureIgnoreCase) ||
             string.Equals(lanrarelProductText, "CUSTOMIZED", StringComparison.InvariantCultureIgnoreCase));

        private static string GetProteinType(this XElement element)
        {
            if (element.Element("ProteinType")
                is not { Value: { } proteinTypeText } ||
                string.IsNullOrWhiteSpace(proteinTypeText))
            {
                return null;
            }

            // Text longer than 256 characters is discarded, giving the same null as a missing
            // protein type.
            return
                proteinTypeText.Length <= 256
                    ? proteinTypeText
                    : null;
        }

        private static bool GetIsProtein(this XElement element)
        {
            if (element.Element("LanrarelIngredient")
                is not { Value: { } ingredientText } ||
                string.IsNullOrWhiteSpace(ingredientText))
            {
                return false;
            }

            // Only the letter P, in either case, marks a protein; the text is not trimmed, so " P"
            // gives false.
            return
                string.Equals(ingredientText, "P", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// ToAlert returns null for invalid alerts, which are filtered out here; ToSmartRouting
        /// materializes the lazy sequence with ToList.
        /// </summary>
        private static IEnumerable<LanrarelAlert> GetAlerts(
            this XElement element,
            CustomData customData) =>
            element
                .Elements("Alerts")
                .Elements("Alert")
                .Select(alert => alert.ToAlert(customData))
                .Where(alert => alert != null);

        private static string GetSegment(
            this XElement element,
            CustomData customData)
        {
            // CustomData is consulted only when the Segment element is missing; an empty Segment
            // element gives "" and then null, without falling back.
            var segment =
                element.Element("Segment")?.Value ??
                customData?.Get<string>("segment");

            // ToLower uses the current culture, so casing rules can vary by machine.
            return string.IsNullOrWhiteSpace(segment)
                ? null
                : segment.ToLower();
        }

        private static LanrarelAlert ToAlert(
            this XElement element,
            CustomData customData)
        {
            if (element.Attribute("key") is not { Value: { } key } ||
                string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            // The time attribute must yield an integer of zero or more; a missing attribute or one
            // without an integer value drops the alert.
            if (!(element
                    .Attribute("time")
                    ?.Value
                    ?.ToNullableInteger() is { } time) ||
                time < 0)
            {
                return null;
            }

            var monitor = element.GetAlridexDestination();

            // For non-Preparation monitors GetDisplayTime always returns 0, so only Preparation
            // alerts can be dropped at this step.
            if (!(GetDisplayTime(element, monitor) is { } displayTime))
            {
                return null;
            }

            var alertAckAudio =
                element.GetAlertAckAudio(key, customData);

            // The key becomes a message key suffix, e.g. key "FLIP" gives
            // "MSG_LANRAREL_ALRIDEX_ALERT_FLIP"; a null audio file is stored as an empty string.
            return new LanrarelAlert
            {
                Time = time,
                MsgKey = $"MSG_LANRAREL_ALRIDEX_ALERT_{key}",
                Monitor = monitor,
                AudioFile = alertAckAudio.AudioFile ?? string.Empty,
                RequireAck = alertAckAudio.RequireAck,
                DisplayTime = displayTime,
                IngredientCodes = GetIngredientCodes(element).ToList()
            };
        }

        private static AlridexDestination GetAlridexDestination(
            this XElement element)
        {
            // Missing, blank or unrecognized monitor text falls back to Grill, so any other value
            // routes the alert to the grill.
            return
                element
                    .Attribute("monitor")
                    ?.Value is { } monitorText &&
                !string.IsNullOrWhiteSpace(monitorText) &&
                AlridexDestinationLookup.TryGetValue(monitorText, out var alridexDestination)
                    ? alridexDestination
                    : AlridexDestination.Grill;
        }

        private static int? GetDisplayTime(
            this XElement element,
            AlridexDestination destination)
        {
            if (destination != AlridexDestination.Preparation)
            {
                return 0;
            }

            // For example, displayTime "30" gives 30, while "0", "-5" or a missing attribute gives
            // null and drops the alert.
            return element
                    .Attribute("displayTime")
                    ?.Value
                    .ToNullableInteger() is { } displayTime &&
                displayTime > 0
                ? displayTime
                : (int?)null;
        }

        /// <summary>
        /// For example, "12||7" yields 12 and 7. Empty pieces are removed by the split, pieces
        /// without an integer value are skipped, and a missing attribute gives an empty sequence.
        /// </summary>
        private static IEnumerable<int> GetIngredientCodes(
            this XElement element) =>
            element
                .Attribute("ingredientCodes")
                ?.Value
                .Split(PipeSeparator, StringSplitOptions.RemoveEmptyEntries)
                .Select(code => code.ToNullableInteger())
                .Where(code => code.HasValue)
                .Select(code => code.Value) ??
            Enumerable.Empty<int>();

        private static AlertAckAudio GetAlertAckAudio(
            this XElement element,
            string key,
            CustomData customData)
        {
            var ackAttribute = element.Attribute("requireAck");
            var audioFileAttribute = element.Attribute("audioFile");

            // If either attribute is present, the element alone decides and CustomData is ignored;
            // a missing audioFile then leaves the audio file null.
            if (ackAttribute is not null || audioFileAttribute is not null)
            {
                var audioFile = audioFileAttribute?.Value;
                var requireAck = ackAttribute.GetBooleanValueOrDefault();

                return new AlertAckAudio(requireAck, audioFile);
            }

            // Without attributes, the CustomData value stored under the alert key is used; if
            // there is none, default means no acknowledgement and a null audio file.
            if (customData?.Get<string>(key) is not { } customValue)
            {
                return default;
            }

            var alertConfigSegments = customValue.Split(PipeSeparator);

            // Needs exactly two parts. For example, "true|beep.wav" gives RequireAck true and
            // audio "beep.wav", while "true" or "a|b|c" gives default. A first part that is not a
            // boolean gives false.
            return
                alertConfigSegments.Length != 2
                    ? default
                    : new AlertAckAudio(
                        alertConfigSegments[0]
                            .ToNullableBoolean()
                            .GetValueOrDefault(),
                        alertConfigSegments[1]);
        }

        /// <summary>
        /// Read-only pair of acknowledgement flag and audio file; its default value means no
        /// acknowledgement and no audio file.
        /// </summary>
        private struct AlertAckAudio
        {
            public AlertAckAudio(bool requireAck, string audioFile)
            {
                AudioFile = audioFile;
                RequireAck = requireAck;
            }

            public bool RequireAck { get; }

            public string AudioFile { get; }
        }
    }
}
