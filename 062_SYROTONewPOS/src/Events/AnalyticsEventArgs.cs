/*
 * Carries the keys and flags of one analytics event or screen view. It is built either by the
 * Create factories or by FromJson from a compact key:value string. FromJson fills a missing
 * category, label or screen name from caller defaults, depending on the flags it reads.
 */
using SYROTO.Common;
using SYROTO.NewPOS.Entities.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYROTO.NewPOS.Events
{
    public class AnalyticsEventArgs
    {
        public string ScreenNameKey { get; set; }
        public string EventLabelKey { get; set; }
        public int TranslateEventLabel { get; set; }
        public string EventCategoryKey { get; set; }
        public string EventAction { get; set; }
        public string Session { get; set; }
        public int OrderPaymentStatus { get; set; }
        public int IsEnabled { get; set; }
        public int ScreenViewHit { get; set; }
        public AnalyticsEventArgs PreviousScreen { get; set; }
        public string EventCategoryCurrentScreen { get; set; }
        public List<string> Params { get; set; }
        public List<string> ParamsLabel { get; set; }


        /// <summary>
        /// A null input gives null, and an empty string gives an onClick event built from the
        /// defaults. Any failure in conversion or parsing also returns null.
        /// </summary>
        public static AnalyticsEventArgs FromJson(string info, string categoryDefault = null, string labelDefault = null)
        {
            if (info == null)
                return null;
            try
            {
                if (string.IsNullOrEmpty(info))
                    return new AnalyticsEventArgs() { EventCategoryKey = categoryDefault, EventLabelKey = labelDefault, EventAction = "onClick" };
                // Rewrites the compact form into JSON with every value as a string.
                // "EventCategoryKey:Menu;IsEnabled:1" becomes
                // {"EventCategoryKey":"Menu","IsEnabled":"1"}, and "Params:[a,b]" becomes
                // {"Params":["a","b"]}. The steps must run in this order, since each one works on
                // quotes added by the one before.
                info = info.Replace(";", ",");
                info = info.Replace(":", "\":\"");
                info = info.Replace("\"[", "[\"");
                info = info.Replace(",", "\",\"");
                info = "{\"" + info + "\"}";
                info = info.Replace("]\"", "\"]");

                var aArgs = info.ToObject<AnalyticsEventArgs>();
                if (aArgs == null)
                    return null;
                // Enabled events take both the category and label defaults. An event that has only
                // a label takes the category default, and a screen-view hit takes categoryDefault
                // as its screen name.
                if (aArgs.IsEnabled > 0)
                {
                    aArgs.EventCategoryKey = aArgs.EventCategoryKey ?? categoryDefault;
                    aArgs.EventLabelKey = aArgs.EventLabelKey ?? labelDefault;

                }
                if (aArgs.EventLabelKey != null)
                {
                    aArgs.EventCategoryKey = aArgs.EventCategoryKey ?? categoryDefault;
                }
                if (aArgs.ScreenViewHit > 0)
                {
                    aArgs.ScreenNameKey = aArgs.ScreenNameKey ?? categoryDefault;
                }
                if (string.IsNullOrWhiteSpace(aArgs.EventAction))
                    aArgs.EventAction = "onClick";
                if (!string.IsNullOrEmpty(aArgs.Session))
                {
                    aArgs.Session = aArgs.Session.ToLowerInvariant();
                }
                // Parsed events always have their label marked for translation.
                aArgs.TranslateEventLabel = 1;
                return aArgs;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Both lists start empty, so the Create factories and callers can add to them without null
        /// checks.
        /// </summary>
        public AnalyticsEventArgs()
        {
            Params = new List<string>();
            ParamsLabel = new List<string>();
        }

        public static AnalyticsEventArgs Create(string screenName)
        {
            return new AnalyticsEventArgs()
            {
                ScreenNameKey = screenName
            };
        }

        public static AnalyticsEventArgs Create(string category, string label, params string[] args)
        {
            return Create(category, label, SYROTO.NewPOS.Entities.Analytics.EventAction.OnClick, args);
        }

        /// <summary>
        /// Stores the action as its event name and the extra arguments as ParamsLabel, leaving
        /// Params empty.
        /// </summary>
        public static AnalyticsEventArgs Create(string category, string label, EventAction action = SYROTO.NewPOS.Entities.Analytics.EventAction.OnClick, params string[] args)
        {
            return new AnalyticsEventArgs()
            {
                EventCategoryKey = category,
                EventLabelKey = label,
                EventAction = action.GetEventName(),
                ParamsLabel = args.ToList(),
                TranslateEventLabel = 1
            };
        }
    }
}
