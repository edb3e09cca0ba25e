/*
 * Holds the two image settings for a More button, one for its normal state and one for when it is
 * pressed.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.Lanrarel
{
    public class LanrarelSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// These are built by field initializers, which C# runs before the base constructor. Their
        /// keys begin with FloatScreen rather than matching the field names.
        /// </summary>
        public readonly StringParameter MoreUpImage = new StringParameter("FloatScreenUpImage", "This parameter defines the image that the  More  button at EOT Floating Grill Screen.");
        public readonly StringParameter MoreDownImage = new StringParameter("FloatScreenDownImage", "his parameter defines the image that the  More  button on EOT Floating Grill Screen will show when it is pressed down.");

        public LanrarelSection(string name, string description)
            : base(name, description)
        {
        }
    }
}
