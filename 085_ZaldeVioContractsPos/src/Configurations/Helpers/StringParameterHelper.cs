/*
 * Factory methods that build string parameters restricted to a fixed list of styling values:
 * horizontal and vertical alignment, text decoration, font style and font weight. Each creates a
 * new StringParameter with the given name and description, sets AllowedValues, and uses the
 * caller's default or, when that is null, the first allowed value.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Pos.Configurations.Helpers
{
    public class StringParameterHelper
    {
        /// <summary>
        /// A non-null defaultValue is used as given and is not compared with AllowedValues in this
        /// method.
        /// </summary>
        public static StringParameter GetHorizontalAlign(string name, string description, string defaultValue = null)
        {
            return new StringParameter(name, description)
            {
                DefaultValue = defaultValue ?? "Left",
                AllowedValues = new[] { "Left", "Center", "Right" }
            };
        }

        /// <summary>
        /// Example: GetVerticalAlign(name, description) yields default "Top"; passing "Bottom" as
        /// defaultValue yields "Bottom".
        /// </summary>
        public static StringParameter GetVerticalAlign(string name, string description, string defaultValue = null)
        {
            return new StringParameter(name, description)
            {
                DefaultValue = defaultValue ?? "Top",
                AllowedValues = new[] { "Top", "Middle", "Bottom" }
            };
        }

        public static StringParameter GetFontDecoration(string name, string description, string defaultValue = null)
        {
            return new StringParameter(name, description)
            {
                DefaultValue = defaultValue ?? "None",
                AllowedValues = new[] { "None", "Underline", "Overline", "LineThrough" }
            };
        }

        public static StringParameter GetFontStyle(string name, string description, string defaultValue = null)
        {
            return new StringParameter(name, description)
            {
                DefaultValue = defaultValue ?? "Normal",
                AllowedValues = new[] { "Normal", "Italic", "Oblique" }
            };
        }

        public static StringParameter GetFontWeight(string name, string description, string defaultValue = null)
        {
            return new StringParameter(name, description)
            {
                DefaultValue = defaultValue ?? "Normal",
                AllowedValues = new[] { "Normal", "Bold" }
            };
        }
    }
}
