/*
 * Defines the Language configuration section with three string parameters: the main language,
 * whether to display an alternate language, and that alternate language's horizontal alignment.
 * Each parameter defaults to the matching value in DefaultParameters.DefaultLanguage. The
 * parameterless constructor names the section "Language", and the other constructor lets callers
 * choose the name and description.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class Language : ConfigurationSectionHolder
    {
        public readonly StringParameter MainLanguage = new StringParameter("MainLanguage", "Main language configuration") { DefaultValue = DefaultParameters.DefaultLanguage.MainLanguage };

        public readonly StringParameter DisplayAlternateLanguage = new StringParameter("DisplayAlternateLanguage", "Alternate language is active") { DefaultValue = DefaultParameters.DefaultLanguage.DisplayAlternateLanguage };

        public readonly StringParameter AlternativeLanguageHorizontalAlignment = new StringParameter("AlternativeLanguageHorizontalAlignment", "Alternative Language Horizontal Alignment") { DefaultValue = DefaultParameters.DefaultLanguage.AlternativeLanguageHorizontalAlignment };

        public Language(string name, string description) : base(name, description){}

        public Language() : base ("Language", "Language Display"){}
    }
}
