/*
 * Stores a colour as a "#AARRGGBB" hex string and turns strings back into a Color by trying a
 * colour name first and hex digits second. Name lookup uses the colour database that
 * SetConfigurationContext supplies, or the System.Drawing known colours before one arrives. If the
 * string fails both, the default value string is tried, then default(Color). A new context clears
 * the cached colour, re-reads it and raises a value change only when the result differs.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a <see cref="System.Drawing.Color"/> value.
    /// </summary>
    [Serializable]
    public class ColorParameter : Parameter<Color>
    {
        /// <summary>
        /// Two uppercase hex digits per byte, so 10 becomes "0A" and every channel has a fixed
        /// width.
        /// </summary>
        private const string Format = "X2";

        /// <summary>
        /// Fully opaque alpha, put in front of the 3- and 6-digit forms, which carry no alpha.
        /// </summary>
        private const string DefaultAlpha = "FF";

        /// <summary>
        /// Checks only that the string is hex digits; the length is checked in
        /// NormalizeHexadecimalColorString.
        /// </summary>
        private static readonly Regex HexRegex = new Regex("^[0-9a-fA-F]+$", RegexOptions.Compiled);

        /// <summary>
        /// Stays null until SetConfigurationContext runs; while null, names go through
        /// Color.FromName.
        /// </summary>
        private IColorDb _colorDb;

        private Color? _cachedValue;

        public ColorParameter(string name, string description) : base(name, description) { }

        public override Color Value
        {
            get
            {
                // Caches the parsed colour so the colour lookup runs once; a new value or
                // SetConfigurationContext (a new lookup source) clears the cache.
                if (_cachedValue.HasValue) return _cachedValue.Value;
                var value = base.Value;
                _cachedValue = value;
                return value;
            }
            set { base.Value = value; }
        }

        protected override void StringValueChanged(string oldValueString)
        {
            // Every set of the value, through Value or ValueString, drops the cached colour.
            _cachedValue = null;
            base.StringValueChanged(oldValueString);
        }

        protected override Color StringToValue(string str)
        {
            Color value;
            // A bad stored string falls back to the default string and then to default(Color), so
            // reading the value never throws for unparseable text.
            if (TryConvertToColor(str, out value)) return value;
            if (TryConvertToColor(DefaultValueString, out value)) return value;
            return default(Color);
        }

        protected override string ValueToString(Color v)
        {
            // Always writes all four channels, e.g. A=255, R=16, G=32, B=48 gives "#FF102030",
            // which parses back through the 8-digit branch.
            return "#{0}{1}{2}{3}".Fmt(
                v.A.ToString(Format),
                v.R.ToString(Format),
                v.G.ToString(Format),
                v.B.ToString(Format));
        }

        internal override bool SetConfigurationContext(ConfigurationContext configurationContext)
        {
            // The lookup source is replaced before the check below, so a later first read also
            // uses the new database.
            _colorDb = configurationContext.ColorDb;

            // A colour that was never read has nothing to compare against, so no change is
            // reported.
            if (!_cachedValue.HasValue) return false;
            var oldValue = _cachedValue.Value;
            _cachedValue = null;
            // Reading Value with the cache empty parses the string again against the new database
            // and caches the result.
            var newValue = Value;
            if (newValue == oldValue) return false;
            FireValueChanged(new ParameterChangedEventArgs<Parameter<Color>, Color> {Parameter = this, OldValue = oldValue, NewValue = newValue});
            return true;
        }

        private bool TryConvertToColor(string @string, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrWhiteSpace(@string)) return false;
            // Only one leading '#' is removed.
            @string = @string.StartsWith("#") ? @string.Substring(1) : @string;
            // Names are tried before hex, so a string that is both a known name and valid hex
            // resolves as the name.
            if (TryConvertToColorFromName(@string, out color)) return true;
            if (TryConvertToColorFromHex(@string, out color)) return true;
            return false;
        }

        private bool TryConvertToColorFromName(string @string, out Color color)
        {
            // When a database is present its answer is final, and Color.FromName is not tried.
            if (_colorDb != null) return _colorDb.TryGetColor(@string, out color);
            color = Color.FromName(@string);
            // Color.FromName returns a Color for any text, so IsKnownColor is what tells a real
            // name from a miss.
            return color.IsKnownColor;
        }

        private static bool TryConvertToColorFromHex(string @string, out Color color)
        {
            color = default(Color);
            if (!HexRegex.IsMatch(@string)) return false;
            var normalized = NormalizeHexadecimalColorString(@string);
            if (string.IsNullOrWhiteSpace(normalized)) return false;
            // With base 16, eight digits whose top digit is 8 or higher wrap to a negative Int32
            // ("FFFFFFFF" gives -1), and FromArgb reads the same bits back.
            var argb = Convert.ToInt32(normalized, 16);
            color = Color.FromArgb(argb);
            return true;
        }

        private static string NormalizeHexadecimalColorString(string @string)
        {
            // Each digit is doubled and alpha added, e.g. "abc" becomes "FFaabbcc".
            if (@string.Length == 3) return "{0}{1}{1}{2}{2}{3}{3}".Fmt(DefaultAlpha, @string[0], @string[1], @string[2]);
            if (@string.Length == 6) return DefaultAlpha + @string;
            if (@string.Length == 8) return @string;
            // Any other length, e.g. 4 or 5 digits, gives null, and the parse fails.
            return null;
        }
    }
}
