/*
 * Formats colours as CSS rgba() strings. A ColorParameter takes its alpha from an optional
 * DoubleParameter's ValueString, falling back to a temporary parameter whose value is 1.
 */
using System.Drawing;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Extensions 
{
    public static class ColorParameterExtension
    {
        public static string ToRgba(this ColorParameter color, DoubleParameter opacity = null)
        {
            var filter = opacity ?? new DoubleParameter(string.Empty, string.Empty) { Value = 1 };
            var value = filter;

            return ToRgba(color.Value, value.ValueString);
        }

        public static string ToRgba(this Color color, string alpha = "1")
        {
            // Alpha is inserted as given, so a colour of 255,0,0 with "0.5" yields
            // "rgba(255,0,0,0.5)".
            return string.Format("rgba({0},{1},{2},{3})", color.R, color.G, color.B, alpha);
        }
    }
}
