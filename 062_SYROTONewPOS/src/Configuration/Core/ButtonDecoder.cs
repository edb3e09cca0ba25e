/*
 * Maps a screen type code and a button number to a button category using a static table of
 * inclusive number ranges for each screen type. DecodeButtonType looks up the screen's ranges,
 * keeps those that contain the number, and returns the single match. If ranges overlap it returns
 * the first listed match. An unknown screen, an unmatched number or an exception is logged and
 * yields Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Configuration.Core
{
    static class ButtonDecoder
    {
        public enum ButtonType { Carousel, Submenu, Product, Footer, Promo, Unknown };

        /// <summary>
        /// Each key owns a list of inclusive ranges: on screen "2852", button 50 decodes as Product
        /// and button 55 as Footer, while button 61 matches nothing and decodes as Unknown.
        /// </summary>
        private static Dictionary<string, List<ButtonRange>> BUTTON_TYPE_LOOKUP = new Dictionary<string, List<ButtonRange>>()
        {
            {"2850", new List<ButtonRange>(){new ButtonRange(){ Type= ButtonType.Promo, Min = 1, Max = 120 } } },
            {"2851", new List<ButtonRange>(){new ButtonRange(){ Type= ButtonType.Carousel, Min = 1, Max = 100}}},
            {"2852", new List<ButtonRange>(){new ButtonRange(){ Type= ButtonType.Product, Min = 1, Max = 50 }, new ButtonRange(){Type = ButtonType.Footer, Min = 51, Max = 60 }}},
            { "2853", new List<ButtonRange>(){new ButtonRange(){Type=ButtonType.Footer, Min = 1, Max = 16}}}
        };

        private struct ButtonRange
        {
            public ButtonType Type;
            public int Min;
            public int Max;
        }

        public static ButtonDecoder.ButtonType DecodeButtonType(string screenType, int buttonNumber)
        {
            try
            {
                // ContainsKey throws on a null screenType; the catch below turns that into
                // Unknown.
                if (!BUTTON_TYPE_LOOKUP.ContainsKey(screenType))
                {
                    LogHelper.Log.DebugFormat("Screen type {0} not known in ButtonDecoder.", screenType);
                    return ButtonType.Unknown;
                }

                var ranges = BUTTON_TYPE_LOOKUP[screenType];


                // The query is lazy, so each Count, Single and First call below runs the filter
                // over the range list again.
                var targets = ranges.Where(t => buttonNumber >= t.Min && buttonNumber <= t.Max).Select(t => t.Type);

                if (targets.Count() == 1)
                {
                    return targets.Single();
                }
                else if (targets.Count() > 1)
                {
                    // Ranges are checked in list order, so the first overlapping range in the
                    // table wins.
                    LogHelper.Log.WarnFormat("Button number {0}, screen type {1} has multiple matching button types in ButtonDecoder. This must be corrected. Returning the first match.",
                        buttonNumber, screenType, LogEventID.EventID.WARN_DATA_ACCESS);
                    return targets.First();
                }
                else
                {
                    LogHelper.Log.WarnFormat("Button number {0}, screen type {1} not handled in ButtonDecoder.",
                    buttonNumber, screenType, LogEventID.EventID.WARN_DATA_ACCESS);

                    return ButtonType.Unknown;
                }
            }
            catch (Exception ex)
            {
                // Any failure during lookup is logged with both inputs and reported as Unknown
                // rather than propagated.
                LogHelper.Log.WarnFormat("Exception finding button type for screen type {0}, button number {1}: {2}", screenType, buttonNumber, ex.ToString(), LogEventID.EventID.WARN_DATA_ACCESS);
                return ButtonType.Unknown;
            }
        }
    }
}
