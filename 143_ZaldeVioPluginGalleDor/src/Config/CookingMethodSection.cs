using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.GalleDor.Config
{
    /// <summary>
    /// A Cooking Method configuration.
    /// </summary>
    public class CookingMethodSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// Gets the Protein type for this section.
        /// </summary>
        public StringParameter ProteinType;

        /// <summary>
        /// Gets the Cooking Method for this section.
        /// </summary>
        public StringParameter CookingMethod;

        /// <summary>
        /// Constructs a cooking method configurator.
        /// </summary>
        public CookingMethodSection()
          : base("CookingMethodSection", "The protein cooking method configuration.")
        {
            // ProteinType defaults to empty, so each CookingMethods entry has to name its protein
            // type to be linked to one.
            this.ProteinType
              = new StringParameter("ProteinType", "The type of the protein.")
              {
                  DefaultValue = string.Empty
              };

            // The default "TRADITIONAL" matches CookingMethod.Traditional, which uses cook and
            // release times; the other enum value, Clamshell, uses cook and dwell times. There is
            // no AllowedValues list, so other strings are not rejected here.
            this.CookingMethod
              = new StringParameter("CookingMethod", "The method of the cooking.")
              {
                  DefaultValue = "TRADITIONAL"
              };
        }
    }
}
