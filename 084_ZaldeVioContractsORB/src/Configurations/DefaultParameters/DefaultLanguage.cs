namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    /// <summary>
    /// Language defaults; names use an underscore, as in en_US, not the hyphenated .NET culture
    /// form.
    /// </summary>
    public class DefaultLanguage
    {
        /// <summary>
        /// If working from a named culture like en_US, copy the name into this property
        /// </summary>
        public static string MainLanguage
        {
            get
            {
                return "en_US";
            }
        }

        /// <summary>
        /// If working from a named culture like pt_BR, copy the name into this property
        /// </summary>
        public static string AlternateLanguage
        {
            get
            {
                // An empty name means no alternate language is set by default.
                return string.Empty;
            }
        }

        public static string DisplayAlternateLanguage
        {
            // This is the string "false", not a bool, so readers have to parse it.
            get { return "false"; }
        }

        public static string AlternativeLanguageHorizontalAlignment
        {
            get { return "Left"; }
        }
    }
}
