/*
 * Holds a highlight's group, its colours and its optional gradient settings, and falls back to
 * "BLACK" for either colour when it is unset or blank. Setting a non-blank gradient overlay colour
 * turns off IsSolidColor, and nothing here turns it back on.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class ColoredHighlight
    {
        private const string DefaultMainColor = "BLACK";
        private const string DefaultGradientOverlayColor = "BLACK";
        private string _gradientOverlayColor;
        private string _mainColor;

        public int Group { get; set; }

        public bool IsSolidColor { get; set; } = true;

        public int GradientAngle { get; set; }

        public string GradientOverlayColor
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_gradientOverlayColor))
                    return _gradientOverlayColor;

                return DefaultGradientOverlayColor;
            }
            set
            {
                // Setting "RED" makes IsSolidColor false. Setting null or "" stores the value but
                // leaves IsSolidColor as it was, and the getter then returns "BLACK".
                if (!string.IsNullOrWhiteSpace(value))
                    IsSolidColor = false;

                _gradientOverlayColor = value;
            }
        }

        public string MainColor
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_mainColor))
                    return _mainColor;

                return DefaultMainColor;
            }
            set
            {
                // Blank values are stored as given, and the getter swaps in the default.
                _mainColor = value;
            }
        }
    }
}
